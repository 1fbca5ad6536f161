/*
 * Parameter kinds: Value (0), Key (1) or Empty (2).
 */
namespace BelneVel.KrlInterpreter
{
	public enum ParameterType
	{
		Value,
		Key,
		Empty
	}
}
