namespace BelneVel.Contracts.RuntimeManager
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a cartesian position.
    /// </summary>
    [DataContract(Namespace = "BelneVel.Contracts")]
    public class CartesianPosition
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CartesianPosition"/> class.
        /// </summary>
        /// <param name="x">X position.</param>
        /// <param name="y">Y position.</param>
        /// <param name="z">Z position.</param>
        /// <param name="a">Angle around the Z.</param>
        /// <param name="b">Angle around the Y.</param>
        /// <param name="c">Angle around the X.</param>
        /// <param name="status">Axis placement mode.</param>
        /// <param name="turn">Turn (rotation) of axes 4 to 6.</param>
        public CartesianPosition(double x, double y, double z, double a, double b, double c, int status, int turn)
        {
            // A, B and C are rotations about Z, Y and X in that order, not about X, Y, Z. Status
            // and Turn are integers passed through unchecked. The members carry no Order, so
            // DataContractSerializer writes them alphabetically: A, B, C, Status, Turn, X, Y, Z.
            // Each member is optional and defaults to 0 when absent.
            this.X = x;
            this.Y = y;
            this.Z = z;
            this.A = a;
            this.B = b;
            this.C = c;
            this.Status = status;
            this.Turn = turn;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CartesianPosition"/> class.
        /// </summary>
        public CartesianPosition()
        {
        }

        /// <summary>
        /// Gets or sets the angle around the Z.
        /// </summary>
        [DataMember(IsRequired = false)]
        public double A { get; set; }

        /// <summary>
        /// Gets or sets the angle around the Y.
        /// </summary>
        [DataMember(IsRequired = false)]
        public double B { get; set; }

        /// <summary>
        /// Gets or sets the angle around the X.
        /// </summary>
        [DataMember(IsRequired = false)]
        public double C { get; set; }

        /// <summary>
        /// Gets or sets the axis placement mode.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int Status { get; set; }

        /// <summary>
        /// Gets or sets the turn (rotation) of axes 4 to 6.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int Turn { get; set; }

        /// <summary>
        /// Gets or sets the X position.
        /// </summary>
        [DataMember(IsRequired = false)]
        public double X { get; set; }

        /// <summary>
        /// Gets or sets the Y position.
        /// </summary>
        [DataMember(IsRequired = false)]
        public double Y { get; set; }

        /// <summary>
        /// Gets or sets the Z position.
        /// </summary>
        [DataMember(IsRequired = false)]
        public double Z { get; set; }

        /// <summary>
        /// A human-readable textual representation of this object.
        /// </summary>
        /// <returns>A human-readable textual representation of this object.</returns>
        public override string ToString()
        {
            // Prints in the order X, Y, Z, A, B, C, Status, Turn, which is not the wire order.
            // Doubles use the current culture.
            return string.Format("X: {0}, Y: {1}, Z: {2}, A: {3}, B: {4}, C: {5}, Status: {6}, Turn: {7}", this.X, this.Y, this.Z, this.A, this.B, this.C, this.Status, this.Turn);
        }
    }
}
