/*
 * Three choices, Const, Var and Ignore, with values 0 to 2.
 */
namespace BelneVel.KernelSystemWrapper.Spline
{
	public enum OriType
	{
		Const,
		Var,
		Ignore
	}
}
