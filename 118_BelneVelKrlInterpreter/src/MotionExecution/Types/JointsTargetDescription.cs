/*
 * Holds a joint-space motion target: an axis position, a target type and two approximation
 * criteria, all settable after construction.
 */
namespace BelneVel.KrlInterpreter.MotionExecution.Types
{
	public class JointsTargetDescription : IJointsTargetDescription
	{
		/// <summary>
		/// Leaves Target null and the other properties at their defaults until a caller sets them.
		/// </summary>
		public JointsTargetDescription()
		{
		}
		public JointsTargetDescription(IE6Axis position)
		{
			this.Target = position;
		}

		public TargetType TargetType { get; set; }
		public ApproximationCriteria Approximation1 { get; set; }
		public ApproximationCriteria Approximation2 { get; set; }
		public IE6Axis Target { get; set; }
	}
}
