using System;

namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// Marks a member whose hand-written implementation the code generator keeps.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
	public sealed class KeepImplementationAttribute : Attribute
	{
	}
}
