using Syritia.ObjectStore.Model;

namespace Syritia.ObjectStore
{
	public interface IClipboardManager
	{
		bool IsSupported(object data);
		IObject GetObject(ObjectDescriptor descriptor);
		IObject GetObject(ObjectDescriptor descriptor, IComposite target);
	}
}
