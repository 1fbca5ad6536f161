// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D.Rrs
{
    /// <summary>A call of the robot controller simulation answered with a negative status.</summary>
    public class RrsNegativeStatusException : Exception
    {
        public RrsNegativeStatusException(string message, int status)
            : base(message)
        {
            this.HResult = status;
        }
    }
}
