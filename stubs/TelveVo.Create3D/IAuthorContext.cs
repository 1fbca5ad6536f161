// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>The host's modeling (author) context: the component and node being edited.</summary>
    public interface IAuthorContext
    {
        event EventHandler<ActiveComponentChangedEventArgs> ActiveComponentChanged;

        ISimComponent ActiveComponent { get; }

        ISimNode ActiveNode { get; }
    }
}
