namespace BelneVel.KRCModel.Robot
{
	/// <summary>
	/// A KRL E6POS: a POS with the external axes E1 to E6.
	/// </summary>
	public class E6Pos : Pos
	{
		public double E1 { get; set; }
		public double E2 { get; set; }
		public double E3 { get; set; }
		public double E4 { get; set; }
		public double E5 { get; set; }
		public double E6 { get; set; }

		protected override string Components()
		{
			return base.Components() + ", " + Format("E1", this.E1) + ", " + Format("E2", this.E2) + ", " + Format("E3", this.E3)
				+ ", " + Format("E4", this.E4) + ", " + Format("E5", this.E5) + ", " + Format("E6", this.E6);
		}
	}
}
