/*
 * Names the two exchange tool executables and the kit library, whose name depends on process
 * bitness.
 */
namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution
{
	using System;

	public class FileManipulationToolsConstants
	{
		public const string XchgFileToolName = "XchgFile.exe";

		public const string XchgXmlToolName = "XchgXml.exe";

		private static string kitDllName;

		/// <summary>
		/// Built on first read, then cached: a 64-bit process gets "Kit_x64.dll", a 32-bit one
		/// "Kit.dll".
		/// </summary>
		public static string KitDllName => kitDllName ?? (kitDllName = GetKitDllName());

		private static string GetKitDllName()
		{
			return "Kit" + (Environment.Is64BitProcess ? "_x64" : string.Empty) + ".dll";
		}
	}
}
