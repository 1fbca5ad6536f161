using System.Collections.Generic;

namespace BelneVel.Atoms.Kinematic
{
    public partial struct Frame
    {
        /// <summary>The values in the order X, Y, Z, A, B, C; no list gives the zero frame.</summary>
        public Frame(IList<double> values)
            : this(values == null ? new double[6] : new List<double>(values).ToArray())
        {
        }
    }
}
