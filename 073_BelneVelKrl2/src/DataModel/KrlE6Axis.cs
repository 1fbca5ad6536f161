namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// E6AXIS typed structure.
    /// </summary>
    [KrlTypeName(Name, Declaration = Declaration)]
    public class KrlE6Axis : KrlE3Axis, IKrlE6Axis
    {
        private const string Declaration = "STRUC E6AXIS REAL A1, A2, A3, A4, A5, A6, E1, E2, E3, E4, E5, E6";

        /// <summary>
        /// The name of the structure.
        /// </summary>
        public new const string Name = "E6AXIS";

        private double? e4;

        [KrlComponent(nameof(E4), Order = 9)]
        public double? E4
        {
            get { return this.e4; }
            set { this.ChangeComponent(ref this.e4, value, "E4"); }
        }

        private double? e5;

        [KrlComponent(nameof(E5), Order = 10)]
        public double? E5
        {
            get { return this.e5; }
            set { this.ChangeComponent(ref this.e5, value, "E5"); }
        }

        private double? e6;

        [KrlComponent(nameof(E6), Order = 11)]
        public double? E6
        {
            get { return this.e6; }
            set { this.ChangeComponent(ref this.e6, value, "E6"); }
        }

        /// <summary>
        /// Creates an E6AXIS from its KRL aggregate, e.g. <c>{A1 0, A2 -90, A3 90, A4 0, A5 0, A6 0, E1 0 ...}</c>.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">Parameter aggregate is null.</exception>
        public static new KrlE6Axis FromString(string aggregate)
        {
            if (aggregate == null)
            {
                throw new System.ArgumentNullException(nameof(aggregate));
            }

            var result = new KrlE6Axis();
            result.InitializeFrom(aggregate);
            return result;
        }
    }
}
