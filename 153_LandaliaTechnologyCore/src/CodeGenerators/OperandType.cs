/*
 * Logical operator choice; None, the zero default, stands for no operator.
 */
namespace Landalia.TechnologyCore.CodeGenerators
{
	public enum OperandType
	{
		None,
		And,
		Or,
		Exor
	}
}
