namespace Syritia.ObjectStoreUI.Views
{
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// The borderless window that follows the mouse while tree nodes are dragged: the node's image and text.
	/// One instance is shared by all tree views.
	/// </summary>
	internal class FormDrag : Form
	{
		private static FormDrag form;

		public Label labelText;
		public PictureBox pictureBox;
		public ImageList imageList;

		private FormDrag()
		{
			this.pictureBox = new PictureBox { Dock = DockStyle.Left, Size = new Size(16, 16), SizeMode = PictureBoxSizeMode.CenterImage };
			this.labelText = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft };
			this.Controls.Add(this.labelText);
			this.Controls.Add(this.pictureBox);
			this.FormBorderStyle = FormBorderStyle.None;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.Manual;
			this.TopMost = true;
			this.Opacity = 0.6d;
			this.Size = new Size(100, 16);
		}

		/// <summary>
		/// The tree view the drag started in; null when no drag runs.
		/// </summary>
		public SyritiaTreeView Origin { get; set; }

		public static FormDrag GetForm()
		{
			if (form == null || form.IsDisposed)
			{
				form = new FormDrag();
			}

			return form;
		}
	}
}
