/*
 * Extends the AXIS model to E3AXIS by adding the external axes E1 to E3 at orders 6 to 8, which
 * follow the six inherited joint values. Name is hidden again with new, so the attribute uses
 * E3AXIS. The Declaration string repeats the full component list, A1 to A6 included, and keeps the
 * same order as the Order values.
 */
namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// E3AXIS typed structure.
    /// </summary>
    [KrlTypeName(Name, Declaration = Declaration)]
    public class KrlE3Axis : KrlAxis, IKrlE3Axis
    {
        private const string Declaration = "STRUC E3AXIS REAL A1, A2, A3, A4, A5, A6, E1, E2, E3";

        /// <summary>
        /// The name of the structure.
        /// </summary>
        public new const string Name = "E3AXIS";

        private double? e1;

        [KrlComponent(nameof(E1), Order = 6)]
        public double? E1
        {
            get { return this.e1; }
            set { this.ChangeComponent(ref this.e1, value, "E1"); }
        }

        private double? e2;

        [KrlComponent(nameof(E2), Order = 7)]
        public double? E2
        {
            get { return this.e2; }
            set { this.ChangeComponent(ref this.e2, value, "E2"); }
        }

        private double? e3;

        [KrlComponent(nameof(E3), Order = 8)]
        public double? E3
        {
            get { return this.e3; }
            set { this.ChangeComponent(ref this.e3, value, "E3"); }
        }

    }
}
