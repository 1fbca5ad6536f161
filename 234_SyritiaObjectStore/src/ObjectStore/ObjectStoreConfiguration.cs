using Syritia.Components;

namespace Syritia.ObjectStore
{
	/// <summary>
	/// Folders and archive type the store uses, kept in the configuration section "Syritia.ObjectStore".
	/// </summary>
	public class ObjectStoreConfiguration : SyritiaComponentConfiguration
	{
		public const string SectionName = "Syritia.ObjectStore";

		public static void Write(ISyritiaConfigurationService configurationService, ObjectStoreConfiguration configuration)
		{
			configurationService.WriteConfiguration(SectionName, configuration);
		}

		public string DefaultSolutionDirectory { get; set; }
		public string DefaultCatalogDirectory { get; set; }
		public string DefaultBackupDirectory { get; set; }

		/// <summary>Assembly-qualified name of the archive class project files are read with.</summary>
		public string ArchiveType { get; set; } = "Syritia.Internal.Archive.ProjectArchive, Syritia.ObjectStoreImpl";

		public string ProjectExtension { get; set; } = ".wvs";

		public string CatalogExtension { get; set; } = ".afc";

		/// <summary>Extension of the zipped project copy that is sent to a controller (a controller's archive, .asz).</summary>
		public string DeployedProjectExtension { get; set; } = ".asz";

		/// <summary>Extension of the packed catalog that an option package carries (e.g. Catalog.acz).</summary>
		public string DeployedCatalogExtension { get; set; } = ".acz";

		/// <summary>Whether a project keeps the catalog elements it uses in a catalog of its own.</summary>
		public bool UseProjectCatalog { get; set; }

		/// <summary>Whether copies keep their module type; switched off for a copy whose module type the store does not know.</summary>
		public bool SupportsModules { get; set; } = true;
	}
}
