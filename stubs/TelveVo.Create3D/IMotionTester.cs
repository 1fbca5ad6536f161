// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>Tests a motion target on the robot without moving it.</summary>
    public interface IMotionTester : IDisposable
    {
        IMotionTarget CurrentTarget { get; set; }
    }
}
