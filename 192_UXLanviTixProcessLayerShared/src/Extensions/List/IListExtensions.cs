using System;
using System.Collections.Generic;

using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.Shared.Extensions.List
{
	/// <summary>
	/// Interface to extended standard methodes of a <see cref="IList{T}"/>.
	/// </summary>
	public interface IListExtensions
	{
		/// <summary>
		/// Methode to compare two <see cref="IList{T}"/> with a used defined equals algorithm.
		/// </summary>
		/// <typeparam name="T">The <see cref="IList{T}"/> to be handled.</typeparam>
		/// <param name="me">this.</param>
		/// <param name="list">List to be compared to.</param>
		/// <param name="compare">The function defining how to compare the items.</param>
		bool AreEqualData<T>(IList<T> me, IList<T> list, Func<T, T, bool> compare);

		/// <summary>
		/// Methode to set a simple value in a <see cref="IList{IProperty}"/>.
		/// </summary>
		/// <typeparam name="T">The generic property.</typeparam>
		/// <param name="me">this</param>
		/// <param name="name">The sought name.</param>
		/// <param name="value">The new value.</param>
		/// <returns>The property set.</returns>
		IProperty SetOrAddProperty<T>(IList<IProperty> me, string name, T value);
	}
}
