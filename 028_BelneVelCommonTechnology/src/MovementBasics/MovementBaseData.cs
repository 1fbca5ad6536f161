/*
 * Holds a movement's current CD set index, blending and APX flags, and velocity.
 */
namespace BelneVel.Common.Technology.MovementBasics
{
	public class MovementBaseData
	{
		public int CurrentCDSetIndex { get; set; }
		public bool IsBlendingEnabled { get; set; }
		public bool IsAPXEnabled { get; set; }
		public double Velocity { get; set; }
	}
}
