/*
 * Abstract contract with three pose operations: Invert on a Cartesian pose, TransformForward from
 * joint to Cartesian, and TransformInverse from Cartesian to joint, both taking base and tool
 * frames; subclasses supply the math.
 */
using BelneVel.Common.Technology.MovementBasics.Structures;

namespace BelneVel.Common.Technology.TechHandler2
{
	public abstract class Math
	{
		public abstract PositionCartesianStructure Invert(PositionCartesianStructure pos);

		public abstract PositionCartesianStructure TransformForward(PositionJointStructure pos,
		                                                            PositionCartesianStructure baseFrame,
		                                                            PositionCartesianStructure toolFrame);

		public abstract PositionJointStructure TransformInverse(PositionCartesianStructure pos,
		                                                        PositionCartesianStructure baseFrame,
		                                                        PositionCartesianStructure toolFrame);
	}
}
