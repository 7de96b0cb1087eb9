/*
 * Declares a control with a Rectangle-valued dependency property whose XAML text is converted into
 * a Rectangle by TestConvert.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Shapes;

namespace TestTypeConverter
{
    public class TestClass:Control
    {
        /// <summary>
        /// Text given for this property in XAML goes to TestConvert.ConvertFrom, which builds a
        /// fixed rectangle.
        /// </summary>
        [TypeConverterAttribute(typeof(TestConvert))]
        public Rectangle rectangle
        {
            get { return (Rectangle)GetValue(rectangleProperty); }
            set { SetValue(rectangleProperty, value); }
        }
        /// <summary>
        /// Registered under the name "rectangle" to match the property.
        /// </summary>
        public static readonly DependencyProperty rectangleProperty = DependencyProperty.Register("rectangle", typeof(Rectangle), typeof(TestClass), null);
    }
}
