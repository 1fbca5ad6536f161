// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.UX.Shared
{
    /// <summary>A layout element that embeds a control of the given type with its view model.</summary>
    public class ControlDescription : LayoutElement
    {
        public Type ControlType { get; set; }

        public object ControlViewModel { get; set; }

        public string Content { get; set; }

        public PropertyDescription PropertyDescription { get; set; }

        public string PropertyName { get; set; }
    }
}
