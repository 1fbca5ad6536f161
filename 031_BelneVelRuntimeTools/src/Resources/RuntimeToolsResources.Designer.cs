namespace BelneVel.RuntimeTools.Resources {
    using System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class RuntimeToolsResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal RuntimeToolsResources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BelneVel.RuntimeTools.Resources.RuntimeToolsResources", typeof(RuntimeToolsResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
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
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string AdvancedImportDialog_Cancel {
            get {
                return ResourceManager.GetString("AdvancedImportDialog_Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot set folder display name with more than 128 characters..
        /// </summary>
        public static string AdvancedImportDialog_CheckDisplayNameLength {
            get {
                return ResourceManager.GetString("AdvancedImportDialog_CheckDisplayNameLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ok.
        /// </summary>
        public static string AdvancedImportDialog_Ok {
            get {
                return ResourceManager.GetString("AdvancedImportDialog_Ok", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove parent folder.
        /// </summary>
        public static string AdvancedImportDialog_RemoveParentFolder {
            get {
                return ResourceManager.GetString("AdvancedImportDialog_RemoveParentFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restore default folder icons.
        /// </summary>
        public static string AdvancedImportDialog_RestoreIcons {
            get {
                return ResourceManager.GetString("AdvancedImportDialog_RestoreIcons", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to While generating robot code for profinet, custom coupling groups with the following names will be generated:.
        /// </summary>
        public static string AdvancedImportDialog_SetCouplingGroupToGenerate {
            get {
                return ResourceManager.GetString("AdvancedImportDialog_SetCouplingGroupToGenerate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        public static System.Drawing.Icon BarCodeGenerator {
            get {
                object obj = ResourceManager.GetObject("BarCodeGenerator", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update canceled..
        /// </summary>
        public static string CancelOptionsUpdate {
            get {
                return ResourceManager.GetString("CancelOptionsUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Catalog management tools.
        /// </summary>
        public static string CatalogManagementTools {
            get {
                return ResourceManager.GetString("CatalogManagementTools", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export all catalogs files / perform text replacement.
        /// </summary>
        public static string CatalogsToText {
            get {
                return ResourceManager.GetString("CatalogsToText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap CheckAll {
            get {
                object obj = ResourceManager.GetObject("CheckAll", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        public static System.Drawing.Icon CompileIcon {
            get {
                object obj = ResourceManager.GetObject("CompileIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        public static System.Drawing.Icon ConfigDatViewer {
            get {
                object obj = ResourceManager.GetObject("ConfigDatViewer", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid reference frame &quot;{0}&quot;..
        /// </summary>
        public static string ConvertToLinearUnitInvalidFrame {
            get {
                return ResourceManager.GetString("ConvertToLinearUnitInvalidFrame", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid machine &quot;{0}&quot;..
        /// </summary>
        public static string ConvertToLinearUnitInvalidMachine {
            get {
                return ResourceManager.GetString("ConvertToLinearUnitInvalidMachine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reference frame &quot;{0}&quot; successfully converted.
        ///Changes for machine &quot;{1}&quot; successfully completed..
        /// </summary>
        public static string ConvertToLinearUnitSuccess {
            get {
                return ResourceManager.GetString("ConvertToLinearUnitSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        public static System.Drawing.Icon CrashIcon {
            get {
                object obj = ResourceManager.GetObject("CrashIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fieldbus device description export.
        /// </summary>
        public static string DeviceDescriptionExport_DisplayName {
            get {
                return ResourceManager.GetString("DeviceDescriptionExport_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        public static System.Drawing.Icon DhcpServerIcon {
            get {
                object obj = ResourceManager.GetObject("DhcpServerIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Active robot catalog:
        ///.
        /// </summary>
        public static string ExchangeRobot_ActiveRobotCatalog {
            get {
                return ResourceManager.GetString("ExchangeRobot_ActiveRobotCatalog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search robot:.
        /// </summary>
        public static string ExchangeRobot_SearchRobotLabel {
            get {
                return ResourceManager.GetString("ExchangeRobot_SearchRobotLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select alternative robot catalog:.
        /// </summary>
        public static string ExchangeRobot_SelectAlternativeRobotCatalog {
            get {
                return ResourceManager.GetString("ExchangeRobot_SelectAlternativeRobotCatalog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export files from default file provider.
        /// </summary>
        public static string ExportFilesFromDefaultFileProvider {
            get {
                return ResourceManager.GetString("ExportFilesFromDefaultFileProvider", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Computing...
        /// </summary>
        public static string FeatureFlagSelectorComputing {
            get {
                return ResourceManager.GetString("FeatureFlagSelectorComputing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Available feature flags.
        /// </summary>
        public static string FeatureFlagSelectorDialogTitle {
            get {
                return ResourceManager.GetString("FeatureFlagSelectorDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No selectable feature flags available.
        /// </summary>
        public static string FeatureFlagSelectorEmpty {
            get {
                return ResourceManager.GetString("FeatureFlagSelectorEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Feature flags.
        /// </summary>
        public static string FeatureFlagSelectorHeaderCaption {
            get {
                return ResourceManager.GetString("FeatureFlagSelectorHeaderCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WorkVisual needs to be restarted for at least one changed flag to work.
        ///Do you want to restart WorkVisual now?.
        /// </summary>
        public static string FeatureFlagSelectorRestart {
            get {
                return ResourceManager.GetString("FeatureFlagSelectorRestart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WorkVisual restart needed.
        /// </summary>
        public static string FeatureFlagSelectorRestartTitle {
            get {
                return ResourceManager.GetString("FeatureFlagSelectorRestartTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        public static System.Drawing.Icon FizExportIcon {
            get {
                object obj = ResourceManager.GetObject("FizExportIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        public static System.Drawing.Icon Fluxx {
            get {
                object obj = ResourceManager.GetObject("Fluxx", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        public static System.Drawing.Icon HexEditor {
            get {
                object obj = ResourceManager.GetObject("HexEditor", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed. One or more parameters are wrong..
        /// </summary>
        public static string InvalidActionParameter {
            get {
                return ResourceManager.GetString("InvalidActionParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The selected objects cannot be converted to linear unit..
        /// </summary>
        public static string InvalidTargets {
            get {
                return ResourceManager.GetString("InvalidTargets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Read Only.
        /// </summary>
        public static string IsReadOnly {
            get {
                return ResourceManager.GetString("IsReadOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        public static System.Drawing.Icon KR_C4 {
            get {
                object obj = ResourceManager.GetObject("KR_C4", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        public static System.Drawing.Icon KR_C4_compact {
            get {
                object obj = ResourceManager.GetObject("KR_C4_compact", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update completed.
        /// </summary>
        public static string OptionsTools_OptionsUpdatedDialogCaption {
            get {
                return ResourceManager.GetString("OptionsTools.OptionsUpdatedDialogCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update completed..
        /// </summary>
        public static string OptionsTools_OptionsUpdatedHeader {
            get {
                return ResourceManager.GetString("OptionsTools.OptionsUpdatedHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updating options.
        /// </summary>
        public static string OptionsTools_OptionsUpdatingDialogCaption {
            get {
                return ResourceManager.GetString("OptionsTools.OptionsUpdatingDialogCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Two new parameters will be added to all exisiting functions. Data type REAL/Parameter Kind ALSO_ON_PREDICT..
        /// </summary>
        public static string OptionsTools_OptionsUpdatingHeader {
            get {
                return ResourceManager.GetString("OptionsTools.OptionsUpdatingHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Proceed with update?.
        /// </summary>
        public static string OptionsTools_OptionsUpdatingQuestion {
            get {
                return ResourceManager.GetString("OptionsTools.OptionsUpdatingQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        public static System.Drawing.Icon ProjectGenerator {
            get {
                object obj = ResourceManager.GetObject("ProjectGenerator", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap Refresh {
            get {
                object obj = ResourceManager.GetObject("Refresh", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        public static System.Drawing.Icon RemoteDesktopIcon {
            get {
                object obj = ResourceManager.GetObject("RemoteDesktopIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        public static System.Drawing.Icon Rob {
            get {
                object obj = ResourceManager.GetObject("Rob", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error while copying robot catalog:
        ///{0}.
        /// </summary>
        public static string RobotExchange_CopyCatalogError {
            get {
                return ResourceManager.GetString("RobotExchange_CopyCatalogError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WorkVisual is loading online devices, please wait..
        /// </summary>
        public static string RobotExchange_LoadingOnlineDevices {
            get {
                return ResourceManager.GetString("RobotExchange_LoadingOnlineDevices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import devices from a different file into the currently opened WorkVisual project.
        ///.
        /// </summary>
        public static string RobotExchange_MergeWithActiveProjectDescription {
            get {
                return ResourceManager.GetString("RobotExchange_MergeWithActiveProjectDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import tool successful completed..
        /// </summary>
        public static string RobotExchange_MergeWithActiveProjectDone {
            get {
                return ResourceManager.GetString("RobotExchange_MergeWithActiveProjectDone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Merge with the open project.
        /// </summary>
        public static string RobotExchange_MergeWithActiveProjectTitle {
            get {
                return ResourceManager.GetString("RobotExchange_MergeWithActiveProjectTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading imported project, please wait..
        /// </summary>
        public static string RobotExchange_ProjectLoading {
            get {
                return ResourceManager.GetString("RobotExchange_ProjectLoading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exchange robot.
        /// </summary>
        public static string RobotExchangeWizardTitle {
            get {
                return ResourceManager.GetString("RobotExchangeWizardTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RuntimeTools.
        /// </summary>
        public static string RuntimeTools {
            get {
                return ResourceManager.GetString("RuntimeTools", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add OptionsUpdated EventHandler for Demo..
        /// </summary>
        public static string RuntimeTools_AddOptionsUpdatedEventDemoHandler {
            get {
                return ResourceManager.GetString("RuntimeTools.AddOptionsUpdatedEventDemoHandler", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add OptionsUpdating EventHandler for Demo..
        /// </summary>
        public static string RuntimeTools_AddOptionsUpdatingEventDemoHandler {
            get {
                return ResourceManager.GetString("RuntimeTools.AddOptionsUpdatingEventDemoHandler", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import the contents of catalog files.
        /// </summary>
        public static string RuntimeTools_AdvancedImportCatalog {
            get {
                return ResourceManager.GetString("RuntimeTools.AdvancedImportCatalog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Back to model.
        /// </summary>
        public static string RuntimeTools_BackToModel {
            get {
                return ResourceManager.GetString("RuntimeTools.BackToModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Barcode generator.
        /// </summary>
        public static string RuntimeTools_BarCodeGenerator {
            get {
                return ResourceManager.GetString("RuntimeTools.BarCodeGenerator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check MD5.
        /// </summary>
        public static string RuntimeTools_CheckMD5 {
            get {
                return ResourceManager.GetString("RuntimeTools.CheckMD5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clean controller.
        /// </summary>
        public static string RuntimeTools_CleanController {
            get {
                return ResourceManager.GetString("RuntimeTools.CleanController", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clean project.
        /// </summary>
        public static string RuntimeTools_CleanProject {
            get {
                return ResourceManager.GetString("RuntimeTools.CleanProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Code generation.
        /// </summary>
        public static string RuntimeTools_CodeGeneration {
            get {
                return ResourceManager.GetString("RuntimeTools.CodeGeneration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Compare commands&lt;---&gt;parameter.
        /// </summary>
        public static string RuntimeTools_Compare {
            get {
                return ResourceManager.GetString("RuntimeTools.Compare", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Compile all FDTs.
        /// </summary>
        public static string RuntimeTools_CompileFdt {
            get {
                return ResourceManager.GetString("RuntimeTools.CompileFdt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string RuntimeTools_ConfigDatViewer {
            get {
                return ResourceManager.GetString("RuntimeTools.ConfigDatViewer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select the robot controller that equals your connected device.
        ///Select / type in a controller name in the field below to search for a matching robot controller.
        ///.
        /// </summary>
        public static string RuntimeTools_ControllerSelectionDescription {
            get {
                return ResourceManager.GetString("RuntimeTools_ControllerSelectionDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Robot controller selection.
        /// </summary>
        public static string RuntimeTools_ControllerSelectionTitle {
            get {
                return ResourceManager.GetString("RuntimeTools_ControllerSelectionTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Convert all objects to linear unit.
        /// </summary>
        public static string RuntimeTools_ConvertAllObjectsToLinearUnit {
            get {
                return ResourceManager.GetString("RuntimeTools.ConvertAllObjectsToLinearUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Convert kinematic objects to linear unit.
        /// </summary>
        public static string RuntimeTools_ConvertSelectedObjectsToLinearUnit {
            get {
                return ResourceManager.GetString("RuntimeTools.ConvertSelectedObjectsToLinearUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy selected rows to clipboard.
        /// </summary>
        public static string RuntimeTools_CopyDtmInfoListToClipboard {
            get {
                return ResourceManager.GetString("RuntimeTools.CopyDtmInfoListToClipboard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Crash.
        /// </summary>
        public static string RuntimeTools_Crash {
            get {
                return ResourceManager.GetString("RuntimeTools.Crash", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WorkVisual will be closed immediately. Do you want to proceed?.
        /// </summary>
        public static string RuntimeTools_CrashWorkVisualQuestion {
            get {
                return ResourceManager.GetString("RuntimeTools.CrashWorkVisualQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Landalia.ConnectQuick has no parameter &quot;NodeInfo.NetworkMap&quot;.
        /// </summary>
        public static string RuntimeTools_CRDB00057200 {
            get {
                return ResourceManager.GetString("RuntimeTools.CRDB00057200", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to $SAFEOP port state not yet detected by motion.
        ///Please apply project to activate parameter assignment.
        ///.
        /// </summary>
        public static string RuntimeTools_CRDBS {
            get {
                return ResourceManager.GetString("RuntimeTools.CRDBS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create catalog.
        /// </summary>
        public static string RuntimeTools_CreateCatalog {
            get {
                return ResourceManager.GetString("RuntimeTools.CreateCatalog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create custom component.
        /// </summary>
        public static string RuntimeTools_CreateCustomComponent {
            get {
                return ResourceManager.GetString("RuntimeTools.CreateCustomComponent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create new parent device.
        /// </summary>
        public static string RuntimeTools_CreateNewParentDevice {
            get {
                return ResourceManager.GetString("RuntimeTools.CreateNewParentDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete all projects within workspace.
        /// </summary>
        public static string RuntimeTools_DeleteAllProjects {
            get {
                return ResourceManager.GetString("RuntimeTools.DeleteAllProjects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Would you like to delete all projects from repository database?.
        /// </summary>
        public static string RuntimeTools_DeleteAllProjectsQuestion {
            get {
                return ResourceManager.GetString("RuntimeTools.DeleteAllProjectsQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fieldbus device description export.
        /// </summary>
        public static string RuntimeTools_DeviceDescriptionExport {
            get {
                return ResourceManager.GetString("RuntimeTools.DeviceDescriptionExport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cell name.
        /// </summary>
        public static string RuntimeTools_DeviceInfo_CellName {
            get {
                return ResourceManager.GetString("RuntimeTools_DeviceInfo_CellName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current project name.
        /// </summary>
        public static string RuntimeTools_DeviceInfo_CurrentProjectName {
            get {
                return ResourceManager.GetString("RuntimeTools_DeviceInfo_CurrentProjectName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Firmware version.
        /// </summary>
        public static string RuntimeTools_DeviceInfo_FirmwareVersion {
            get {
                return ResourceManager.GetString("RuntimeTools_DeviceInfo_FirmwareVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Host name.
        /// </summary>
        public static string RuntimeTools_DeviceInfo_HostName {
            get {
                return ResourceManager.GetString("RuntimeTools_DeviceInfo_HostName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IP address.
        /// </summary>
        public static string RuntimeTools_DeviceInfo_IPAddress {
            get {
                return ResourceManager.GetString("RuntimeTools_DeviceInfo_IPAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Robot name.
        /// </summary>
        public static string RuntimeTools_DeviceInfo_RobotName {
            get {
                return ResourceManager.GetString("RuntimeTools_DeviceInfo_RobotName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Serial number.
        /// </summary>
        public static string RuntimeTools_DeviceInfo_Serialnumber {
            get {
                return ResourceManager.GetString("RuntimeTools_DeviceInfo_Serialnumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string RuntimeTools_DeviceInfo_Type {
            get {
                return ResourceManager.GetString("RuntimeTools_DeviceInfo_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DHCP server.
        /// </summary>
        public static string RuntimeTools_DhcpServer {
            get {
                return ResourceManager.GetString("RuntimeTools.DhcpServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DHCP Server.
        /// </summary>
        public static string RuntimeTools_DhcpServer_Caption {
            get {
                return ResourceManager.GetString("RuntimeTools.DhcpServer.Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string RuntimeTools_DialogCancel {
            get {
                return ResourceManager.GetString("RuntimeTools.DialogCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ok.
        /// </summary>
        public static string RuntimeTools_DialogOk {
            get {
                return ResourceManager.GetString("RuntimeTools.DialogOk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DTM.
        /// </summary>
        public static string RuntimeTools_Dtm {
            get {
                return ResourceManager.GetString("RuntimeTools.Dtm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DTM catalog.
        /// </summary>
        public static string RuntimeTools_DtmCatalog {
            get {
                return ResourceManager.GetString("RuntimeTools.DtmCatalog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DTM catalog viewer.
        /// </summary>
        public static string RuntimeTools_DtmCatalogViewer {
            get {
                return ResourceManager.GetString("RuntimeTools.DtmCatalogViewer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Channel Parameter editor.
        /// </summary>
        public static string RuntimeTools_DtmChannelParameterEditor {
            get {
                return ResourceManager.GetString("RuntimeTools.DtmChannelParameterEditor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parameter editor.
        /// </summary>
        public static string RuntimeTools_DtmParameterEditor {
            get {
                return ResourceManager.GetString("RuntimeTools.DtmParameterEditor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parameter editor.
        /// </summary>
        public static string RuntimeTools_DtmPlcToolAnnexEditor {
            get {
                return ResourceManager.GetString("RuntimeTools.DtmPlcToolAnnexEditor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Proxy info.
        /// </summary>
        public static string RuntimeTools_DtmProxyInfo {
            get {
                return ResourceManager.GetString("RuntimeTools.DtmProxyInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DTM registry viewer.
        /// </summary>
        public static string RuntimeTools_DtmRegistryViewer {
            get {
                return ResourceManager.GetString("RuntimeTools.DtmRegistryViewer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Eni viewer.
        /// </summary>
        public static string RuntimeTools_EniViewer {
            get {
                return ResourceManager.GetString("RuntimeTools.EniViewer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open file.
        /// </summary>
        public static string RuntimeTools_EniViewerOpenFile {
            get {
                return ResourceManager.GetString("RuntimeTools.EniViewerOpenFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exclude from code generation.
        /// </summary>
        public static string RuntimeTools_ExcludeFromCodeGeneration {
            get {
                return ResourceManager.GetString("RuntimeTools.ExcludeFromCodeGeneration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export catalog as acz.
        /// </summary>
        public static string RuntimeTools_ExportCatalogAsAcz {
            get {
                return ResourceManager.GetString("RuntimeTools.ExportCatalogAsAcz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export mada database.
        /// </summary>
        public static string RuntimeTools_ExportMadaDatabase {
            get {
                return ResourceManager.GetString("RuntimeTools.ExportMadaDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export safe dev and op val.
        /// </summary>
        public static string RuntimeTools_ExportSafeDevAndOpVal {
            get {
                return ResourceManager.GetString("RuntimeTools.ExportSafeDevAndOpVal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export into catalog.
        /// </summary>
        public static string RuntimeTools_ExportToCatalog {
            get {
                return ResourceManager.GetString("RuntimeTools.ExportToCatalog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fastdeploy.
        /// </summary>
        public static string RuntimeTools_FastDeploy {
            get {
                return ResourceManager.GetString("RuntimeTools.FastDeploy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear FDT catalog.
        /// </summary>
        public static string RuntimeTools_FdtClearDtmCatalog {
            get {
                return ResourceManager.GetString("RuntimeTools.FdtClearDtmCatalog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fdt container event logger.
        /// </summary>
        public static string RuntimeTools_FdtContainerEventLogger {
            get {
                return ResourceManager.GetString("RuntimeTools.FdtContainerEventLogger", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FDT DOM generator.
        /// </summary>
        public static string RuntimeTools_FdtDomGenerator {
            get {
                return ResourceManager.GetString("RuntimeTools.FdtDomGenerator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete committed object tree.
        /// </summary>
        public static string RuntimeTools_FdtProjectDelete {
            get {
                return ResourceManager.GetString("RuntimeTools.FdtProjectDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure to delete committed object tree?.
        /// </summary>
        public static string RuntimeTools_FdtProjectDeleteQuestion {
            get {
                return ResourceManager.GetString("RuntimeTools.FdtProjectDeleteQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FDT project export.
        /// </summary>
        public static string RuntimeTools_FdtProjectExport {
            get {
                return ResourceManager.GetString("RuntimeTools.FdtProjectExport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FDT watch editor.
        /// </summary>
        public static string RuntimeTools_FdtWatchEditor {
            get {
                return ResourceManager.GetString("RuntimeTools.FdtWatchEditor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Feature flags.
        /// </summary>
        public static string RuntimeTools_FeatureFlags {
            get {
                return ResourceManager.GetString("RuntimeTools.FeatureFlags", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fieldbus.
        /// </summary>
        public static string RuntimeTools_Fieldbus {
            get {
                return ResourceManager.GetString("RuntimeTools.Fieldbus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WoV 2 export into Fiz.
        /// </summary>
        public static string RuntimeTools_Fiz2ExportWoV {
            get {
                return ResourceManager.GetString("RuntimeTools.Fiz2ExportWoV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fiz export.
        /// </summary>
        public static string RuntimeTools_FizExport {
            get {
                return ResourceManager.GetString("RuntimeTools.FizExport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WoV export into Fiz.
        /// </summary>
        public static string RuntimeTools_FizExportWoV {
            get {
                return ResourceManager.GetString("RuntimeTools.FizExportWoV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fluxx 2g.
        /// </summary>
        public static string RuntimeTools_Fluxx {
            get {
                return ResourceManager.GetString("RuntimeTools.Fluxx", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Format eni file.
        /// </summary>
        public static string RuntimeTools_FormatEniFile {
            get {
                return ResourceManager.GetString("RuntimeTools.FormatEniFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FSoE creator.
        /// </summary>
        public static string RuntimeTools_FSoECreator {
            get {
                return ResourceManager.GetString("RuntimeTools.FSoECreator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Get Parameters.
        /// </summary>
        public static string RuntimeTools_GetParameters {
            get {
                return ResourceManager.GetString("RuntimeTools.GetParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hex editor.
        /// </summary>
        public static string RuntimeTools_HexEditor {
            get {
                return ResourceManager.GetString("RuntimeTools.HexEditor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import catalog.
        /// </summary>
        public static string RuntimeTools_ImportCatalog {
            get {
                return ResourceManager.GetString("RuntimeTools.ImportCatalog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import tool.
        /// </summary>
        public static string RuntimeTools_ImportCatalogAdvanced {
            get {
                return ResourceManager.GetString("RuntimeTools.ImportCatalogAdvanced", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Include to code generation.
        /// </summary>
        public static string RuntimeTools_IncludeToCodeGeneration {
            get {
                return ResourceManager.GetString("RuntimeTools.IncludeToCodeGeneration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Install device description files.
        /// </summary>
        public static string RuntimeTools_InstallDeviceDescriptionFiles {
            get {
                return ResourceManager.GetString("RuntimeTools.InstallDeviceDescriptionFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ippnio2 kdml.
        /// </summary>
        public static string RuntimeTools_Ippnio2Kdml {
            get {
                return ResourceManager.GetString("RuntimeTools.Ippnio2Kdml", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kinematic helper.
        /// </summary>
        public static string RuntimeTools_KinematicHelper {
            get {
                return ResourceManager.GetString("RuntimeTools.KinematicHelper", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Convert ldb2Xml.
        /// </summary>
        public static string RuntimeTools_Ldb2Xml {
            get {
                return ResourceManager.GetString("RuntimeTools.Ldb2Xml", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ldb viewer.
        /// </summary>
        public static string RuntimeTools_LdbViewer {
            get {
                return ResourceManager.GetString("RuntimeTools.LdbViewer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open file.
        /// </summary>
        public static string RuntimeTools_LdbViewerOpenFile {
            get {
                return ResourceManager.GetString("RuntimeTools.LdbViewerOpenFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MD5.
        /// </summary>
        public static string RuntimeTools_MD5 {
            get {
                return ResourceManager.GetString("RuntimeTools.MD5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open device description directory.
        /// </summary>
        public static string RuntimeTools_OpenDeviceDescriptionsDirectory {
            get {
                return ResourceManager.GetString("RuntimeTools.OpenDeviceDescriptionsDirectory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open reports location.
        /// </summary>
        public static string RuntimeTools_OpenReportsLocation {
            get {
                return ResourceManager.GetString("RuntimeTools.OpenReportsLocation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open with.
        /// </summary>
        public static string RuntimeTools_OpenWith {
            get {
                return ResourceManager.GetString("RuntimeTools.OpenWith", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open WorkVisual directory.
        /// </summary>
        public static string RuntimeTools_OpenWorkVisualDirectory {
            get {
                return ResourceManager.GetString("RuntimeTools.OpenWorkVisualDirectory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open WorkVisual log.
        /// </summary>
        public static string RuntimeTools_OpenWorkVisualLog {
            get {
                return ResourceManager.GetString("RuntimeTools.OpenWorkVisualLog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Options tool.
        /// </summary>
        public static string RuntimeTools_OptionsTools {
            get {
                return ResourceManager.GetString("RuntimeTools.OptionsTools", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profinet import.
        /// </summary>
        public static string RuntimeTools_ProfinetImport {
            get {
                return ResourceManager.GetString("RuntimeTools.ProfinetImport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profinet kdml export.
        /// </summary>
        public static string RuntimeTools_ProfinetKdmlExport {
            get {
                return ResourceManager.GetString("RuntimeTools.ProfinetKdmlExport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project generator.
        /// </summary>
        public static string RuntimeTools_ProjectGenerator {
            get {
                return ResourceManager.GetString("RuntimeTools.ProjectGenerator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Structure editor.
        /// </summary>
        public static string RuntimeTools_PropertiesNodeEditor {
            get {
                return ResourceManager.GetString("RuntimeTools.PropertiesNodeEditor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refresh.
        /// </summary>
        public static string RuntimeTools_RefreshButton {
            get {
                return ResourceManager.GetString("RuntimeTools_RefreshButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remote desktop.
        /// </summary>
        public static string RuntimeTools_RemoteDesktop {
            get {
                return ResourceManager.GetString("RuntimeTools.RemoteDesktop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remote Desktop client is not installed..
        /// </summary>
        public static string RuntimeTools_RemoteDesktop_ConnectionFaild {
            get {
                return ResourceManager.GetString("RuntimeTools.RemoteDesktop.ConnectionFaild", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove MD5 from controller.. md5_file_name&lt;\name under which MD5 has been saved on controller./remarks&gt;.
        /// </summary>
        public static string RuntimeTools_RemoveMD5 {
            get {
                return ResourceManager.GetString("RuntimeTools.RemoveMD5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove OptionsUpdated EventHandler for Demo..
        /// </summary>
        public static string RuntimeTools_RemoveOptionsUpdatedEventDemoHandler {
            get {
                return ResourceManager.GetString("RuntimeTools.RemoveOptionsUpdatedEventDemoHandler", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove OptionsUpdating EventHandler for Demo..
        /// </summary>
        public static string RuntimeTools_RemoveOptionsUpdatingEventDemoHandler {
            get {
                return ResourceManager.GetString("RuntimeTools.RemoveOptionsUpdatingEventDemoHandler", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset project history restore.
        /// </summary>
        public static string RuntimeTools_ResetProjectHistoryRestore {
            get {
                return ResourceManager.GetString("RuntimeTools.ResetProjectHistoryRestore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select the robot that equals your connected device.
        ///Select / type in a robot name in the field below to search for a matching robot controller..
        /// </summary>
        public static string RuntimeTools_RoboterExchangeDescription {
            get {
                return ResourceManager.GetString("RuntimeTools_RoboterExchangeDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Robot selection.
        /// </summary>
        public static string RuntimeTools_RoboterExchangeTitle {
            get {
                return ResourceManager.GetString("RuntimeTools_RoboterExchangeTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Robot exchange.
        /// </summary>
        public static string RuntimeTools_RobotExchange {
            get {
                return ResourceManager.GetString("RuntimeTools.RobotExchange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Safety.
        /// </summary>
        public static string RuntimeTools_Safety {
            get {
                return ResourceManager.GetString("RuntimeTools.Safety", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Safety config.
        /// </summary>
        public static string RuntimeTools_SafetyConfig {
            get {
                return ResourceManager.GetString("RuntimeTools.SafetyConfig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete committed safety config data.
        /// </summary>
        public static string RuntimeTools_SafetyConfigDelete {
            get {
                return ResourceManager.GetString("RuntimeTools.SafetyConfigDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Safety config xml export.
        /// </summary>
        public static string RuntimeTools_SafetyConfigXmlExport {
            get {
                return ResourceManager.GetString("RuntimeTools.SafetyConfigXmlExport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Safety parameter viewer.
        /// </summary>
        public static string RuntimeTools_SafetyParameterViewer {
            get {
                return ResourceManager.GetString("RuntimeTools.SafetyParameterViewer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save MD5 on controller.
        /// </summary>
        public static string RuntimeTools_SaveMD5 {
            get {
                return ResourceManager.GetString("RuntimeTools.SaveMD5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show kinematic details.
        /// </summary>
        public static string RuntimeTools_ShowKinematicDetails {
            get {
                return ResourceManager.GetString("RuntimeTools.ShowKinematicDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Signal provider watch window.
        /// </summary>
        public static string RuntimeTools_SignalProviderWatchWindow {
            get {
                return ResourceManager.GetString("RuntimeTools.SignalProviderWatchWindow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Telnet client.
        /// </summary>
        public static string RuntimeTools_TelnetClient {
            get {
                return ResourceManager.GetString("RuntimeTools.TelnetClient", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 3D editor.
        /// </summary>
        public static string RuntimeTools_ThirdDimensionEditor {
            get {
                return ResourceManager.GetString("RuntimeTools.ThirdDimensionEditor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validate action parameter.
        /// </summary>
        public static string RuntimeTools_ValidateActionParameter {
            get {
                return ResourceManager.GetString("RuntimeTools.ValidateActionParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validate current catalog.
        /// </summary>
        public static string RuntimeTools_ValidateCurrentCatalog {
            get {
                return ResourceManager.GetString("RuntimeTools.ValidateCurrentCatalog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validate current kinematic.
        /// </summary>
        public static string RuntimeTools_ValidateCurrentKinematic {
            get {
                return ResourceManager.GetString("RuntimeTools.ValidateCurrentKinematic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validate name length.
        /// </summary>
        public static string RuntimeTools_ValidateNameLength {
            get {
                return ResourceManager.GetString("RuntimeTools.ValidateNameLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Watch editor.
        /// </summary>
        public static string RuntimeTools_WatchEditor {
            get {
                return ResourceManager.GetString("RuntimeTools.WatchEditor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Properties.
        /// </summary>
        public static string RuntimeToolsPropertyWindow {
            get {
                return ResourceManager.GetString("RuntimeToolsPropertyWindow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        public static System.Drawing.Icon SafetyParameterViewerIcon {
            get {
                object obj = ResourceManager.GetObject("SafetyParameterViewerIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        public static System.Drawing.Icon TelnetClientIcon {
            get {
                object obj = ResourceManager.GetObject("TelnetClientIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        public static System.Drawing.Icon ThirdDimensionEditorIcon {
            get {
                object obj = ResourceManager.GetObject("ThirdDimensionEditorIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap UncheckAll {
            get {
                object obj = ResourceManager.GetObject("UncheckAll", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unreachable controller detected. You will not be able to:.
        ///- see a device overview
        ///- upload projects from / to controller
        ///- connect to controller via remote desktop or telnet
        ///Do you want to proceed?.
        /// </summary>
        public static string UnreachedControllers {
            get {
                return ResourceManager.GetString("UnreachedControllers", resourceCulture);
            }
        }
    }
}
