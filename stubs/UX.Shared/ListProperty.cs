// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Collections;
using System.Collections.Generic;
using TelveVo.Create3D;

namespace TelveVo.UX.Shared
{
    /// <summary>Editor value of a property whose value is a list (the editor shows and edits the list).</summary>
    public class ListProperty : EditorProperty
    {
        public ListProperty(IProperty property)
        {
            this.Property = property;
            if (property?.Value is IList list)
            {
                this.PropertyLists.Add(new PropertyList(list));
            }
        }

        public IProperty Property { get; }

        public IList<PropertyList> PropertyLists { get; } = new List<PropertyList>();
    }
}
