using System;
using System.ComponentModel;

namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// An entry of a property grid that stands for one property of an object (a sub-object or a list
	/// of sub-objects shown as a row); selecting the row selects this entry, whose Value is the
	/// property's current value.
	/// </summary>
	public class PropertyObject
	{
		public PropertyObject(object owner, PropertyDescriptor property)
		{
			this.Owner = owner ?? throw new ArgumentNullException(nameof(owner));
			this.Property = property ?? throw new ArgumentNullException(nameof(property));
		}

		/// <summary>The object whose property this entry shows.</summary>
		public object Owner { get; }

		/// <summary>The property shown.</summary>
		public PropertyDescriptor Property { get; }

		/// <summary>The property's name.</summary>
		public string Name => this.Property.Name;

		/// <summary>The property's current value.</summary>
		public object Value => this.Property.GetValue(this.Owner);

		public override string ToString() => this.Property.DisplayName;
	}
}
