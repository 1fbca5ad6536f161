using System;
using System.Collections.Generic;

using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.Shared.Extensions.List
{
	/// <summary>
	/// Represents the static main class for managing <see cref="IList{T}"/> (like compare lists and get/set properties).
	/// Contains an implementation of an <see cref="IListExtensions"/> acceesing the implementation.
	/// </summary>
	public static class ListExtensions
	{
		/// <summary>The actual implementation.</summary>
		public static IListExtensions Implementation { get; set; } = new ListExtensionsImplementation();

		/// <summary>
		/// Methode to compare two <see cref="IList{T}"/> used defined equals algorithm.
		/// </summary>
		/// <typeparam name="T"><see cref="IList{T}"/> </typeparam>
		/// <param name="me">this.</param>
		/// <param name="list">List to be compared to.</param>
		/// <param name="compare">The function defining how to compare the items.</param>
		public static bool AreEqualData<T>(this IList<T> me, IList<T> list, Func<T, T, bool> compare)
		{
			// A null "me" throws in the default implementation, while a null list or comparer only
			// gives false.
			return Implementation.AreEqualData(me, list, compare);
		}

		/// <summary>
		/// Methode to set a simple value in a <see cref="IList{IProperty}"/>.
		/// </summary>
		/// <typeparam name="T">The generic property.</typeparam>
		/// <param name="me">this</param>
		/// <param name="name">The sought name.</param>
		/// <param name="value">The new value.</param>
		/// <returns>The property set.</returns>
		public static IProperty SetOrAddProperty<T>(this IList<IProperty> me, string name, T value)
		{
			// Updates the first property with a matching name or appends a new UxProperty, so the
			// list is changed in place.
			return Implementation.SetOrAddProperty(me, name, value);
		}
	}
}
