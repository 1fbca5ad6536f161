// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>Thrown by the host when a wrapper of a deleted object is used.</summary>
    public class InvalidWrapperException : Exception
    {
        public InvalidWrapperException()
        {
        }

        public InvalidWrapperException(string message)
            : base(message)
        {
        }
    }
}
