// Stand-in for the Syncfusion WinForms tools library (commercial, not served here): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
    public class ImageExt
    {
        public ImageExt(Image image)
        {
            this.Image = image;
        }

        public Image Image { get; }

        public static implicit operator ImageExt(Image image) => new ImageExt(image);
    }

    public class BarItem
    {
        public event EventHandler Click;

        public string ID { get; set; }

        public string Text { get; set; }

        public bool Enabled { get; set; } = true;

        public bool Checked { get; set; }

        public bool Customizable { get; set; }

        public ImageExt Image { get; set; }

        public ImageExt DisabledImage { get; set; }

        public void PerformClick() => this.Click?.Invoke(this, EventArgs.Empty);
    }

    public class BarItems : List<BarItem>
    {
    }

    public class ParentBarItem : BarItem
    {
        public BarItems Items { get; } = new BarItems();

        public Syncfusion.Windows.Forms.VisualStyle Style { get; set; }
    }

    public class Bar
    {
        public string BarName { get; set; }

        public BarItems Items { get; } = new BarItems();

        public object Manager { get; set; }
    }

    public class XPToolBar : Control
    {
        public Bar Bar { get; } = new Bar();

        public bool ShowHighlightRectangle { get; set; }
    }
}
