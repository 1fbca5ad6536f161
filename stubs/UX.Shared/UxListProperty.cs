// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using TelveVo.Create3D;

namespace TelveVo.UX.Shared
{
    /// <summary>A property whose value is a list of items (e.g. picked nodes); it starts with an empty list.</summary>
    public class UxListProperty<T> : UxProperty<List<T>>
    {
        public UxListProperty()
        {
            this.Value = new List<T>();
        }

        /// <summary>The items the list may take.</summary>
        public new Collection<PropertyAllowedValue> AllowedValues { get; set; }
    }
}
