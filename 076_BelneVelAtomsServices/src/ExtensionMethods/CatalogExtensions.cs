namespace BelneVel.AtomsServices.ExtensionMethods
{
    using Syritia.Archive;
    using Syritia.ObjectStore.Model;
    using System;
    using System.Reflection;
    using System.Xml;
    using Syritia.ObjectStore.DomainObjects;

    /// <summary>
    /// Provides a set of extension methods for <see cref="ICatalog"/>.
    /// </summary>
    public static class CatalogExtensions
    {
        /// <summary>
        /// Gets the platform version.
        /// </summary>
        /// <param name="catalog">The catalog.</param>
        /// <returns>Version of catalogs storrage</returns>
        /// <exception cref="System.InvalidOperationException">
        /// Cannot get solution archive.
        /// or
        /// Cannt get version of catalog, because solution node was not found.
        /// or
        /// Cannt get version of catalog, because version node was not found.
        /// </exception>
        public static Version GetPlatformVersion(this ICatalog catalog)
        {
            var objectStoreArchive = catalog.CustomFileArchive.Archive;
            // The InnerFolder property is looked up on the archive's base type, so this depends on
            // that exact type hierarchy. If the property does not exist, innerFolderInfo is null
            // and the next line throws.
            var baseType = objectStoreArchive.GetType().BaseType;
            if (baseType == null)
            {
                throw new InvalidOperationException();
            }

            var innerFolderInfo = baseType.GetProperty("InnerFolder", BindingFlags.NonPublic | BindingFlags.Instance);
            var innerFolder = (IArchiveFolder)innerFolderInfo.GetValue(objectStoreArchive, null);
            // The catalog file is expected two folder levels above the inner folder, named after
            // the catalog with the .afc extension.
            var solutionFile = innerFolder.Parent.Parent.GetFile(catalog.Name + ".afc");
            var xmlDocument = new XmlDocument();
            using (var stream = solutionFile.OpenRead())
            {
                xmlDocument.Load(stream);

                // A missing root node and a missing version node get separate messages so the
                // cause can be told apart.
                if (xmlDocument.SelectSingleNode("/Solution") == null)
                {
                    throw new InvalidOperationException("Cannt get version of catalog, because solution node was not found.");
                }

                var node = xmlDocument.SelectSingleNode("/Solution/Version");

                if (node == null)
                {
                    throw new InvalidOperationException("Cannt get version of catalog, because version node was not found.");
                }

                // The text must be in Version format with two to four numeric parts, for example
                // "2.1.0". Any other text throws.
                return new Version(node.InnerText);
            }
        }
    }
}
