using System;
using Syritia.ObjectStore.Model;

namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// A dynamic property added to a domain object at run time.
	/// </summary>
	public interface IDomainProperty : IDomainObject, IProperty
	{
		string ActualName { get; set; }
		string DisplayName { get; set; }
		bool Constant { get; set; }
		new Type ValueType { get; set; }
		new string Name { get; set; }
	}
}
