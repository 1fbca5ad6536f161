/*
 * Keys for inline form use, comment, code generation and SimId; each value repeats its constant's
 * name minus Identifier.
 */
using Landalia.TechnologyCore.CodeGenerators;

namespace Landalia.TechnologyCore.CodeGenerators
{
	public static class SharedParameters
	{
		public const string UseInlineFormIdentifier = "UseInlineForm";

		public const string CommentIdentifier = "Comment";

		public const string CodeGenerationIdentifier = "CodeGeneration";
		public const string SimIdIdentifier = "SimId";
	}
}
