/*
 * Runs the app against the stubbed runtime. Each test points the page at an address, optionally
 * registers a SayHello script function, and starts the app with console output captured. It then
 * clicks or types through app.Input and checks the printed lines and the grid's children. The last
 * tests call XamlReader.Load and BorderTypeConverter directly.
 */
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;
using TestTypeConverter;
using Xunit;

public class JobTests
{
    const string Page = "http://localhost/TestPage.html";
    readonly StringWriter output = new();
    App app;
    MainPage page;

    string[] Lines => output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
    List<UIElement> Children => ((Grid)page.FindName("LayoutRoot")).Children;

    void Start(string address, Action<object[]> sayHello = null)
    {
        Console.SetOut(output);
        HtmlPage.Document.DocumentUri = new Uri(address);
        // HtmlPage is static and shared across tests, so functions from earlier tests are cleared;
        // the error test relies on SayHello being absent.
        HtmlPage.Window.Functions.Clear();
        if (sayHello != null)
        {
            HtmlPage.Window.Functions["SayHello"] = sayHello;
        }
        app = new App();
        app.Start();
        page = (MainPage)app.RootVisual;
    }

    void Click(string button) => app.Input(((Button)page.FindName(button)).OnClick);

    static void AssertOrangeWithBlackStroke(Shape shape)
    {
        Assert.Equal(new Color(255, 255, 165, 0), ((SolidColorBrush)shape.Fill).Color);
        Assert.Equal(new Color(255, 0, 0, 0), ((SolidColorBrush)shape.Stroke).Color);
    }

    [Fact]
    public void StartShowsMainPageAndRegistersTheBridge()
    {
        Start(Page);
        Assert.Equal([typeof(TestClass), typeof(Button), typeof(Button), typeof(TextBox)], Children.Select(c => c.GetType()));
        Assert.NotNull(HtmlPage.Script("bridge", "ExecuteFunctionInSL"));
    }

    [Fact]
    public void Button1AddsGrowingOrangeSquares()
    {
        Start(Page);
        Click("button1");
        Click("button1");
        Rectangle[] squares = Children.OfType<Rectangle>().ToArray();
        // The second square is 50 larger on each side than the first.
        Assert.Equal([(100.0, 100.0), (150.0, 150.0)], squares.Select(r => (r.Width, r.Height)));
        AssertOrangeWithBlackStroke(squares[1]);
    }

    [Fact]
    public void Button2AlertsTheQueryConfirmsTheAddressAndSaysHello()
    {
        var said = new List<object>();
        Start(Page + "?name=Ann&city=Rome", said.AddRange);
        app.Input(() => ((TextBox)page.FindName("textBox1")).Text = "Bob");
        Click("button2");
        // Alerts follow the query's order, then the confirm shows the full address; SayHello
        // received the typed text.
        Assert.Equal(["alert: Key: name; Value: Ann", "alert: Key: city; Value: Rome", "confirm: " + Page + "?name=Ann&city=Rome"], Lines);
        Assert.Equal(["Bob"], said);
    }

    [Fact]
    public void ErrorOnAPageWithoutSayHelloIsReportedAndTheAppGoesOn()
    {
        Start(Page);
        Click("button2");
        Click("button1");
        // With no SayHello, the click's error is reported through Eval as a script throw, and the
        // later button1 click still adds a square.
        Assert.Equal("confirm: " + Page, Lines[0]);
        Assert.StartsWith("eval: throw new Error(\"Unhandled Error in Silverlight Application Object reference", Lines[1]);
        Assert.Single(Children.OfType<Rectangle>());
    }

    [Fact]
    public void ReportedErrorIsEscapedForTheScriptString()
    {
        Start(Page, _ => throw new Exception("say \"hi\" C:\\x\nend"));
        Click("button2");
        // The expected text shows the escaping: double quotes become single quotes, a backslash is
        // doubled and a newline becomes \n, with the stack trace following.
        Assert.StartsWith("eval: throw new Error(\"Unhandled Error in Silverlight Application say 'hi' C:\\\\x\\nend   at ", Lines[1]);
        Assert.EndsWith("\");", Lines[1]);
    }

    [Fact]
    public void BridgeRunsOnlyScriptableMembers()
    {
        Start(Page);
        app.Input(HtmlPage.Script("bridge", "ExecuteFunctionInSL"));
        Assert.Equal(100, Children.OfType<Rectangle>().Single().Width);
        Assert.Equal(["MessageBox: ExecuteFunctionInSL called"], Lines);
        // Script throws InvalidOperationException for a member that is missing or lacks
        // ScriptableMemberAttribute, so this name is not exposed to the page.
        Assert.Throws<InvalidOperationException>(() => HtmlPage.Script("bridge", "TempTestHtml"));
    }

    [Theory]
    [InlineData("<local:TestClass {0} rectangle='any text' />")]
    [InlineData("<local:TestClass {0}><local:TestClass.rectangle>\"Passed in as value\"</local:TestClass.rectangle></local:TestClass>")]
    public void TestClassRectangleFromMarkupGoesThroughTestConvert(string xaml)
    {
        // Both the attribute form and the property-element form must yield the same margin and
        // colours.
        var x = (TestClass)XamlReader.Load(string.Format(xaml, "xmlns:local='clr-namespace:TestTypeConverter;assembly=TestTypeConverter'"));
        Assert.Equal(new Thickness(5, 10, 5, 15), x.rectangle.Margin);
        AssertOrangeWithBlackStroke(x.rectangle);
    }

    /// <summary>
    /// The last two rows expect width 0 for a non-numeric width and for two spaces between the
    /// parts.
    /// </summary>
    [Theory]
    [InlineData("Red 2", 255, 0, 0, 2)]
    [InlineData("#FF00FF00 2.5", 0, 255, 0, 2.5)]
    [InlineData("Red wide", 255, 0, 0, 0)]
    [InlineData("Red  2", 255, 0, 0, 0)]
    public void BorderTypeConverterReadsColourAndWidth(string text, byte r, byte g, byte b, double width)
    {
        // German culture writes decimals with a comma, so the "2.5" row checks that the width
        // still reads as 2.5.
        System.Globalization.CultureInfo.CurrentCulture = new("de-DE");
        var border = (Border)new BorderTypeConverter().ConvertFromInvariantString(text);
        Assert.Equal(new Color(255, r, g, b), ((SolidColorBrush)border.BorderBrush).Color);
        Assert.Equal(new Thickness(width), border.BorderThickness);
    }

    [Fact]
    public void BorderTypeConverterTakesOnlyTwoPartStrings()
    {
        var converter = new BorderTypeConverter();
        // A single part gives null rather than throwing.
        Assert.Null(converter.ConvertFromInvariantString("Red"));
        Assert.True(converter.CanConvertFrom(typeof(string)));
        Assert.False(converter.CanConvertFrom(typeof(int)));
    }
}
