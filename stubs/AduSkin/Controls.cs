// Stand-in for the AduSkin WPF control library, which is not served: the controls the app's
// XAML names, as plain WPF controls, and the notice list the app adds its tips to.
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace AduSkin.Controls
{
    public enum EnumPromptType { Info, Success, Warning, Error }
}

namespace AduSkin.Controls.Metro
{
    public class AduFlatButton : Button { }

    public class AduComboBox : ComboBox { }

    public class MetroTextBox : TextBox { }

    public class NotifiactionModel
    {
        public string Title { get; set; }

        public string Content { get; set; }

        public EnumPromptType NotifiactionType { get; set; }
    }

    /// <summary>The notices shown to the user, newest last.</summary>
    public class NotifiactionList
    {
        public ObservableCollection<NotifiactionModel> Items { get; } = new();

        public void AddNotifiaction(NotifiactionModel model) => Items.Add(model);
    }

    public static class NoticeManager
    {
        public static NotifiactionList NotifiactionShow { get; private set; }

        public static void Initialize() => NotifiactionShow = new NotifiactionList();
    }
}
