namespace BelneVel.Contracts.RuntimeManager
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the current axis positions.
    /// </summary>
    [DataContract(Namespace = "BelneVel.Contracts")]
    public class AxesValues
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AxesValues"/> class.
        /// </summary>
        /// <param name="a1">Position of axis 1.</param>
        /// <param name="a2">Position of axis 2.</param>
        /// <param name="a3">Position of axis 3.</param>
        /// <param name="a4">Position of axis 4.</param>
        /// <param name="a5">Position of axis 5.</param>
        /// <param name="a6">Position of axis 6.</param>
        /// <param name="e1">Position of external axis E1.</param>
        /// <param name="e2">Position of external axis E2.</param>
        /// <param name="e3">Position of external axis E3.</param>
        /// <param name="e4">Position of external axis E4.</param>
        /// <param name="e5">Position of external axis E5.</param>
        /// <param name="e6">Position of external axis E6.</param>
        public AxesValues(double a1, double a2, double a3, double a4, double a5, double a6, double e1, double e2, double e3, double e4, double e5, double e6)
        {
            // Arguments map one-to-one to A1–A6 and E1–E6, with no range checks or unit
            // conversion. The parameterless constructor leaves every axis at 0. All members are
            // optional, so an axis missing from incoming data also deserializes as 0 and cannot be
            // told apart from a real zero position.
            this.A1 = a1;
            this.A2 = a2;
            this.A3 = a3;
            this.A4 = a4;
            this.A5 = a5;
            this.A6 = a6;
            this.E1 = e1;
            this.E2 = e2;
            this.E3 = e3;
            this.E4 = e4;
            this.E5 = e5;
            this.E6 = e6;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AxesValues"/> class.
        /// </summary>
        public AxesValues()
        {
        }

        /// <summary>
        /// Gets or sets the position of axis 1.
        /// </summary>
        [DataMember(IsRequired = false)]
        public double A1 { get; set; }

        /// <summary>
        /// Gets or sets the position of axis 2.
        /// </summary>
        [DataMember(IsRequired = false)]
        public double A2 { get; set; }

        /// <summary>
        /// Gets or sets the position of axis 3.
        /// </summary>
        [DataMember(IsRequired = false)]
        public double A3 { get; set; }

        /// <summary>
        /// Gets or sets the position of axis 4.
        /// </summary>
        [DataMember(IsRequired = false)]
        public double A4 { get; set; }

        /// <summary>
        /// Gets or sets the position of axis 5.
        /// </summary>
        [DataMember(IsRequired = false)]
        public double A5 { get; set; }

        /// <summary>
        /// Gets or sets the position of axis 6.
        /// </summary>
        [DataMember(IsRequired = false)]
        public double A6 { get; set; }

        /// <summary>
        /// Gets or sets the position of axis E1.
        /// </summary>
        [DataMember(IsRequired = false)]
        public double E1 { get; set; }

        /// <summary>
        /// Gets or sets the position of axis E2.
        /// </summary>
        [DataMember(IsRequired = false)]
        public double E2 { get; set; }

        /// <summary>
        /// Gets or sets the position of axis E3.
        /// </summary>
        [DataMember(IsRequired = false)]
        public double E3 { get; set; }

        /// <summary>
        /// Gets or sets the position of axis E4.
        /// </summary>
        [DataMember(IsRequired = false)]
        public double E4 { get; set; }

        /// <summary>
        /// Gets or sets the position of axis E5.
        /// </summary>
        [DataMember(IsRequired = false)]
        public double E5 { get; set; }

        /// <summary>
        /// Gets or sets the position of axis E6.
        /// </summary>
        [DataMember(IsRequired = false)]
        public double E6 { get; set; }

        /// <summary>
        /// A human-readable textual representation of this object.
        /// </summary>
        /// <returns>A human-readable textual representation of this object.</returns>
        public override string ToString()
        {
            // Placeholders 0–11 must stay aligned with the argument list below. All twelve values
            // are always printed, whatever number of axes is in use. Doubles are formatted in the
            // current culture, so the decimal separator may be a comma, e.g. "A1: 12,5".
            return string.Format(
                "A1: {0}, A2: {1}, A3: {2}, A4: {3}, A5: {4}, A6: {5}, E1: {6}, E2: {7}, E3: {8}, E4: {9}, E5: {10}, E6: {11}",
                this.A1,
                this.A2,
                this.A3,
                this.A4,
                this.A5,
                this.A6,
                this.E1,
                this.E2,
                this.E3,
                this.E4,
                this.E5,
                this.E6);
        }
    }
}
