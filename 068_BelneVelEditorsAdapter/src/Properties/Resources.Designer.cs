namespace BelneVel.EditorsAdapter.Properties {
    using System;
    
    
    /// <summary>
    ///   En klasse med sterkt valgt type for oppslag av lokaliserte strenger osb.
    /// </summary>
    // Denne klassen ble generert av klassen StronglyTypedResourceBuilder
    // med verktøyet ResGen eller Visual Studio.
    // For å legge til eller fjerne et medlem må du redigere .ResX-filen og deretter kjøre ResGen
    // på nytt med /str-alternativet eller gjenoppbygg VS-prosjektet.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returnerer den bufrede ResourceManager-forekomsten som brukes av denne klassen.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BelneVel.EditorsAdapter.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overstyrer gjeldende trådens CurrentUICulture-egenskap for alle
        ///   ressursoppslag som bruker denne sterkt skrevne ressursklassen.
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
        ///   Henter en lokalisert streng som ligner på Add Variable to Watch Window.
        /// </summary>
        public static string AddToWatch {
            get {
                return ResourceManager.GetString("AddToWatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Adjust {0} Axis.
        /// </summary>
        public static string AdjustExternalAxis {
            get {
                return ResourceManager.GetString("AdjustExternalAxis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Advanced Paste....
        /// </summary>
        public static string AdvancedPaste {
            get {
                return ResourceManager.GetString("AdvancedPaste", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter et ikon som ligner på (Icon).
        /// </summary>
        public static System.Drawing.Icon AdvancedPasteIcon {
            get {
                object obj = ResourceManager.GetObject("AdvancedPasteIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Change Tools and Bases.
        /// </summary>
        public static string ChangeExtensionCaption {
            get {
                return ResourceManager.GetString("ChangeExtensionCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Change Tools and Bases.
        /// </summary>
        public static string ChangeToolsAndBases {
            get {
                return ResourceManager.GetString("ChangeToolsAndBases", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Click the Clipboard List button in the upper right corner of the active editor to paste clipboard items..
        /// </summary>
        public static string ClipboardItemPreview {
            get {
                return ResourceManager.GetString("ClipboardItemPreview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter et ikon som ligner på (Icon).
        /// </summary>
        public static System.Drawing.Icon CollapseIcon {
            get {
                object obj = ResourceManager.GetObject("CollapseIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på A data file cannot be read as long as the associated module is open either in the KRL editor or in the Submit interpreter.
        ///Close the module or load the datafile into the Editor..
        /// </summary>
        public static string DataDoesNotExist {
            get {
                return ResourceManager.GetString("DataDoesNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Data does not exist in:
        ///{0}
        ///
        ///The fields will not be accessible. The fields will be accessible when the first data element has been written in the data file..
        /// </summary>
        public static string DataNotAvailable {
            get {
                return ResourceManager.GetString("DataNotAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter et ikon som ligner på (Icon).
        /// </summary>
        public static System.Drawing.Icon datIcon {
            get {
                object obj = ResourceManager.GetObject("datIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Henter et ikon som ligner på (Icon).
        /// </summary>
        public static System.Drawing.Icon datMerge {
            get {
                object obj = ResourceManager.GetObject("datMerge", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Run To Line.
        /// </summary>
        public static string DebuggerRunToLine {
            get {
                return ResourceManager.GetString("DebuggerRunToLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Set Line.
        /// </summary>
        public static string DebuggerSetLine {
            get {
                return ResourceManager.GetString("DebuggerSetLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Cannot set the jump mark at current execution point..
        /// </summary>
        public static string DebuggerSetLineImpossible {
            get {
                return ResourceManager.GetString("DebuggerSetLineImpossible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Set the program pointer to the line where you place the mouse cursor. The method will be executed from this line..
        /// </summary>
        public static string DebuggerSetLineToolTip {
            get {
                return ResourceManager.GetString("DebuggerSetLineToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Document type not supported: {0}.
        /// </summary>
        public static string DocumentTypeNotSupported {
            get {
                return ResourceManager.GetString("DocumentTypeNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter et ikon som ligner på (Icon).
        /// </summary>
        public static System.Drawing.Icon EditFormatIcon {
            get {
                object obj = ResourceManager.GetObject("EditFormatIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Editors adapter, tab group.
        /// </summary>
        public static string EditorsAdapterTab {
            get {
                return ResourceManager.GetString("EditorsAdapterTab", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Error.
        /// </summary>
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter et ikon som ligner på (Icon).
        /// </summary>
        public static System.Drawing.Icon ExpandIcon {
            get {
                object obj = ResourceManager.GetObject("ExpandIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på The extension {0} is not supported..
        /// </summary>
        public static string ExtensionNotSupported {
            get {
                return ResourceManager.GetString("ExtensionNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på The file {0} is not displayed in the list, because it is not supported by the editor..
        /// </summary>
        public static string ExternalFileInvisible {
            get {
                return ResourceManager.GetString("ExternalFileInvisible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Failed to insert a JUMP statement at this line..
        /// </summary>
        public static string FailedJumpingToTarget {
            get {
                return ResourceManager.GetString("FailedJumpingToTarget", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på failed.
        /// </summary>
        public static string FailedJumpingToTargetShort {
            get {
                return ResourceManager.GetString("FailedJumpingToTargetShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter et bilde (av typen Bitmap) som ligner på field.
        /// </summary>
        public static System.Drawing.Bitmap field {
            get {
                object obj = ResourceManager.GetObject("field", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på  The target file: {0} already exists. Do you want to overwrite it?.
        /// </summary>
        public static string FileAllreadyExistsMessage {
            get {
                return ResourceManager.GetString("FileAllreadyExistsMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på The file {0} is not opened by the editor..
        /// </summary>
        public static string FileNotOpenedByEditor {
            get {
                return ResourceManager.GetString("FileNotOpenedByEditor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Warning.
        /// </summary>
        public static string FileNotOpenedByEditorMsgBoxTitle {
            get {
                return ResourceManager.GetString("FileNotOpenedByEditorMsgBoxTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på The file {0} is not supported by this textediting plugin, it does not correspond to a valid file type for this plugin..
        /// </summary>
        public static string FileNotSupportedByEditor {
            get {
                return ResourceManager.GetString("FileNotSupportedByEditor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Warning.
        /// </summary>
        public static string FileNotSupportedByEditorMsgBoxTitle {
            get {
                return ResourceManager.GetString("FileNotSupportedByEditorMsgBoxTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Search in aggregate file(s) for usages of the selected name..
        /// </summary>
        public static string FindUsagesToolTip {
            get {
                return ResourceManager.GetString("FindUsagesToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter et ikon som ligner på (Icon).
        /// </summary>
        public static System.Drawing.Icon ibgIcon {
            get {
                object obj = ResourceManager.GetObject("ibgIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Import.
        /// </summary>
        public static string ImportSnippetCommandName {
            get {
                return ResourceManager.GetString("ImportSnippetCommandName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Import the selected snippet....
        /// </summary>
        public static string ImportSnippetTitle {
            get {
                return ResourceManager.GetString("ImportSnippetTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Information.
        /// </summary>
        public static string Information {
            get {
                return ResourceManager.GetString("Information", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Source and target paths must be inside the working directories: {0}..
        /// </summary>
        public static string InSelectedWorkingDirectory {
            get {
                return ResourceManager.GetString("InSelectedWorkingDirectory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på KRL files cannot have dots in their names..
        /// </summary>
        public static string InvalidKrlFileName {
            get {
                return ResourceManager.GetString("InvalidKrlFileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Source and target paths must be inside the working directories: {0}, or in a subdirectory. .
        /// </summary>
        public static string InWorkingDirectories {
            get {
                return ResourceManager.GetString("InWorkingDirectories", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på The file {0} is read only, the file properties cannot be changed in the touchup panel..
        /// </summary>
        public static string IsReadonly {
            get {
                return ResourceManager.GetString("IsReadonly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på $APO.CDIS_TYPE == #TOUCH_UP.
        /// </summary>
        public static string KrlTouchUpPoint {
            get {
                return ResourceManager.GetString("KrlTouchUpPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Line.
        /// </summary>
        public static string Line {
            get {
                return ResourceManager.GetString("Line", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Move pointer to:.
        /// </summary>
        public static string LineSubTitle {
            get {
                return ResourceManager.GetString("LineSubTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Loading KRL file..
        /// </summary>
        public static string LoadingKrlFiles {
            get {
                return ResourceManager.GetString("LoadingKrlFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på receiving values....
        /// </summary>
        public static string LoadingValue {
            get {
                return ResourceManager.GetString("LoadingValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Der er opstået en fejl ved indlæsning af Mada-filen:
        ///
        ///{0}
        ///
        ///Programdetaljer vil ikke være tilgængelige, før disse er rettet..
        /// </summary>
        public static string LoadMadaError {
            get {
                return ResourceManager.GetString("LoadMadaError", resourceCulture);
            }
        }

        /// <summary>
        ///   Henter et bilde (av typen Bitmap) som ligner på method.
        /// </summary>
        public static System.Drawing.Bitmap Method {
            get {
                object obj = ResourceManager.GetObject("Method", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Rename Module.
        /// </summary>
        public static string ModuleRenameHeader {
            get {
                return ResourceManager.GetString("ModuleRenameHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Do you want to rename the module?.
        /// </summary>
        public static string ModuleRenameQuestion {
            get {
                return ResourceManager.GetString("ModuleRenameQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på No module active.
        /// </summary>
        public static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Paste.....
        /// </summary>
        public static string Paste {
            get {
                return ResourceManager.GetString("Paste", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter et ikon som ligner på (Icon).
        /// </summary>
        public static System.Drawing.Icon pfcIcon {
            get {
                object obj = ResourceManager.GetObject("pfcIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Recently Copied Items.
        /// </summary>
        public static string RecentClipboardItems {
            get {
                return ResourceManager.GetString("RecentClipboardItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Refactoring.
        /// </summary>
        public static string Refactoring {
            get {
                return ResourceManager.GetString("Refactoring", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Renaming failed is outside the scope..
        /// </summary>
        public static string RenamingFailedCaption {
            get {
                return ResourceManager.GetString("RenamingFailedCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Cannot perform run to cursor.
        ///Make sure that the method has been started with the debugger and that the cursor is on an executable line.
        ///
        ///Remember that the cursor line must be reached from the current execution position..
        /// </summary>
        public static string RunToLineImpossible {
            get {
                return ResourceManager.GetString("RunToLineImpossible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Save all editors before proceeding?.
        /// </summary>
        public static string SaveAllEditorsMessage {
            get {
                return ResourceManager.GetString("SaveAllEditorsMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Save current editor.
        /// </summary>
        public static string SaveCurrentEditor {
            get {
                return ResourceManager.GetString("SaveCurrentEditor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Save the following editors before proceeding?.
        /// </summary>
        public static string SaveEditorsMessage {
            get {
                return ResourceManager.GetString("SaveEditorsMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på The file {0} could not be saved..
        /// </summary>
        public static string SaveFailed {
            get {
                return ResourceManager.GetString("SaveFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Save.
        /// </summary>
        public static string SaveModifiedEditorsHeader {
            get {
                return ResourceManager.GetString("SaveModifiedEditorsHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Save Changed Editors.
        /// </summary>
        public static string SaveOpenEditors {
            get {
                return ResourceManager.GetString("SaveOpenEditors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Functions.
        /// </summary>
        public static string ShowFunctionNodes {
            get {
                return ResourceManager.GetString("ShowFunctionNodes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Shows or hides the list of functions in the open source modules including the catalogue of system functions..
        /// </summary>
        public static string ShowFunctionNodesToolTip {
            get {
                return ResourceManager.GetString("ShowFunctionNodesToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Modules.
        /// </summary>
        public static string ShowModuleNodes {
            get {
                return ResourceManager.GetString("ShowModuleNodes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Shows or hides the list of loaded modules.
        ///Only modules that are associated with open editors, will be loaded..
        /// </summary>
        public static string ShowModuleNodesToolTip {
            get {
                return ResourceManager.GetString("ShowModuleNodesToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter et bilde (av typen Bitmap) som ligner på signal.
        /// </summary>
        public static System.Drawing.Bitmap signal {
            get {
                object obj = ResourceManager.GetObject("signal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Some of the files in the snippets directory seems to already exist. Do you want to overwrite those files in the editor path?.
        /// </summary>
        public static string SnippetAlreadyExistsMessage {
            get {
                return ResourceManager.GetString("SnippetAlreadyExistsMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på File already exists.
        /// </summary>
        public static string SnippetAlreadyExistsTitle {
            get {
                return ResourceManager.GetString("SnippetAlreadyExistsTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter et ikon som ligner på (Icon).
        /// </summary>
        public static System.Drawing.Icon srcIcon {
            get {
                object obj = ResourceManager.GetObject("srcIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Henter et ikon som ligner på (Icon).
        /// </summary>
        public static System.Drawing.Icon subIcon {
            get {
                object obj = ResourceManager.GetObject("subIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Suggestion.
        /// </summary>
        public static string Suggestion {
            get {
                return ResourceManager.GetString("Suggestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Touch-up file comment line..
        /// </summary>
        public static string TouchUpComment {
            get {
                return ResourceManager.GetString("TouchUpComment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Flange_Coordinate.
        /// </summary>
        public static string TouchUpFlange {
            get {
                return ResourceManager.GetString("TouchUpFlange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter et ikon som ligner på (Icon).
        /// </summary>
        public static System.Drawing.Icon TouchUpIcon {
            get {
                object obj = ResourceManager.GetObject("TouchUpIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Name.
        /// </summary>
        public static string TouchUpName {
            get {
                return ResourceManager.GetString("TouchUpName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på No base frame found from where to retransform the converted touch-up..
        /// </summary>
        public static string TouchUpNoBase {
            get {
                return ResourceManager.GetString("TouchUpNoBase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på No tool frame found from where to retransform the converted touch-up..
        /// </summary>
        public static string TouchUpNoTool {
            get {
                return ResourceManager.GetString("TouchUpNoTool", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på overwrite.
        /// </summary>
        public static string TouchUpOverwrite {
            get {
                return ResourceManager.GetString("TouchUpOverwrite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Preview of new touch-up file..
        /// </summary>
        public static string TouchUpPreview {
            get {
                return ResourceManager.GetString("TouchUpPreview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Type.
        /// </summary>
        public static string TouchUpType {
            get {
                return ResourceManager.GetString("TouchUpType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på World_Coordinate.
        /// </summary>
        public static string TouchUpWorld {
            get {
                return ResourceManager.GetString("TouchUpWorld", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Transform Positions.
        /// </summary>
        public static string TransformPositions {
            get {
                return ResourceManager.GetString("TransformPositions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på array access is not allowed for this type.
        /// </summary>
        public static string TypeArrayIndex {
            get {
                return ResourceManager.GetString("TypeArrayIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på Warning.
        /// </summary>
        public static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Henter en lokalisert streng som ligner på The submit pointer has passed the work envelope..
        /// </summary>
        public static string WorkEnvelopeExceeded {
            get {
                return ResourceManager.GetString("WorkEnvelopeExceeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exclude the folder {0} from the analysis.
        /// </summary>
        public static string ExcludeFolderFromAnalysisSolution {
            get {
                return ResourceManager.GetString("ExcludeFolderFromAnalysisSolution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exclude the folders {0} from the analysis.
        /// </summary>
        public static string ExcludeFoldersFromAnalysisSolution {
            get {
                return ResourceManager.GetString("ExcludeFoldersFromAnalysisSolution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The inline form does not contain the help point {0} named in its parameters..
        /// </summary>
        public static string InconsistentHelpPointName {
            get {
                return ResourceManager.GetString("InconsistentHelpPointName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The inline form does not contain the point {0} named in its parameters..
        /// </summary>
        public static string InconsistentPointName {
            get {
                return ResourceManager.GetString("InconsistentPointName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The KRL files of {0} exceed the configured size of {1} for the analysis..
        /// </summary>
        public static string KrlFolderSizeToBigMessage {
            get {
                return ResourceManager.GetString("KrlFolderSizeToBigMessage", resourceCulture);
            }
        }
    }
}
