// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    public class RoutineAddedEventArgs : EventArgs
    {
        public RoutineAddedEventArgs(IRoutine routine)
        {
            this.Routine = routine;
        }

        public IRoutine Routine { get; }
    }
}
