namespace BelneVel.KRCModel.Robot
{
	using System.Globalization;

	/// <summary>
	/// A KRL E6AXIS: the robot axes A1 to A6 and the external axes E1 to E6.
	/// </summary>
	public class E6Axis
	{
		public double A1 { get; set; }
		public double A2 { get; set; }
		public double A3 { get; set; }
		public double A4 { get; set; }
		public double A5 { get; set; }
		public double A6 { get; set; }
		public double E1 { get; set; }
		public double E2 { get; set; }
		public double E3 { get; set; }
		public double E4 { get; set; }
		public double E5 { get; set; }
		public double E6 { get; set; }

		/// <summary>
		/// The KRL aggregate, e.g. <c>{A1 0.0, A2 -90.0, ...}</c>.
		/// </summary>
		public override string ToString()
		{
			double[] values = { this.A1, this.A2, this.A3, this.A4, this.A5, this.A6, this.E1, this.E2, this.E3, this.E4, this.E5, this.E6 };
			string[] names = { "A1", "A2", "A3", "A4", "A5", "A6", "E1", "E2", "E3", "E4", "E5", "E6" };
			string[] parts = new string[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				parts[i] = names[i] + " " + values[i].ToString("0.0#####", CultureInfo.InvariantCulture);
			}
			return "{" + string.Join(", ", parts) + "}";
		}
	}
}
