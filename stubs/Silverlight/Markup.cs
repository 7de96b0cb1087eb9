// Stand-in for Silverlight's XAML reader (System.Windows.Markup): builds objects from markup.
using System.ComponentModel;
using System.Reflection;
using System.Xml.Linq;

namespace System.Windows.Markup
{
    public static class XamlReader
    {
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        public static object Load(string xaml) => Build(XElement.Parse(xaml), null, null);

        internal static object Build(XElement element, object root, object component)
        {
            object o = root ?? Activator.CreateInstance(TypeOf(element.Name, component));
            component ??= o;
            foreach (XAttribute a in element.Attributes())
            {
                if (a.IsNamespaceDeclaration || a.Name == X + "Class")
                {
                    continue;
                }
                if (a.Name == X + "Name")
                {
                    ((FrameworkElement)component).Names[a.Value] = o;
                }
                else if (o.GetType().GetEvent(a.Name.LocalName) is EventInfo e)
                {
                    e.AddEventHandler(o, Delegate.CreateDelegate(e.EventHandlerType, component, a.Value));
                }
                else
                {
                    Set(o, a.Name.LocalName, a.Value);
                }
            }
            foreach (XElement c in element.Elements())
            {
                if (c.Name.LocalName.Contains('.'))
                {
                    // Only the text inside a property element is used here; object elements inside
                    // it, which Silverlight's reader builds, are ignored.
                    if (c.Value.Trim() != "")
                    {
                        Set(o, c.Name.LocalName.Split('.')[1], c.Value);
                    }
                }
                else if (o is Controls.Panel p)
                {
                    p.Children.Add((UIElement)Build(c, null, component));
                }
                else
                {
                    ((Controls.UserControl)o).Content = (UIElement)Build(c, null, component);
                }
            }
            return o;
        }

        static Type TypeOf(XName name, object component)
        {
            if (!name.NamespaceName.StartsWith("clr-namespace:"))
            {
                return typeof(UIElement).Assembly.GetTypes().Single(t => t.Name == name.LocalName);
            }
            string[] parts = name.NamespaceName["clr-namespace:".Length..].Split(";assembly=");
            Assembly assembly = parts.Length > 1 ? Assembly.Load(parts[1]) : component.GetType().Assembly;
            return assembly.GetType(parts[0] + "." + name.LocalName, true);
        }

        static void Set(object o, string name, string text)
        {
            PropertyDescriptor p = TypeDescriptor.GetProperties(o)[name];
            p.SetValue(o, p.Converter.CanConvertFrom(typeof(string)) ? p.Converter.ConvertFromInvariantString(text) : text);
        }
    }
}
