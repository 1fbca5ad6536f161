/*
 * String keys for the default code generator and model generator. Each priority constant holds the
 * same text as its id constant.
 */
namespace BelneVel.Common.Technology.MovementBasics.CodeGeneration
{
	public static class CodeGenerationIds
	{
		public const string DefaultCodeGeneratorId = "DefaultCodeGenerator";
		public const string DefaultModelGeneratorId = "DefaultModelGenerator";
		public const string DefaultCodeGeneratorPrio = "DefaultCodeGenerator";
		public const string DefaultModelGeneratorPrio = "DefaultModelGenerator";
	}
}
