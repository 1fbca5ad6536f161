/*
 * Stores update bundles, target lists and rollout metadata as plain files in three injected
 * folders. Bundles are JSON instruction sets written or copied into the bundle folder and reread
 * through UpdateBundle.FromFile. Target lists are XML files named after the list plus ".targets",
 * in which user names and passwords are written, encrypted, only when a password is supplied.
 * Rollouts are subfolders holding an info XML file. The listing methods are lazy iterators that
 * log and skip unreadable entries rather than failing the whole listing.
 */
namespace BelneVel.UpdateManager.Persistence
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Xml.Linq;
    using Syritia.Components;
    using CoreUtil;
    using CoreUtil.ExtensionMethods;
    using CoreUtil.IO;
    using CoreUtil.Logging;
    using JetBrains.Annotations;
    using Update.ClientUtils;
    using Update.ClientUtils.FileLoading.Packages;
    using Update.ClientUtils.RolloutManagement;
    using Update.Core;
    using Data;
    using SessionManagement;

    /// <summary>
    /// Simple persistence implementation with dump storage files.
    /// </summary>
    internal partial class FlatFolderPersistence : IUpdateManagerPersistence
    {
        [NotNull]
        private readonly IRolloutDirectory rolloutDirectory;

        private readonly BelneVel.CoreUtil.Logging.ITraceLogger logger = LoggerFactory.GetLogger(typeof(FlatFolderPersistence));
        private readonly ITargetsDirectory targetsDirectory;
        /// <summary>
        /// Not readonly because SetBundleDirectory replaces it; GetFullPath also reads it, so
        /// relative bundle paths in rollout info files resolve against whichever folder is current.
        /// </summary>
        private IBundleDirectory bundleDirectory;
        /// <summary>
        /// Appended to a target list's name to build its file name, and used with "*" as the search
        /// pattern when listing.
        /// </summary>
        private readonly string targetsExtension = ".targets";
        private readonly ITraceLogger traceLogger = LoggerFactory.GetLogger(typeof(FlatFolderPersistence));

        public FlatFolderPersistence(
            [NotNull] IRolloutDirectory rolloutDirectory,
            [NotNull] ITargetsDirectory targetsDirectory,
            [NotNull] IBundleDirectory bundleDirectory)
        {
            this.rolloutDirectory = rolloutDirectory ?? throw new ArgumentNullException(nameof(rolloutDirectory));
            this.targetsDirectory = targetsDirectory ?? throw new ArgumentNullException(nameof(targetsDirectory));
            this.bundleDirectory = bundleDirectory ?? throw new ArgumentNullException(nameof(bundleDirectory));
        }

        /// <summary>
        /// Writes the bundle as JSON named after the bundle's Name, so a bundle named "update1"
        /// becomes update1.scatterJob in the bundle folder.
        /// </summary>
        public void SaveUpdateBundle(IUpdateBundle updateBundle)
        {
            // Refresh the bundle directory to assure it exists and is up to date
            bundleDirectory.Refresh();
            // Create runs only when the refreshed state reports the folder missing, so an existing
            // folder is left untouched.
            if (!bundleDirectory.Exists)
            {
                bundleDirectory.Refresh();
                bundleDirectory.Create();
            }

            UpdateInstructionSet.SaveAsJson(updateBundle, Path.Combine(bundleDirectory.FullName, updateBundle.Name + ".scatterJob"));
        }

        /// <summary>
        /// Later bundle calls use the new folder; BundleInfo objects already handed out keep their
        /// old full paths.
        /// </summary>
        public void SetBundleDirectory(ISyritiaApplicationPathService pathService)
        {
            if (pathService == null)
            {
                throw new ArgumentNullException(nameof(pathService));
            }

            bundleDirectory = new BundleDirectory(pathService);
        }

        /// <summary>
        /// Returns null when the source file is missing. Otherwise it copies the file into the
        /// bundle folder under the same file name, replacing any file already there, and returns
        /// info for the copy. The content is not parsed here, so an unreadable file is only noticed
        /// later when it is listed or loaded.
        /// </summary>
        public Data.BundleInfo ImportBundle(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }

            // Refresh the bundle directory to assure it exists and is up to date
            bundleDirectory.Refresh();
            if (!bundleDirectory.Exists)
            {
                bundleDirectory.Refresh();
                bundleDirectory.Create();
            }

            // The fallback to an empty string keeps Path.Combine from receiving null.
            var absolutePath = Path.Combine(bundleDirectory.FullName, Path.GetFileName(path) ?? string.Empty);
            File.Copy(path, absolutePath, true);
            return new Data.BundleInfo(absolutePath);
        }

        /// <summary>
        /// Checks only that the file is on disk. A null or empty name counts as not existing
        /// instead of probing for a file called just ".targets".
        /// </summary>
        public bool TargetsFileExists(IUpdateTargets targets)
        {
            if (targets == null)
            {
                throw new ArgumentNullException(nameof(targets));
            }

            if (string.IsNullOrEmpty(targets.Name))
            {
                return false;
            }

            return File.Exists(Path.Combine(targetsDirectory.FullName, targets.Name + targetsExtension));
        }

        /// <summary>
        /// Lazily yields info for each bundle-folder file that FromFile can parse. A file that
        /// throws is logged and skipped, so one bad file does not end the enumeration.
        /// </summary>
        public IEnumerable<Data.BundleInfo> GetBundleInfos()
        {
            bundleDirectory.Refresh();
            if (!bundleDirectory.Exists)
            {
                yield break;
            }

            foreach (var file in bundleDirectory.EnumerateFiles())
            {
                Data.BundleInfo bundle;

                try
                {
                    var updateBundle = UpdateBundle.FromFile(file.FullName);
                    if (updateBundle == null)
                    {
                        continue;
                    }

                    bundle = new Data.BundleInfo(file.FullName);
                }
                catch (Exception ex)
                {
                    traceLogger.Error("Error while loading file " + file.FullName);
                    traceLogger.Error(ex.ToString());
                    continue;
                }

                // The yield sits after the try because C# forbids yield return inside a try block
                // that has a catch clause.
                yield return bundle;
            }
        }

        /// <summary>
        /// Resolves the file through the bundle folder by the stored full path. It returns null
        /// when the file is gone or cannot be parsed; parse errors are logged, not thrown.
        /// </summary>
        public IUpdateBundle LoadUpdateBundle([NotNull] Data.BundleInfo selectedBundle)
        {
            if (selectedBundle == null)
            {
                throw new ArgumentNullException(nameof(selectedBundle));
            }

            var file = bundleDirectory.GetBundleFile(selectedBundle.FullName);
            if (file == null || !file.Exists)
            {
                return null;
            }

            try
            {
                return UpdateBundle.FromFile(file.FullName);
            }
            catch (Exception ex)
            {
                traceLogger.Error($"Error while loading file {selectedBundle}");
                traceLogger.Error(ex.ToString());
            }

            return null;
        }

        /// <summary>
        /// Lists each *.targets file as a name-only entry; connection details are read only when
        /// LoadTargets is called with that name.
        /// </summary>
        public IEnumerable<IUpdateTargets> GetTargets()
        {
            targetsDirectory.Refresh();
            if (!targetsDirectory.Exists)
            {
                yield break;
            }

            foreach (var file in targetsDirectory.GetFiles("*" + targetsExtension))
            {
                yield return new UpdateTargets { Name = Path.GetFileNameWithoutExtension(file.Name) };
            }
        }

        /// <summary>
        /// A password is passed on only when IncludeUserCredentials is set. Without it no
        /// encryption handler is made, and only address and server name are stored.
        /// </summary>
        public void SaveTargets(IUpdateTargets targets, SavingOptions options)
        {
            SaveTargetFile(targets.TargetInfos, targets.Name + targetsExtension, targetsDirectory,
                options.IncludeUserCredentials ? options.Password : null);
        }

        /// <summary>
        /// The name plus extension is used as a file search pattern and the first match wins; no
        /// match throws FileNotFoundException.
        /// </summary>
        public IUpdateTargets LoadTargets(string name, LoadingOptions options)
        {
            var targetFile = targetsDirectory.GetFiles(name + targetsExtension).FirstOrDefault();
            if (targetFile == null)
            {
                throw new FileNotFoundException("Targets file not found", name);
            }

            return new UpdateTargets
            {
                Name = name,
                TargetInfos = LoadTargetFile(targetFile, options)
            };
        }

        /// <summary>
        /// Yields each rollout subfolder whose info file loads; failing folders are logged inside
        /// TryLoadRolloutInfo and skipped.
        /// </summary>
        public IEnumerable<Data.RolloutInfo> GetRolloutInfos()
        {
            foreach (var candidate in rolloutDirectory.GetRolloutDirectories())
            {
                Data.RolloutInfo info;
                if (TryLoadRolloutInfo(candidate, out info))
                {
                    yield return info;
                }
            }
        }

        /// <summary>
        /// Turns any exception from LoadRolloutInfo into a false result with info set to null,
        /// logging the exception first.
        /// </summary>
        internal bool TryLoadRolloutInfo(IDirectoryInfo candidate, out Data.RolloutInfo info)
        {
            try
            {
                info = LoadRolloutInfo(candidate);
                return true;
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                info = null;
                return false;
            }
        }

        /// <summary>
        /// Returns null for a null, empty or whitespace password. A null handler is the signal to
        /// leave credentials out when saving and unread when loading.
        /// </summary>
        private static EncryptionHandler CreateEncryptionHandler(string password)
        {
            EncryptionHandler encryptionHandler = null;
            if (!string.IsNullOrWhiteSpace(password))
            {
                encryptionHandler = new EncryptionHandler(password);
            }

            return encryptionHandler;
        }

        private static XElement CreateTargetsElement(IEnumerable<TargetConnectionInfo> targetInfos, string password)
        {
            if (targetInfos == null)
            {
                return null;
            }

            var element = new XElement("Targets");
            // The handler is disposed once all targets are encrypted; a using block on a null
            // handler disposes nothing.
            using (var encryptionHandler = CreateEncryptionHandler(password))
            {
                foreach (var target in targetInfos)
                {
                    element.Add(EncryptTargetConnectionInfo(target, encryptionHandler));
                }
            }

            return element;
        }

        /// <summary>
        /// A CryptographicException from either decryption is rethrown as UpdateManagerException
        /// with the invalid-password message, so one failing entry aborts the whole targets load.
        /// </summary>
        private static void DecryptUserCredentials(XElement targetElement, EncryptionHandler encryptionHandler, TargetConnectionInfo targetInfo)
        {
            try
            {
                var userNameString = targetElement.GetElementValue<string>("UserName");
                if (!string.IsNullOrWhiteSpace(userNameString))
                {
                    targetInfo.Username = encryptionHandler.Decrypt(userNameString);
                }

                var passwordString = targetElement.GetElementValue<string>("Password");
                if (!string.IsNullOrWhiteSpace(passwordString))
                {
                    targetInfo.Password = encryptionHandler.Decrypt(passwordString);
                }
            }
            catch (CryptographicException ex)
            {
                throw new UpdateManagerException(SessionManagementResources.UpdateManager_SessionManagement_InvalidPassword, ex);
            }
        }

        /// <summary>
        /// Address is written in every case. ServerName, UserName and Password are added only when
        /// non-blank, and the two credentials only when a handler exists. For example, a target
        /// with only an address and user name, saved with a handler, gets Address and an encrypted
        /// UserName element.
        /// </summary>
        private static XElement EncryptTargetConnectionInfo(TargetConnectionInfo target, EncryptionHandler encryptionHandler)
        {
            var element = new XElement("Target");
            element.Add(new XElement("Address", target.Address));

            if (!string.IsNullOrWhiteSpace(target.ServerName))
            {
                element.Add(new XElement("ServerName", target.ServerName));
            }

            if (encryptionHandler == null)
            {
                return element;
            }

            if (!string.IsNullOrWhiteSpace(target.Username))
            {
                element.Add(new XElement("UserName", encryptionHandler.Encrypt(target.Username)));
            }

            if (!string.IsNullOrWhiteSpace(target.Password))
            {
                element.Add(new XElement("Password", encryptionHandler.Encrypt(target.Password)));
            }

            return element;
        }

        /// <summary>
        /// Credentials are read only when a handler exists, so a file saved with credentials but
        /// loaded without a password yields entries with no user name or password.
        /// </summary>
        private static TargetConnectionInfo LoadSingleTarget(XElement targetElement, EncryptionHandler encryptionHandler)
        {
            string address = targetElement.GetElementValue<string>("Address");
            string serverName = targetElement.GetElementValue<string>("ServerName");

            var targetInfo = new TargetConnectionInfo(address);
            if (!string.IsNullOrWhiteSpace(serverName))
            {
                targetInfo.ServerName = serverName;
            }

            if (encryptionHandler == null)
            {
                return targetInfo;
            }

            DecryptUserCredentials(targetElement, encryptionHandler, targetInfo);

            return targetInfo;
        }

        /// <summary>
        /// A missing file gives an empty list rather than an error. Otherwise the first Targets
        /// element anywhere in the XML is read, and the password is used only when
        /// RestoreUserCredentials is set.
        /// </summary>
        private static ICollection<TargetConnectionInfo> LoadTargetFile(IFileInfo targetFile, LoadingOptions options)
        {
            var result = new List<TargetConnectionInfo>();
            if (targetFile == null || !targetFile.Exists)
            {
                return result;
            }

            using (var file = targetFile.OpenRead())
            {
                result = LoadTargets(XDocument.Load(file).Descendants("Targets").FirstOrDefault(), options.RestoreUserCredentials ? options.Password : null);
            }

            return result;
        }

        private static List<TargetConnectionInfo> LoadTargets(XElement targetsElement, string password)
        {
            var result = new List<TargetConnectionInfo>();
            if (targetsElement == null)
            {
                return result;
            }

            using (var encryptionHandler = CreateEncryptionHandler(password))
            {
                // Descendants finds Target elements at any depth below Targets, not only direct
                // children.
                foreach (var targetElement in targetsElement.Descendants("Target"))
                {
                    result.Add(LoadSingleTarget(targetElement, encryptionHandler));
                }
            }

            return result;
        }

        /// <summary>
        /// Relative paths are resolved against the current bundle folder and rooted paths pass
        /// through, so "b.scatterJob" becomes the bundle folder path joined with "b.scatterJob".
        /// </summary>
        private string GetFullPath(string path)
        {
            if (!Path.IsPathRooted(path))
            {
                return Path.Combine(bundleDirectory.FullName, path);
            }

            return path;
        }

        /// <summary>
        /// A missing info file throws FileNotFoundException. A document without a root element, or
        /// without a non-blank Id, throws UpdateManagerException naming the file.
        /// </summary>
        private Data.RolloutInfo LoadRolloutInfo(IDirectoryInfo directory)
        {
            var infoFile = directory.GetFiles(RolloutDirectory.InfoFileName).FirstOrDefault();
            if (infoFile == null || !infoFile.Exists)
            {
                throw new FileNotFoundException("The rollout info file could not be found.", Path.Combine(directory.FullName, RolloutDirectory.InfoFileName));
            }

            using (var infoStream = infoFile.OpenRead())
            {
                var document = XDocument.Load(infoStream);
                if (document.Root == null)
                {
                    throw new UpdateManagerException(string.Format(SessionManagementResources.UpdateManager_SessionManagement_InvalidRolloutInfoFile, infoFile.FullName));
                }

                var id = document.Root.GetElementValue<string>("Id");
                if (string.IsNullOrWhiteSpace(id))
                {
                    throw new UpdateManagerException(string.Format(SessionManagementResources.UpdateManager_SessionManagement_InvalidRolloutInfoFile, infoFile.FullName));
                }

                Data.BundleInfo bundle = null;
                var bundleElement = document.Root.Element("Bundle");
                if (bundleElement != null)
                {
                    // The Bundle element's text gives the path and its Name attribute gives the
                    // name, rather than deriving the name from the file name.
                    bundle = new Data.BundleInfo(GetFullPath(bundleElement.Value), bundleElement.GetAttributeValue<string>("Name"));
                }

                // Values come from direct children of the root element; the PackageProvision
                // element feeds PackageProvisioningMethod, and true and 10 are passed as extra
                // arguments for ContainsCredentials and MaximumDegreeOfParallelism.
                return new Data.RolloutInfo(id)
                {
                    Name = document.Root.GetElementValue<string>("Name"),
                    BundleInfo = bundle,
                    ContainsCredentials = document.Root.GetElementValue<bool>("ContainsCredentials", true),
                    PackageProvisioningMethod = document.Root.GetElementValue<PackageProvisionMethod>("PackageProvision"),
                    MaximumDegreeOfParallelism = document.Root.GetElementValue<int>("MaximumDegreeOfParallelism", 10)
                };
            }
        }

        /// <summary>
        /// A null or empty collection writes no file, so an existing file of that name stays as it
        /// was. Otherwise the folder is created if missing and the XML saved under the given name.
        /// </summary>
        private void SaveTargetFile(ICollection<TargetConnectionInfo> targetInfos, string name, IDirectoryInfo directory, string password)
        {
            if (targetInfos == null || !targetInfos.Any())
            {
                logger.Debug("Not targets were saved for name {0}", name);
                return;
            }

            // The element is non-null here because the guard above already rejected a null
            // collection.
            var element = CreateTargetsElement(targetInfos, password);
            var targetDocument = new XDocument(element);
            if (!directory.Exists)
            {
                directory.Create();
            }

            var fullName = Path.Combine(directory.FullName, name);
            targetDocument.Save(fullName);
        }
    }
}
