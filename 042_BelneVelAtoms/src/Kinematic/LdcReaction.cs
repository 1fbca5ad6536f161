/*
 * Pairs the overload and underload modes of a load data check as a value type with member-wise
 * equality; its default value is Empty.
 */
using System;

namespace BelneVel.Atoms.Kinematic
{
    /// <summary>
    /// Load data check reaction: what the controller does on overload and on underload.
    /// </summary>
    [Serializable]
    public struct LdcReaction
    {
        public LdcReaction(LdcMode overload, LdcMode underload)
        {
            Overload = overload;
            Underload = underload;
        }

        public static LdcReaction Empty => default(LdcReaction);

        public LdcMode Overload { get; set; }

        public LdcMode Underload { get; set; }

        public static bool operator ==(LdcReaction r1, LdcReaction r2)
        {
            return r1.Overload == r2.Overload && r1.Underload == r2.Underload;
        }

        public static bool operator !=(LdcReaction r1, LdcReaction r2)
        {
            return !(r1 == r2);
        }

        public override bool Equals(object obj)
        {
            return obj is LdcReaction && this == (LdcReaction)obj;
        }

        public override int GetHashCode()
        {
            // Underload sits in the low eight bits and Overload above them, e.g. 2 and 1 give
            // 0x201 = 513. Pairs stay distinct while Underload lies between 0 and 255.
            return ((int)Overload << 8) | (int)Underload;
        }
    }
}
