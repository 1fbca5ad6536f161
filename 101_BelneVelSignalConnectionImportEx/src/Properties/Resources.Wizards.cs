namespace BelneVel.SignalConnection.ImportExportWizards.Properties {

    /// <summary>
    ///   The texts of the wizards that the designer part does not hold.
    /// </summary>
    internal partial class Resources {
        
        /// <summary>
        ///   The icon of a warning that is an error (blank placeholder).
        /// </summary>
        internal static global::System.Drawing.Icon DialogError {
            get {
                return (global::System.Drawing.Icon)ResourceManager.GetObject("DialogError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The icon of a warning that is an problem (blank placeholder).
        /// </summary>
        internal static global::System.Drawing.Icon DialogProblem {
            get {
                return (global::System.Drawing.Icon)ResourceManager.GetObject("DialogProblem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The PROFINET communication DTM was not found in the DTM catalog.
        /// </summary>
        internal static string Error_CommuncationDtmNotFound {
            get {
                return ResourceManager.GetString("Error_CommuncationDtmNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The device description file {0} was not found.
        /// </summary>
        internal static string Error_DeviceDescriptionFileNotFound {
            get {
                return ResourceManager.GetString("Error_DeviceDescriptionFileNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No device DTM was found for vendor {0}, device {1}, version {2}.
        /// </summary>
        internal static string Error_DeviceDtmNotFound {
            get {
                return ResourceManager.GetString("Error_DeviceDtmNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The name {0} is already used in the project.
        /// </summary>
        internal static string Error_DisplayNameAlreadyUsed {
            get {
                return ResourceManager.GetString("Error_DisplayNameAlreadyUsed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The name {0} occurs more than once in the import file.
        /// </summary>
        internal static string Error_DisplayNameIsNotUnique {
            get {
                return ResourceManager.GetString("Error_DisplayNameIsNotUnique", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The DTM ProgID {0} is not valid.
        /// </summary>
        internal static string Error_InvalidProgId {
            get {
                return ResourceManager.GetString("Error_InvalidProgId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The project holds more than one PROFINET communication DTM.
        /// </summary>
        internal static string Error_MoreThanOneCommunicationDtm {
            get {
                return ResourceManager.GetString("Error_MoreThanOneCommunicationDtm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The PROFINET communication DTM could not be created.
        /// </summary>
        internal static string Error_UnableToCreateProfinetCommunicationDtm {
            get {
                return ResourceManager.GetString("Error_UnableToCreateProfinetCommunicationDtm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The device DTM for vendor {0}, device {1}, version {2} could not be created.
        /// </summary>
        internal static string Error_UnableToCreateProfinetDeviceDtm {
            get {
                return ResourceManager.GetString("Error_UnableToCreateProfinetDeviceDtm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The existing PROFINET communication DTM could not be deleted.
        /// </summary>
        internal static string Error_UnableToDeleteCommunicationDtm {
            get {
                return ResourceManager.GetString("Error_UnableToDeleteCommunicationDtm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The parameters of {0} could not be set.
        /// </summary>
        internal static string Error_UnableToSetDeviceParameters {
            get {
                return ResourceManager.GetString("Error_UnableToSetDeviceParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Segment id {0} is used more than once.
        /// </summary>
        internal static string catalogExportProblem_DuplicateSegmentIds {
            get {
                return ResourceManager.GetString("catalogExportProblem_DuplicateSegmentIds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The PLC project could not be compiled.
        /// </summary>
        internal static string catalogExportProblem_MultiprogCompileError {
            get {
                return ResourceManager.GetString("catalogExportProblem_MultiprogCompileError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The catalog file cannot be opened.
        /// </summary>
        internal static string warningMessage_CannotOpenCatalog {
            get {
                return ResourceManager.GetString("warningMessage_CannotOpenCatalog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The catalog {0} will be replaced.
        /// </summary>
        internal static string warningMessage_CatalogWillBeReplaced {
            get {
                return ResourceManager.GetString("warningMessage_CatalogWillBeReplaced", resourceCulture);
            }
        }
    }
}
