using System;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace Syritia.ObjectStore
{
	/// <summary>
	/// Marks the image a domain object is shown with; the static members get and set the image of one object.
	/// An object without an image of its own is shown with the default image under its type's full name
	/// (callers tell an assigned icon from the default by that name).
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Property)]
	public sealed class DefaultImageAttribute : Attribute
	{
		private static readonly ConditionalWeakTable<object, ImageItem> Images = new ConditionalWeakTable<object, ImageItem>();

		private static readonly byte[] DefaultImage = ReadDefaultImage();

		/// <summary>The object's icon (or picture), else a new copy of the default image; null for no object.</summary>
		public static object GetValue(object domainObject)
		{
			if (domainObject == null)
			{
				return null;
			}

			var item = Find(domainObject);
			if (item?.Icon != null)
			{
				return item.Icon;
			}

			if (item?.Image != null)
			{
				return item.Image;
			}

			using (var stream = new System.IO.MemoryStream(DefaultImage))
			{
				return new Icon(stream, 16, 16);
			}
		}

		/// <summary>The name the object's image is stored under, else the full name of its type (of the type itself for a type).</summary>
		public static string GetName(object domainObject)
		{
			if (domainObject == null)
			{
				return null;
			}

			return Find(domainObject)?.Name ?? (domainObject as Type ?? domainObject.GetType()).FullName;
		}

		/// <summary>The image item assigned to the object (e.g. a module's image); null when it shows the default image.</summary>
		public static ImageItem GetImageItem(object domainObject)
		{
			return Find(domainObject);
		}

		/// <summary>Assigns an icon, picture or image item to the object; null gives it the default image again.</summary>
		public static void SetValue(object domainObject, object image)
		{
			if (domainObject == null)
			{
				return;
			}

			Images.Remove(domainObject);
			var item = image as ImageItem ?? (image is Icon icon ? new ImageItem(icon, null) : image is Image picture ? new ImageItem(picture, null) : null);
			if (item != null)
			{
				Images.Add(domainObject, item);
			}
		}

		private static ImageItem Find(object domainObject)
		{
			return domainObject != null && Images.TryGetValue(domainObject, out var item) ? item : null;
		}

		private static byte[] ReadDefaultImage()
		{
			using (var stream = typeof(DefaultImageAttribute).Assembly.GetManifestResourceStream("Syritia.ObjectStore.DefaultImage.ico"))
			using (var buffer = new System.IO.MemoryStream())
			{
				stream.CopyTo(buffer);
				return buffer.ToArray();
			}
		}
	}
}
