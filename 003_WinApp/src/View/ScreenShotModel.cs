/*
 * Holds one tile of the screenshot settings list: Name is a file path or handle text, Type 0 marks
 * an image file, 1 a handle.
 */
using System.Windows.Media.Imaging;

namespace WinApp.View
{
    public class ScreenShotModel
    {
        private string _name;
        private int _type;
        private BitmapSource _image;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public int Type
        {
            get { return _type; }
            set { _type = value; }
        }
        public BitmapSource Image
        {
            get { return _image; }
            set { _image = value; }
        }
    }
}
