namespace BelneVel.KRCModel.Robot
{
	using System.Globalization;

	/// <summary>
	/// A cartesian KRL FRAME: X, Y, Z and the angles A, B, C.
	/// </summary>
	public partial class Frame
	{
		public double X { get; set; }
		public double Y { get; set; }
		public double Z { get; set; }
		public double A { get; set; }
		public double B { get; set; }
		public double C { get; set; }

		/// <summary>
		/// The KRL aggregate, e.g. <c>{X 100.0, Y 0.0, Z 50.0, A 0.0, B 90.0, C 0.0}</c>.
		/// </summary>
		public override string ToString()
		{
			return "{" + this.Components() + "}";
		}

		protected virtual string Components()
		{
			return Format("X", this.X) + ", " + Format("Y", this.Y) + ", " + Format("Z", this.Z) + ", "
				+ Format("A", this.A) + ", " + Format("B", this.B) + ", " + Format("C", this.C);
		}

		protected static string Format(string name, double value)
		{
			return name + " " + value.ToString("0.0#####", CultureInfo.InvariantCulture);
		}
	}
}
