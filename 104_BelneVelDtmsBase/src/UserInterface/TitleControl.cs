using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BelneVel.Dtms.Base.UserInterface
{
    /// <summary>
    /// Header of a DTM user interface: vendor, product, revision and device description file, each
    /// with its title, and the device image at the right. The file row is hidden while no file name
    /// is set.
    /// </summary>
    [CLSCompliant(false), ToolboxItem(false)]
    public class TitleControl : UserControl
    {
        private const int RowHeight = 14;
        private const int TitleWidth = 150;
        private readonly Label[] titles = new Label[4];
        private readonly Label[] values = new Label[4];
        private readonly PictureBox picture = new PictureBox();

        public TitleControl()
        {
            for (var i = 0; i < titles.Length; i++)
            {
                titles[i] = new Label { Left = 4, Top = 4 + i * RowHeight, Width = TitleWidth, Height = RowHeight, AutoEllipsis = true };
                values[i] = new Label
                {
                    Left = 8 + TitleWidth, Top = 4 + i * RowHeight, Height = RowHeight, AutoEllipsis = true,
                    Font = new Font(Font, FontStyle.Bold), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right
                };
                Controls.Add(titles[i]);
                Controls.Add(values[i]);
            }
            picture.SizeMode = PictureBoxSizeMode.Zoom;
            picture.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Controls.Add(picture);
            DeviceDescriptionFileName = string.Empty;
        }

        public string VendorTitle { set { titles[0].Text = value; } }

        public string ProductTitle { set { titles[1].Text = value; } }

        public string RevisionTitle { set { titles[2].Text = value; } }

        public string DeviceDescriptionFileNameTitle { set { titles[3].Text = value; } }

        public string Vendor { get { return values[0].Text; } set { values[0].Text = value; } }

        public string Product { get { return values[1].Text; } set { values[1].Text = value; } }

        public string Revision { get { return values[2].Text; } set { values[2].Text = value; } }

        public string DeviceDescriptionFileName
        {
            get { return values[3].Text; }
            set
            {
                values[3].Text = value;
                titles[3].Visible = values[3].Visible = !string.IsNullOrEmpty(value);
            }
        }

        public Image DeviceImage
        {
            get { return picture.Image; }
            set { picture.Image = value; }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            // The image is square and fills the height at the right edge; the values end before it.
            var size = Math.Max(0, Height - 8);
            picture.SetBounds(Width - size - 4, 4, size, size);
            foreach (var value in values)
            {
                value.Width = Math.Max(0, picture.Left - value.Left - 4);
            }
        }
    }
}
