// Test-time stand-in for WPF's System.Xaml (see stubs/PresentationFramework): the interface the
// app's generated App part implements.
namespace System.Windows.Markup
{
    public interface IComponentConnector
    {
        void Connect(int connectionId, object target);

        void InitializeComponent();
    }
}
