/*
 * Fixed names, file filters and relative paths that the catalog exchange commands use to pick,
 * check, match and store catalog files.
 */
namespace BelneVel.BrisaLio.CatalogExchange.Resources
{
	public static class CatalogExchangeConstants
	{
		public static readonly string CatalogDirectoryName = "Catalogs";
		/// <summary>
		/// Compared case-sensitively with the picked file's extension during import.
		/// </summary>
		public static readonly string CatalogExtension = ".afc";
		public static readonly string CatalogRepositoryDirectoryName = "Repository";
		/// <summary>
		/// Description and pattern are the same name, so the open dialog lists only files with
		/// exactly that name.
		/// </summary>
		public static readonly string ExternalKinematicsCatalogFilter = "ExternalKinematics.afc|ExternalKinematics.afc";
		public static readonly string ExternalKinematicsNameWithExtension = "ExternalKinematics.afc";
		public static readonly string MetadataFileName = "_DATA/CatalogMetadata.xml";
		public static readonly string RobotsCatalogFilter = "Robots.afc|Robots.afc";
		public static readonly string RobotsCatalogNameWithExtension = "Robots.afc";
	}
}
