/*
 * Typed model of the KRL AXIS structure: six REAL joint values A1 to A6, each stored as a nullable
 * double and written through ChangeComponent. The component orders 0 to 5 follow the Declaration
 * string. KrlE3Axis derives from this class and continues the numbering at order 6, so these
 * orders must not move.
 */
namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// AXIS typed structure.
    /// </summary>
    [KrlTypeName(Name, Declaration = Declaration)]
    public class KrlAxis : KrlTypedStruct, IKrlAxis
    {
        /// <summary>
        /// Private, so it only feeds the KrlTypeName attribute above; KrlE3Axis declares its own
        /// copy that repeats A1 to A6 before its extra axes.
        /// </summary>
        private const string Declaration = "STRUC AXIS REAL A1, A2, A3, A4, A5, A6";

        /// <summary>
        /// The name of the structure.
        /// </summary>
        public new const string Name = "AXIS";

        private double? a1;

        [KrlComponent(nameof(A1), Order = 0)]
        public double? A1
        {
            get { return this.a1; }
            set { this.ChangeComponent(ref this.a1, value, "A1"); }
        }

        private double? a2;

        [KrlComponent(nameof(A2), Order = 1)]
        public double? A2
        {
            get { return this.a2; }
            set { this.ChangeComponent(ref this.a2, value, "A2"); }
        }

        private double? a3;

        [KrlComponent(nameof(A3), Order = 2)]
        public double? A3
        {
            get { return this.a3; }
            set { this.ChangeComponent(ref this.a3, value, "A3"); }
        }

        private double? a4;

        [KrlComponent(nameof(A4), Order = 3)]
        public double? A4
        {
            get { return this.a4; }
            set { this.ChangeComponent(ref this.a4, value, "A4"); }
        }

        private double? a5;

        [KrlComponent(nameof(A5), Order = 4)]
        public double? A5
        {
            get { return this.a5; }
            set { this.ChangeComponent(ref this.a5, value, "A5"); }
        }

        private double? a6;

        [KrlComponent(nameof(A6), Order = 5)]
        public double? A6
        {
            get { return this.a6; }
            set { this.ChangeComponent(ref this.a6, value, "A6"); }
        }

    }
}
