using System.Collections;

namespace Syritia.UIFramework
{
    /// <summary>
    /// A selection: the selected objects and the one that has the focus.
    /// </summary>
    public interface ISelectedObject
    {
        object FocusedObject { get; }

        object SelectedObject { get; }

        IList SelectedObjects { get; }
    }
}
