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

		/// <summary>An item holding a picture that is no icon (e.g. read from an image file).</summary>
		public ImageItem(Image image, string name)
		{
			this.image = image;
			this.Name = name;
		}

		private readonly Image image;

		public Icon Icon { get; }
		public string Name { get; }
		public Image Image => this.image ?? this.Icon?.ToBitmap();

		/// <summary>A picture given where an image item is stored becomes an item without name.</summary>
		public static implicit operator ImageItem(Image image) => image == null ? null : new ImageItem(image, null);
	}
}
