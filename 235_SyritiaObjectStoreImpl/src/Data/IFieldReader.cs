/*
 * Declares reading a persisted field value by its name as a given type.
 */
namespace Syritia.Internal.ObjectStore.Data
{
	public interface IFieldReader
	{
		T ReadValue<T>(string name);
	}
}
