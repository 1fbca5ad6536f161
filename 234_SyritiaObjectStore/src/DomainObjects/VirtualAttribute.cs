using System;

namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// Marks a property whose value is kept as a dynamic (virtual) property of the object.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class VirtualAttribute : Attribute
	{
	}
}
