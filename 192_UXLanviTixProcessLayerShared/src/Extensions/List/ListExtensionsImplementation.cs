/*
 * Implements the list helpers behind ListExtensions: an element-wise comparison of two lists with
 * a caller-supplied predicate, and a set-or-add of a named property in a property list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.Shared.Extensions.List
{
	/// <summary>The implementation for the <see cref="ListExtensions"/>.</summary>
	public class ListExtensionsImplementation : IListExtensions
	{
		/// <summary>
		/// Implementation of <see cref="ListExtensions.AreEqualData{T}"/>.
		/// </summary>
		/// <inheritdoc cref="ListExtensions.AreEqualData{T}"/>
		public bool AreEqualData<T>(IList<T> me, IList<T> list, Func<T, T, bool> compare)
		{
			if (me == null)
			{
				throw new ArgumentNullException(nameof(me));
			}

			// A null other list, a null predicate or a length mismatch returns false rather than
			// throwing; only a null source list throws.
			if (list == null || list.Count != me.Count || compare == null)
			{
				return false;
			}

			for (var i = 0; i < me.Count; i++)
			{
				if (!compare(me[i], list[i]))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Implementation of <see cref="ListExtensions.SetOrAddProperty{T}"/>.
		/// </summary>
		/// <inheritdoc cref="ListExtensions.SetOrAddProperty{T}"/>
		public IProperty SetOrAddProperty<T>(IList<IProperty> me, string name, T value)
		{
			if (me == null)
			{
				throw new ArgumentNullException(nameof(me));
			}

			// Names must match exactly and the first hit is taken, so when names are duplicated
			// only the first property is updated.
			var property = me.FirstOrDefault(property => property.Name == name);
			if (property != null)
			{
				property.Value = value;
			}
			else
			{
				property = new TelveVo.UX.Shared.UxProperty<T> {Name = name, Value = value};
				me.Add(property);
			}

			return property;
		}
	}
}
