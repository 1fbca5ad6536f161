using System;

namespace Syritia.UIFramework
{
    /// <summary>
    /// A component that shows the destinations of jump URIs of its scheme.
    /// </summary>
    public interface IJumpResolver
    {
        bool CanJump(Uri destination);

        void JumpTo(Uri destination, object tag);
    }
}
