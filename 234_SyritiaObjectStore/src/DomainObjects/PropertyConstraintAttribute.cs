using System;

namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// A rule on the values a property of a domain object may take;
	/// <see cref="IDomainObjectManager.Validate"/> returns the rules a proposed value breaks.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
	public abstract class PropertyConstraintAttribute : Attribute
	{
		/// <summary>Whether <paramref name="value"/> keeps this rule.</summary>
		public abstract bool IsValid(object value);
	}
}
