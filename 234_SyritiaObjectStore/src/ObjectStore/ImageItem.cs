using System.Drawing;

namespace Syritia.ObjectStore
{
	/// <summary>
	/// An icon with the name it is stored under.
	/// </summary>
	[System.Serializable]
	public class ImageItem
	{
		public ImageItem(Icon icon, string name)
		{
			this.Icon = icon;
			this.Name = name;
		}

		public Icon Icon { get; }
		public string Name { get; }
		public Image Image => this.Icon?.ToBitmap();
	}
}
