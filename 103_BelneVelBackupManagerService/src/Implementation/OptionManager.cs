/*
 * Backs up option packages and option history archives (.zkop) from a device through an option
 * package facade, and restores them later. The backup path has two parts. DownloadMissingOptions
 * saves each downloadable package into its own repository directory. DownloadOptionHistories
 * writes each installed, integrated option's history into a project backup folder. The restore
 * path has two parts as well. UploadMissingOptions reads the options a project needs from an
 * object store, then uploads the ones the device lacks from the repository.
 * UploadMissingOptionHistory then uploads the matching histories. Online faults are retried with
 * Polly, targets on network drives are first written to a local temp directory and then moved, and
 * per-option failures are stored in the option's Error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

using JetBrains.Annotations;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.OptionHandling;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.BackupManagerService.Contracts;
using BelneVel.BackupManagerService.Enums;
using BelneVel.BackupManagerService.ErrorHandling;
using BelneVel.BackupManagerService.Interfaces;
using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.OptionPackage;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.IO.Temp;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.UserFiles;
using BelneVel.OnlineServicesFacade;

using Polly;

using Version = BelneVel.Contracts.Version;

namespace BelneVel.BackupManagerService.Implementation
{
    /// <summary>
    /// Holds no per-call state besides the injected services; the static guid field is shared by
    /// every instance in the process.
    /// </summary>
    public class OptionManager : IOptionManager
    {
        /// <summary>
        /// The "Global\" prefix makes this named mutex visible across sessions, so the directory
        /// check/create and the delete below are serialized between processes, not just threads.
        /// </summary>
        private const string OptionManagerMtxName = "Global\\{BC222504-5668-44AC-8BF8-BA0C59C5F47B}/OptionManagerMtx";

        private readonly IFacadeFactory facadeFactory;
        /// <summary>
        /// Id of the object store created on first use by GetObjectStore; Guid.Empty means none has
        /// been created yet.
        /// </summary>
        private static Guid guid;

        /// <summary>
        /// serviceProvider is only consulted in GetProjectOptions, to resolve the
        /// IObjectStoreManager.
        /// </summary>
        public OptionManager(IServiceProvider serviceProvider, IOptionPackageRepository optionPackageRepository,
            IFileSystemAccess fileSystemAccess, IFacadeFactory facadeFactory)
        {
            this.facadeFactory = facadeFactory;
            ServiceProvider = serviceProvider;
            FileSystemAccess = fileSystemAccess;
            PackageRepository = optionPackageRepository;
        }
        /// <summary>
        /// Used for existence checks and file operations unless a method receives its own
        /// IFileSystemAccess parameter.
        /// </summary>
        public  IFileSystemAccess FileSystemAccess { get; set; }

        private IOptionPackageRepository PackageRepository { get; set; }

        private IServiceProvider ServiceProvider { get; set; }

        /// <summary>
        /// For each downloadable option whose directory holds no .kop yet, downloads the package
        /// and returns only the options that finished with Error still null. Handled download
        /// failures leave Error set, remove the directory and drop the option from the result
        /// without throwing. Unhandled ones remove the directory and end the whole loop by
        /// rethrowing.
        /// </summary>
        public IList<FullOptionData> DownloadMissingOptions(FullDeviceInfo deviceInfo)
        {
            IList<FullOptionData> downloadableInstalledOptions;
            // The facade here only lists options and is disposed before the loop; every download
            // attempt opens its own facade.
            using (var optionPackageFacade = facadeFactory.GetOptionPackageFacade(deviceInfo))
            {
                downloadableInstalledOptions =
                    optionPackageFacade.GetOptions().Where(o => o.CanDownloaded).ToList();
            }

            var optionWithErrors = new List<FullOptionData>(downloadableInstalledOptions.Count);
            foreach (FullOptionData option in downloadableInstalledOptions)
            {
                // This call creates the package directory when it is missing, so it has a side
                // effect even when no download follows.
                if (ShouldWrite(option))
                {
                    try
                    {
                        LogHelper.WriteInfo("Start download Option {0}.", option.Name);
                        string pathToDownloadedOption = DownloadOption(option, deviceInfo);
                        // DownloadOption reports expected failures through option.Error instead of
                        // throwing, so success is judged by Error, not by the call returning.
                        if (option.Error == null)
                        {
                            optionWithErrors.Add(option);
                            LogHelper.WriteInfo("Download Option {0} to {1} completed", option.Name, pathToDownloadedOption);
                        }
                        else
                        {
                            // Removing the directory means the next run finds no .kop file and
                            // retries this option.
                            DeleteOptionDirectory(option);
                        }
                    }
                    catch (Exception)
                    {
                        // Reached when DownloadOption rethrows its wrapped unknown error; the
                        // half-written directory is removed before the remaining options are
                        // abandoned.
                        DeleteOptionDirectory(option);
                        throw;
                    }
                }
                else
                {
                    // Reached only when the directory already contains at least one .kop file.
                    LogHelper.WriteInfo("Skip download Option {0} to {1}. Backup already exists.", option.Name, PackageRepository.GetOptionPackageDirectory(option));
                }
            }

            return optionWithErrors;
        }

        /// <summary>
        /// Returns true only when the option's directory exists and has at least one *.kop file at
        /// its top level. A missing directory is created and yields false. A failed mutex
        /// acquisition also yields false, which makes ShouldWrite allow the download.
        /// </summary>
        private bool CheckOrCreateOptionDirectory(FullOptionData option)
        {
            string packageDirectory = PackageRepository.GetOptionPackageDirectory(option);
            // Requesting initial ownership grants it only when this call creates the mutex
            // (createdNew true). Otherwise WaitOne blocks until the owner releases it. createdNew
            // is then reused as the "we own it" flag for the finally block.
            using (var mutex = new Mutex(true, OptionManagerMtxName, out var createdNew))
            {
                try
                {
                    if (!createdNew)
                    {
                        createdNew = mutex.WaitOne();
                    }

                    if (!createdNew)
                    {
                        LogHelper.WriteError("CheckOrCreateOptionDirectory: Failed to acquire Mutex for option {0}.", option.Name);
                        return false;
                    }

                    if (FileSystemAccess.DirectoryExists(packageDirectory))
                    {
                        return FileSystemAccess.GetFiles(packageDirectory, "*.kop", SearchOption.TopDirectoryOnly).Any();
                    }
                    FileSystemAccess.CreateDirectory(packageDirectory);
                    return false;
                }
                finally
                {
                    // ReleaseMutex must only be called by the owning thread, so release is tied to
                    // the ownership flag.
                    if (createdNew)
                    {
                        mutex.ReleaseMutex();
                    }
                }
            }
        }

        /// <summary>
        /// Removes the option's whole package directory under the same cross-process mutex and
        /// acquisition pattern as CheckOrCreateOptionDirectory, logging and returning without
        /// deleting if ownership is not obtained.
        /// </summary>
        private void DeleteOptionDirectory(OptionData option)
        {
            string packageDirectory = PackageRepository.GetOptionPackageDirectory(option);;

            using (var mutex = new Mutex(true, OptionManagerMtxName, out var createdNew))
            {
                try
                {
                    if (!createdNew)
                    {
                        createdNew = mutex.WaitOne();
                    }

                    if (!createdNew)
                    {
                        LogHelper.WriteError("DeleteOptionDirectory: Failed to acquire Mutex for option {0}.", option.Name);
                        return;
                    }

                    FileSystemAccess.DeleteDirectoryFailSafe(packageDirectory, true);
                }
                finally
                {
                    if (createdNew)
                    {
                        mutex.ReleaseMutex();
                    }
                }
            }
        }

        /// <summary>
        /// Deletes any earlier file at the repository path and then downloads the package there.
        /// The returned path is the same whether or not option.Error was set, so callers must check
        /// Error.
        /// </summary>
        private string DownloadOption(FullOptionData optionPackage, FullDeviceInfo deviceInfo)
        {
            string downloadPath = PackageRepository.GetOptionPackagePath(optionPackage);
            FileSystemAccess.DeleteFile(downloadPath, true);

            // For a network drive target, the file is first downloaded into a local temporary
            // directory and moved over only after a successful download, so a failed download
            // never leaves a partial file on the share.
            if (IsNetShare(downloadPath))
            {
                using (var tempDirectory = new TempDirectory())
                {
                    // The temp file keeps the target's file name, e.g. a target of
                    // \\srv\pkgs\Opt\x.kop is written as <temp>\x.kop first.
                    var fileNetSharePath = Path.Combine(tempDirectory.Path, downloadPath.GetName());
                    LogHelper.WriteVerbose("Temporary download Option {0} to {1}.", optionPackage.Name, fileNetSharePath);
                    DownloadOption(fileNetSharePath, optionPackage, deviceInfo);
                    if (optionPackage.Error == null)
                    {
                        FileSystemAccess.Move(fileNetSharePath, downloadPath);
                    }
                }
            }
            else
            {
                DownloadOption(downloadPath, optionPackage, deviceInfo);
            }
            return downloadPath;
        }

        /// <summary>
        /// Polly retries only OnlineServiceFaultException, up to 3 more times after the first try,
        /// waiting 3, 6 and then 9 seconds (18 s in total) before each retry. If all attempts fail,
        /// the last fault reaches the catch blocks below. IO, permission, security and online
        /// failures are stored in option.Error without throwing; any other exception is stored and
        /// also thrown.
        /// </summary>
        private void DownloadOption(string filePath, FullOptionData option, FullDeviceInfo deviceInfo)
        {
            try
            {
                Policy
                    .Handle<OnlineServicesFacade.OnlineServiceFaultException>(ex =>
                    {
                        LogHelper.WriteWarning($"{ex.GetType()} while download option '{option.Name}'. Retry ...");
                        return true;
                    })
                    .WaitAndRetry(3, count => TimeSpan.FromSeconds(3 * count))
                    .Execute(
                        () =>
                        {
                            // A fresh facade per attempt means a retry does not reuse a facade
                            // left in a failed state by the previous attempt.
                            using (var optionPackageFacade =
                                facadeFactory.GetOptionPackageFacade(deviceInfo))
                            {
                                optionPackageFacade.DownloadOption(filePath, option);
                            }

                            return;
                        });
            }
            catch (IOException e)
            {
                LogHelper.WriteError("An IO Error occurred while downloading Option '{0}' to '{1}'. Error: {2} ",
                    option.Name, filePath, e.Message);
                option.Error = new BackupIOException(BackupManagerError.OptionIOError, e, option.Name, filePath,
                    e.Message);
            }
            catch (UnauthorizedAccessException e)
            {
                LogHelper.WriteError("An UnauthorizedAccess Error occurred while downloading Option '{0}' to '{1}'. Error: {2} ",
                    option.Name, filePath, e.Message);
                option.Error = new BackupPermissionException(BackupManagerError.OptionIOError, e, option.Name, filePath, e.Message);
            }
            catch (System.Security.SecurityException e)
            {
                LogHelper.WriteError("An Security Error occurred while downloading Option '{0}' to '{1}'. Error: {2} ",
                    option.Name, filePath, e.Message);
                option.Error = new BackupSecurityException(BackupManagerError.OptionIOError, e, option.Name, filePath, e.Message);
            }
            catch (OnlineServicesFacade.OnlineServiceFaultException e)
            {
                string message = e.Message;
                // The inner message is appended, e.g. "Request failed" and "timeout" become
                // "Request failed, timeout".
                if (e.InnerException != null)
                {
                    message += ", " + e.InnerException.Message;
                }
                LogHelper.WriteError("Online Error while download Option '{0}'. Error: {1}", option.Name, message);
                option.Error = new BackupOnlineServiceException(BackupManagerError.BackupMissingOption, e, option.Name, message);
            }
            catch (Exception e)
            {
                LogHelper.WriteError("An unknown Error occurred while downloading Option '{0}' to '{1}'. Error: {2} ",
                    option.Name, filePath, e.Message);
                option.Error = new BackupException(BackupManagerError.BackupMissingOption, e, option.Name, e.Message);
                // Throwing the stored error lets DownloadMissingOptions clean up the directory and
                // stop the whole download run.
                throw option.Error;
            }
        }

        /// <returns>The options whose history was downloaded.</returns>
        public IList<FullOptionData> DownloadOptionHistories(string projectBackupPath, ProjectInfo activeProject,
            IOptionPackageFacade optionPackageFacade, IFileSystemAccess fileSystemAccess,
            string[] projectFilePathsToIgnore)
        {
            // Only options that are both installed and installed-integrated are considered. Each
            // history goes to <projectBackupPath>\<Name or DisplayName>.zkop, e.g. "B" and "Opt"
            // give "B\Opt.zkop". An option is returned when its .zkop file exists afterwards.
            // Failures are left in option.Error unless DownloadOptionHistoryDeleteOnError throws.
            var downloadedOptions = new List<FullOptionData>();
            IEnumerable<FullOptionData> options =
                optionPackageFacade.GetOptions()
                    .Where(x => x.IsInstalled && x.InstalledIntegrated);

            foreach (FullOptionData option in options)
            {
                OptionHistoryResult downloadResult;
                string filePath = GetOptionZipPath(projectBackupPath, option);
                //Delete old zkop
                fileSystemAccess.DeleteFile(filePath, true);
                if (IsNetShare(filePath))
                {
                    using (var tempDirectory = new TempDirectory())
                    {

                        var fileNetSharePath = Path.Combine(tempDirectory.Path, filePath.GetName());
                        LogHelper.WriteVerbose("Temporary download option history {0}.zkop.", option.Name);
                        downloadResult = DownloadOptionHistoryDeleteOnError(fileNetSharePath, option, optionPackageFacade, fileSystemAccess,
                            projectFilePathsToIgnore);
                        // On a network drive the move happens only if no error was recorded and
                        // the facade actually produced a file; when no history exists, nothing is
                        // moved.
                        if (option.Error == null && FileSystemAccess.FileExists(fileNetSharePath))
                        {
                            fileSystemAccess.Move(fileNetSharePath, filePath);
                            downloadedOptions.Add(option);
                        }
                    }
                }
                else
                {
                    downloadResult = DownloadOptionHistoryDeleteOnError(filePath, option, optionPackageFacade, fileSystemAccess,
                        projectFilePathsToIgnore);
                    // The error handlers of DownloadOptionHistoryDeleteOnError delete any partial
                    // file, so a file that still exists stands for a finished download.
                    if (FileSystemAccess.FileExists(filePath))
                    {
                        downloadedOptions.Add(option);
                    }
                }

                // Only the two named results are logged; with an error set, the error was already
                // logged by the download method.
                if (option.Error == null)
                {
                    switch (downloadResult)
                    {
                        case OptionHistoryResult.LookForZkopOption:
                            LogHelper.WriteInfo("Skiped Option {0} because no history exists", option.Name);
                            break;
                        case OptionHistoryResult.ZipOptionDownloaded:
                            LogHelper.WriteInfo("Download Option history {0} completed", option.Name);
                            break;
                    }
                }
            }

            return downloadedOptions;
        }

        /// <summary>
        /// Downloads the option history.
        /// BackupManager never checks existence, because during each backup, previously downloaded histories will be deleted.
        /// </summary>
        private OptionHistoryResult DownloadOptionHistoryDeleteOnError(string filePath, FullOptionData option, IOptionPackageFacade optionPackageFacade, IFileSystemAccess fileSystemAccess,
            string[] externalFilePaths)
        {
            try
            {
                // LookForZkopOption is the starting value; it is what the method returns if the
                // facade call never assigns a result.
                OptionHistoryResult result = OptionHistoryResult.LookForZkopOption;

                // Retries online faults up to 3 times, waiting 2, 4 and then 6 seconds. IO and
                // online failures delete any partial file, set option.Error and return
                // NoOptionHistory. Any other exception deletes the file and throws a
                // BackupException without setting option.Error.
                Policy.Handle<OnlineServicesFacade.OnlineServiceFaultException>(ex =>
                    {
                        LogHelper.WriteWarning($"{ex.GetType()} while download option history of '{option.Name}'. Retry ...");
                        return true;
                    })
                    .WaitAndRetry(3, delay => TimeSpan.FromSeconds(2 * delay))
                    .Execute(
                        () =>
                        {
                            result = optionPackageFacade.DownloadOptionHistory(filePath, option, externalFilePaths);

                            return result;

                        });

                return result;
            }
            catch (IOException e)
            {
                if (fileSystemAccess.FileExists(filePath))
                {
                    fileSystemAccess.DeleteFile(filePath, true);
                }

                LogHelper.WriteError("An IO Error occurred while downloading history from Option '{0}' to '{1}'. Error: {2} ",
                    option.Name, filePath, e.Message);
                option.Error = new BackupIOException(BackupManagerError.OptionIOError, e, option.Name, filePath,
                    e.Message);
            }
            catch (OnlineServicesFacade.OnlineServiceFaultException e)
            {
                string message = e.Message;
                if (e.InnerException != null)
                {
                    message += ", " + e.InnerException.Message;
                }

                if (fileSystemAccess.FileExists(filePath))
                {
                    fileSystemAccess.DeleteFile(filePath, true);
                }
                LogHelper.WriteError("Online Error while download history from Option '{0}'. Error: {1}", option.Name, message);
                option.Error = new BackupOnlineServiceException(BackupManagerError.BackupMissingOption, e, option.Name, message);
            }
            catch (Exception e)
            {
                if (fileSystemAccess.FileExists(filePath))
                {
                    fileSystemAccess.DeleteFile(filePath, true);
                }
                LogHelper.WriteError("An unknown Error occurred while downloading history from Option '{0}' to '{1}'. Error: {2} ",
                    option.Name, filePath, e.Message);
                throw new BackupException(BackupManagerError.BackupMissingOption, e, option.Name, e.Message);
            }

            return OptionHistoryResult.NoOptionHistory;
        }

        /// <summary>
        /// The null checks run at call time, but the filter and projection are deferred: nothing is
        /// compared until the result is enumerated. Each enumeration builds new FullOptionData
        /// objects from the project's identifier, display name and minimum version.
        /// </summary>
        public IEnumerable<FullOptionData> GetMissingOptionsOnController(
            [NotNull] IEnumerable<IOptionDescription> packagesInProject,
            [NotNull] IEnumerable<FullOptionData> packagesOnController)
        {
            if (packagesInProject == null)
            {
                throw new ArgumentNullException(nameof(packagesInProject));
            }
            if (packagesOnController == null)
            {
                throw new ArgumentNullException(nameof(packagesOnController));
            }

            // A project option counts as missing when CompatibilityOptionPackageManager finds no
            // compatible package for its identifier and minimum version among the controller
            // packages.
            return packagesInProject
                .Where(od => NotAvailableOnController(packagesOnController, od))
                .Select(od =>
                {
                    var option = new FullOptionData
                    {
                        Name = od.Identifier,
                        DisplayName = od.DisplayName,
                        Version = new Version(od.MinVersion)
                    };
                    return option;
                });
        }

        /// <summary>
        /// Unlike GetMissingOptionsOnController, this runs eagerly. Both inputs are copied to lists
        /// so each is enumerated once. A controller option is returned only if it is downloadable
        /// and the server list has no compatible package for its name and version.
        /// </summary>
        public IEnumerable<FullOptionData> GetMissingOptionsOnServer(
            [NotNull] IEnumerable<FullOptionData> packagesOnController,
            [NotNull] IEnumerable<FullOptionData> packagesOnServer)
        {
            if (packagesOnController == null)
            {
                throw new ArgumentNullException(nameof(packagesOnController));
            }
            if (packagesOnServer == null)
            {
                throw new ArgumentNullException(nameof(packagesOnServer));
            }
            //Option can be available on the server installed and missing
            var packageOnControllerClone = new List<FullOptionData>(packagesOnController);
            var missingOptions = new List<FullOptionData>();
            var optionPackagesOnServer = new List<FullOptionData>(packagesOnServer);

            foreach (FullOptionData fullOptionData in packageOnControllerClone)
            {
                if (fullOptionData.CanDownloaded && NotBackupedYet(optionPackagesOnServer, fullOptionData))
                {
                    missingOptions.Add(fullOptionData);
                }
                else
                {
                    LogHelper.WriteInfo("Option {0} will not be backed up, because it is not downloadable or already downloaded.",
                        fullOptionData.Name);
                }
            }

            return missingOptions;
        }

        /// <summary>
        /// The compatibility rule itself lives in CompatibilityOptionPackageManager; here the
        /// project's minimum version string becomes a Version.
        /// </summary>
        private static bool NotAvailableOnController(
            IEnumerable<FullOptionData> packagesOnController, IOptionDescription optionInProject)
        {
            return CompatibilityOptionPackageManager.NotContainsCompatibleOptionPackage(packagesOnController, optionInProject.Identifier, new Version(optionInProject.MinVersion));
        }

        private static bool NotBackupedYet(
            IEnumerable<FullOptionData> packagesOnServer, FullOptionData fullOptionData)
        {
            return CompatibilityOptionPackageManager.NotContainsCompatibleOptionPackage(packagesOnServer, fullOptionData.Name, fullOptionData.Version);
        }

        /// <summary>
        /// Builds one record per option the project needs and asks UploadMissingOptionsInternal to
        /// restore the ones the device lacks. It returns every record, not just the uploaded ones;
        /// IsAvailableOnController and Error show each outcome.
        /// </summary>
        public IList<FullOptionData> UploadMissingOptions([NotNull]string projectFilePath, [NotNull]IOptionPackageFacade optionPackageFacade)
        {
            IEnumerable<IOptionDescription> optionDescriptions = GetProjectOptions(projectFilePath);
            IList<FullOptionData> availableOptionPackages = optionPackageFacade.GetOptions();
            IList<BackupManagerOptionData> missingOptions = new List<BackupManagerOptionData>();

            foreach (var optionProject in optionDescriptions)
            {
                // Counts as installed only when the facade lists an installed package with the
                // same name and exactly the project's minimum version.
                bool isInstalled =
                    availableOptionPackages.Any(
                        option =>
                            option.Name.Equals(optionProject.Identifier) &&
                            option.Version.ToSystemVersion().Equals(optionProject.MinVersion) && option.IsInstalled);

                var installableOptionType =
                    OptionPropertiesRoot.GetOptionInstallationType(optionProject);
                // && binds tighter than ||: Mandatory is always integrated. Installable is
                // integrated only when its install-integrated flag is set. Any other installation
                // type gives false.
                bool hasInstalledIntegratedOption = installableOptionType == OptionInstallationType.Mandatory ||
                                                    installableOptionType ==
                                                    OptionInstallationType.Installable &&
                                                    OptionPropertiesRoot.GetOptionInstallIntegrated(optionProject);

                var option = new BackupManagerOptionData
                {
                    Name = optionProject.Identifier,
                    DisplayName = optionProject.DisplayName,
                    Version = new Version(optionProject.MinVersion),
                    IsInstalled = isInstalled,
                    InstalledIntegrated = hasInstalledIntegratedOption
                };
                missingOptions.Add(option);
            }
            UploadMissingOptionsInternal(missingOptions, optionPackageFacade);
            // Cast works because each BackupManagerOptionData is used as a FullOptionData
            // elsewhere in this class.
            return missingOptions.Cast<FullOptionData>().ToList();
        }

        /// <summary>
        /// Loads the repository's backed-up packages once, then handles each missing option in
        /// turn. An option whose exact name and version are on the device is only marked available.
        /// Otherwise a compatible backed-up package is uploaded. Online faults and BackupExceptions
        /// are collected so the other options still run, then thrown together as one
        /// BackupAggregateException; any other exception stops the loop at once.
        /// </summary>
        internal void UploadMissingOptionsInternal(IList<BackupManagerOptionData> missingOptions,
            IOptionPackageFacade optionPackageFacade)
        {
            IList<LandaliaOptionPackage> backupedOptionPackages;

            try
            {
                backupedOptionPackages = PackageRepository.GetOptionPackages().ToList();
            }
            catch (IOException e)
            {
                LogHelper.WriteError("File IO Error while upload missing options. Error: {0}", e.Message);
                // A repository read failure aborts before any upload, because there is nothing to
                // restore from.
                throw new BackupIOException(BackupManagerError.RestoreMissingOptions, e, e.Message);
            }

            IList<FullOptionData> availablePackages = optionPackageFacade.GetOptions().ToList();
            var exceptions = new List<BackupException>();
            foreach (BackupManagerOptionData missingOption in missingOptions)
            {
                // Only the first device package with the same name is compared; version must match
                // exactly, with no compatibility rule applied here.
                FullOptionData available =
                    availablePackages.FirstOrDefault(
                        x => x.Name.Equals(missingOption.Name));

                if ((available != null) && available.Version.Equals(missingOption.Version))
                {
                    missingOption.IsAvailableOnController = true;
                    continue;
                }

                // Label for logs, e.g. Name "Foo" gives "Foo V" followed by the version's string
                // form; DisplayName is used when Name is null.
                string optionName =
                    $"{missingOption.Name ?? missingOption.DisplayName} V{missingOption.Version}";
                try
                {
                    LogHelper.WriteInfo("Start restore OptionPackage: {0} ({1})", optionName,
                        PackageRepository.OptionPackageDirectory);

                    LandaliaOptionPackage option;
                    option = GetCompatibleOptionPackage(backupedOptionPackages, missingOption, optionName);
                    // No retry policy wraps this upload, so a single online fault counts as a
                    // failure for this option.
                    optionPackageFacade.UploadOption(option.Path, option.OptionData, CancellationToken.None);
                }
                catch (OnlineServicesFacade.OnlineServiceFaultException e)
                {
                    LogHelper.WriteError("Online Error while upload missing options. Error: {0}", e.Message);
                    exceptions.Add(new BackupOnlineServiceException(BackupManagerError.RestoreMissingOptions, e,
                        missingOption.Name ?? missingOption.DisplayName, missingOption.Version.ToString()));
                }
                catch (BackupException e)
                {
                    exceptions.Add(e);
                }
                finally
                {
                    // Runs on success and on failure alike, so this line appears even for options
                    // that failed.
                    LogHelper.WriteInfo("Restore OptionPackage {0} complete", optionName);
                }
            }
            if (exceptions.Count > 0)
            {
                throw new BackupAggregateException(exceptions);
            }
        }

        /// <summary>
        /// Picks a backed-up package via CompatibilityOptionPackageManager. When none is found it
        /// stores a RestoreOptionNotFound error on the option and throws it, which the callers
        /// collect as a BackupException.
        /// </summary>
        private LandaliaOptionPackage GetCompatibleOptionPackage(IEnumerable<LandaliaOptionPackage> backupedOptionPackages, FullOptionData mo,
            string optionName)
        {
            var backupedOption = CompatibilityOptionPackageManager.TakeCompatibleOptionPackage(backupedOptionPackages, mo);
            if (backupedOption == null)
            {
                LogHelper.WriteError("Error while restoring option {0} from '{1}'. Option not found!.", optionName, PackageRepository.OptionPackageDirectory);
                var exception = new BackupIOException(BackupManagerError.RestoreOptionNotFound, optionName, PackageRepository.OptionPackageDirectory);
                mo.Error = exception;
                throw exception;
            }
            return backupedOption;
        }

        /// <summary>
        /// Checks arguments, where a null or empty backup path gives ArgumentException. IO and
        /// online faults that escape the internal loop, such as from listing the repository, are
        /// rethrown as the corresponding backup exceptions. A BackupAggregateException passes
        /// through unchanged.
        /// </summary>
        public void UploadMissingOptionHistory([NotNull] string projectBackupDirectoryPath,
            [NotNull] IOptionPackageFacade optionPackageFacade,
            [NotNull] IList<FullOptionData> missingOptions)
        {
            if (optionPackageFacade == null) throw new ArgumentNullException(nameof(optionPackageFacade));
            if (missingOptions == null) throw new ArgumentNullException(nameof(missingOptions));
            if (String.IsNullOrEmpty(projectBackupDirectoryPath))
            {
                throw new ArgumentException("Value cannot be null or empty.", nameof(projectBackupDirectoryPath));
            }

            try
            {
                UploadOptionsHistoryInternal(optionPackageFacade, missingOptions, projectBackupDirectoryPath);
            }
            catch (IOException e)
            {
                LogHelper.WriteError("File IO Error while upload missing option histories. Error: {0}", e.Message);
                throw new BackupIOException(BackupManagerError.RestoreMissingOptions, e, e.Message);
            }
            catch (OnlineServicesFacade.OnlineServiceFaultException e)
            {
                LogHelper.WriteError("Online Error while upload missing option histories. Error: {0}", e.Message);
                throw new BackupOnlineServiceException(BackupManagerError.RestoreMissingOptions, e, e.Message);
            }
        }

        /// <summary>
        /// An option without a .zkop file in the backup folder is skipped silently. For one that
        /// has it, a compatible backed-up package is found and its version is checked against the
        /// version recorded in the history. The history is then uploaded with up to 3 retries,
        /// waiting 3, 6 and 9 seconds. Per-option online and IO failures set option.Error and are
        /// collected; all collected errors are thrown together at the end.
        /// </summary>
        internal void UploadOptionsHistoryInternal(IOptionPackageFacade optionPackageFacade,
            IList<FullOptionData> missingOptions, string projectBackupPath)
        {
            var exceptions = new List<BackupException>();
            var backupedOptionPackages = PackageRepository.GetOptionPackages().ToList();

            foreach (FullOptionData option in missingOptions)
            {
                string optionName =
                    $"{option.Name ?? option.DisplayName} V{option.Version}";

                try
                {   //option is install and can be restored --> look for history
                    LandaliaOptionPackage kop = null;
                    string historyZipPath = GetOptionZipPath(projectBackupPath, option);
                    if (FileSystemAccess.FileExists(historyZipPath))
                    {
                        try
                        {
                            // A missing package throws a BackupException, which the catch below
                            // collects before skipping to the next option.
                            kop = GetCompatibleOptionPackage(backupedOptionPackages, option, optionName);

                            string neededVersion;
                            // The history archive records the option version it was made for; it
                            // is parsed and turned into a System.Version so it can be compared
                            // with the package version.
                            var versionHistory = Version.ExtendedParse(UserFilesHistoryDataAccess.ReadFromZip(historyZipPath).OptionVersion, out neededVersion).ToSystemVersion();
                            // A version mismatch only logs a warning and skips the option; it
                            // records no error and adds nothing to the aggregate.
                            if (versionHistory != kop.Version)
                            {
                                LogHelper.WriteWarning(
                                    $"Skip restore option history {Path.GetFileName(historyZipPath)}: Option history version '{versionHistory}' does not match the option package version {kop.Version}");
                                continue;
                            }
                        }
                        catch (BackupException e)
                        {
                            exceptions.Add(e);
                            continue;
                        }

                        LogHelper.WriteInfo("Start restore of Option history: {0} ({1})", optionName,
                            PackageRepository.OptionPackageDirectory);

                        // This policy has no logging handler, so retries are silent; a fault still
                        // left after the third retry reaches the outer catch.
                        Policy.Handle<OnlineServicesFacade.OnlineServiceFaultException>()
                            .WaitAndRetry(3, count => TimeSpan.FromSeconds(3 * count))
                            .Execute(
                                () =>
                                {
                                    optionPackageFacade.UploadOptionHistory(historyZipPath, kop.OptionData);
                                    return;
                                });

                        LogHelper.WriteInfo("History restore of OptionPackage {0} complete", optionName);
                    }
                }
                catch (OnlineServicesFacade.OnlineServiceFaultException e)
                {
                    var error = new BackupOnlineServiceException(BackupManagerError.RestoreMissingOptions, e, e.Message);
                    option.Error = error;
                    LogHelper.WriteError("OnlineServiceFaultException Error during history restore of OptionPackage {0}: Error {1}", option, e.Message);
                    exceptions.Add(error);
                }
                catch (IOException e)
                {
                    var error = new BackupIOException(BackupManagerError.RestoreMissingOptions, e, e.Message);
                    option.Error = error;
                    LogHelper.WriteError("IOException Error during history restore of OptionPackage {0}: Error {1}", option, e.Message);
                    exceptions.Add(error);
                }
            }

            if (exceptions.Count > 0)
            {
                throw new BackupAggregateException(exceptions);
            }
        }
        /// <summary>
        /// Opens the project in the shared object store, reads the option descriptions of the local
        /// device controller and closes the solution again. For an .asz project the sibling .wvs
        /// file is deleted first, e.g. C:\t\p.asz removes C:\t\p.wvs.
        /// </summary>
        private IEnumerable<IOptionDescription> GetProjectOptions(string tempProjectPath)
        {
            IObjectStore objectStore = GetObjectStore(ServiceProvider.GetServiceSafe<IObjectStoreManager>());
            // A null store manager already throws in GetObjectStore; this check covers a null
            // store returned for the cached id.
            if (objectStore == null)
            {
                throw new ServiceNotFoundException("ObjectStore");
            }

            var atomsServicesComponent = new AtomsServicesComponent(objectStore);
            if (".asz".Equals(Path.GetExtension(tempProjectPath), StringComparison.OrdinalIgnoreCase))
            {
                string wrkspPath = Path.ChangeExtension(tempProjectPath, ".wvs");
                if (FileSystemAccess.FileExists(wrkspPath))
                {
                    FileSystemAccess.DeleteFile(wrkspPath);
                }
            }
            objectStore.Solution.Open(tempProjectPath);

            IDomainObjectList<IOptionDescription> optionDescriptions = atomsServicesComponent.LocalDeviceController.Options;

            objectStore.Solution.Close();

            return optionDescriptions;
        }

        /// <summary>
        /// The first call in the process creates a store and caches its id in the static guid;
        /// later calls, from any instance, look up that same store by id.
        /// </summary>
        private static IObjectStore GetObjectStore(IObjectStoreManager objectStoreManager)
        {
            if (objectStoreManager == null) throw new InvalidOperationException("ObjectStoreManager");
            if (guid == Guid.Empty)
            {
                IObjectStore objectStore = objectStoreManager.Create();
                guid = objectStoreManager.GetId(objectStore);
            }

            return objectStoreManager.GetObjectStore(guid);
        }

        /// <summary>
        /// Combines the backup folder with the option's Name, or its DisplayName when Name is null,
        /// and gives it the .zkop extension.
        /// </summary>
        private static string GetOptionZipPath(string projectBackupPath, OptionData installedOption)
        {
            return Path.ChangeExtension(
                Path.Combine(projectBackupPath, installedOption.Name ?? installedOption.DisplayName),
                ".zkop");
        }

        /// <summary>
        /// Only the Network drive type routes downloads through a local temp directory; every other
        /// drive type is written to directly.
        /// </summary>
        private static bool IsNetShare(string path)
        {
            return path.GetPathDriveType() == DriveType.Network;
        }

        /// <summary>
        /// The inverse of CheckOrCreateOptionDirectory. It returns true when no .kop package is
        /// stored yet, and it creates the option's directory if that directory is missing.
        /// </summary>
        private bool ShouldWrite(FullOptionData option)
        {
            return !CheckOrCreateOptionDirectory(option);
        }
    }
}
