/*
 * Runs a small Silverlight application whose App installs MainPage as the root visual and turns
 * unhandled exceptions into browser script errors. MainPage adds orange squares built from XAML
 * strings, each larger than the last, because they share the width field. MainPage also registers
 * itself with the page under the name "bridge" so browser script can call its scriptable member.
 * In the other direction, it reads the page query string and calls a script function. Two type
 * converters turn XAML attribute strings into a Border and a Rectangle.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Markup;
using System.Text;
using System.Windows.Browser;

namespace TestTypeConverter
{
    public class BorderTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string stringValue = value as string;
            if (stringValue == null)
            {
                return null;
            }

            // Expects "color width" separated by single spaces; for example, "Red 2" gives a red
            // brush and a thickness of 2 on every side, while input with fewer than two parts
            // returns null.
            string[] parts = stringValue.Split(' ');
            if (parts.Length < 2)
            {
                return null;
            }

            // The color token is placed into a SolidColorBrush markup string, so the XAML parser
            // reads it as it would any Color attribute.
            SolidColorBrush borderColorBrush = (SolidColorBrush)XamlReader.Load(@"<SolidColorBrush xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' Color='" + parts[0] + @"' />");

            double borderWidthValue;
            // The return value of TryParse is ignored, so an unparsable width leaves
            // borderWidthValue at 0 and produces a zero thickness; the invariant culture means
            // "1.5" always uses a dot.
            double.TryParse(parts[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out borderWidthValue);
            Thickness borderWidth = new Thickness(borderWidthValue);

            Border newBorder = new Border() { BorderThickness = borderWidth, BorderBrush = borderColorBrush };
            return newBorder;
        }
    }

    [ScriptableType]
    public partial class MainPage : UserControl
    {
        /// <summary>
        /// Holds the side length of the most recent square; it is increased before each square is
        /// built, so the first square is 100, then 150, and so on.
        /// </summary>
        int width = 50;
        public MainPage()
        {
            InitializeComponent();
            // Exposes this page to browser script as "bridge", through which script can call
            // ExecuteFunctionInSL.
            HtmlPage.RegisterScriptableObject("bridge", this);
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            Rectangle rect = CreateRectangle();
            LayoutRoot.Children.Add(rect);
        }

        private Rectangle CreateRectangle()
        {
            StringBuilder rectangleSb = new StringBuilder();
            string xmlns = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
            rectangleSb.Append("<Rectangle ");
            rectangleSb.AppendFormat("xmlns='{0}'", xmlns);
            // The width is used for both Width and Height, so every square grows by 50 on each
            // call.
            width += 50;
            rectangleSb.AppendFormat(" Width='{0}' Height='{0}'", width);
            rectangleSb.Append(" Fill='Orange'");
            rectangleSb.Append(" Stroke='Black' />");
            Rectangle rect = (Rectangle)XamlReader.Load(rectangleSb.ToString());
            return rect;
        }
        public void TempTestHtml()
        {
            HtmlWindow window = HtmlPage.Window;
            HtmlDocument doc = HtmlPage.Document;

            // Shows one alert per query string key, then a confirm dialog containing the full page
            // URI.
            foreach (string queryKey in doc.QueryString.Keys)
            {
                window.Alert("Key: " + queryKey + "; Value: " + doc.QueryString[queryKey]);
            }

            window.Confirm(doc.DocumentUri.ToString());

            // Looks up a global script function named SayHello on the window and calls it with the
            // text box contents.
            ScriptObject sayHelloMethod = HtmlPage.Window.GetProperty("SayHello") as ScriptObject;
            sayHelloMethod.InvokeSelf(textBox1.Text);
        }

        [ScriptableMember]
        public void ExecuteFunctionInSL()
        {
            // The null sender and arguments are harmless because button1_Click does not read them.
            button1_Click(null, null);
            MessageBox.Show("ExecuteFunctionInSL called");
        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {
            TempTestHtml();
        }
    }

    public class TestConvert : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        /// <summary>
        /// The incoming string is not used; each call returns a new orange rectangle with a fixed
        /// margin and no explicit size.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            //value will be the string declaration in xaml
            // e.g.
            // <x:TestClass>
            //   <x:TestClass.rectangle>
            //     "This string will be passed in as value"
            //   <x:TestClass.rectangle>
            // </x:TestClass>

            //Let's create a Rectangle
            StringBuilder rectangleSb = new StringBuilder();
            string xmlns = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
            rectangleSb.Append("<Rectangle ");
            rectangleSb.AppendFormat("xmlns='{0}'", xmlns);
            rectangleSb.Append(" Margin='5 10 5 15'");
            rectangleSb.Append(" Fill='Orange'");
            rectangleSb.Append(" Stroke='Black' />");
            Rectangle rect = (Rectangle)XamlReader.Load(rectangleSb.ToString());
            return rect;
        }

        /// <summary>
        /// Conversion in the other direction is left entirely to the base TypeConverter.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    public partial class App : Application
    {

        public App()
        {

            // The event handlers are attached before InitializeComponent runs.
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;

            InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            this.RootVisual = new MainPage();
        }

        private void Application_Exit(object sender, EventArgs e)
        {

        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // If the app is running outside of the debugger then report the exception using
            // the browser's exception mechanism. On IE this will display it a yellow alert 
            // icon in the status bar and Firefox will display a script error.
            if (!System.Diagnostics.Debugger.IsAttached)
            {

                // NOTE: This will allow the application to continue running after an exception has been thrown
                // but not handled. 
                // For production applications this error handling should be replaced with something that will 
                // report the error to the website and stop the application.
                e.Handled = true;
                // Reporting is queued on the dispatcher so it runs after this handler has returned
                // with the exception marked handled.
                Deployment.Current.Dispatcher.BeginInvoke(delegate { ReportErrorToDOM(e); });
            }
        }
        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Backslashes are doubled first so the later \n escapes are not doubled again, and
                // double quotes become single quotes so the script string literal stays closed.
                // "\r\n" is replaced before the lone "\n" and "\r" so a Windows line break becomes
                // one \n rather than two.
                errorMsg = errorMsg.Replace("\\", "\\\\").Replace('"', '\'').Replace("\r\n", @"\n").Replace("\n", @"\n").Replace("\r", @"\n");

                // Throwing inside Eval makes the browser report a script error that carries the
                // message and stack trace.
                System.Windows.Browser.HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }
    }
}
