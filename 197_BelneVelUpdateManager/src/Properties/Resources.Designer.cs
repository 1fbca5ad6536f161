namespace BelneVel.UpdateManager.Properties
{
    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BelneVel.UpdateManager.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }

                return resourceMan;
            }
        }

        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }

            set
            {
                resourceCulture = value;
            }
        }

        public static string ActiveRolloutWarningMessage
        {
            get
            {
                return ResourceManager.GetString("ActiveRolloutWarningMessage", resourceCulture);
            }
        }

        public static string ActiveRolloutWarningTitle
        {
            get
            {
                return ResourceManager.GetString("ActiveRolloutWarningTitle", resourceCulture);
            }
        }

        public static string AddRolloutTargetHintCaption
        {
            get
            {
                return ResourceManager.GetString("AddRolloutTargetHintCaption", resourceCulture);
            }
        }

        public static string AddRolloutTargetHintImportList
        {
            get
            {
                return ResourceManager.GetString("AddRolloutTargetHintImportList", resourceCulture);
            }
        }

        public static string AddRolloutTargetHintLoadSession
        {
            get
            {
                return ResourceManager.GetString("AddRolloutTargetHintLoadSession", resourceCulture);
            }
        }

        public static string AddRolloutTargetHintSingleItem
        {
            get
            {
                return ResourceManager.GetString("AddRolloutTargetHintSingleItem", resourceCulture);
            }
        }

        public static string BundleAccessDenied
        {
            get
            {
                return ResourceManager.GetString("BundleAccessDenied", resourceCulture);
            }
        }

        public static string BundleArreadyExistsMessage
        {
            get
            {
                return ResourceManager.GetString("BundleArreadyExistsMessage", resourceCulture);
            }
        }

        public static string BundleArreadyExistsTitle
        {
            get
            {
                return ResourceManager.GetString("BundleArreadyExistsTitle", resourceCulture);
            }
        }

        public static string BundleImportError
        {
            get
            {
                return ResourceManager.GetString("BundleImportError", resourceCulture);
            }
        }

        public static string CancelJobServerNotFound
        {
            get
            {
                return ResourceManager.GetString("CancelJobServerNotFound", resourceCulture);
            }
        }

        public static string CancelJobUnauthorizedAccess
        {
            get
            {
                return ResourceManager.GetString("CancelJobUnauthorizedAccess", resourceCulture);
            }
        }

        public static string CancelJobUnknownError
        {
            get
            {
                return ResourceManager.GetString("CancelJobUnknownError", resourceCulture);
            }
        }

        public static string CancelJobUpdateJobNotFound
        {
            get
            {
                return ResourceManager.GetString("CancelJobUpdateJobNotFound", resourceCulture);
            }
        }

        public static string CancellationAllRequested
        {
            get
            {
                return ResourceManager.GetString("CancellationAllRequested", resourceCulture);
            }
        }

        public static string CancellationSelectedRequested
        {
            get
            {
                return ResourceManager.GetString("CancellationSelectedRequested", resourceCulture);
            }
        }

        public static string CancelRollout
        {
            get
            {
                return ResourceManager.GetString("CancelRollout", resourceCulture);
            }
        }

        public static string CancelUpdateJobProcessTarget
        {
            get
            {
                return ResourceManager.GetString("CancelUpdateJobProcessTarget", resourceCulture);
            }
        }

        public static string CancelUpdateJobProgressTitle
        {
            get
            {
                return ResourceManager.GetString("CancelUpdateJobProgressTitle", resourceCulture);
            }
        }

        public static string ChangeCredentialsToolTip
        {
            get
            {
                return ResourceManager.GetString("ChangeCredentialsToolTip", resourceCulture);
            }
        }

        public static string ChangePackageCredentialsToolTip
        {
            get
            {
                return ResourceManager.GetString("ChangePackageCredentialsToolTip", resourceCulture);
            }
        }

        public static string ChangePackageCredentialsToolTipWhenDenied
        {
            get
            {
                return ResourceManager.GetString("ChangePackageCredentialsToolTipWhenDenied", resourceCulture);
            }
        }

        public static string ChooseRolloutBundleLabel
        {
            get
            {
                return ResourceManager.GetString("ChooseRolloutBundleLabel", resourceCulture);
            }
        }

        public static string ChooseRolloutHeader
        {
            get
            {
                return ResourceManager.GetString("ChooseRolloutHeader", resourceCulture);
            }
        }

        public static string ChooseRolloutLabel
        {
            get
            {
                return ResourceManager.GetString("ChooseRolloutLabel", resourceCulture);
            }
        }

        public static string ChooseRolloutNameLabel
        {
            get
            {
                return ResourceManager.GetString("ChooseRolloutNameLabel", resourceCulture);
            }
        }

        public static string CloneRollout
        {
            get
            {
                return ResourceManager.GetString("CloneRollout", resourceCulture);
            }
        }

        public static string CloneRolloutCaption
        {
            get
            {
                return ResourceManager.GetString("CloneRolloutCaption", resourceCulture);
            }
        }

        public static string CloneRolloutCommandToolTip
        {
            get
            {
                return ResourceManager.GetString("CloneRolloutCommandToolTip", resourceCulture);
            }
        }

        public static string CollapseSelection
        {
            get
            {
                return ResourceManager.GetString("CollapseSelection", resourceCulture);
            }
        }

        public static string CreateNewRollout
        {
            get
            {
                return ResourceManager.GetString("CreateNewRollout", resourceCulture);
            }
        }

        public static string CreateRolloutButtonText
        {
            get
            {
                return ResourceManager.GetString("CreateRolloutButtonText", resourceCulture);
            }
        }

        public static string CreateRolloutCaption
        {
            get
            {
                return ResourceManager.GetString("CreateRolloutCaption", resourceCulture);
            }
        }

        public static string CreateRolloutUnknownError
        {
            get
            {
                return ResourceManager.GetString("CreateRolloutUnknownError", resourceCulture);
            }
        }

        public static string DeleteRolloutConfirmation
        {
            get
            {
                return ResourceManager.GetString("DeleteRolloutConfirmation", resourceCulture);
            }
        }

        public static string DeleteRolloutConfirmationCaption
        {
            get
            {
                return ResourceManager.GetString("DeleteRolloutConfirmationCaption", resourceCulture);
            }
        }

        public static string DeleteRolloutToolotipText
        {
            get
            {
                return ResourceManager.GetString("DeleteRolloutToolotipText", resourceCulture);
            }
        }

        public static string DistributionStartConfirmationMessage
        {
            get
            {
                return ResourceManager.GetString("DistributionStartConfirmationMessage", resourceCulture);
            }
        }

        public static string DistributionStartConfirmationOptionCheckBoxText
        {
            get
            {
                return ResourceManager.GetString("DistributionStartConfirmationOptionCheckBoxText", resourceCulture);
            }
        }

        public static string DuplicateTargetError
        {
            get
            {
                return ResourceManager.GetString("DuplicateTargetError", resourceCulture);
            }
        }

        public static string DuplicateTargetManyErrors
        {
            get
            {
                return ResourceManager.GetString("DuplicateTargetManyErrors", resourceCulture);
            }
        }

        public static string EditRolloutCaption
        {
            get
            {
                return ResourceManager.GetString("EditRolloutCaption", resourceCulture);
            }
        }

        public static string EmptyRollout
        {
            get
            {
                return ResourceManager.GetString("EmptyRollout", resourceCulture);
            }
        }

        public static string ErrorWhileDeletingRollout
        {
            get
            {
                return ResourceManager.GetString("ErrorWhileDeletingRollout", resourceCulture);
            }
        }

        public static string ErrorWhileLoadingRollout
        {
            get
            {
                return ResourceManager.GetString("ErrorWhileLoadingRollout", resourceCulture);
            }
        }

        public static string ErrorWhileSavingRollout
        {
            get
            {
                return ResourceManager.GetString("ErrorWhileSavingRollout", resourceCulture);
            }
        }

        public static string ExpandSelection
        {
            get
            {
                return ResourceManager.GetString("ExpandSelection", resourceCulture);
            }
        }

        public static string IncludeUserCredentialsLabel
        {
            get
            {
                return ResourceManager.GetString("IncludeUserCredentialsLabel", resourceCulture);
            }
        }

        public static string MaximumParallelDownloads
        {
            get
            {
                return ResourceManager.GetString("MaximumParallelDownloads", resourceCulture);
            }
        }

        public static string MaxParallelismInvalidValue
        {
            get
            {
                return ResourceManager.GetString("MaxParallelismInvalidValue", resourceCulture);
            }
        }

        public static string MaxParallelismLowerLimit
        {
            get
            {
                return ResourceManager.GetString("MaxParallelismLowerLimit", resourceCulture);
            }
        }

        public static string MaxParallelismUpperLimit
        {
            get
            {
                return ResourceManager.GetString("MaxParallelismUpperLimit", resourceCulture);
            }
        }

        public static string MissingDownloadCredentials
        {
            get
            {
                return ResourceManager.GetString("MissingDownloadCredentials", resourceCulture);
            }
        }

        public static string OkButtonText
        {
            get
            {
                return ResourceManager.GetString("OkButtonText", resourceCulture);
            }
        }

        public static string PackageCredentialDialog_Header
        {
            get
            {
                return ResourceManager.GetString("PackageCredentialDialog_Header", resourceCulture);
            }
        }

        public static string PackageCredentialDialog_Password
        {
            get
            {
                return ResourceManager.GetString("PackageCredentialDialog_Password", resourceCulture);
            }
        }

        public static string PackageCredentialDialog_SetCredentialsButton
        {
            get
            {
                return ResourceManager.GetString("PackageCredentialDialog_SetCredentialsButton", resourceCulture);
            }
        }

        public static string PackageCredentialDialog_UrlLabel
        {
            get
            {
                return ResourceManager.GetString("PackageCredentialDialog_UrlLabel", resourceCulture);
            }
        }

        public static string PackageCredentialDialog_UserName
        {
            get
            {
                return ResourceManager.GetString("PackageCredentialDialog_UserName", resourceCulture);
            }
        }

        public static string PackageProvisionMethod
        {
            get
            {
                return ResourceManager.GetString("PackageProvisionMethod", resourceCulture);
            }
        }

        public static string PackageProvisionMethodAutomatic
        {
            get
            {
                return ResourceManager.GetString("PackageProvisionMethodAutomatic", resourceCulture);
            }
        }

        public static string PackageProvisionMethodAutomaticDescription
        {
            get
            {
                return ResourceManager.GetString("PackageProvisionMethodAutomaticDescription", resourceCulture);
            }
        }

        public static string PackageProvisionMethodFileServer
        {
            get
            {
                return ResourceManager.GetString("PackageProvisionMethodFileServer", resourceCulture);
            }
        }

        public static string PackageProvisionMethodFileServerDescription
        {
            get
            {
                return ResourceManager.GetString("PackageProvisionMethodFileServerDescription", resourceCulture);
            }
        }

        public static string PackageProvisionMethodNone
        {
            get
            {
                return ResourceManager.GetString("PackageProvisionMethodNone", resourceCulture);
            }
        }

        public static string PackageProvisionMethodNoneDescription
        {
            get
            {
                return ResourceManager.GetString("PackageProvisionMethodNoneDescription", resourceCulture);
            }
        }

        public static string PackageProvisionMethodUpload
        {
            get
            {
                return ResourceManager.GetString("PackageProvisionMethodUpload", resourceCulture);
            }
        }

        public static string PackageProvisionMethodUploadDescription
        {
            get
            {
                return ResourceManager.GetString("PackageProvisionMethodUploadDescription", resourceCulture);
            }
        }

        public static string PasswordConfirmationLabel
        {
            get
            {
                return ResourceManager.GetString("PasswordConfirmationLabel", resourceCulture);
            }
        }

        public static string PasswordLabel
        {
            get
            {
                return ResourceManager.GetString("PasswordLabel", resourceCulture);
            }
        }

        public static string ProvidePackagesToolTip
        {
            get
            {
                return ResourceManager.GetString("ProvidePackagesToolTip", resourceCulture);
            }
        }

        public static string RefreshSelection
        {
            get
            {
                return ResourceManager.GetString("RefreshSelection", resourceCulture);
            }
        }

        public static string RemoveSelectedTargetsFailed
        {
            get
            {
                return ResourceManager.GetString("RemoveSelectedTargetsFailed", resourceCulture);
            }
        }

        public static string RolloutAlreadyExists
        {
            get
            {
                return ResourceManager.GetString("RolloutAlreadyExists", resourceCulture);
            }
        }

        public static string RolloutCancellationConfirmationMessage
        {
            get
            {
                return ResourceManager.GetString("RolloutCancellationConfirmationMessage", resourceCulture);
            }
        }

        public static string RolloutCancellationConfirmationOptionCheckBoxText
        {
            get
            {
                return ResourceManager.GetString("RolloutCancellationConfirmationOptionCheckBoxText", resourceCulture);
            }
        }

        public static string RolloutInitializationAccessDenied
        {
            get
            {
                return ResourceManager.GetString("RolloutInitializationAccessDenied", resourceCulture);
            }
        }

        public static string RolloutInitializationFailed
        {
            get
            {
                return ResourceManager.GetString("RolloutInitializationFailed", resourceCulture);
            }
        }

        public static string RolloutInitializationFileNotFound
        {
            get
            {
                return ResourceManager.GetString("RolloutInitializationFileNotFound", resourceCulture);
            }
        }

        public static string RolloutInitializationUnknownError
        {
            get
            {
                return ResourceManager.GetString("RolloutInitializationUnknownError", resourceCulture);
            }
        }

        public static string RolloutNameAlreadyExists
        {
            get
            {
                return ResourceManager.GetString("RolloutNameAlreadyExists", resourceCulture);
            }
        }

        public static string RolloutNotDeletedAsNotAllTargetsWereSuccessfull
        {
            get
            {
                return ResourceManager.GetString("RolloutNotDeletedAsNotAllTargetsWereSuccessfull", resourceCulture);
            }
        }

        public static string RolloutStartConfirmationCheckBoxText
        {
            get
            {
                return ResourceManager.GetString("RolloutStartConfirmationCheckBoxText", resourceCulture);
            }
        }

        public static string RolloutStartConfirmationMessage
        {
            get
            {
                return ResourceManager.GetString("RolloutStartConfirmationMessage", resourceCulture);
            }
        }

        public static string RolloutStartConfirmationOptionCheckBoxText
        {
            get
            {
                return ResourceManager.GetString("RolloutStartConfirmationOptionCheckBoxText", resourceCulture);
            }
        }

        public static string RolloutState
        {
            get
            {
                return ResourceManager.GetString("RolloutState", resourceCulture);
            }
        }

        public static string RolloutTargetFeatureNotSupported
        {
            get
            {
                return ResourceManager.GetString("RolloutTargetFeatureNotSupported", resourceCulture);
            }
        }

        public static string RolloutTargetStateNotStarted
        {
            get
            {
                return ResourceManager.GetString("RolloutTargetStateNotStarted", resourceCulture);
            }
        }

        public static string RolloutTargetStateServerNotFound
        {
            get
            {
                return ResourceManager.GetString("RolloutTargetStateServerNotFound", resourceCulture);
            }
        }

        public static string RolloutTargetStateTimeout
        {
            get
            {
                return ResourceManager.GetString("RolloutTargetStateTimeout", resourceCulture);
            }
        }

        public static string RolloutTargetStateUnauthorizedAccess
        {
            get
            {
                return ResourceManager.GetString("RolloutTargetStateUnauthorizedAccess", resourceCulture);
            }
        }

        public static string RolloutTargetStateUnknown
        {
            get
            {
                return ResourceManager.GetString("RolloutTargetStateUnknown", resourceCulture);
            }
        }

        public static string RolloutTargetStateUnknownError
        {
            get
            {
                return ResourceManager.GetString("RolloutTargetStateUnknownError", resourceCulture);
            }
        }

        public static string RolloutTargetStateUpdateInProgress
        {
            get
            {
                return ResourceManager.GetString("RolloutTargetStateUpdateInProgress", resourceCulture);
            }
        }

        public static string RolloutTemplate
        {
            get
            {
                return ResourceManager.GetString("RolloutTemplate", resourceCulture);
            }
        }

        public static string SaveRollout
        {
            get
            {
                return ResourceManager.GetString("SaveRollout", resourceCulture);
            }
        }

        public static string SingleTargetNotAddedInvalidRolloutState
        {
            get
            {
                return ResourceManager.GetString("SingleTargetNotAddedInvalidRolloutState", resourceCulture);
            }
        }

        public static string StartDistribution
        {
            get
            {
                return ResourceManager.GetString("StartDistribution", resourceCulture);
            }
        }

        public static string StartRollout
        {
            get
            {
                return ResourceManager.GetString("StartRollout", resourceCulture);
            }
        }

        public static string StartRolloutCaption
        {
            get
            {
                return ResourceManager.GetString("StartRolloutCaption", resourceCulture);
            }
        }

        public static string TargetRolloutStatePackageTransmission
        {
            get
            {
                return ResourceManager.GetString("TargetRolloutStatePackageTransmission", resourceCulture);
            }
        }

        public static string TargetRolloutStatePreparing
        {
            get
            {
                return ResourceManager.GetString("TargetRolloutStatePreparing", resourceCulture);
            }
        }

        public static string UnknownErrorWhileAddingTargets
        {
            get
            {
                return ResourceManager.GetString("UnknownErrorWhileAddingTargets", resourceCulture);
            }
        }

        public static string UnknownErrorWhileLoadingRollout
        {
            get
            {
                return ResourceManager.GetString("UnknownErrorWhileLoadingRollout", resourceCulture);
            }
        }

        public static string UpdateJobTypePackageDistribution
        {
            get
            {
                return ResourceManager.GetString("UpdateJobTypePackageDistribution", resourceCulture);
            }
        }

        public static string UpdateJobTypeUpdate
        {
            get
            {
                return ResourceManager.GetString("UpdateJobTypeUpdate", resourceCulture);
            }
        }

        public static string UpdateManager_SessionManagement_ChooseFilePathLabel
        {
            get
            {
                return ResourceManager.GetString("UpdateManager_SessionManagement_ChooseFilePathLabel", resourceCulture);
            }
        }

        public static string UpdateManager_SessionManagement_ChooseNameLabel
        {
            get
            {
                return ResourceManager.GetString("UpdateManager_SessionManagement_ChooseNameLabel", resourceCulture);
            }
        }

        public static string UpdateManager_SessionManagement_ConnectionStateRolloutProblem
        {
            get
            {
                return ResourceManager.GetString("UpdateManager_SessionManagement_ConnectionStateRolloutProblem", resourceCulture);
            }
        }

        public static string UpdateManager_SessionManagement_InsufficientPassword
        {
            get
            {
                return ResourceManager.GetString("UpdateManager_SessionManagement_InsufficientPassword", resourceCulture);
            }
        }

        public static string UpdateManager_SessionManagement_InvalidNameCharacterValidation
        {
            get
            {
                return ResourceManager.GetString("UpdateManager_SessionManagement_InvalidNameCharacterValidation", resourceCulture);
            }
        }

        public static string UpdateManager_SessionManagement_InvalidPassword
        {
            get
            {
                return ResourceManager.GetString("UpdateManager_SessionManagement_InvalidPassword", resourceCulture);
            }
        }

        public static string UpdateManager_SessionManagement_InvalidPasswordCombination
        {
            get
            {
                return ResourceManager.GetString("UpdateManager_SessionManagement_InvalidPasswordCombination", resourceCulture);
            }
        }

        public static string UpdateManager_SessionManagement_InvalidRolloutInfoFile
        {
            get
            {
                return ResourceManager.GetString("UpdateManager_SessionManagement_InvalidRolloutInfoFile", resourceCulture);
            }
        }

        public static string UpdateManager_SessionManagement_LoadDialogCaption
        {
            get
            {
                return ResourceManager.GetString("UpdateManager_SessionManagement_LoadDialogCaption", resourceCulture);
            }
        }

        public static string UpdateManager_SessionManagement_NoCredentialsRolloutProblem
        {
            get
            {
                return ResourceManager.GetString("UpdateManager_SessionManagement_NoCredentialsRolloutProblem", resourceCulture);
            }
        }

        public static string UpdateManager_SessionManagement_RestoreUserCredentialsLabel
        {
            get
            {
                return ResourceManager.GetString("UpdateManager_SessionManagement_RestoreUserCredentialsLabel", resourceCulture);
            }
        }

        public static string UpdateManager_SessionManagement_RolloutNotFoundException
        {
            get
            {
                return ResourceManager.GetString("UpdateManager_SessionManagement_RolloutNotFoundException", resourceCulture);
            }
        }

        public static string UpdateManager_SessionManagement_SaveDialogCaption
        {
            get
            {
                return ResourceManager.GetString("UpdateManager_SessionManagement_SaveDialogCaption", resourceCulture);
            }
        }

        public static string UpdateManager_SessionManagement_SelectedTargetsLabel
        {
            get
            {
                return ResourceManager.GetString("UpdateManager_SessionManagement_SelectedTargetsLabel", resourceCulture);
            }
        }

        public static string UpdateManager_SessionManagement_UnknownErrorDuringRolout
        {
            get
            {
                return ResourceManager.GetString("UpdateManager_SessionManagement_UnknownErrorDuringRolout", resourceCulture);
            }
        }

        public static string UpdateManager_SessionManagement_UnknownErrorWhileSaving
        {
            get
            {
                return ResourceManager.GetString("UpdateManager_SessionManagement_UnknownErrorWhileSaving", resourceCulture);
            }
        }

        public static string UpdateManager_SessionManagement_UpdateInProgressRolloutProblem
        {
            get
            {
                return ResourceManager.GetString("UpdateManager_SessionManagement_UpdateInProgressRolloutProblem", resourceCulture);
            }
        }

        public static string UpdateManager_View_CancelRollout_ToolTip
        {
            get
            {
                return ResourceManager.GetString("UpdateManager_View_CancelRollout_ToolTip", resourceCulture);
            }
        }

        public static string UpdateManager_View_StartRollout_ToolTip
        {
            get
            {
                return ResourceManager.GetString("UpdateManager_View_StartRollout_ToolTip", resourceCulture);
            }
        }

        public static string VerifyProvisionWithoutDownloadCredentials
        {
            get
            {
                return ResourceManager.GetString("VerifyProvisionWithoutDownloadCredentials", resourceCulture);
            }
        }

        public static string AbandonTargetCredentialsWarning {
            get {
                return ResourceManager.GetString("AbandonTargetCredentialsWarning", resourceCulture);
            }
        }

        public static string DeleteRolloutConfirmations {
            get {
                return ResourceManager.GetString("DeleteRolloutConfirmations", resourceCulture);
            }
        }

        public static string DeleteRolloutsConfirmationCaption {
            get {
                return ResourceManager.GetString("DeleteRolloutsConfirmationCaption", resourceCulture);
            }
        }

        public static string ErrorWhileExportingRolloutAccessDenied {
            get {
                return ResourceManager.GetString("ErrorWhileExportingRolloutAccessDenied", resourceCulture);
            }
        }

        public static string ErrorWhileLoadingRolloutImportMessage {
            get {
                return ResourceManager.GetString("ErrorWhileLoadingRolloutImportMessage", resourceCulture);
            }
        }

        public static string ExportRolloutFolderBrowserDescription {
            get {
                return ResourceManager.GetString("ExportRolloutFolderBrowserDescription", resourceCulture);
            }
        }

        public static string ExportRolloutToFolderSuccessfulMessage {
            get {
                return ResourceManager.GetString("ExportRolloutToFolderSuccessfulMessage", resourceCulture);
            }
        }

        public static string ImportRolloutTitle {
            get {
                return ResourceManager.GetString("ImportRolloutTitle", resourceCulture);
            }
        }

        public static string OpenRolloutWithoutPasswordWarningTitle {
            get {
                return ResourceManager.GetString("OpenRolloutWithoutPasswordWarningTitle", resourceCulture);
            }
        }

        public static string RolloutAlreadyExistsImportMessage {
            get {
                return ResourceManager.GetString("RolloutAlreadyExistsImportMessage", resourceCulture);
            }
        }

        public static string RolloutNameCanNotStartWithDotImportMessage {
            get {
                return ResourceManager.GetString("RolloutNameCanNotStartWithDotImportMessage", resourceCulture);
            }
        }

        public static string SaveRolloutFileDialogCaption {
            get {
                return ResourceManager.GetString("SaveRolloutFileDialogCaption", resourceCulture);
            }
        }

        public static string UnknownErrorWhileDeletingRollout {
            get {
                return ResourceManager.GetString("UnknownErrorWhileDeletingRollout", resourceCulture);
            }
        }

        public static string XmlFiles {
            get {
                return ResourceManager.GetString("XmlFiles", resourceCulture);
            }
        }
    }
}
