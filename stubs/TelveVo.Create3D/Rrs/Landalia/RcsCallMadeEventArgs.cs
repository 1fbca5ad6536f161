// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D.Rrs.Landalia
{
    /// <summary>The motion controller called the robot controller simulation (RCS) with an operation code.</summary>
    public class RcsCallMadeEventArgs : EventArgs
    {
        public RcsCallMadeEventArgs(int opCode)
        {
            this.OpCode = opCode;
        }

        public int OpCode { get; }
    }
}
