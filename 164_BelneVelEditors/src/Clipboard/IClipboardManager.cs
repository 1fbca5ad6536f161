/*
 * Contract for a clipboard that holds several data objects, which can be cleared, appended to,
 * replaced and read by index, by format or as a list.
 */
using System.Collections.Generic;
using System.Windows;

namespace BelneVel.Editors.Clipboard
{
    public interface IClipboardManager
    {
        void Clear();

        void Append(string format, object data);

        IDataObject Get(int index);

        IDataObject Get();

        object Get(string format);

        IList<IDataObject> GetAll();

        void Set(IDataObject dataObject);
    }
}
