using System;
using System.IO;
using System.Reflection;

using Syritia.Components;

namespace BelneVel.WorkVisual.Trace.Config.Util
{
    /// <summary>
    /// This class provides constants used in the KRC Trace.
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// Default state of the legacy names tooltip.
        /// </summary>
        public static readonly bool DefaultIsLegacyNamesTooltipActive = false;

        #region string constants
    
        /// <summary>
        /// The directory where the end user Trace configurations get stored.
        /// </summary>
        public static readonly string TraceUserConfigurationDirectory = Path.Combine(ApplicationPaths.ApplicationDataPath, @"TraceConfigurations\");

        /// <summary>
        /// The directory where the template and feature files are stored.
        /// </summary>
        public static readonly string TraceFeatureAndTemplateDirectory = Path.Combine(ExecutableDirectory, @"Trace\");

        /// <summary>
        /// State string received during triggering
        /// </summary>
        public static readonly string TraceStateTriggered = @"#TRIGGERED";

        /// <summary>
        /// State string received during waiting
        /// </summary>
        public static readonly string TraceStateWait = @"#T_WAIT";

        /// <summary>
        /// State string received during writing
        /// </summary>
        public static readonly string TraceStateWriting = @"#T_WRITING";

        /// <summary>
        /// State string recieved at the and
        /// </summary>
        public static readonly string TraceStateEnd = @"#T_END";

        /// <summary>
        /// The directory of the executable.
        /// </summary>
        public static string ExecutableDirectory
        {
            // Evaluated on every read. TraceFeatureAndTemplateDirectory captures its value only
            // once, when the type is initialised.
            get
            {
                // GetEntryAssembly can return null, for example when the code is hosted from
                // unmanaged code. Reading Location on null then throws, and that throw leads to
                // the fallback below.
                try
                {
                    // Drops the file name, e.g. "C:\App\Tool.exe" gives "C:\App".
                    return Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                }
                catch (Exception)
                {
                    // Fallback to the folder of this assembly, which can differ from the
                    // executable's folder.
                    return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                }
            }
        }
        #endregion

        /// <summary>
        /// exact match full version pattern
        /// </summary>
        public const string ExactMatchFullVersionPattern = @"^\d+\.\d+\.\d+.\d+$";

        /// <summary>
        /// regex for pre trigger value
        /// </summary>
        public const string PreTriggerValidationPattern = @"^([0-9][0-9]{0,1}|100)$";

        /// <summary>
        /// regex for recorde duration value
        /// </summary>
        public const string RecordDurationValidationPattern = @"^([0-9]*)$";

        /// <summary>
        /// Xml regex for a valid filename
        /// </summary>
        public const string ValidFileNameRegex = @"^[a-zA-Z0-9-_.#+§$%&]+$";

        /// <summary>
        /// The file name for the Trace feature schema.
        /// </summary>
        public const string TraceFeatureSchemaFileName = "TraceFeatures.xsd";

        /// <summary>
        /// The file name for the Trace configuration schema.
        /// </summary>
        public const string TraceConfigurationSchemaFileName = "Tracedef.xsd";

        /// <summary>
        /// Is used to determine a unique instance of a Trace-element.
        /// </summary>
        public const string InstanceSelector = "#";

        /// <summary>
        /// The file name for the Trace feature zip file.
        /// </summary>
        public const string TraceFeatureFilesZipNameKss = "TraceFeatureFiles.zip";

        /// <summary>
        /// The file name for the Trace feature zip file.
        /// </summary>
        public const string TraceFeatureFilesZipNameVss = "TraceFeatureFilesVSS.zip";

        /// <summary>
        /// The file name for the Trace configuration zip file.
        /// </summary>
        public const string TraceConfigurationFilesZipNameKss = "TraceConfigurationFiles.zip";

        /// <summary>
        /// The file name for the Trace configuration zip file.
        /// </summary>
        public const string TraceConfigurationFilesZipNameVss = "TraceConfigurationFilesVSS.zip";

        /// <summary>
        /// Xml file extension for trace feature files.
        /// </summary>
        public const string TraceFeatureFileExtension = ".xml";

        /// <summary>
        /// Xml file extension for trace configuration files.
        /// </summary>
        public const string TraceConfigurationFileExtension = ".xml";

        /// <summary>
        /// Dir for Trace feature schemes.
        /// </summary>
        public const string SchemesFolderName = "Schemes";

        /// <summary>
        /// Name for the NextGenDrive in the Trace feature files.
        /// </summary>
        public const string NextGenDrive = "NextGenDrive";

        /// <summary>
        /// Name for the SimuDrive in the Trace feature files.
        /// </summary>
        public const string SimuDrive = "SimuDrive";

        /// <summary>
        /// Name for the KRCIpo in the Trace feature files.
        /// </summary>
        public const string KRCIpo = "KRCIpo";

        #region Defaults
        /// <summary>
        /// The default value for PreTrigger.
        /// </summary>
        public const int DefaultPreTriggerValue = 50;

        /// <summary>
        /// The default value for IsTriggerLimitationActive.
        /// </summary>
        public const bool DefaultIsTriggerLimitationActiveValue = true;

        /// <summary>
        /// The default value for RecordDuration.
        /// </summary>
        public const int DefaultRecordTimeValue = 0;

        /// <summary>
        /// The default value for channel id = unassigned
        /// </summary>
        public const int ChannelIdDefaultValue = -1;

        /// <summary>
        /// The maximum number of channels in Trace
        /// </summary>
        public static readonly int MaxNumberOfChannels = 200;
        #endregion

        #region feedbacks
        /// <summary>
        /// The TraceConfiguration could be refreshed.
        /// </summary>
        public const string ConfigurationsRefreshed = "ConfigurationsRefreshed";

        /// <summary>
        /// A failure occured while refreshing the configurations.
        /// </summary>
        public const string ConfigurationRefreshFailed = "ConfigurationsRefreshFailed";
        #endregion

        #region resources
        /// <summary>
        /// The TraceConfigurationSaved resource.
        /// </summary>
        public static string ConfigurationSaved
        {
            // Getters in this region return resource lookup keys, not display text. The returned
            // string must match a resource entry exactly; the property name can change freely.
            get
            {
                return "ConfigurationSaved";
            }
        }

        /// <summary>
        /// The resource for the message "Do you want to save your changes?".
        /// </summary>
        public static string DialogMessageSaveChanges
        {
            get
            {
                return "DialogMessageSaveChanges";
            }
        }

        /// <summary>
        /// The resource for the message "Do you want to delete the remote Trace configuration?".
        /// </summary>
        public static string DialogDeleteRemoteTraceConfig
        {
            get
            {
                // The key has a DialogMessage prefix that the property name lacks, so search for
                // the returned string when tracing uses of the resource.
                return "DialogMessageDeleteRemoteTraceConfig";
            }
        }

        /// <summary>
        /// The resource for the message "Delete was not successful!".
        /// </summary>
        public static string CouldNotDeleteConfigurationHeader
        {
            get
            {
                return "CouldNotDeleteConfigurationHeader";
            }
        }

        /// <summary>
        /// The resource for the message "Landalia template configs cannot be deleted".
        /// </summary>
        public static string LandaliaTemplateConfigCannotBeDeletedMessage
        {
            get
            {
                return "LandaliaTemplateConfigCannotBeDeletedMessage";
            }
        }

        /// <summary>
        /// The resource for the message "Option dependent Trace configs cannot be deleted".
        /// </summary>
        public static string OptionDependentConfigCannotBeDeletedMessage
        {
            get
            {
                return "OptionDependentConfigCannotBeDeletedMessage";
            }
        }
        /// <summary>
        /// The resource for the message "There was an error while deleting the remote Trace configuration!".
        /// </summary>
        public static string DialogDeleteRemoteTraceConfigError
        {
            get
            {
                // The key again differs from the property name by its DialogMessage prefix.
                return "DialogMessageDeleteRemoteTraceConfigError";
            }
        }

        /// <summary>
        /// The resource for the message "Trace configuration was deleted successfully!".
        /// </summary>
        public static string DeleteTraceConfigSuccessful
        {
            get
            {
                return "DeleteTraceConfigSuccessful";
            }
        }

        /// <summary>
        /// The resource for the message "Trace configuration could not be deleted!".
        /// </summary>
        public static string DeleteTraceConfigFailed
        {
            get
            {
                return "DeleteTraceConfigFailed";
            }
        }

        /// <summary>
        /// The resource for the message "Do you really want to delete the Trace configuration '{0}'?".
        /// </summary>
        public static string DialogDeleteTraceConfig
        {
            get
            {
                // Per its summary, the text under this key takes the configuration name as {0}.
                return "DialogMessageDeleteTraceConfig";
            }
        }

        /// <summary>
        /// The resource for the message "There was an error while deleting the Trace configuration!".
        /// </summary>
        public static string DialogDeleteTraceConfigError
        {
            get
            {
                return "DialogMessageDeleteTraceConfigError";
            }
        }

        /// <summary>
        /// The resource for the message "Deploy and activate?".
        /// </summary>
        public static string DialogDelayAndActivate
        {
            get
            {
                // The property name and the returned key do not match word for word, so search for
                // the key string when looking for this resource.
                return "DialogMessageDeployAndActivate";
            }
        }

        /// <summary>
        /// The resource for the message "Please select export directory".
        /// </summary>
        public static string DialogExportDir
        {
            get
            {
                // The key ends in SelectDirectory, which the property name does not show.
                return "DialogMessageExportSelectDirectory";
            }
        }

        /// <summary>
        /// The resource for the message "Please select import directory".
        /// </summary>
        public static string DialogImportDir
        {
            get
            {
                // Same naming pattern as the export directory key above.
                return "DialogMessageImportSelectDirectory";
            }
        }

        /// <summary>
        /// The ResourceKey for the MainView title.
        /// The format of the title is: "TraceConfig Config - '{CellName}'"
        /// </summary>
        public static string TitleRscKey
        {
            get
            {
                // The key contains '#' and must be passed unchanged; splitting it at that
                // character yields a different key.
                return "TraceConfig#CaptionMainView";
            }
        }

        /// <summary>
        /// The resource for the message Faulty content
        /// </summary>
        public static string FaultyContent
        {
            get
            {
                return "FaultyContent";
            }
        }

        /// <summary>
        /// The resource for the message Module invalid
        /// </summary>
        public static string ModuleInValid
        {
            get
            {
                // The capital V is part of the key. ResourceManager lookups are case-sensitive
                // unless IgnoreCase is set.
                return "ModuleInValid";
            }
        }

        /// <summary>
        /// The resource for the message 'Maximum number of used channels exceeded'
        /// </summary>
        public static string MaxChannelNumberExceeded
        {
            get
            {
                return "MaxChannelNumberExceeded";
            }
        }

        /// <summary>
        /// The resource for the message Trigger invalid
        /// </summary>
        public static string TriggerInValid
        {
            get
            {
                // Same casing rule as ModuleInValid.
                return "TriggerInValid";
            }
        }

        /// <summary>
        /// The resource for the message 'Import failed, at least one file already exists in the directory'.
        /// </summary>
        public static string TraceImportDoubleConfigsFail
        {
            get
            {
                // The import wizard fills {0} in this message with the clashing file names, one
                // per line.
                return "TraceImportDoubleConfigsFail";
            }
        }

        /// <summary>
        /// The resource for the message 'Trace configuration option not found'
        /// </summary>
        public static string TraceConfigurationOptionNotFound
        {
            get
            {
                return "TraceConfigurationOptionNotFound";
            }
        }

        /// <summary>
        /// The resource for the message "Schema file for xml validation not found.".
        /// </summary>
        public static string SchemaFileNotFound
        {
            get
            {
                return "SchemaFileNotFound";
            }
        }

        /// <summary>
        /// The resource for the message "Could not create Trace configuration.
        /// </summary>
        public static string CreateTraceConfigurationFailed
        {
            get
            {
                return "CreateTraceConfigurationFailed";
            }
        }

        /// <summary>
        /// The resource for the message "File deserialization successful.
        /// </summary>
        public static string DeserializationSuccessful
        {
            get
            {
                return "DeserializationSuccessful";
            }
        }

        /// <summary>
        /// The resource for the message "File deserialization failed.
        /// </summary>
        public static string DeserializationFailed
        {
            get
            {
                return "DeserializationFailed";
            }
        }


        /// <summary>
        /// The resource for the message "File validation failed.
        /// </summary>
        public static string ValidationFailed
        {
            get
            {
                return "ValidationFailed";
            }
        }

        /// <summary>
        /// The resource for the message "Trace configuration not found.
        /// </summary>
        public static string TraceConfigNotFound
        {
            get
            {
                return "TraceConfigNotFound";
            }
        }


        /// <summary>
        /// The resource for the message "Zip file for the trace configurations not found.
        /// </summary>
        public static string TraceConfigZipFileNotFound
        {
            get
            {
                return "TraceConfigZipFileNotFound";
            }
        }

        /// <summary>
        /// The resource for the message "Zip file for the trace features not found.
        /// </summary>
        public static string TraceFeatureZipFileNotFound
        {
            get
            {
                return "TraceFeatureZipFileNotFound";
            }
        }

        /// <summary>
        /// The resource for the message "No trace feature found.
        /// </summary>
        public static string NoTraceFeatureFound
        {
            get
            {
                return "NoTraceFeatureFound";
            }
        }

        /// <summary>
        /// The resource for the message "MessageSaveException.
        /// </summary>
        public static string MessageSaveExceptionError
        {
            get
            {
                return "MessageSaveExceptionError";
            }
        }

        /// <summary>
        /// The resource for the message "MessageSaveConfigurationCollectingInfoFailedDiscardChanges.
        /// </summary>
        public static string MessageSaveConfigurationCollectingInfoFailedDiscardChanges
        {
            get
            {
                return "MessageSaveConfigurationCollectingInfoFailedDiscardChanges";
            }
        }


        /// <summary>
        /// The resource for the message "InvalidControllerVersionFormat.
        /// </summary>
        public static string InvalidControllerVersionFormat
        {
            get
            {
                return "InvalidControllerVersionFormat";
            }
        }

        /// <summary>
        /// The resource for the message "NoFeatureForSpecifiedVersionHeader.
        /// </summary>
        public static string NoFeatureForSpecifiedVersionHeader
        {
            get
            {
                return "NoFeatureForSpecifiedVersionHeader";
            }
        }

        /// <summary>
        /// The resource for the message "NoFeatureForSpecifiedVersionMessage.
        /// </summary>
        public static string NoFeatureForSpecifiedVersionMessage
        {
            get
            {
                return "NoFeatureForSpecifiedVersionMessage";
            }
        }

        /// <summary>
        /// The resource for the message "TriggerCouldNotBeSelectedHeader.
        /// </summary>
        public static string TriggerCouldNotBeSelectedHeader
        {
            get
            {
                return "TriggerCouldNotBeSelectedHeader";
            }
        }

        /// <summary>
        /// The resource for the message "TriggerCouldNotBeSelectedMessage.
        /// </summary>
        public static string TriggerCouldNotBeSelectedMessage
        {
            get
            {
                return "TriggerCouldNotBeSelectedMessage";
            }
        }

        /// <summary>
        /// The resource for the message "NoTriggerInstanceCouldBeAddedMessage.
        /// </summary>
        public static string NoTriggerInstanceCouldBeAddedMessage
        {
            get
            {
                return "NoTriggerInstanceCouldBeAddedMessage";
            }
        }

        /// <summary>
        /// The resource for the message "TriggerInstancesCouldNotBeAddedHeader.
        /// </summary>
        public static string TriggerInstancesCouldNotBeAddedHeader
        {
            get
            {
                return "TriggerInstancesCouldNotBeAddedHeader";
            }
        }

        /// <summary>
        /// The resource for the message "SomeTriggerInstancesCouldNotBeAddedMessage.
        /// </summary>
        public static string SomeTriggerInstancesCouldNotBeAddedMessage
        {
            get
            {
                return "SomeTriggerInstancesCouldNotBeAddedMessage";
            }
        }

        /// <summary>
        /// The resource for the message "DownloadOnlineFeatureFailedUseFallback.
        /// </summary>
        public static string DownloadOnlineFeatureFailedUseFallback
        {
            get
            {
                return "DownloadOnlineFeatureFailedUseFallback";
            }
        }

        /// <summary>
        /// The resource for the message "TraceStartCanceled.
        /// </summary>
        public static string TraceStartCanceled
        {
            get
            {
                return "TraceStartCanceled";
            }
        }

        /// <summary>
        /// The resource for the message "TraceConfigurationIsNotActivatedTraceCannotBeStarted.
        /// </summary>
        public static string TraceConfigurationIsNotActivatedTraceCannotBeStarted
        {
            get
            {
                return "TraceConfigurationIsNotActivatedTraceCannotBeStarted";
            }
        }

        /// <summary>
        /// The resource for the message "TraceAlreadyStarted.
        /// </summary>
        public static string TraceAlreadyStarted
        {
            get
            {
                return "TraceAlreadyStarted";
            }
        }

        /// <summary>
        /// The resource for the message "InvalidTraceConfigSmartHmiFeedback".
        /// </summary>
        public static string InvalidTraceConfigSmartHmiFeedback
        {
            get
            {
                return "InvalidTraceConfigSmartHmiFeedback";
            }
        }

        #endregion
    }
}
