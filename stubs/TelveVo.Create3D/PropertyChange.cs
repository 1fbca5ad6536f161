// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>A change of an object's property from the old to the new value, for the undo stack.</summary>
    public class PropertyChange : IUndoChange
    {
        public PropertyChange(object target, string propertyName, object newValue, object oldValue)
        {
        }
    }
}
