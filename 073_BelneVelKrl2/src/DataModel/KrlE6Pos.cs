namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// E6POS typed structure.
    /// </summary>
    [KrlTypeName(Name, Declaration = Declaration)]
    public class KrlE6Pos : KrlE3Pos, IKrlE6Pos
    {
        private const string Declaration = "STRUC E6POS REAL X, Y, Z, A, B, C, S, T, E1, E2, E3, E4, E5, E6";

        /// <summary>
        /// The name of the structure.
        /// </summary>
        public new const string Name = "E6POS";

        private double? e4;

        [KrlComponent(nameof(E4), Order = 11)]
        public double? E4
        {
            get { return this.e4; }
            set { this.ChangeComponent(ref this.e4, value, "E4"); }
        }

        private double? e5;

        [KrlComponent(nameof(E5), Order = 12)]
        public double? E5
        {
            get { return this.e5; }
            set { this.ChangeComponent(ref this.e5, value, "E5"); }
        }

        private double? e6;

        [KrlComponent(nameof(E6), Order = 13)]
        public double? E6
        {
            get { return this.e6; }
            set { this.ChangeComponent(ref this.e6, value, "E6"); }
        }

        /// <summary>
        /// Creates an E6POS from its KRL aggregate, e.g. <c>{X 10, Y 0, Z 5, A 0, B 0, C 0, S 2, T 10, E1 0 ...}</c>
        /// (the <see cref="KrlPos.FromString"/> it hides creates a POS, which has no external axes).
        /// </summary>
        /// <exception cref="System.ArgumentNullException">Parameter aggregate is null.</exception>
        public static new KrlE6Pos FromString(string aggregate)
        {
            if (aggregate == null)
            {
                throw new System.ArgumentNullException(nameof(aggregate));
            }

            var result = new KrlE6Pos();
            result.InitializeFrom(aggregate);
            return result;
        }
    }
}
