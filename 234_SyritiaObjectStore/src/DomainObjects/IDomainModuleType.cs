using System;

namespace Syritia.ObjectStore.DomainObjects
{
	public interface IDomainModuleType
	{
		string Name { get; }
		Type Member { get; }
		string SourceCatalogName { get; }
		Version Version { get; set; }
	}
}
