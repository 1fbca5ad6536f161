/*
 * Holds what SetFileHeader reads from one safety file: its name, its common header, and either
 * info content or a sub-header.
 */
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.RawFileSerializer;

namespace BelneVel.SafetyConfig.CodeGeneration.CodeGenerationHelper
{
	public class FileContent
	{
		public CommonFileHeaderStruct FileHeader { get; set; }

		public bool CreateNewFile { get; set; }

		public InfoFileContentStruct InfoFileContent { get; set; }

		public string FileName { get; set; }

		public SafeDevSubHeaderStruct SubHeader { get; set; }
	}
}
