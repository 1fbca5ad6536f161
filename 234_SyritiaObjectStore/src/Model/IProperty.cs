using System;

namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// A dynamic property of an object.
	/// </summary>
	public interface IProperty
	{
		string Name { get; }
		string DisplayName { get; }
		string Unit { get; }
		Type ValueType { get; }
		object Value { get; set; }
	}
}
