// Stand-in for Silverlight's controls and shapes (System.Windows.Controls, System.Windows.Shapes); OnClick is the
// plug-in's side.
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class Control : FrameworkElement { }

    public class UserControl : Control
    {
        public UIElement Content { get; set; }
    }

    public class Panel : FrameworkElement
    {
        public List<UIElement> Children { get; } = [];
        public Brush Background { get; set; }
    }

    public class Grid : Panel { }

    public class Button : Control
    {
        public object Content { get; set; }
        public event RoutedEventHandler Click;

        /// <summary>
        /// Public here so the host and tests can press the button; Silverlight's OnClick is
        /// protected.
        /// </summary>
        public void OnClick() => Click?.Invoke(this, new RoutedEventArgs());
    }

    public class TextBox : Control
    {
        public string Text { get; set; } = "";
    }

    public class Border : FrameworkElement
    {
        public Thickness BorderThickness { get; set; }
        public Brush BorderBrush { get; set; }
    }
}

namespace System.Windows.Shapes
{
    public class Shape : FrameworkElement
    {
        public Brush Fill { get; set; }
        public Brush Stroke { get; set; }
    }

    public class Rectangle : Shape { }
}
