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
	}
}
