/*
 * Plain data record pairing a label's ID, label number, title, size and long update value with its
 * nested Content.
 */
namespace WinApp.LableEdit
{
    public class LableModel
    {
        public Content Content { get; set; }

        public int Height { get; set; }

        public int ID { get; set; }

        public int LabelNO { get; set; }

        public string Title { get; set; }

        public long UpdateTime { get; set; }

        public int Width { get; set; }
    }
}
