using System;

namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// Marks a property whose value is the object found at a path below the owner.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class SelectAttribute : Attribute
	{
		public SelectAttribute(string path)
		{
			this.Path = path;
		}

		public string Path { get; }
	}
}
