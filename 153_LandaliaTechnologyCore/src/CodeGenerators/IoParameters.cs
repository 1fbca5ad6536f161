/*
 * Holds string keys for I/O parameters; each value is its constant's name without the Identifier
 * suffix, so IoNumberIdentifier is "IoNumber" and PulseTimeExpressionIdentifier is
 * "PulseTimeExpression".
 */
namespace Landalia.TechnologyCore.CodeGenerators
{
	public static class IoParameters
	{
		public const string IoContIdentifier = "IoCont";
		public const string IoNameIdentifier = "IoName";
		public const string IoNumberIdentifier = "IoNumber";
		public const string IoStateIdentifier = "IoState";
		public const string IoStateExpressionIdentifier = "IoStateExpression";
		public const string IoNumberExpressionIdentifier = "IoNumberExpression";
		public const string IoExpressionIdentifier = "IoExpression";
		public const string PulseTimeIdentifier = "PulseTime";
		public const string PulseTimeExpressionIdentifier = "PulseTimeExpression";
	}
}
