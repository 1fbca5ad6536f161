using System;

using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.Shared.Extensions
{
	/// <summary>
	/// Represents the static main class for managing UxProperties (MaxLimits like e.g.).
	/// Contains an implementation of an <see cref="IUxPropertyExtensions"/> acceesing the implementation.
	/// </summary>
	public static class UxPropertyExtensions
	{
		/// <summary>The actual implementation.</summary>
		public static IUxPropertyExtensions Implementation { get; set; } = new UxPropertyExtensionsImplementation();

		/// <summary>
		/// Streamlined <see cref="UxProperty{T}"/> method for <see cref="UxPropertyExtensions"/>.
		/// Determines whether the value lies within the allowed minimum and maximum of the property.
		/// </summary>
		/// <param name="property">The property.</param>
		/// <param name="value">The value to check.</param>
		/// <typeparam name="T">The type of the value.</typeparam>
		public static bool IsInBorders<T>(this UxProperty<T> property, T value)
		{
			// Delegates to the replaceable Implementation, so the border semantics below hold only
			// for the default implementation.
			return Implementation.IsInBorders(property, value);
		}
	}

	/// <summary>The implementation for the <see cref="UxPropertyExtensions"/>.</summary>
	public class UxPropertyExtensionsImplementation : IUxPropertyExtensions
	{
		/// <summary>
		/// Implementation of <see cref="UxPropertyExtensions.IsInBorders{T}"/>.
		/// Determines whether the value lies within the allowed minimum and maximum of the property.
		/// </summary>
		/// <inheritdoc cref="UxPropertyExtensions.IsInBorders{T}"/>
		public bool IsInBorders<T>(UxProperty<T> property, T value)
		{
			if (property == null)
			{
				throw new ArgumentNullException(nameof(property));
			}

			var origMax = property.AllowedMaximum;
			var origMin = property.AllowedMinimum;

			// CompareTo is tested by its sign, so both limits count as inside: with
			// min 0 and max 10, the values 0 and 10 pass and 11 fails. A missing limit is treated
			// as unbounded on that side.
			return (origMin == null || origMin.CompareTo(value) <= 0)
			       && (origMax == null || origMax.CompareTo(value) >= 0);
		}
	}
}
