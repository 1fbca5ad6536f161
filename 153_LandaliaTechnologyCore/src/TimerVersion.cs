/*
 * Timer feature level read from ITpBasisConfiguration.TimerVersion; TimerOnly is the zero default.
 */
namespace Landalia.TechnologyCore
{
	public enum TimerVersion
	{
		TimerOnly,
		TimerWithActionTimer
	}
}
