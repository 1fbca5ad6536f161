using System;

namespace Syritia.ObjectStore.DomainObjects
{
	public interface IDomainModuleType
	{
		string Name { get; }
		/// <summary>The type's name without namespace, as shown in messages.</summary>
		string SimpleName { get; }
		Type Member { get; }
		string SourceCatalogName { get; }
		Version Version { get; set; }
	}
}
