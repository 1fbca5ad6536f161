/*
 * NotParallel is fixed at 0; Parallel and SpecialKinematic follow as 1 and 2.
 */
namespace BelneVel.MadaConfiguration.KrcTypes
{
	public enum A4Parallel
	{
		NotParallel = 0,
		Parallel,
		SpecialKinematic
	}
}
