namespace BelneVel.Debugging.Grid
{
	using System.Windows;
	using System.Windows.Media;

	/// <summary>
	///     Helpers for the visual tree of the grid.
	/// </summary>
	internal static class Utils
	{
		/// <summary>
		///     Walks the visual tree up from the element's parent and returns the first <typeparamref name="T"/>, or null at the root.
		/// </summary>
		public static T GetParent<T>(DependencyObject element) where T : DependencyObject
		{
			while (element != null)
			{
				element = VisualTreeHelper.GetParent(element);
				if (element is T item)
				{
					return item;
				}
			}

			return null;
		}
	}
}
