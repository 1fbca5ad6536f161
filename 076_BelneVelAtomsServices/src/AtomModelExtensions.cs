using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.Commands;
using Syritia.Archive;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.CoreUtil.Logging;
using Syritia.ObjectStore.Model;

namespace BelneVel.AtomsServices
{
    /// <summary>
    /// Extension helpers over the object-store model: file checksums, finding and extracting mada
    /// folders, service lookup, read-only and visibility checks.
    /// </summary>
    public static class AtomModelExtensions
    {
        /// <summary>The service <typeparamref name="T"/> of the named component, or null.</summary>
        public static T GetServiceFromComponent<T>(this Syritia.Components.ISyritiaComponentFramework cf, string componentName) where T : class
        {
            return AtomsServicesComponent.GetServiceFromComponent<T>(cf, componentName);
        }

        /// <summary>
        /// Function to Compute the Checksum of the given archivefile.
        /// </summary>
        /// <param name="archiveFile">archive file</param>
        /// <returns>checksum</returns>
        public static byte[] ComputeCheckSum(this IArchiveFile archiveFile)
        {
            // Any failure to open or hash the file is logged and reported as null rather than
            // thrown, so callers must handle a null checksum.
            try
            {
                System.Security.Cryptography.MD5CryptoServiceProvider mD5CryptoServiceProvider = new System.Security.Cryptography.MD5CryptoServiceProvider();
                using (Stream stream = archiveFile.OpenRead())
                {
                    // MD5 gives a 16-byte hash of the whole stream.
                    return mD5CryptoServiceProvider.ComputeHash(stream);
                }
            }
            catch (Exception exception)
            {
                DebugLogger.WriteError(exception);
                return null;
            }
        }

        /// <summary>
        /// Function to Compute the Checksum of the FileInfo.
        /// </summary>
        /// <param name="fileInfo">The FileInfo.</param>
        /// <returns>checksum</returns>
        public static byte[] ComputeCheckSum(this FileInfo fileInfo)
        {
            // Same contract as the archive overload: errors are logged and null is returned.
            try
            {
                System.Security.Cryptography.MD5CryptoServiceProvider mD5CryptoServiceProvider = new System.Security.Cryptography.MD5CryptoServiceProvider();
                using (Stream stream = fileInfo.OpenRead())
                {
                    return mD5CryptoServiceProvider.ComputeHash(stream);
                }
            }
            catch (Exception exception)
            {
                DebugLogger.WriteError(exception);
                return null;
            }
        }


        /// <summary>
        /// Creates a new domain object using the ObjectStore.
        /// </summary>
        /// <typeparam name="T">The object type.</typeparam>
        /// <param name="objectStore">The ObjectStore.</param>
        /// <param name="name">The name of the new object.</param>
        /// <returns>The domain type.</returns>        
        public static T CreateDomainObject<T>(this Syritia.ObjectStore.IObjectStore objectStore, string name = null) where T : class
        {
	        try
	        {
                // A null or empty name goes to the unnamed overload.
                if (string.IsNullOrEmpty(name))
                {
                    return objectStore.DomainObjectManager.CreateDomainObject(typeof(T)) as T;
                }
                else
                {
                    return objectStore.DomainObjectManager.CreateDomainObject(typeof(T), name) as T;
                }
	        }
	        //Transient IDomainObject Name must be null
	        catch (ArgumentException)
	        {
                // On ArgumentException the object is created without a name, so the caller can get
                // an object that lacks the requested name.
                return objectStore.DomainObjectManager.CreateDomainObject(typeof(T)) as T;
	        }	                
        }

        /// <summary>
        /// Extracts the mada to a temporary directory using AddMadaDirToMachineCommand.BuildRootDirectoryStructure.
        /// </summary>
        /// <param name="kinematicMachine">The kinematic machine.</param>
        /// <param name="krcType">The KRC type.</param>
        /// <param name="version">The version.</param>
        /// <returns>a DirectoryInfo with the temporary extracted mada files.</returns>
        /// <exception cref="System.ArgumentNullException">kinematicMachine</exception>
        /// <exception cref="System.InvalidOperationException">Provided machine cannot contain mada, since it is not part of a project / catalog.
        /// or
        /// No Version set!
        /// or
        /// No valid KRCType set!</exception>
        public static DirectoryInfo ExtractMada(this IKinematicMachine kinematicMachine, string krcType, Version version)
        {
            // All arguments are checked before the archive is touched. A machine without a parent
            // is rejected.
            if (kinematicMachine == null)
                throw new ArgumentNullException("kinematicMachine");

            if (kinematicMachine.Parent == null)
                throw new InvalidOperationException("Provided machine cannot contain mada, since it is not part of a project / catalog.");

            if (version == null)
                throw new InvalidOperationException("No Version set!");

            if (string.IsNullOrEmpty(krcType))
                throw new InvalidOperationException("No valid KRCType set!");

            #region build storage structure
            // A missing folder for this KRC type and version yields null, not an empty temporary
            // directory.
            IArchiveFolder root = AddMadaDirToMachineCommand.BuildRootDirectoryStructure(kinematicMachine.Root().CustomFileArchive, kinematicMachine, krcType, version, false);

            if (!root.Exists)
                return null;

            // GetRandomFileName returns an 8.3 name such as "abcdefgh.xyz". Dropping the extension
            // gives a folder like %TEMP%\abcdefgh.
            DirectoryInfo temporaryDirectory = new DirectoryInfo(Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(Path.GetRandomFileName())));


            // A leftover folder with the same random name is removed so the copy starts empty.
            if (temporaryDirectory.Exists)
                temporaryDirectory.Delete(true);

            temporaryDirectory.Create();
            // Refresh updates the cached Exists state after Create.
            temporaryDirectory.Refresh();

            // The caller owns the returned directory. Nothing here deletes it later.
            root.Copy(temporaryDirectory, false, true);

            return temporaryDirectory;
            #endregion
        }

        /// <summary>
        /// Extracts the mada (= newest version) to a temporary directory.
        /// </summary>
        /// <param name="kinematicMachine">The kinematic machine.</param>
        /// <param name="krcType">The KRC type.</param>
        /// <param name="version">The version.</param>
        /// <returns>a DirectoryInfo with the temporary extracted mada files.</returns>
        /// <exception cref="System.ArgumentNullException">kinematicMachine</exception>
        /// <exception cref="System.InvalidOperationException">Provided machine cannot contain mada, since it is not part of a project / catalog.</exception>
        public static DirectoryInfo ExtractMada(this IKinematicMachine kinematicMachine, out string krcType, out Version version)
        {
            // On false, krcType can still hold a folder name while version stays null.
            if (kinematicMachine.GetNewestMadaInfo(out krcType, out version))
            {
                return kinematicMachine.ExtractMada(krcType, version);

            }
            return null;
        }

        /// <summary>
        /// Gets all controllers.
        /// </summary>
        /// <param name="network">The network.</param>
        /// <returns></returns>
        public static IList<IDeviceController> GetAllControllers(this IRobotsNetwork network)
        {
            // Team controllers come first, then the network's own controllers. Duplicates are not
            // removed.
            var allControllers = new List<IDeviceController>();
            foreach (var robot in network.RoboTeams)
            {
                allControllers.AddRange(robot.Controllers);
            }
            allControllers.AddRange(network.Controllers);
            return allControllers;
        }

        /// <summary>
        /// Gets a list of all names of available files.
        /// </summary>
        /// <param name="kinematicMachine">The kinematic machine.</param>
        /// <param name="krcType">Type of the KRC.</param>
        /// <param name="version">The version.</param>
        /// <returns></returns>
        public static IList<string> GetMadaFiles(this IKinematicMachine kinematicMachine, out string krcType, out Version version)
        {
            // Returns an empty list, never null, when no mada is found.
            if (!kinematicMachine.GetNewestMadaInfo(out krcType, out version))
            {
                return new List<string>(0);
            }

            IArchiveFolder root = AddMadaDirToMachineCommand.BuildRootDirectoryStructure(kinematicMachine.Root().CustomFileArchive, kinematicMachine, krcType, version, false);

            if (root.Exists)
            {
                // Collects full names from the version folder and all its subfolders.
                return new List<string>(GetAvailableMadaFiles(root));
            }

            return new List<string>(0);
        }

        /// <summary>
        /// Gets maximum amount of work spaces.
        /// </summary>
        /// <param name="roboTeam">The robo team.</param>
        /// <returns>Amount available work spaces.</returns>
        public static int GetMaximumWorkSpaceCount(this IRoboTeam roboTeam)
        {
            // Fixed limit. The team argument is not consulted.
            return 32;
        }
        /// <summary>
        /// Gets the newest mada info.
        /// </summary>
        /// <param name="kinematicMachine">The kinematic machine.</param>
        /// <param name="krcType">Type of the KRC.</param>
        /// <param name="version">The version.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">kinematicMachine</exception>
        /// <exception cref="System.InvalidOperationException">Provided machine cannot contain mada, since it is not part of a project / catalog.</exception>
        public static bool GetNewestMadaInfo(this IKinematicMachine kinematicMachine, out string krcType, out Version version)
        {
            if (kinematicMachine == null)
                throw new ArgumentNullException("kinematicMachine");

            if (kinematicMachine.Parent == null)
                throw new InvalidOperationException("Provided machine cannot contain mada, since it is not part of a project / catalog.");

            // The out values are reset so that every early false return leaves them null.
            krcType = null;
            version = null;

            if (string.IsNullOrEmpty(kinematicMachine.MadaRootPath))
            {
                return false;
            }

            var root = kinematicMachine.Root().CustomFileArchive.GetFolder(kinematicMachine.MadaRootPath);

            if (!root.Exists || root.Folders.Count == 0)
            {
                return false;
            }


            #region KRCType

            // Picks the folder named "KRC" (case-insensitive) if there is one. Otherwise it picks
            // the last folder enumerated.
            IArchiveFolder resultKRCType = null;
            foreach (var krcFolder in root.Folders)
            {
                resultKRCType = krcFolder;

                if (string.Compare(krcFolder.Name, "KRC", StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    krcType = krcFolder.Name;
                    break;
                }

                krcType = krcFolder.Name;
            }

            if (resultKRCType == null)
            {
                return false;
            }
            #endregion

            // Only folders under the chosen KRC type are searched. Names that parse as Version
            // compete, so "8.3" beats "8.2.1". A single number like "8" does not parse; it is
            // logged and skipped.
            IArchiveFolder resultVersion = null;
            foreach (var versionFolder in resultKRCType.Folders)
            {
                Version currentVersion;
                try
                {
                    currentVersion = new Version(versionFolder.Name);
                }
                catch (Exception exc) // Folder is no version!
                {
                    DebugLogger.WriteError(exc);
                    continue;
                }

                // The strict comparison keeps the first of equal versions, e.g. "8.2" before
                // "08.2".
                if (version == null || version < currentVersion)
                {
                    version = currentVersion;
                    resultVersion = versionFolder;
                }
            }

            return resultVersion != null;
        }
        /// <summary>
        /// Gets the service as specified type. If service cannot be provided null will be returned.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="serviceProvider"></param>
        /// <returns></returns>
        public static T GetService<T>(this IServiceProvider serviceProvider)
        {
            // A provider that itself implements T is returned directly, without asking GetService.
            return serviceProvider is T ? (T)serviceProvider : (T)serviceProvider.GetService(typeof(T));
        }


        /// <summary>
        /// Gets the service of specified type.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="syritiaComponent"></param>
        /// <returns></returns>
        public static T GetService<T>(this Syritia.Components.SyritiaComponent syritiaComponent) where T : class
        {
            // Lookup order: the component itself, then the component as a provider, then its
            // framework.
            if (syritiaComponent is T)
            {
                return syritiaComponent as T;
            }
            else if (syritiaComponent is IServiceProvider)
            {
                return GetService<T>((IServiceProvider)syritiaComponent);
            }
            else
            {
                return GetService<T>(syritiaComponent.ComponentFramework);
            }
        }

        /// <summary>
        /// Gets the service as specified type. If service cannot be provided an exception will be thrown.
        /// </summary>
        /// <typeparam name="T">The type of the service</typeparam>
        /// <param name="serviceProvider">The service provider.</param>
        /// <returns></returns>
        /// <exception cref="Syritia.Components.ServiceNotFoundException"></exception>
        public static T GetServiceSafe<T>(this IServiceProvider serviceProvider) where T : class
        {
            // Unlike GetService, a missing service throws ServiceNotFoundException with the type's
            // full name instead of returning null.
            if (serviceProvider is T)
                return (T)serviceProvider;

            Type type = typeof(T);
            T service = serviceProvider.GetService(type) as T;
            if (service == null)
            {
                throw new Syritia.Components.ServiceNotFoundException(type.FullName);
            }
            return service;
        }

        /// <summary>
        /// Determines whether the specified solution is read only.
        /// </summary>
        /// <param name="solution">The solution.</param>
        /// <returns>true if solution is read only</returns>
        public static bool IsReadOnly(this ISolution solution)
        {
            try
            {
                // ConnectionString is read as the solution file path whose read-only attribute is
                // checked. A null or closed solution counts as writable.
                return solution != null
                    && solution.IsOpen
                                && (solution.ReadOnly || ((File.GetAttributes(solution.ConnectionString) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly));
            }
            catch (Exception exc)//No rights to read solution-file
            {
                // Any failure reading the attributes counts as read-only.
                DebugLogger.WriteError(exc);
                return true;
            }
        }

        /// <summary>
        /// Collects the full names of all files in the folder and its subfolders.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <returns>The full names of all files.</returns>
        private static IEnumerable<string> GetAvailableMadaFiles(IArchiveFolder folder)
        {
            // A folder's own files are listed before those of its subfolders, recursively.
            var list = new List<string>(from file in folder.Files select file.FullName);

            foreach (var childFolder in folder.Folders)
            {
                list.AddRange(GetAvailableMadaFiles(childFolder));
            }

            return list;
        }

        public static bool IsVisibleToUser(this Atoms.Kinematic.IGeometricFrame geometricFrame)
        {
            // A null frame counts as invisible.
            return null != geometricFrame && !geometricFrame.InvisibleToUser;
        }

        public static bool IsVisibleToUser(this Atoms.PhysicalObject.IFrameReference frameReference)
        {
            // False if either the reference or its frame is null.
            return null != frameReference && IsVisibleToUser(frameReference.GeometricFrame);
        }
    }
}
