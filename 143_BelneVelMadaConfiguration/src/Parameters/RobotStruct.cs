/*
 * Mutable value type holding one float load weight and no behavior.
 */
namespace BelneVel.MadaConfiguration.Parameters
{
	public struct RobotStruct
	{
		public float LoadWeight { get; set; }
	}
}
