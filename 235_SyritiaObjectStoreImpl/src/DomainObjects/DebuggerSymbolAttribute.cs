using System;

namespace Syritia.Internal.ObjectStore
{
	/// <summary>
	/// Describes a property or method of a domain object for the debugger views.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
	public sealed class DebuggerSymbolAttribute : Attribute
	{
		public string Description { get; set; }
	}
}
