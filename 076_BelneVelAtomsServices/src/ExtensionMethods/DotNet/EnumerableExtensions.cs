#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JetBrains.Annotations;

#endregion

namespace BelneVel.AtomsServices.ExtensionMethods.DotNet
{
	/// <summary>
	/// Extensionmethods for IEnumerable.
	/// </summary>
	[PublicAPI]
	public static class EnumerableExtensions
	{
		/// <summary>
		/// This method compares the given name with all items in existingNames.
		/// If the new name already exists the new name will be changed and the method
		/// starts again.
		/// The count of existingNames should be the count of input existingnames plus one.
		/// </summary>
		/// <param name="existingNames">Existing names</param>
		/// <param name="nameHint">New name.</param>
		/// <param name="ignoreNumber">Perform simple string comparison instead of numerical comparison.</param>
		/// <param name="ignoreCasing">Ignores the casing of the strings (with ignoreNumber=true).</param>
		/// <param name="withOutSpace">True- change and add without space in name.</param>
		/// <returns>The new valid name.</returns>
		public static String GetUniqueName(this IEnumerable<String> existingNames, String nameHint,
			bool ignoreNumber = false, bool ignoreCasing = true, bool withOutSpace = false)
		{
			String newName;
			int i = 0;

			// In this mode the bare hint is returned if free. Comparison is culture-sensitive, and
			// a null entry matches only a null candidate.
			if (ignoreNumber)
			{
				newName = nameHint;
				StringComparison stringComparison = ignoreCasing
					? StringComparison.CurrentCultureIgnoreCase
					: StringComparison.CurrentCulture;
				// Compare complete strings
				while (existingNames.Any(name => name != null ? name.Equals(newName, stringComparison) : name == newName))
				{
					i++;
					newName = String.Format(CultureInfo.InvariantCulture, withOutSpace ? "{0}{1}" : "{0} {1}", nameHint, i);
				}
			}
			else
			{
				// Default behavior: Finding the "next" available number.
				do
				{
					i++;
					newName = String.Format(CultureInfo.InvariantCulture, withOutSpace ? "{0}{1}" : "{0} {1}", nameHint, i);
				} while (existingNames.Contains(newName));
			}
			return newName;
		}

		/// <summary>
		/// Returns the item at the given index.
		/// </summary>
		/// <typeparam name="TSource">The type of the source.</typeparam>
		/// <param name="source">The source.</param>
		/// <param name="index">The index.</param>
		/// <returns>the item at the given index.</returns>
		/// <exception cref="System.InvalidOperationException">Could not find item.</exception>
		public static TSource ItemAt<TSource>(this IEnumerable<TSource> source, int index)
		{
			// Lists are indexed directly. An out-of-range index on a non-empty list throws the
			// list's own exception, not InvalidOperationException.
			var list = source as IList<TSource>;
			if (list != null)
			{
				if (list.Count > 0)
				{
					return list[index];
				}
			}
			else
			{
				using (IEnumerator<TSource> enumerator = source.GetEnumerator())
				{
					// A negative index or one past the end never matches and falls through to the
					// exception.
					int idx = 0;
					while (enumerator.MoveNext())
					{
						if (idx++ == index)
						{
							return enumerator.Current;
						}
					}
				}
			}
			throw new InvalidOperationException("Could not find item.");
		}
	}
}
