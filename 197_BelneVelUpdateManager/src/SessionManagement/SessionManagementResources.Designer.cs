namespace BelneVel.UpdateManager.SessionManagement {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class SessionManagementResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SessionManagementResources() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BelneVel.UpdateManager.SessionManagement.SessionManagementResources", typeof(SessionManagementResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenzuordnungen, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Choose File Path ähnelt.
        /// </summary>
        public static string UpdateManager_SessionManagement_ChooseFilePathLabel {
            get {
                return ResourceManager.GetString("UpdateManager_SessionManagement_ChooseFilePathLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Choose Name To Load ähnelt.
        /// </summary>
        public static string UpdateManager_SessionManagement_ChooseNameToLoadLabel {
            get {
                return ResourceManager.GetString("UpdateManager_SessionManagement_ChooseNameToLoadLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Choose Name To Save ähnelt.
        /// </summary>
        public static string UpdateManager_SessionManagement_ChooseNameToSaveLabel {
            get {
                return ResourceManager.GetString("UpdateManager_SessionManagement_ChooseNameToSaveLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Choose Bundle ähnelt.
        /// </summary>
        public static string UpdateManager_SessionManagement_ChooseRolloutBundleLabel {
            get {
                return ResourceManager.GetString("UpdateManager_SessionManagement_ChooseRolloutBundleLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Choose Name ähnelt.
        /// </summary>
        public static string UpdateManager_SessionManagement_ChooseRolloutNameLabel {
            get {
                return ResourceManager.GetString("UpdateManager_SessionManagement_ChooseRolloutNameLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die You cannot start a rollout while some are connecting to a controller. Please wait while were trying to contact the controllers or remove the controllers that are not available. ähnelt.
        /// </summary>
        public static string UpdateManager_SessionManagement_ConnectionStateRolloutProblem {
            get {
                return ResourceManager.GetString("UpdateManager_SessionManagement_ConnectionStateRolloutProblem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error while loading file. ähnelt.
        /// </summary>
        public static string UpdateManager_SessionManagement_ErrorWhileLoading {
            get {
                return ResourceManager.GetString("UpdateManager_SessionManagement_ErrorWhileLoading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error while saving file. ähnelt.
        /// </summary>
        public static string UpdateManager_SessionManagement_ErrorWhileSaving {
            get {
                return ResourceManager.GetString("UpdateManager_SessionManagement_ErrorWhileSaving", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Remember user credentials to start new rollouts without entering any credentials. ähnelt.
        /// </summary>
        public static string UpdateManager_SessionManagement_IncludeUserCredentialsLabel {
            get {
                return ResourceManager.GetString("UpdateManager_SessionManagement_IncludeUserCredentialsLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Insufficient length! ähnelt.
        /// </summary>
        public static string UpdateManager_SessionManagement_InsufficientPassword {
            get {
                return ResourceManager.GetString("UpdateManager_SessionManagement_InsufficientPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Invalid password. Please check your input! ähnelt.
        /// </summary>
        public static string UpdateManager_SessionManagement_InvalidPassword {
            get {
                return ResourceManager.GetString("UpdateManager_SessionManagement_InvalidPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die password or confirmation empty ähnelt.
        /// </summary>
        public static string UpdateManager_SessionManagement_InvalidPasswordCombination {
            get {
                return ResourceManager.GetString("UpdateManager_SessionManagement_InvalidPasswordCombination", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The content of the rollout meta data file is not valid or you have not the appropriate rights to access it. ähnelt.
        /// </summary>
        public static string UpdateManager_SessionManagement_InvalidRolloutInfoFile {
            get {
                return ResourceManager.GetString("UpdateManager_SessionManagement_InvalidRolloutInfoFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Load rollout information file ähnelt.
        /// </summary>
        public static string UpdateManager_SessionManagement_LoadDialogCaption {
            get {
                return ResourceManager.GetString("UpdateManager_SessionManagement_LoadDialogCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die You cannot start a rollout while one controller has no credentials given for rollout performing. Please correct the credentials. ähnelt.
        /// </summary>
        public static string UpdateManager_SessionManagement_NoCredentialsRolloutProblem {
            get {
                return ResourceManager.GetString("UpdateManager_SessionManagement_NoCredentialsRolloutProblem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Confirm password ähnelt.
        /// </summary>
        public static string UpdateManager_SessionManagement_PasswordConfirmationLabel {
            get {
                return ResourceManager.GetString("UpdateManager_SessionManagement_PasswordConfirmationLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Set password ähnelt.
        /// </summary>
        public static string UpdateManager_SessionManagement_PasswordLabel {
            get {
                return ResourceManager.GetString("UpdateManager_SessionManagement_PasswordLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Remember user credentials from the loaded information to start new rollouts without entering any credentials. ähnelt.
        /// </summary>
        public static string UpdateManager_SessionManagement_RestoreUserCredentialsLabel {
            get {
                return ResourceManager.GetString("UpdateManager_SessionManagement_RestoreUserCredentialsLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rollout not found: \n{0} ähnelt.
        /// </summary>
        public static string UpdateManager_SessionManagement_RolloutNotFoundException {
            get {
                return ResourceManager.GetString("UpdateManager_SessionManagement_RolloutNotFoundException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Save rollout information file ähnelt.
        /// </summary>
        public static string UpdateManager_SessionManagement_SaveDialogCaption {
            get {
                return ResourceManager.GetString("UpdateManager_SessionManagement_SaveDialogCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Selected targets ähnelt.
        /// </summary>
        public static string UpdateManager_SessionManagement_SelectedTargetsLabel {
            get {
                return ResourceManager.GetString("UpdateManager_SessionManagement_SelectedTargetsLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Start ähnelt.
        /// </summary>
        public static string UpdateManager_SessionManagement_StartRolloutButtonText {
            get {
                return ResourceManager.GetString("UpdateManager_SessionManagement_StartRolloutButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The rollout failed because of an unexpected error: {0} ähnelt.
        /// </summary>
        public static string UpdateManager_SessionManagement_StartRolloutCaption {
            get {
                return ResourceManager.GetString("UpdateManager_SessionManagement_StartRolloutCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The rollout failed because of an unexpected error: ähnelt.
        /// </summary>
        public static string UpdateManager_SessionManagement_UnknownErrorDuringRolout {
            get {
                return ResourceManager.GetString("UpdateManager_SessionManagement_UnknownErrorDuringRolout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Unknown error while loading file ähnelt.
        /// </summary>
        public static string UpdateManager_SessionManagement_UnknownErrorWhileLoading {
            get {
                return ResourceManager.GetString("UpdateManager_SessionManagement_UnknownErrorWhileLoading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Unknown error while saving rollout information file ähnelt.
        /// </summary>
        public static string UpdateManager_SessionManagement_UnknownErrorWhileSaving {
            get {
                return ResourceManager.GetString("UpdateManager_SessionManagement_UnknownErrorWhileSaving", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die You cannot start a rollout while some are updating on a controller. Please wait for the current rollout to finish or cancel it. ähnelt.
        /// </summary>
        public static string UpdateManager_SessionManagement_UpdateInProgressRolloutProblem {
            get {
                return ResourceManager.GetString("UpdateManager_SessionManagement_UpdateInProgressRolloutProblem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error while deserializing the rollout information. ähnelt.
        /// </summary>
        public static string UpdateManager_SessionManagement_XmlErrorWhileLoading {
            get {
                return ResourceManager.GetString("UpdateManager_SessionManagement_XmlErrorWhileLoading", resourceCulture);
            }
        }
    }
}
