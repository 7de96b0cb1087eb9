// What Silverlight's build generates from App.xaml.
using System;
using System.Windows;

namespace TestTypeConverter
{
    public partial class App
    {
        private void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/TestTypeConverter;component/App.xaml", UriKind.Relative));
        }
    }
}
