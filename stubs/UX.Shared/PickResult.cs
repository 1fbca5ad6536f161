// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using TelveVo.Create3D;

namespace TelveVo.UX.Shared
{
    /// <summary>The result of a pick in the 3D view: what kind of object was hit and the object.</summary>
    public class PickResult
    {
        public PickResult(SelectionTypes objectType, object pickedObject, object pickedPoint, IPropertyContainer pickedContainer)
        {
            ObjectType = objectType;
            PickedObject = pickedObject;
        }

        public SelectionTypes ObjectType { get; }

        public object PickedObject { get; }
    }
}
