/*
 * Plain data holder for a label's title, width, height, rotation and its list of layer items.
 */
using System.Collections.Generic;

namespace WinApp.LableEdit
{
    public class Content
    {
        public int Height { get; set; }

        public List<LayersItem> Layers { get; set; }

        public int Rotate { get; set; }

        public string Title { get; set; }

        public int Width { get; set; }
    }
}
