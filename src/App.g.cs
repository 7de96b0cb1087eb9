// What Silverlight's build generates from App.xaml.
namespace TestTypeConverter
{
    public partial class App
    {
        private void InitializeComponent()
        {
            System.Windows.Application.LoadComponent(this, new System.Uri("/TestTypeConverter;component/App.xaml", System.UriKind.Relative));
        }
    }
}
