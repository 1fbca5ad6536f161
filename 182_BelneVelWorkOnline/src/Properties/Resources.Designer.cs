namespace BelneVel.WorkOnline.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The texts of the assembly (Resources.resx).
    /// </summary>
    public class Resources
    {
        private static ResourceManager resourceManager;

        /// <summary>
        /// The resource manager of the texts.
        /// </summary>
        public static ResourceManager ResourceManager => resourceManager ?? (resourceManager = new ResourceManager("BelneVel.WorkOnline.Properties.Resources", typeof(Resources).Assembly));

        /// <summary>
        /// The culture the texts are looked up for; null for the UI culture.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        public static string AccessDenied => ResourceManager.GetString("AccessDenied", Culture);

        public static string AccessDeniedReadOnly => ResourceManager.GetString("AccessDeniedReadOnly", Culture);

        public static string AccessDeniedSimple => ResourceManager.GetString("AccessDeniedSimple", Culture);

        public static string CantCopyPathTooLong => ResourceManager.GetString("CantCopyPathTooLong", Culture);

        public static string CircularDependencies => ResourceManager.GetString("CircularDependencies", Culture);

        public static string ComputingConflicts => ResourceManager.GetString("ComputingConflicts", Culture);

        public static string ComputingDifferences => ResourceManager.GetString("ComputingDifferences", Culture);

        public static string ConflictNoSolvable => ResourceManager.GetString("ConflictNoSolvable", Culture);

        public static string ConnectionTarget_CreateDirectoryIOException => ResourceManager.GetString("ConnectionTarget_CreateDirectoryIOException", Culture);

        public static string ConnectionTarget_CreateDirectoryUnauthorizedAccessException => ResourceManager.GetString("ConnectionTarget_CreateDirectoryUnauthorizedAccessException", Culture);

        public static string ConnectionTarget_DeleteDirectoryIOException => ResourceManager.GetString("ConnectionTarget_DeleteDirectoryIOException", Culture);

        public static string ConnectionTarget_DeleteDirectoryUnauthorizedAccessException => ResourceManager.GetString("ConnectionTarget_DeleteDirectoryUnauthorizedAccessException", Culture);

        public static string ConnectionTarget_DeleteFileIOException => ResourceManager.GetString("ConnectionTarget_DeleteFileIOException", Culture);

        public static string ConnectionTarget_DeleteFileNotSupportedException => ResourceManager.GetString("ConnectionTarget_DeleteFileNotSupportedException", Culture);

        public static string ConnectionTarget_DeleteFileUnauthorizedAccessException => ResourceManager.GetString("ConnectionTarget_DeleteFileUnauthorizedAccessException", Culture);

        public static string ConnectionTarget_GetFilesDirectoryNotFoundException => ResourceManager.GetString("ConnectionTarget_GetFilesDirectoryNotFoundException", Culture);

        public static string ConnectionTarget_MoveFileIOException => ResourceManager.GetString("ConnectionTarget_MoveFileIOException", Culture);

        public static string ConnectionTarget_MoveFileNotSupportedException => ResourceManager.GetString("ConnectionTarget_MoveFileNotSupportedException", Culture);

        public static string ConnectionTarget_MoveFileUnauthorizedAccessException => ResourceManager.GetString("ConnectionTarget_MoveFileUnauthorizedAccessException", Culture);

        public static string ConnectionTarget_OpenReadIOException => ResourceManager.GetString("ConnectionTarget_OpenReadIOException", Culture);

        public static string ConnectionTarget_OpenReadNotSupportedException => ResourceManager.GetString("ConnectionTarget_OpenReadNotSupportedException", Culture);

        public static string ConnectionTarget_OpenReadSecurityException => ResourceManager.GetString("ConnectionTarget_OpenReadSecurityException", Culture);

        public static string ConnectionTarget_OpenReadUnauthorizedAccessException => ResourceManager.GetString("ConnectionTarget_OpenReadUnauthorizedAccessException", Culture);

        public static string ConnectionTarget_OpenWriteIOException => ResourceManager.GetString("ConnectionTarget_OpenWriteIOException", Culture);

        public static string ConnectionTarget_OpenWriteNotSupportedException => ResourceManager.GetString("ConnectionTarget_OpenWriteNotSupportedException", Culture);

        public static string ConnectionTarget_OpenWriteUnauthorizedAccessException => ResourceManager.GetString("ConnectionTarget_OpenWriteUnauthorizedAccessException", Culture);

        public static string ConnectionTarget_WriteFileIOException => ResourceManager.GetString("ConnectionTarget_WriteFileIOException", Culture);

        public static string ConnectionTarget_WriteFileSecurityException => ResourceManager.GetString("ConnectionTarget_WriteFileSecurityException", Culture);

        public static string ConnectionTarget_WriteFileUnauthorizedAccessException => ResourceManager.GetString("ConnectionTarget_WriteFileUnauthorizedAccessException", Culture);

        public static string ConnectionToControllerFailed => ResourceManager.GetString("ConnectionToControllerFailed", Culture);

        public static string Copy => ResourceManager.GetString("Copy", Culture);

        public static string DebugStateLinkedTooltip => ResourceManager.GetString("DebugStateLinkedTooltip", Culture);

        public static string DebugStateModuleSelectedEnd => ResourceManager.GetString("DebugStateModuleSelectedEnd", Culture);

        public static string DebugStateModuleSelectedReset => ResourceManager.GetString("DebugStateModuleSelectedReset", Culture);

        public static string DebugStateModuleSelectedRunning => ResourceManager.GetString("DebugStateModuleSelectedRunning", Culture);

        public static string DebugStateModuleSelectedStop => ResourceManager.GetString("DebugStateModuleSelectedStop", Culture);

        public static string DebugStateNotSelected => ResourceManager.GetString("DebugStateNotSelected", Culture);

        public static string DeleteElement => ResourceManager.GetString("DeleteElement", Culture);

        public static string DeleteElements => ResourceManager.GetString("DeleteElements", Culture);

        public static string DirectoryAddedToolTip => ResourceManager.GetString("DirectoryAddedToolTip", Culture);

        public static string DirectoryAlreadyExists => ResourceManager.GetString("DirectoryAlreadyExists", Culture);

        public static string DirectoryDeletedToolTip => ResourceManager.GetString("DirectoryDeletedToolTip", Culture);

        public static string DirectoryIsSubFolder => ResourceManager.GetString("DirectoryIsSubFolder", Culture);

        public static string DirectoryMovedToolTip => ResourceManager.GetString("DirectoryMovedToolTip", Culture);

        public static string DirectoryNameInvalid => ResourceManager.GetString("DirectoryNameInvalid", Culture);

        public static string DirectoryNotExists => ResourceManager.GetString("DirectoryNotExists", Culture);

        public static string DirectoryRenamedToolTip => ResourceManager.GetString("DirectoryRenamedToolTip", Culture);

        public static string DownloadDialogActionCreateTooltip => ResourceManager.GetString("DownloadDialogActionCreateTooltip", Culture);

        public static string DownloadDialogActionDeleteInRepository => ResourceManager.GetString("DownloadDialogActionDeleteInRepository", Culture);

        public static string DownloadDialogActionNoneNoChangesNecessary => ResourceManager.GetString("DownloadDialogActionNoneNoChangesNecessary", Culture);

        public static string DownloadDialogActionOverwriteTooltip => ResourceManager.GetString("DownloadDialogActionOverwriteTooltip", Culture);

        public static string DownloadDialogActionRevokeMove => ResourceManager.GetString("DownloadDialogActionRevokeMove", Culture);

        public static string DownloadDialogRevokeMove => ResourceManager.GetString("DownloadDialogRevokeMove", Culture);

        public static string DownloadDialogRevokeMoveOverwrite => ResourceManager.GetString("DownloadDialogRevokeMoveOverwrite", Culture);

        public static string DownloadDialogRevokeMoveOverwriteAction => ResourceManager.GetString("DownloadDialogRevokeMoveOverwriteAction", Culture);

        public static string DownloadDialogRevokeRename => ResourceManager.GetString("DownloadDialogRevokeRename", Culture);

        public static string DownloadDialogRevokeRenameAction => ResourceManager.GetString("DownloadDialogRevokeRenameAction", Culture);

        public static string DownloadDialogRevokeRenameOverwrite => ResourceManager.GetString("DownloadDialogRevokeRenameOverwrite", Culture);

        public static string DownloadDialogRevokeRenameOverwriteFileAction => ResourceManager.GetString("DownloadDialogRevokeRenameOverwriteFileAction", Culture);

        public static string DownloadDialogRevokeWithVersionFromControllerOnOriginalLocation => ResourceManager.GetString("DownloadDialogRevokeWithVersionFromControllerOnOriginalLocation", Culture);

        public static string ErrorInState => ResourceManager.GetString("ErrorInState", Culture);

        public static string FileAddedToolTip => ResourceManager.GetString("FileAddedToolTip", Culture);

        public static string FileAlreadyExistsAndOverwrite => ResourceManager.GetString("FileAlreadyExistsAndOverwrite", Culture);

        public static string FileChangedAndMovedToolTip => ResourceManager.GetString("FileChangedAndMovedToolTip", Culture);

        public static string FileChangedAndRenamedToolTip => ResourceManager.GetString("FileChangedAndRenamedToolTip", Culture);

        public static string FileChangedToolTip => ResourceManager.GetString("FileChangedToolTip", Culture);

        public static string FileDeletedToolTip => ResourceManager.GetString("FileDeletedToolTip", Culture);

        public static string FileInformationCouldNotBeDownloadedFromController => ResourceManager.GetString("FileInformationCouldNotBeDownloadedFromController", Culture);

        public static string FileMovedToolTip => ResourceManager.GetString("FileMovedToolTip", Culture);

        public static string FileOpenedInXEditCannotBeReplaced => ResourceManager.GetString("FileOpenedInXEditCannotBeReplaced", Culture);

        public static string FileRenamedToolTip => ResourceManager.GetString("FileRenamedToolTip", Culture);

        public static string FileSystemRepositoryInitializeFailed_MissingAccessRights => ResourceManager.GetString("FileSystemRepositoryInitializeFailed_MissingAccessRights", Culture);

        public static string FileSystemRepositoryInitializeFailed_PathTooLong => ResourceManager.GetString("FileSystemRepositoryInitializeFailed_PathTooLong", Culture);

        public static string FileSystemRepositoryInitializeFailed_RepositoryDirNotCreatedOrAccessed => ResourceManager.GetString("FileSystemRepositoryInitializeFailed_RepositoryDirNotCreatedOrAccessed", Culture);

        public static string FileUnchangedToolTip => ResourceManager.GetString("FileUnchangedToolTip", Culture);

        public static string FileUnknownAndMovedToolTip => ResourceManager.GetString("FileUnknownAndMovedToolTip", Culture);

        public static string FileUnknownAndRenamedToolTip => ResourceManager.GetString("FileUnknownAndRenamedToolTip", Culture);

        public static string FileUnknownToolTip => ResourceManager.GetString("FileUnknownToolTip", Culture);

        public static string FolderAlreadyExistsAndOverwrite => ResourceManager.GetString("FolderAlreadyExistsAndOverwrite", Culture);

        public static string FolderConnectionNotAvailable => ResourceManager.GetString("FolderConnectionNotAvailable", Culture);

        public static string LazyLoadingNodeText => ResourceManager.GetString("LazyLoadingNodeText", Culture);

        public static string MoveElementToRecycleBin => ResourceManager.GetString("MoveElementToRecycleBin", Culture);

        public static string MoveElementsToRecycleBin => ResourceManager.GetString("MoveElementsToRecycleBin", Culture);

        public static string OutOfSyncToolTip => ResourceManager.GetString("OutOfSyncToolTip", Culture);

        public static string RepositoryAllreadyExists => ResourceManager.GetString("RepositoryAllreadyExists", Culture);

        public static string RobotInterpreter => ResourceManager.GetString("RobotInterpreter", Culture);

        public static string SourceDirectoryNotFound => ResourceManager.GetString("SourceDirectoryNotFound", Culture);

        public static string SourceFileNotFound => ResourceManager.GetString("SourceFileNotFound", Culture);

        public static string SourceNotAvailable => ResourceManager.GetString("SourceNotAvailable", Culture);

        public static string SpocDenied => ResourceManager.GetString("SpocDenied", Culture);

        public static string SubmitExtNInterpreter => ResourceManager.GetString("SubmitExtNInterpreter", Culture);

        public static string SubmitInterpreter => ResourceManager.GetString("SubmitInterpreter", Culture);

        public static string SynchDialogActionCreate => ResourceManager.GetString("SynchDialogActionCreate", Culture);

        public static string SynchDialogActionDelete => ResourceManager.GetString("SynchDialogActionDelete", Culture);

        public static string SynchDialogActionNone => ResourceManager.GetString("SynchDialogActionNone", Culture);

        public static string SynchDialogActionOverwrite => ResourceManager.GetString("SynchDialogActionOverwrite", Culture);

        public static string TargetDirectoryNotFound => ResourceManager.GetString("TargetDirectoryNotFound", Culture);

        public static string TargetFileAlreadyExists => ResourceManager.GetString("TargetFileAlreadyExists", Culture);

        public static string TargetFileNotFound => ResourceManager.GetString("TargetFileNotFound", Culture);

        public static string TheDirectory => ResourceManager.GetString("TheDirectory", Culture);

        public static string TheFile => ResourceManager.GetString("TheFile", Culture);

        public static string UploadConflict_FileDoesNotExistOnController => ResourceManager.GetString("UploadConflict_FileDoesNotExistOnController", Culture);

        public static string UploadConflict_FileOnDeviceControllerWasModified => ResourceManager.GetString("UploadConflict_FileOnDeviceControllerWasModified", Culture);

        public static string UploadConflict_FileWithIdenticalContentOnController => ResourceManager.GetString("UploadConflict_FileWithIdenticalContentOnController", Culture);

        public static string UploadConflict_MoveOrRenameDirectoryManuallyPerformed => ResourceManager.GetString("UploadConflict_MoveOrRenameDirectoryManuallyPerformed", Culture);

        public static string UploadConflict_MoveOrRenameFileManuallyPerformed => ResourceManager.GetString("UploadConflict_MoveOrRenameFileManuallyPerformed", Culture);

        public static string UploadConflict_OriginalDirectoryDoesNotExistOnController => ResourceManager.GetString("UploadConflict_OriginalDirectoryDoesNotExistOnController", Culture);

        public static string UploadConflict_OriginalFileDoesNotExistOnController => ResourceManager.GetString("UploadConflict_OriginalFileDoesNotExistOnController", Culture);

        public static string UploadConflict_TargetDirectoryNameExistsAlreadyOnController => ResourceManager.GetString("UploadConflict_TargetDirectoryNameExistsAlreadyOnController", Culture);

        public static string UploadConflict_TargetFileAlreadyExistsAndWasChangedOnController => ResourceManager.GetString("UploadConflict_TargetFileAlreadyExistsAndWasChangedOnController", Culture);

        public static string UploadConflict_TargetFileNameExistsAlreadyOnController => ResourceManager.GetString("UploadConflict_TargetFileNameExistsAlreadyOnController", Culture);
    }
}
