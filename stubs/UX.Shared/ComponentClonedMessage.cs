// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using TelveVo.Create3D;

namespace TelveVo.UX.Shared
{
    /// <summary>Published by the host after a component was cloned.</summary>
    public class ComponentClonedMessage
    {
        public ComponentClonedMessage(ISimComponent component)
        {
            this.Component = component;
        }

        /// <summary>The clone.</summary>
        public ISimComponent Component { get; }
    }
}
