// The start: plays the web page holding the plug-in. Arguments: its address, then its script's functions.
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Shapes;
using TestTypeConverter;

// Drives the app from the console. The first argument sets the page address, and each later one
// becomes a script function that prints its name and arguments when called. After the app starts,
// each input line runs through app.Input, and then LayoutRoot's children are printed, with each
// Rectangle's size.
HtmlPage.Document.DocumentUri = new Uri(args[0]);
foreach (string name in args[1..])
{
    HtmlPage.Window.Functions[name] = a => Console.WriteLine($"{name}({string.Join(", ", a)})");
}
var app = new App();
app.Start();
var page = (MainPage)app.RootVisual;
while (Console.ReadLine() is string line)
{
    // The line splits into at most two parts, so typed text keeps its spaces: "type a b" sets "a
    // b".
    string[] words = line.Split(' ', 2);
    try
    {
        app.Input(words[0] switch
        {
            "click" => ((Button)page.FindName(words[1])).OnClick,
            "type" => () => ((TextBox)page.FindName("textBox1")).Text = words[1],
            "bridge" => HtmlPage.Script("bridge", words[1]),
            _ => throw new ArgumentException("Use: click NAME, type TEXT or bridge MEMBER"),
        });
    }
    catch (Exception e)
    {
        Console.WriteLine("script error: " + e.Message);
    }
    var children = ((Panel)page.FindName("LayoutRoot")).Children;
    Console.WriteLine(string.Join(", ", children.Select(c => c is Rectangle r ? $"Rectangle {r.Width}x{r.Height}" : c.GetType().Name)));
}
app.End();
