using System.Collections.Generic;

using static BelneVel.ManagedKernelSystem.Math.SwigUtils;

namespace BelneVel.ManagedKernelSystem.Math
{
    /// <summary>
    /// The constructors from values and the reading of the external axes.
    /// </summary>
    public partial class CartesianPosition
    {
        public CartesianPosition(double x, double y, double z, double a, double b, double c, int status)
            : this()
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
            this.A = a;
            this.B = b;
            this.C = c;
            this.Status = status;
        }

        public CartesianPosition(double x, double y, double z, double a, double b, double c, int status, int turn)
            : this(x, y, z, a, b, c, status)
        {
            this.Turn = turn;
        }


        /// <summary>
        /// The external axes that are set, keyed by their EExtAxisNames number.
        /// </summary>
        public virtual unsafe Dictionary<int, double> ExternalAxisPositions
        {
            get
            {
                var values = new Dictionary<int, double>();
                for (int i = 0; i < 6; i++)
                {
                    double? value = CCartesianPosition_Get(this.position, (EExtAxisNames)i);
                    if (value.HasValue)
                    {
                        values.Add(i, value.Value);
                    }
                }

                return values;
            }
        }

        /// <summary>
        /// The index uses the EExtAxisNames numbering, as SetExternalAxisValue; an unset axis reads
        /// as the invalid marker.
        /// </summary>
        public virtual unsafe double GetExternalAxisValue(int index)
        {
            return CCartesianPosition_Get(this.position, (EExtAxisNames)index) ?? DInvalid();
        }
    }
}
