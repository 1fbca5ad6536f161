/*
 * Holds the file extensions that a store recognizes and builds dialog filters and extension checks
 * from them. The extensions are settable, and the filters and checks read them on every call, so a
 * change applies to both.
 */
using System;
using System.IO;

namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// File extensions and dialog filters of the files a store opens.
	/// </summary>
	public static class FileTypes
	{
		public static string Project { get; set; } = ".wvs";
		public static string Catalog { get; set; } = ".afc";
		public static string Lexicon { get; set; } = ".afl";
		public static string DeployedProject { get; set; } = ".wvsd";
		public static string DeployedCatalog { get; set; } = ".afcd";

		/// <summary>
		/// Each filter has the form "Name (*ext)|*ext"; with Project ".wvs" this gives "Project
		/// (*.wvs)|*.wvs".
		/// </summary>
		public static string FilterAllTypesProject => "Project (*" + Project + ")|*" + Project;
		public static string FilterAllTypesCatalog => "Catalog (*" + Catalog + ")|*" + Catalog;
		public static string FilterAllTypesLexicon => "Lexicon (*" + Lexicon + ")|*" + Lexicon;
		public static string FilterCatalog => FilterAllTypesCatalog;
		/// <summary>
		/// Joins the project, catalog and lexicon filters; the deployed extensions are in no
		/// filter.
		/// </summary>
		public static string Filter => FilterAllTypesProject + "|" + FilterAllTypesCatalog + "|" + FilterAllTypesLexicon;

		public static bool IsValidProjectFile(string fileName) => HasExtension(fileName, Project);
		public static bool IsValidCatalogFile(string fileName) => HasExtension(fileName, Catalog);
		public static bool IsValidLexiconFile(string fileName) => HasExtension(fileName, Lexicon);
		/// <summary>
		/// True for any of the three plain types; the deployed extensions do not count.
		/// </summary>
		public static bool IsValidFile(string fileName) => IsValidProjectFile(fileName) || IsValidCatalogFile(fileName) || IsValidLexiconFile(fileName);

		private static bool HasExtension(string fileName, string extension)
		{
			// Null or empty gives false. Path.GetExtension keeps the dot and the comparison
			// ignores case, so "a.AFC" matches ".afc"; a name without an extension yields "" and
			// fails.
			return !string.IsNullOrEmpty(fileName) && string.Equals(Path.GetExtension(fileName), extension, StringComparison.OrdinalIgnoreCase);
		}
	}
}
