using System.Windows.Forms;
using Syritia.ObjectStore.Model;

namespace Syritia.ObjectStore
{
	/// <summary>
	/// Copies, cuts and pastes objects of the store, and packs objects for drag and drop as <see cref="ObjectDescriptor"/>s.
	/// </summary>
	public interface IClipboardManager
	{
		bool IsSupported(object data);
		void Copy(object data);
		void Cut(params IObject[] objects);
		bool CanPaste(IComposite target);
		void Paste(IComposite target);
		void ClearClipboard();
		IDataObject GetDragData(params object[] objects);
		ObjectDescriptor[] GetDropData(IDataObject dataObject);
		ObjectDescriptor GetDescriptor(object obj);
		object GetObject(ObjectDescriptor descriptor);
		object GetObject(ObjectDescriptor descriptor, object target);
	}
}
