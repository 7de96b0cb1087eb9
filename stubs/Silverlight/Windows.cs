// Stand-in for the Silverlight runtime's core (System.Windows), a browser plug-in that can't run here. Start, Input
// (errors go to UnhandledException, then the dispatcher's queue runs) and End are the plug-in's side.
using System.ComponentModel;
using System.Windows.Markup;
using System.Windows.Threading;

namespace System.Windows
{
    public class PropertyMetadata { }

    public class DependencyProperty
    {
        /// <summary>
        /// Ignores every argument and returns a fresh key, unlike Silverlight, which records the
        /// name, type, owner and metadata.
        /// </summary>
        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata metadata) => new();
    }

    public class DependencyObject
    {
        readonly Dictionary<DependencyProperty, object> values = [];
        /// <summary>
        /// An unset property gives null here, not the default from its metadata as in Silverlight.
        /// </summary>
        public object GetValue(DependencyProperty p) => values.GetValueOrDefault(p);
        public void SetValue(DependencyProperty p, object value) => values[p] = value;
    }

    public class UIElement : DependencyObject { }

    public class FrameworkElement : UIElement
    {
        internal readonly Dictionary<string, object> Names = [];
        public double Width { get; set; }
        public double Height { get; set; }
        public Thickness Margin { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public object FindName(string name) => Names.GetValueOrDefault(name);
    }

    [TypeConverter(typeof(TextConverter))]
    public record struct Thickness(double Left, double Top, double Right, double Bottom)
    {
        public Thickness(double uniformLength) : this(uniformLength, uniformLength, uniformLength, uniformLength) { }
    }

    public enum HorizontalAlignment { Left, Center, Right, Stretch }
    public enum VerticalAlignment { Top, Center, Bottom, Stretch }

    public class RoutedEventArgs : EventArgs { }
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
    public class StartupEventArgs : EventArgs { }
    public delegate void StartupEventHandler(object sender, StartupEventArgs e);

    public class ApplicationUnhandledExceptionEventArgs(Exception exceptionObject) : EventArgs
    {
        public Exception ExceptionObject { get; } = exceptionObject;
        public bool Handled { get; set; }
    }

    public class Deployment
    {
        public static Deployment Current { get; } = new();
        public Dispatcher Dispatcher { get; } = new();
    }

    public static class MessageBox
    {
        /// <summary>
        /// Prints the text and returns nothing, unlike Silverlight, which shows a dialog and
        /// returns a MessageBoxResult.
        /// </summary>
        public static void Show(string messageBoxText) => Console.WriteLine("MessageBox: " + messageBoxText);
    }

    public class Application
    {
        public event StartupEventHandler Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;
        public UIElement RootVisual { get; set; }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string name = resourceLocator.OriginalString.Split(";component/")[1];
            using Stream markup = component.GetType().Assembly.GetManifestResourceStream(name);
            XamlReader.Build(Xml.Linq.XElement.Load(markup), component, component);
        }

        public void Start() => Input(() => Startup?.Invoke(this, new StartupEventArgs()));

        public void Input(Action input)
        {
            try
            {
                input();
            }
            catch (Exception e)
            {
                var args = new ApplicationUnhandledExceptionEventArgs(e);
                UnhandledException?.Invoke(this, args);
                if (!args.Handled)
                {
                    throw;
                }
            }
            Deployment.Current.Dispatcher.Run();
        }

        public void End() => Exit?.Invoke(this, EventArgs.Empty);
    }
}

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        readonly Queue<Action> queue = new();
        public void BeginInvoke(Action a) => queue.Enqueue(a);

        internal void Run()
        {
            while (queue.TryDequeue(out Action a))
            {
                a();
            }
        }
    }
}
