using System;
using System.ComponentModel;

namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// An entry of a property view standing for one property of an object: selecting it selects the
	/// property's value (a domain object, a domain object list or any other value).
	/// </summary>
	public class PropertyObject
	{
		public PropertyObject(object owner, string propertyName)
		{
			if (owner == null)
			{
				throw new ArgumentNullException(nameof(owner));
			}

			this.Owner = owner;
			this.PropertyName = propertyName ?? throw new ArgumentNullException(nameof(propertyName));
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

		/// <summary>The name of the shown property.</summary>
		public string PropertyName { get; }

		/// <summary>
		/// The current value of the property on <see cref="Owner"/> (read each time); null when the owner
		/// has no such property.
		/// </summary>
		public object Value
		{
			get
			{
				PropertyDescriptor descriptor = TypeDescriptor.GetProperties(this.Owner)[this.PropertyName];
				return descriptor?.GetValue(this.Owner);
			}
		}

		public override string ToString()
		{
			return this.PropertyName;
		}
		/// <summary>The property shown.</summary>
		public PropertyDescriptor Property { get; }

		/// <summary>The property's name.</summary>
		public string Name => this.Property.Name;

		/// <summary>The property's current value.</summary>
		public object Value => this.Property.GetValue(this.Owner);

		public override string ToString() => this.Property.DisplayName;
	}
}
