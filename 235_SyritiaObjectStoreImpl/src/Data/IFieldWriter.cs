/*
 * Declares writing a field value under a name when an object is persisted.
 */
namespace Syritia.Internal.ObjectStore.Data
{
	public interface IFieldWriter
	{
		void Write(string name, object value);
	}
}
