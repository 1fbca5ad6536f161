// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;
using TelveVo.UX.Shared;

namespace TelveVo.Create3D
{
    public partial interface ITeachContext
    {
        event EventHandler<ActiveRobotChangeEventArgs> ActiveRobotChanged;
    }
}
