using System;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.Atoms.Kinematic
{
    /// <summary>
    /// LDCMODE
    /// Load Data Compare Mode
    /// Type  STRUC Size: 2/1
    /// Comment: proportional to number
    /// Component   Type    Min Max Default Annotation  Description
    /// 
    /// ON:OFF  INT     0   2   0   0 : inactiv
    ///                             1 : warn only (only motion stop)
    ///                             2 : robot motion stop
    /// </summary>
    public enum LdcMode
    {
        /// <summary>
        /// low stop inactiv
        /// </summary>
        NONE = 0,
        /// <summary>
        /// there is an low stop and warning
        /// – there is no stop for the robot
        /// – the robot is not going into move reducing status, because the inertias are lower
        /// – if ON:OFF=1 and the warning system is not activated, it’s configuration is needed!
        /// TIP: Max load data test with the submit interpreter command “stop all robots”
        /// </summary>
        WARNONLY = 1,
        /// <summary>
        /// there is an low stop and warning - robot motion stop
        /// </summary>
        STOPROBOT = 2,

        // Names used by the scripting API (ToolsAndBases).
        None = NONE,
        WarnOnly = WARNONLY,
        StopRobot = STOPROBOT
    }
}
