namespace BelneVel.KRCModel.Robot
{
	using System.Globalization;

	/// <summary>
	/// A KRL POS: a frame with status and turn.
	/// </summary>
	public class Pos : Frame
	{
		public int Status { get; set; }
		public int Turn { get; set; }

		protected override string Components()
		{
			return base.Components() + ", S " + this.Status.ToString(CultureInfo.InvariantCulture)
				+ ", T " + this.Turn.ToString(CultureInfo.InvariantCulture);
		}
	}
}
