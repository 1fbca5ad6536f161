/*
 * Internal three-way choice of Distance, Last and Next, with values 0 to 2.
 */
namespace BelneVel.KrlInterpreter.Memory.Values.MotionRelevant
{
	internal enum DistanceType
	{
		Distance,
		Last,
		Next
	}
}
