// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    public partial interface IServoController : IBehavior
    {
        string Name { get; }
        ISimNode Node { get; }
        ISimNode RootNode { get; }
        ISimNode FlangeNode { get; }
        IList<IJoint> Joints { get; }
        IList<IJoint> ExternalJoints { get; }

        /// <summary>Sets the values of the joints, in joint order.</summary>
        void SetJointValues(double[] values);
    }
}
