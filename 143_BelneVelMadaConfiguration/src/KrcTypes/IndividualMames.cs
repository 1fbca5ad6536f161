/*
 * NONE is 0 and the default value; RDC and HD follow as 1 and 2.
 */
namespace BelneVel.MadaConfiguration.KrcTypes
{
	public enum IndividualMames
	{
		NONE = 0,
		RDC,
		HD
	}
}
