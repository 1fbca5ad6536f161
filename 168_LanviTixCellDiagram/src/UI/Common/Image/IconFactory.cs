/*
 * Turns raw image bytes into an Icon, returning the cached instance when the MD5 of the same bytes
 * was seen before. BMP data is padded to a square by SimpleBitmap, wrapped in a SimpleIcon, then
 * saved and reloaded as an Icon. Other formats are decoded by GDI+ and converted through a native
 * icon handle. Each result is stored in GdiObjectCache under the hash.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace LanviTix.CellDiagram.UI.Common.Image
{
	public static class IconFactory
	{
		#region Private Fields

		private static readonly ImageHasher ImageHasher = new ImageHasher();

		#endregion Private Fields

		#region Public Methods

		public static Icon CreateIcon(byte[] imageBytes)
		{
			if (imageBytes == null)
			{
				return null;
			}
			// Any exception from hashing, decoding or saving makes the method return null instead
			// of propagating.
			try
			{
				var hashCode = ImageHasher.GetRawImageDataHashCode(imageBytes);
				var cachedIcon = GdiObjectCache.GetCachedIcon(hashCode);
				if (cachedIcon != null)
				{
					return cachedIcon;
				}

				// A null here means the bytes are not a BMP or use an unsupported header, so the
				// GDI+ path handles them.
				var simpleIcon = CreateSimpleIcon(imageBytes);
				if (simpleIcon == null)
				{
					var icon = ConvertToIcon(imageBytes);
					GdiObjectCache.AddIconCacheEntry(hashCode, icon);
					return icon;
				}

				using var mem = new MemoryStream(imageBytes.Length * 2);
				simpleIcon.Save(mem);
				mem.Position = 0;
				var result = new Icon(mem);
				GdiObjectCache.AddIconCacheEntry(hashCode, result);
				return result;
			}
			catch (Exception)
			{
				return null;
			}
		}

		public static SimpleIcon CreateSimpleIcon(byte[] imageData)
		{
			if (imageData == null)
			{
				return null;
			}

			SimpleBitmap simpleBitmap = null;
			try
			{
				simpleBitmap = SimpleBitmap.ConverFromByteArray(imageData);
			}
			catch (NotSupportedException)
			{
			}

			if (simpleBitmap == null)
			{
				return null;
			}

			var simpleIcon = new SimpleIcon();
			Color background;
			Color usedBackground;
			if (simpleBitmap.IsColorDefined(Color.FromArgb(0xFF, 0, 0xFF)))
			{
				background = Color.FromArgb(0xFF, 0, 0xFF);
				usedBackground = background;
			}
			else if (simpleBitmap.IsColorDefined(Color.FromArgb(4, 2, 4)))
			{
				background = Color.FromArgb(4, 2, 4);
				usedBackground = background;
			}
			else
			{
				// Neither preset color is present, so the pixel at column 0 of the last stored row
				// fills the padding. That pixel is also passed as the background only when it
				// matches one of the three preset colors; otherwise Color.Snow is passed.
				usedBackground = simpleBitmap.GetPixel(0, simpleBitmap.Height - 1);
				background =
				(
					usedBackground == Color.FromArgb(0xFF, 0, 0xFF) ||
					usedBackground == Color.FromArgb(0, 0xFF, 0) ||
					usedBackground == Color.FromArgb(4, 2, 4)
				) ? usedBackground : Color.Snow;
			}

			var squareBitmap = simpleBitmap.TransformToSquare(usedBackground);
			simpleIcon.AddEntry(squareBitmap, background);
			return simpleIcon;
		}

		[DllImport("user32.dll", SetLastError = true)]
		private static extern bool DestroyIcon(IntPtr hIcon);

		private static Icon ConvertToIcon(byte[] deviceImage)
		{
			Icon icon = null;
			if (deviceImage != null)
			{
				using (var memoryStream = new MemoryStream(deviceImage))
				{
					try
					{
						using var bitmap = new Bitmap(memoryStream);
						// Icon.FromHandle does not take over the handle from GetHicon, so the
						// finally block frees it with DestroyIcon after the icon has been copied
						// into a managed stream.
						var pointer = bitmap.GetHicon();
						try
						{
							var iconFromBitmap = Icon.FromHandle(pointer);
							using var ms = new MemoryStream(bitmap.Width * bitmap.Height);
							iconFromBitmap.Save(ms);
							ms.Position = 0;
							icon = new Icon(ms);
						}
						finally
						{
							DestroyIcon(pointer);
						}
					}
					catch
					{
					}
				}
			}
			return icon;
		}

		#endregion Public Methods
	}
}
