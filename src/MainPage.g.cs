// What Silverlight's build generates from MainPage.xaml.
using System;
using System.Windows;
using System.Windows.Controls;

namespace TestTypeConverter
{
    public partial class MainPage
    {
        internal Grid LayoutRoot;
        internal TextBox textBox1;

        private void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/TestTypeConverter;component/MainPage.xaml", UriKind.Relative));
            LayoutRoot = (Grid)FindName("LayoutRoot");
            textBox1 = (TextBox)FindName("textBox1");
        }
    }
}
