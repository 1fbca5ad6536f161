/*
 * Mutable set of nullable joint values A1 to A6 and E1 to E6, as returned by IPositionData. A null
 * property means no value was given for that joint, so readers must check HasValue.
 */
namespace BelneVel.KrlController.Core
{
    public class JointValues
    {
        #region Public Properties

        public double? A1 { get; set; }

        public double? A2 { get; set; }

        public double? A3 { get; set; }

        public double? A4 { get; set; }

        public double? A5 { get; set; }

        public double? A6 { get; set; }

        public double? E1 { get; set; }

        public double? E2 { get; set; }

        public double? E3 { get; set; }

        public double? E4 { get; set; }

        public double? E5 { get; set; }
        public double? E6 { get; set; }

        #endregion
    }
}
