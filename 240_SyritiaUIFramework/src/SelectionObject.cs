using System.Collections;
using System.Linq;

namespace Syritia.UIFramework
{
    /// <summary>
    /// The selection set as <see cref="IUIFramework.SelectedObject"/>: one object, or several with a focused one.
    /// </summary>
    public class SelectionObject : ISelectedObject
    {
        public SelectionObject(object selectedObject)
        {
            this.SelectedObjects = selectedObject == null ? new ArrayList() : new ArrayList { selectedObject };
            this.FocusedObject = selectedObject;
        }

        public SelectionObject(IEnumerable selectedObjects, object focusedObject)
        {
            this.SelectedObjects = selectedObjects == null ? new ArrayList() : new ArrayList(selectedObjects.Cast<object>().ToList());
            this.FocusedObject = focusedObject;
        }

        public object FocusedObject { get; }

        /// <summary>
        /// Gets the focused object, or the first selected one if none has the focus.
        /// </summary>
        public object SelectedObject
        {
            get
            {
                return this.FocusedObject ?? (this.SelectedObjects.Count > 0 ? this.SelectedObjects[0] : null);
            }
        }

        public IList SelectedObjects { get; }

        /// <summary>
        /// Gets the selected object if exactly one is selected, else null.
        /// </summary>
        public object GetSingleSelectedObject()
        {
            return this.SelectedObjects.Count == 1 ? this.SelectedObjects[0] : null;
        }
    }
}
