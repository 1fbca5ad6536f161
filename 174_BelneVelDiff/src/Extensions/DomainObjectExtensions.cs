/*
 * Resolves catalog and machine information for domain objects in the object store and builds
 * stable keys for kinematic objects. Catalog names are first normalized by GetCatalogName, so the
 * voltage-specific catalogs share one name when a catalog is checked, loaded or searched for
 * machines. OpenOriginalCatalog loads a missing catalog file from the default catalog directory
 * and logs failures instead of throwing. The GetKey overloads identify nodes, home positions and
 * frames by their position in the owning machine's list, and fall back to Name.
 */
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using System;
using System.Reflection;
using System.IO;
using BelneVel.Atoms;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Diff.Properties;
using Syritia.ObjectStore.Model;
using MadaConfigurationInterfaces = BelneVel.MadaConfiguration.Interfaces;
using AtomsKinematicMachine = BelneVel.Atoms.KinematicMachine;
using AtomsKinematic = BelneVel.Atoms.Kinematic;

namespace BelneVel.Diff.Extensions
{
    /// <summary>
    /// The domin object extensions
    /// </summary>
    public static class DomainObjectExtensions
    {
        /// <summary>
        /// Property name under which a domain object may carry its original catalog path;
        /// GetOriginalCatalogPath reads it.
        /// </summary>
        public const string OriginalCatalogPathName = "OriginalCatalogPath";
        private const string TrafoNamePath = "Mada\\Krc\\TrafoName";

        /// <summary>
        /// Determines whether the specified objectStore contains catalog.
        /// </summary>
        public static bool CatalogExists(this IDomainObject domainObject, IObjectStore objectStore)
        {
            // A null store counts as containing the catalog, which also makes OpenOriginalCatalog
            // return before it touches the store.
            string catalogName = GetCatalogName(domainObject.GetOriginalCatalogName());
            return objectStore == null || objectStore.Solution.Catalogs.ContainsKey(catalogName);
        }

        /// <summary>
        /// Maps each voltage variant of the two machine catalogs to one shared catalog name,
        /// ignoring case, for example "landaliarobots400v" gives "Robots". Any other name is
        /// returned as is.
        /// </summary>
        private static string GetCatalogName(string name)
        {
            if (string.Equals(name, "LandaliaRobots230V",System.StringComparison.InvariantCultureIgnoreCase) ||
                string.Equals(name, "LandaliaRobots380V", StringComparison.InvariantCultureIgnoreCase) ||
                string.Equals(name, "LandaliaRobots400V", StringComparison.InvariantCultureIgnoreCase) ||
                string.Equals(name, "LandaliaRobots440V", StringComparison.InvariantCultureIgnoreCase) ||
                string.Equals(name, "LandaliaRobots480V", StringComparison.InvariantCultureIgnoreCase))
            {
                return "Robots";
            }

            if (string.Equals(name, "LandaliaExternalKinematics230V", System.StringComparison.InvariantCultureIgnoreCase) ||
                string.Equals(name, "LandaliaExternalKinematics380V", StringComparison.InvariantCultureIgnoreCase) ||
                string.Equals(name, "LandaliaExternalKinematics400V", StringComparison.InvariantCultureIgnoreCase) ||
                string.Equals(name, "LandaliaExternalKinematics440V", StringComparison.InvariantCultureIgnoreCase) ||
                string.Equals(name, "LandaliaExternalKinematics480V", StringComparison.InvariantCultureIgnoreCase))
            {
                return "ExternalKinematics";
            }

            return name;
        }

        public static MadaConfigurationInterfaces.IKinematicMachineReference GetMachineReference(this IDomainObject domainObject)
        {
            // The product name is preferred, and the original name is used only when the product
            // name is null. Returns null unless both services are available and the normalized
            // catalog is already loaded in the solution.
            string machineName = domainObject.GetProductName() ?? domainObject.GetOriginalName();
            string catalogName = GetCatalogName(domainObject.GetOriginalCatalogName());
            var objectStore = domainObject.GetService<IObjectStore>();
            var machineCatalogService = domainObject.GetService<MadaConfigurationInterfaces.IMachineCatalogService>();
            if (objectStore != null && machineCatalogService != null && objectStore.Solution.Catalogs.TryGetValue(catalogName, out ICatalog catalog))
            {
                var machinesCatalogHandler = machineCatalogService.GetMachinesCatalogHandler(catalog);
                return machinesCatalogHandler.GetMachine(machineName);
            }

            return null;
        }

        /// <summary>
        /// Gets the original catalog path of an DomainObject
        /// </summary>
        public static string GetOriginalCatalogPath(this IDomainObject domainObject)
        {
            if (domainObject == null)
            {
                return null;
            }

            // A module type's source catalog takes precedence over the stored property; an empty
            // SourceCatalogName falls through to the property.
            if (domainObject is IDomainModule moduleItem && moduleItem.ModuleType != null && string.IsNullOrEmpty(moduleItem.ModuleType.SourceCatalogName) == false)
            {
                // domainObject can be from type KinematicMachine
                return moduleItem.ModuleType.SourceCatalogName;
            }

            // Checked first, so objects without the property give null and never reach
            // GetPropertyValue.
            if (domainObject.ContainsProperty(OriginalCatalogPathName) == false)
            {
                return null;
            }

            return domainObject.GetPropertyValue<string>(OriginalCatalogPathName);
        }

        /// <summary>
        /// Open the catalog of a the currentCatalog in the new one
        /// </summary>
        public static void OpenOriginalCatalog(this IDomainObject domainObject, IObjectStore objectStore)
        {
            if (domainObject.CatalogExists(objectStore))
            {
                return;
            }

            string catalogName = GetCatalogName(domainObject.GetOriginalCatalogName());
            // The file name is the normalized catalog name plus the store's configured catalog
            // extension, placed in the default catalog directory.
            catalogName += objectStore.Configuration.CatalogExtension;
            string path = Path.Combine(objectStore.GetDefaultCatalogDirectory(), catalogName);
            try
            {
                // A missing file is skipped without a message, and the catalog stays unloaded.
                if (File.Exists(path))
                {
                    objectStore.Solution.AddCatalog(path);
                }
            }
            catch (InvalidDataException)
            {
                // Load failures are logged, never rethrown. Corrupt data gets its own message, and
                // C# requires this more specific clause to stay before the general Exception
                // clause.
                MessageLoggerExtensions.WriteDiffError(() => Resources.OpenCatalogInvalidCatalogErrorMessage, path);
            }
            catch (Exception)
            {
                MessageLoggerExtensions.WriteDiffError(() => Resources.OpenCatalogErrorMessage, path);
            }
        }

        /// <summary>
        /// Merge protocols are written to a "MergeProtocols" folder beside the open solution, or in the temp folder without one.
        /// </summary>
        public static string GetMergeProtocolDirectory(this IObjectStore objectStore)
        {
            var solutionFile = objectStore.Solution?.ConnectionString;
            // The connection string is used as the solution file path, and a relative path is
            // resolved against the current working directory. The folder itself is not created
            // here.
            var baseDirectory = string.IsNullOrEmpty(solutionFile) ? Path.GetTempPath() : Path.GetDirectoryName(Path.GetFullPath(solutionFile));
            return Path.Combine(baseDirectory, "MergeProtocols");
        }

        public static string GetDefaultCatalogDirectory(this IObjectStore objectStore)
        {
            // Rooted paths are used as configured. Relative ones are anchored at the folder of the
            // executing assembly, e.g. ".\Catalogs" becomes "Catalogs" under that folder once
            // leading dots and backslashes are trimmed.
            string catalogDirectory = objectStore.Configuration.DefaultCatalogDirectory;
            if (Path.IsPathRooted(catalogDirectory) == false)
            {
                string directory = Assembly.GetExecutingAssembly().Location;
                directory = Path.GetDirectoryName(directory);
                catalogDirectory = catalogDirectory.TrimStart('.', '\\');
                // Without an assembly folder, the trimmed relative path is returned as is.
                if (directory != null)
                {
                    catalogDirectory = Path.Combine(directory, catalogDirectory);
                }
            }

            return catalogDirectory;
        }


        public static string GetKey(this IDomainObject domainObject)
        {
            // The type checks run in this order, so an object that implements several of these
            // interfaces gets the key of the first match.
            if (domainObject is AtomsKinematicMachine.IKinematicNode kinematicNode)
            {
                return kinematicNode.GetKey();
            }

            if (domainObject is AtomsKinematic.IJointsPosition jointsPosition)
            {
                return jointsPosition.GetKey();
            }

            if (domainObject is AtomsKinematic.IGeometricFrame geometricFrame)
            {
                return geometricFrame.GetKey();
            }

            return domainObject.Name;
        }

        public static string GetKey(this AtomsKinematicMachine.IKinematicNode kinematicNode)
        {
            if (kinematicNode.KinematicMachine != null)
            {
                // Node positions are 1-based. A node missing from the list gets -1 from IndexOf,
                // which becomes 0 and falls back to Name. Example: the third node, with display
                // name "A3", gives "KinematicNodes#A3#3".
                int index = kinematicNode.KinematicMachine.KinematicNodes.IndexOf(kinematicNode) + 1;
                if (index > 0)
                {
                    return $"KinematicNodes#{kinematicNode.DisplayName}#{index}";
                }
            }

            return kinematicNode.Name;
        }

        public static string GetKey(this AtomsKinematic.IJointsPosition jointsPosition)
        {
            if (jointsPosition.KinematicMachine != null)
            {
                // Unlike node keys, home position indices are 0-based and carry no display name,
                // e.g. the first entry gives "HomePositions#JointsPosition#0".
                int index = jointsPosition.KinematicMachine.HomePositions.IndexOf(jointsPosition);
                if (index >= 0)
                {
                    return $"HomePositions#JointsPosition#{index}";
                }
            }

            return jointsPosition.Name;
        }

        public static string GetKey(this AtomsKinematic.IGeometricFrame geometricFrame)
        {
            // Only frames whose direct parent is a machine get an index key; all others fall back
            // to Name.
            if (geometricFrame.Parent is AtomsKinematicMachine.IKinematicMachine kinematicMachine)
            {
                int index = kinematicMachine.GeometricFrames.IndexOf(geometricFrame);
                if (index >= 0)
                {
                    return $"GeometricFrames#GeometricFrame#{index}";
                }
            }

            return geometricFrame.Name;
        }

        private static AtomsKinematicMachine.IKinematicMachine GetObject(IComposite parent, string searchString)
        {
            foreach (IObject subObject in parent.Children)
            {
                if (subObject is AtomsKinematicMachine.IKinematicMachine kinematicMachine && kinematicMachine.PropertiesRoot.ContainsProperty(TrafoNamePath))
                {
                    if (searchString.Equals(kinematicMachine.PropertiesRoot.GetProperty(TrafoNamePath).Value as string, StringComparison.OrdinalIgnoreCase))
                    {
                        return kinematicMachine;
                    }
                }
                else if (subObject is IFolder subFolder)
                {
                    var kinematicMachineResult = GetObject(subFolder, searchString);
                    if (kinematicMachineResult != null)
                    {
                        return kinematicMachineResult;
                    }
                }
            }

            return null;
        }
    }
}
