// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>A property was added to, removed from or renamed in a container.</summary>
    public class PropertyContainerChangedEventArgs : EventArgs
    {
        public PropertyContainerChangedEventArgs(PropertyContainerChangeType changeType, IProperty property)
        {
            this.ChangeType = changeType;
            this.Property = property;
        }

        public PropertyContainerChangeType ChangeType { get; }

        public IProperty Property { get; }
    }
}
