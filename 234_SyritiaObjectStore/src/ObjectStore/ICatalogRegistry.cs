namespace Syritia.ObjectStore
{
	public interface ICatalogRegistry
	{
		void Save();
	}
}
