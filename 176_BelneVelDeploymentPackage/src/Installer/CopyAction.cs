/*
 * Installs one package file at ElementPath and can roll it back. Initialize decides Modification
 * before anything is written. A missing target is Add. A copy-once target, identical MD5 contents,
 * a duplicate among the session's actions or an exclude-filter hit make it Unchanged. Any other
 * existing target is Change. Execute backs up an existing target, renames the session-supplied
 * source file to the target's extension, creates missing directories, copies the file and
 * reapplies attributes. Compensate uses the BackupName and CreatedDirectory left by Execute to
 * restore the backup or to delete the new file and its directory.
 */
namespace BelneVel.DeploymentPackage.Installer
{
    using System;
    using System.IO;
    using CoreUtil.ExceptionHandling;
    using Contracts.Deployment;
    using Logging;
    using DeploymentPackage.OptionPackage.Actions;

    [Serializable]
    public class CopyAction : InstallPackageElementAction
    {
        #region ctor

        /// <summary>
        /// Uses sequence 1500 when no sequence is given.
        /// </summary>
        public CopyAction(PackageElementInfo elementInfo, bool overwriteAlways = false)
            : this(elementInfo, 1500, overwriteAlways)
        {
        }

        /// <summary>
        /// The copy-once test is a case-insensitive prefix match on the manifest's Action, so
        /// "CopyOnlyOnce" or "copyonlyonce" followed by anything sets the flag. Args becomes both
        /// ElementPath and FilePath, and Modification starts as Add until Initialize reclassifies
        /// it.
        /// </summary>
        public CopyAction(PackageElementInfo elementInfo, int sequence, bool overwriteAlways = false)
            : base(elementInfo, sequence)
        {  
            // mark the action with a CopyOnlyOnce flag because
            // on update this file should not be overwritten
            if (elementInfo.Manifest.Action.ToUpperInvariant().StartsWith("COPYONLYONCE"))
            {
                CopyOnlyOnce = true;
            }

            ElementPath = Args;
            FilePath = ElementPath;
            OverwriteAlways = overwriteAlways;
            Modification = ModificationType.Add;
        }
        #endregion
        #region properties

        /// <summary>
        /// When true, Initialize skips the MD5 comparison, so an existing target stays classed as
        /// Change.
        /// </summary>
        internal bool OverwriteAlways { get; private set; }
        /// <summary>
        /// Set only from the manifest Action in the constructor; read by Initialize and Execute.
        /// </summary>
        protected bool CopyOnlyOnce { get; set; }
        /// <summary>
        /// Highest directory level that Execute had to create, or null when the target directory
        /// already existed; only the no-backup branch of Compensate uses it.
        /// </summary>
        protected string CreatedDirectory { get; set; }
        #endregion

        #region virtual methods

        public override void Compensate()
        {
            // Backup sets BackupName only when the target existed before the copy, so a non-empty
            // value means an earlier version can be copied back.
            if (!string.IsNullOrEmpty(BackupName))
            {
                if (ElementExists(BackupName))
                {
                    try
                    {
                        ElementCopy(BackupName, ElementPath);
                    }
                    catch (Exception ex)
                    {
                        WriteErrorToAllLogs("[{0}]\tAction cannot compensate of {1}!  Error: {2}", 
                            15, "### ", Name, ElementPath, ex);
                        // Rethrown after logging, so the caller also sees the failed rollback.
                        throw;
                    }
                }
                else
                {
                    // Only a warning is written; the target is left as it is.
                    WriteWarningToAllLogs("[{0}]\tAction cannot compensate of {1}! No backup file found!", 
                        16, "### ", Name, ElementPath);
                }
            }
            else
            {
                // an existing element is overwritten, but has no backup, if the
                // the action could not be executed => compensate deletes the new element
                if (ElementExists(ElementPath))
                {
                    try
                    {
                        // With no backup recorded, whatever is now at ElementPath is removed
                        // rather than restored.
                        ElementDelete(ElementPath);
                        WriteInfoToAllLogs("[{0}]\tAction compensate of {1} by deletion.", 
                            17, Name, ElementPath);
                    }
                    catch (Exception ex)
                    {
                        WriteErrorToAllLogs("[{0}]\tAction cannot compensate of {1}!  Error: {2}", 
                            18, "### ", Name, ElementPath, ex);
                        throw;
                    }
                }

                // Runs after the file deletion; CreatedDirectory is still null when Execute found
                // the target directory in place.
                if (!string.IsNullOrEmpty(CreatedDirectory) && DirectoryExists(CreatedDirectory))
                {
                    // directory did not exist and was newly created by this session
                    DirectoryDelete(CreatedDirectory);
                    WriteInfoToAllLogs("[{0}]\tAction compensate of {1}. Delete directory {2}.", 19, Name, ElementPath, CreatedDirectory);
                }
            }
        }

        public override void Execute(IInstallationSession environment)
        {
            // this action should be copied only once (e.g. if previously copied, do not overwrite on update)
            if (CopyOnlyOnce && ElementExists(ElementPath))
            {
                // Not marked installed when skipped, and marked as no modification, so Executed is
                // not called and compensation leaves the existing element untouched.
                IsInstalled = false;
                Modification = ModificationType.None;
                WriteInfoToAllLogs("[{0}]\tAction Install: Copy '{1}' only once. SKIPPED", 
                    12, Name, ElementPath);
                return;
            }

            // Backup runs before the copy so the old contents are saved first; it throws
            // InstallerException on failure, which ends Execute before any file is moved or
            // written.
            Backup(environment);
            FileInfo source = GetSourceFile(environment);

            // give the source file the extension of the target element
            string newSourceName = Path.ChangeExtension(source.FullName, Path.GetExtension(ElementPath));
            // Example: a source at C:\tmp\abc.tmp for target D:\app\x.config becomes
            // C:\tmp\abc.config; after MoveTo, source.FullName returns the new name, which the
            // copy below uses.
            source.MoveTo(newSourceName);

            string path = Path.GetDirectoryName(ElementPath);
            if (!DirectoryExists(path))
            {
                // remember the top-most newly created directory for possible compensation
                CreatedDirectory = path;
                // Walks up while the parent is missing. Example: for D:\app\a\b with only D:\app
                // present, it stops at D:\app\a, the directory Compensate would delete.
                while (!string.IsNullOrEmpty(CreatedDirectory) && !DirectoryExists(Path.GetDirectoryName(CreatedDirectory)))
                {
                    CreatedDirectory = Path.GetDirectoryName(CreatedDirectory);
                }

                // Gets the full target directory, not CreatedDirectory, so every missing level is
                // created.
                CreateDirectory(path);
            }

            try
            {
                // A new file starts from Normal. For an existing file the old attributes are read
                // and written back after the copy, so they survive the overwrite.
                FileAttributes attributes = FileAttributes.Normal;
                if (ElementExists(ElementPath))
                {
                    // writing fails if the attribute is readOnly or Hidden
                    attributes = ElementGetAttributes(ElementPath);
                    if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly ||
                        (attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
                    {
                        // Only the file on disk is cleared; the attributes variable still holds
                        // the old flags for restoring later.
                        ElementSetAttributes(ElementPath, FileAttributes.Normal);
                    }
                }

                Log(LoggingCategory.Info, "[{0}]\tAction Copying {1} to {2}", null, Name, source.FullName, ElementPath);
                ElementCopy(source.FullName, ElementPath);

                if (ElementInfo.AlwaysOverrideFileAttributes)
                {
                    // Drops the carried-over flags, so only Archive plus the package's own flags
                    // below end up on the file.
                    attributes = FileAttributes.Archive;
                }

                // apply the external file attributes of the package element
                if ((ElementInfo.ExternalFileAttributes & ExternalFileAttribute.ReadOnly) == ExternalFileAttribute.ReadOnly)
                {
                    // Example: an existing ReadOnly|Archive file keeps both flags; with
                    // AlwaysOverrideFileAttributes and a package Hidden flag it ends as
                    // Archive|Hidden.
                    attributes |= FileAttributes.ReadOnly;
                }

                if ((ElementInfo.ExternalFileAttributes & ExternalFileAttribute.Hidden) == ExternalFileAttribute.Hidden)
                {
                    attributes |= FileAttributes.Hidden;
                }

                ElementSetAttributes(ElementPath, attributes);
            }
            catch (IOException ex)
            {
                // Only IOException is wrapped into an InstallerException with the
                // FileElementCopyAction code; other exceptions pass through unchanged.
                MessageInfo errorInfo = ErrorHelper.CreateErrorInfo(ExceptionSource.Action, ErrorCode.FileElementCopyAction, ElementPath);
                Log(LoggingCategory.Error, errorInfo.Message);
                var exception = new InstallerException(errorInfo, ElementInfo.Manifest, ex);
                throw exception;
            }
            finally
            {
                // Set in finally, so IsInstalled becomes true whether the copy completes or
                // throws.
                IsInstalled = true;
            }
        }

        public override void Initialize(IInstallationSession environment)
        {
            if (ElementExists(ElementPath))
            {
                // file already exists
                ExistsElementInitialize(environment);
            }
            else
            {
                // file does not exist and will be added
                Modification = ModificationType.Add;
            }

            // After the existence check Modification is Change or Unchanged for an existing
            // target, so this duplicate check effectively runs only for targets that are still
            // Add.
            if (ModificationStateIsNotChange())
            {
                // The solution-wide duplicate check applies only when the grandparent is an
                // InstallOptionAction; it searches environment.Actions for the same ElementPath.
                if (Parent?.Parent is InstallOptionAction)
                {
                    // check within whole solution
                    if (ElementExistsInList(ElementPath, environment.Actions))
                    {
                        Modification = ModificationType.Unchanged;
                        WriteWarningToAllLogs("[{0}]\tAction ignore: {1} because it already exists in the project.", 15, Name, ToString());
                    }
                }
            }

            // Skipped for actions already Unchanged. The filter sees the lower-cased FilePath,
            // e.g. D:\App\X.DLL is evaluated as d:\app\x.dll.
            if (Modification != ModificationType.Unchanged && environment.ExcludeFilter != null)
            {
                if (environment.ExcludeFilter.Evaluate(FilePath.ToLowerInvariant()))
                {
                    Modification = ModificationType.Unchanged;
                    WriteWarningToAllLogs("[{0}]\tAction refuse: {1} because of filter rule!.", 15, Name, ToString());
                }
            }
        }
        #endregion

        private bool ModificationStateIsNotChange()
        {
            // True for Add and for any state other than Change and Unchanged.
            return Modification != ModificationType.Change && Modification != ModificationType.Unchanged;
        }

        /// <summary>
        /// Classifies a target that already exists: Unchanged for copy-once, otherwise Change
        /// unless the MD5 comparison finds identical contents.
        /// </summary>
        private void ExistsElementInitialize(IInstallationSession environment)
        {
            if (CopyOnlyOnce)
            {
                // break initialization and leave at its existing state
                WriteInfoToAllLogs("[{0}]\tAction ignore: '{1}'. Copy only once!", 12, Name, ToString());
                Modification = ModificationType.Unchanged;
                return;
            }

            // determine whether the copied file already exists and (strongly) needs to be updated
            Modification = ModificationType.Change;
            // Any failure while hashing is only logged, so Modification stays Change and the file
            // will be copied.
            if (!OverwriteAlways)
            {
                try
                {
                    string sourceMd5;
                    // The source comes from GetSourceFile and the target is read from FilePath,
                    // which the constructor set equal to ElementPath.
                    using (Stream stream = GetSourceFile(environment).OpenRead())
                    {
                        sourceMd5 = GetMd5Hash(stream);
                    }

                    string targetMd5;
                    using (Stream stream = File.OpenRead(FilePath))
                    {
                        targetMd5 = GetMd5Hash(stream);
                    }

                    if (sourceMd5 == targetMd5)
                    {
                        WriteInfoToAllLogs("[{0}]\tAction ignore: '{1}'. MD5 check is identical!", 13, Name, ToString());
                        Modification = ModificationType.Unchanged;
                    }

                    GC.WaitForPendingFinalizers();
                }
                catch (Exception ex)
                {
                    WriteErrorToAllLogs("[{0}]\tAction cannot calculate MD5 for: {1}. Reason {2}", 14, "### ", Name, ToString(), ex.Message);
                }
            }
        }

        /// <summary>
        /// Copies an existing target to a random file name in the session's BackupPath and records
        /// it in BackupName for Compensate; it does nothing when the target is missing.
        /// </summary>
        protected void Backup(IInstallationSession environment)
        {
            try
            {
                if (ElementExists(ElementPath))
                {
                    // set file extension for backup path
                    BackupName = Path.Combine(environment.BackupPath, Path.GetRandomFileName());
                    // Example: a random name q1w2e3r4.t5y with target extension .dll becomes
                    // q1w2e3r4.dll; if the target has no extension, the random name's own
                    // extension remains.
                    if (Path.HasExtension(ElementPath))
                    {
                        string fileExt = Path.GetExtension(ElementPath);
                        BackupName = Path.ChangeExtension(BackupName, fileExt);
                    }

                    ElementCopy(ElementPath, BackupName);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one from ElementCopy, is rethrown as an
                // InstallerException with the FileElementBackup code; unlike Execute's catch,
                // nothing is logged here.
                MessageInfo errorInfo = ErrorHelper.CreateErrorInfo(ExceptionSource.Action, ErrorCode.FileElementBackup, ElementPath);
                var installerException = new InstallerException(errorInfo, ElementInfo.Manifest, ex);
                throw installerException;
            }
        }

        /// <summary>
        /// Virtual so subclasses can supply a different source file. Initialize uses it for the MD5
        /// hash and Execute for the copy, so both work on the same file unless it is overridden.
        /// </summary>
        protected virtual FileInfo GetSourceFile(IInstallationSession environment)
        {
            return environment.GetFile(ElementInfo);
        }
    }
}
