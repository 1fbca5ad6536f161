#region

using System.Collections;
using JetBrains.Annotations;

#endregion

namespace BelneVel.AtomsServices.ExtensionMethods.DotNet
{
	/// <summary>
	/// Extensions for IList.
	/// </summary>
	public static class IListExtenstions
	{
		/// <summary>
		/// Determines if two <see langword="IList"/> objects contain the same items (does not care about ordering).
		/// </summary>
		/// <param name="list1">List 1.</param>
		/// <param name="list2">List 2.</param>
		/// <returns>True if both lists contain the same items.</returns>
		public static bool ContainsSameItems(this IList list1, [NotNull] IList list2)
		{
			// Lists must have the same length.
			if (list1.Count != list2.Count) return false;
			// Duplicates are not counted. Example: [a, a, b] and [a, b, b] have equal counts and
			// every item is found, so the result is true.
			foreach (object item in list2)
			{
				if (!list1.Contains(item)) return false;
			}
			return true;
		}
	}
}
