using System;

namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// Marks a property (on the interface) or field (on the implementation) whose value is stored.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public sealed class PersistentAttribute : Attribute
	{
	}
}
