using System;

namespace BelneVel.Atoms.Kinematic
{
    /// <summary>
    /// One joint value of the obsolete array form of a joints position.
    /// </summary>
    [Serializable]
    public struct JointPosition
    {
    }
}
