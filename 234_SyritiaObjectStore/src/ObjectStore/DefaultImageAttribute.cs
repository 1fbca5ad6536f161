using System;
using System.Runtime.CompilerServices;

namespace Syritia.ObjectStore
{
	/// <summary>
	/// Marks the image a domain object is shown with; the static members get and set the image of one object.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Property)]
	public sealed class DefaultImageAttribute : Attribute
	{
		private static readonly ConditionalWeakTable<object, ImageItem> Images = new ConditionalWeakTable<object, ImageItem>();

		public static object GetValue(object domainObject)
		{
			return Find(domainObject)?.Icon;
		}

		public static string GetName(object domainObject)
		{
			return Find(domainObject)?.Name;
		}

		public static void SetValue(object domainObject, object image)
		{
			if (domainObject == null)
			{
				return;
			}

			Images.Remove(domainObject);
			var item = image as ImageItem ?? new ImageItem(image as System.Drawing.Icon, null);
			Images.Add(domainObject, item);
		}

		private static ImageItem Find(object domainObject)
		{
			return domainObject != null && Images.TryGetValue(domainObject, out var item) ? item : null;
		}
	}
}
