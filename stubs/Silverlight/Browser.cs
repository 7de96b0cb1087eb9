// Stand-in for Silverlight's browser bridge (System.Windows.Browser). Whoever plays the page sets its
// address and Functions and calls Script; what the page shows is printed.
using System.Reflection;

namespace System.Windows.Browser
{
    public class ScriptableTypeAttribute : Attribute { }
    public class ScriptableMemberAttribute : Attribute { }

    public class ScriptObject(Action<object[]> function)
    {
        public void InvokeSelf(params object[] args) => function(args);
    }

    public class HtmlWindow
    {
        public Dictionary<string, Action<object[]>> Functions { get; } = [];

        public void Alert(string alertText) => Console.WriteLine("alert: " + alertText);

        /// <summary>
        /// Prints the text and returns nothing, unlike Silverlight's Confirm, which asks the user
        /// and returns a bool.
        /// </summary>
        public void Confirm(string confirmText) => Console.WriteLine("confirm: " + confirmText);

        /// <summary>
        /// Silverlight runs the code and returns its result; here the code is only printed.
        /// </summary>
        public void Eval(string code) => Console.WriteLine("eval: " + code);

        public object GetProperty(string name) => Functions.TryGetValue(name, out var f) ? new ScriptObject(f) : null;
    }

    public class HtmlDocument
    {
        public Uri DocumentUri { get; set; }

        public IDictionary<string, string> QueryString => DocumentUri.Query.TrimStart('?')
            .Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('='))
            .ToDictionary(p => p[0], p => p.ElementAtOrDefault(1));
    }

    public static class HtmlPage
    {
        static readonly Dictionary<string, object> scriptable = [];
        public static HtmlWindow Window { get; } = new();
        public static HtmlDocument Document { get; } = new();

        public static void RegisterScriptableObject(string scriptKey, object instance) => scriptable[scriptKey] = instance;

        public static Action Script(string scriptKey, string member)
        {
            object o = scriptable[scriptKey];
            MethodInfo m = o.GetType().GetMethod(member);
            return m?.IsDefined(typeof(ScriptableMemberAttribute)) == true ? m.CreateDelegate<Action>(o)
                : throw new InvalidOperationException($"Object doesn't support property or method '{scriptKey}.{member}'");
        }
    }
}
