namespace LanviTix.Programming.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LanviTix.Programming.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string AccessDeniedComplete {
            get {
                return ResourceManager.GetString("AccessDeniedComplete", resourceCulture);
            }
        }

        public static string AccessDeniedTitle {
            get {
                return ResourceManager.GetString("AccessDeniedTitle", resourceCulture);
            }
        }
        
        public static string ActivateProgram {
            get {
                return ResourceManager.GetString("ActivateProgram", resourceCulture);
            }
        }
        
        public static string ActiveMotion {
            get {
                return ResourceManager.GetString("ActiveMotion", resourceCulture);
            }
        }
        
        public static string ActiveProgramHint {
            get {
                return ResourceManager.GetString("ActiveProgramHint", resourceCulture);
            }
        }
        
        public static string Add {
            get {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }
        
        public static string AddDirectoryCommand {
            get {
                return ResourceManager.GetString("AddDirectoryCommand", resourceCulture);
            }
        }
        
        public static string AddDirectoryCommandToolTip {
            get {
                return ResourceManager.GetString("AddDirectoryCommandToolTip", resourceCulture);
            }
        }
        
        public static string AddProgramCommand {
            get {
                return ResourceManager.GetString("AddProgramCommand", resourceCulture);
            }
        }
        
        public static string AddProgramCommandToolTip {
            get {
                return ResourceManager.GetString("AddProgramCommandToolTip", resourceCulture);
            }
        }
        
        public static string AddSubmitCommand {
            get {
                return ResourceManager.GetString("AddSubmitCommand", resourceCulture);
            }
        }
        
        public static string AddSubmitCommandToolTip {
            get {
                return ResourceManager.GetString("AddSubmitCommandToolTip", resourceCulture);
            }
        }
        
        public static string AddToWatch {
            get {
                return ResourceManager.GetString("AddToWatch", resourceCulture);
            }
        }
        
        public static string AdvanceRun {
            get {
                return ResourceManager.GetString("AdvanceRun", resourceCulture);
            }
        }
        
        public static string AdvanceRunPointer {
            get {
                return ResourceManager.GetString("AdvanceRunPointer", resourceCulture);
            }
        }
        
        public static string AllowedMaximumExceeded {
            get {
                return ResourceManager.GetString("AllowedMaximumExceeded", resourceCulture);
            }
        }
        
        public static string AllowedMinimumExceeded {
            get {
                return ResourceManager.GetString("AllowedMinimumExceeded", resourceCulture);
            }
        }
        
        public static string Apply {
            get {
                return ResourceManager.GetString("Apply", resourceCulture);
            }
        }
        
        public static string ArrayCount {
            get {
                return ResourceManager.GetString("ArrayCount", resourceCulture);
            }
        }
        
        public static string AverageTime {
            get {
                return ResourceManager.GetString("AverageTime", resourceCulture);
            }
        }
        
        public static string BackToKrl {
            get {
                return ResourceManager.GetString("BackToKrl", resourceCulture);
            }
        }
        
        public static string BackToProgram {
            get {
                return ResourceManager.GetString("BackToProgram", resourceCulture);
            }
        }
        
        public static string CallParameters {
            get {
                return ResourceManager.GetString("CallParameters", resourceCulture);
            }
        }
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string Circ {
            get {
                return ResourceManager.GetString("Circ", resourceCulture);
            }
        }
        
        public static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        
        public static string ComponentNotFound {
            get {
                return ResourceManager.GetString("ComponentNotFound", resourceCulture);
            }
        }
        
        public static string Configuration {
            get {
                return ResourceManager.GetString("Configuration", resourceCulture);
            }
        }
        
        public static string Connected {
            get {
                return ResourceManager.GetString("Connected", resourceCulture);
            }
        }
        
        public static string ConnectedAndBooting {
            get {
                return ResourceManager.GetString("ConnectedAndBooting", resourceCulture);
            }
        }
        
        public static string ConnectedAndRunning {
            get {
                return ResourceManager.GetString("ConnectedAndRunning", resourceCulture);
            }
        }
        
        public static string ConnectedState {
            get {
                return ResourceManager.GetString("ConnectedState", resourceCulture);
            }
        }
        
        public static string Connecting {
            get {
                return ResourceManager.GetString("Connecting", resourceCulture);
            }
        }
        
        public static string ConnectingTo {
            get {
                return ResourceManager.GetString("ConnectingTo", resourceCulture);
            }
        }
        
        public static string ConnectionType {
            get {
                return ResourceManager.GetString("ConnectionType", resourceCulture);
            }
        }
        
        public static string ContextualKrlTabGroupHeader {
            get {
                return ResourceManager.GetString("ContextualKrlTabGroupHeader", resourceCulture);
            }
        }
        
        public static string ContextualOnlineTabGroupHeader {
            get {
                return ResourceManager.GetString("ContextualOnlineTabGroupHeader", resourceCulture);
            }
        }
        
        public static string ControllerAndRcsModuleVersionMismatch {
            get {
                return ResourceManager.GetString("ControllerAndRcsModuleVersionMismatch", resourceCulture);
            }
        }
        
        public static string CopyCommand {
            get {
                return ResourceManager.GetString("CopyCommand", resourceCulture);
            }
        }
        
        public static string CopyFile {
            get {
                return ResourceManager.GetString("CopyFile", resourceCulture);
            }
        }
        
        public static string CopyFiles {
            get {
                return ResourceManager.GetString("CopyFiles", resourceCulture);
            }
        }
        
        public static string CopyPostfix {
            get {
                return ResourceManager.GetString("CopyPostfix", resourceCulture);
            }
        }
        
        public static string CountTimes {
            get {
                return ResourceManager.GetString("CountTimes", resourceCulture);
            }
        }
        
        public static string CreateKrlExecutorCommand {
            get {
                return ResourceManager.GetString("CreateKrlExecutorCommand", resourceCulture);
            }
        }
        
        public static string CreateKrlExecutorCommandKrlExecutorExists {
            get {
                return ResourceManager.GetString("CreateKrlExecutorCommandKrlExecutorExists", resourceCulture);
            }
        }
        
        public static string CreateKrlExecutorCommandRobotControllerMissing {
            get {
                return ResourceManager.GetString("CreateKrlExecutorCommandRobotControllerMissing", resourceCulture);
            }
        }
        
        public static string CreateKrlExecutorCommandRobotExecutorMissing {
            get {
                return ResourceManager.GetString("CreateKrlExecutorCommandRobotExecutorMissing", resourceCulture);
            }
        }
        
        public static string CreateKrlExecutorCommandToolTip {
            get {
                return ResourceManager.GetString("CreateKrlExecutorCommandToolTip", resourceCulture);
            }
        }
        
        public static string CreateKrlExecutorCommandTrafonameMissing {
            get {
                return ResourceManager.GetString("CreateKrlExecutorCommandTrafonameMissing", resourceCulture);
            }
        }
        
        public static string CurrentTime {
            get {
                return ResourceManager.GetString("CurrentTime", resourceCulture);
            }
        }
        
        public static string CutCommand {
            get {
                return ResourceManager.GetString("CutCommand", resourceCulture);
            }
        }
        
        public static string Delay {
            get {
                return ResourceManager.GetString("Delay", resourceCulture);
            }
        }
        
        public static string DeselectProgramCommand {
            get {
                return ResourceManager.GetString("DeselectProgramCommand", resourceCulture);
            }
        }
        
        public static string DeselectProgramCommandToolTip {
            get {
                return ResourceManager.GetString("DeselectProgramCommandToolTip", resourceCulture);
            }
        }
        
        public static string DigitOverflow {
            get {
                return ResourceManager.GetString("DigitOverflow", resourceCulture);
            }
        }
        
        public static string DirectoryAlreadyExist {
            get {
                return ResourceManager.GetString("DirectoryAlreadyExist", resourceCulture);
            }
        }
        
        public static string EnterPath {
            get {
                return ResourceManager.GetString("EnterPath", resourceCulture);
            }
        }
        
        public static string ErrorCaption {
            get {
                return ResourceManager.GetString("ErrorCaption", resourceCulture);
            }
        }
        
        public static string ErrorText {
            get {
                return ResourceManager.GetString("ErrorText", resourceCulture);
            }
        }
        
        public static string ExchangeRobot {
            get {
                return ResourceManager.GetString("ExchangeRobot", resourceCulture);
            }
        }
        
        public static string ExchangeWithRobot {
            get {
                return ResourceManager.GetString("ExchangeWithRobot", resourceCulture);
            }
        }
        
        public static string Expert {
            get {
                return ResourceManager.GetString("Expert", resourceCulture);
            }
        }
        
        public static string ExportKrl {
            get {
                return ResourceManager.GetString("ExportKrl", resourceCulture);
            }
        }
        
        public static string ExportKrlCommand {
            get {
                return ResourceManager.GetString("ExportKrlCommand", resourceCulture);
            }
        }
        
        public static string ExportKrlCommandToolTip {
            get {
                return ResourceManager.GetString("ExportKrlCommandToolTip", resourceCulture);
            }
        }
        
        public static string FindNextText {
            get {
                return ResourceManager.GetString("FindNextText", resourceCulture);
            }
        }
        
        public static string FindPreviousText {
            get {
                return ResourceManager.GetString("FindPreviousText", resourceCulture);
            }
        }
        
        public static string FunctionParameters {
            get {
                return ResourceManager.GetString("FunctionParameters", resourceCulture);
            }
        }
        
        public static string Functions {
            get {
                return ResourceManager.GetString("Functions", resourceCulture);
            }
        }
        
        public static string FunctionVariables {
            get {
                return ResourceManager.GetString("FunctionVariables", resourceCulture);
            }
        }
        
        public static string GlobalData {
            get {
                return ResourceManager.GetString("GlobalData", resourceCulture);
            }
        }
        
        public static string ImportKrlDirectoryCommand {
            get {
                return ResourceManager.GetString("ImportKrlDirectoryCommand", resourceCulture);
            }
        }
        
        public static string ImportKrlDirectoryCommandToolTip {
            get {
                return ResourceManager.GetString("ImportKrlDirectoryCommandToolTip", resourceCulture);
            }
        }
        
        public static string ImportKrlFilesCommand {
            get {
                return ResourceManager.GetString("ImportKrlFilesCommand", resourceCulture);
            }
        }
        
        public static string ImportKrlFilesCommandToolTip {
            get {
                return ResourceManager.GetString("ImportKrlFilesCommandToolTip", resourceCulture);
            }
        }
        
        public static string InitializeSimulation {
            get {
                return ResourceManager.GetString("InitializeSimulation", resourceCulture);
            }
        }
        
        public static string InitializeSimulationControllers {
            get {
                return ResourceManager.GetString("InitializeSimulationControllers", resourceCulture);
            }
        }
        
        public static string InitializeSimulationGenerateCode {
            get {
                return ResourceManager.GetString("InitializeSimulationGenerateCode", resourceCulture);
            }
        }
        
        public static string InitializeSimulationUpdateToolsAndBases {
            get {
                return ResourceManager.GetString("InitializeSimulationUpdateToolsAndBases", resourceCulture);
            }
        }
        
        public static string InputOutput {
            get {
                return ResourceManager.GetString("InputOutput", resourceCulture);
            }
        }
        
        public static string InstructionFlow {
            get {
                return ResourceManager.GetString("InstructionFlow", resourceCulture);
            }
        }
        
        public static string IntegratedMotionExecution {
            get {
                return ResourceManager.GetString("IntegratedMotionExecution", resourceCulture);
            }
        }
        
        public static string IntegratedSimulationControllerName {
            get {
                return ResourceManager.GetString("IntegratedSimulationControllerName", resourceCulture);
            }
        }
        
        public static string InterpreterStateEnd {
            get {
                return ResourceManager.GetString("InterpreterStateEnd", resourceCulture);
            }
        }
        
        public static string InterpreterStateNotExecuting {
            get {
                return ResourceManager.GetString("InterpreterStateNotExecuting", resourceCulture);
            }
        }
        
        public static string InterpreterStateReset {
            get {
                return ResourceManager.GetString("InterpreterStateReset", resourceCulture);
            }
        }
        
        public static string InterpreterStateStopped {
            get {
                return ResourceManager.GetString("InterpreterStateStopped", resourceCulture);
            }
        }
        
        public static string InterpreterStopped {
            get {
                return ResourceManager.GetString("InterpreterStopped", resourceCulture);
            }
        }
        
        public static string InterpreterTime {
            get {
                return ResourceManager.GetString("InterpreterTime", resourceCulture);
            }
        }
        
        public static string Interrupt {
            get {
                return ResourceManager.GetString("Interrupt", resourceCulture);
            }
        }
        
        public static string InvalidDirectoryNameChar {
            get {
                return ResourceManager.GetString("InvalidDirectoryNameChar", resourceCulture);
            }
        }
        
        public static string InvalidInputFormat {
            get {
                return ResourceManager.GetString("InvalidInputFormat", resourceCulture);
            }
        }
        
        public static string InvalidKrlPosition {
            get {
                return ResourceManager.GetString("InvalidKrlPosition", resourceCulture);
            }
        }
        
        public static string InvalidProgramNameChar {
            get {
                return ResourceManager.GetString("InvalidProgramNameChar", resourceCulture);
            }
        }
        
        public static string InvalidValueRange {
            get {
                return ResourceManager.GetString("InvalidValueRange", resourceCulture);
            }
        }
        
        public static string IsDataViewActiveCommand {
            get {
                return ResourceManager.GetString("IsDataViewActiveCommand", resourceCulture);
            }
        }
        
        public static string IsDataViewActiveCommandToolTip {
            get {
                return ResourceManager.GetString("IsDataViewActiveCommandToolTip", resourceCulture);
            }
        }
        
        public static string IsExtendedProgramsViewActiveCommand {
            get {
                return ResourceManager.GetString("IsExtendedProgramsViewActiveCommand", resourceCulture);
            }
        }
        
        public static string IsExtendedProgramsViewActiveCommandToolTip {
            get {
                return ResourceManager.GetString("IsExtendedProgramsViewActiveCommandToolTip", resourceCulture);
            }
        }
        
        public static string IsGlobal {
            get {
                return ResourceManager.GetString("IsGlobal", resourceCulture);
            }
        }
        
        public static string IsIgnoredOnControllerSync {
            get {
                return ResourceManager.GetString("IsIgnoredOnControllerSync", resourceCulture);
            }
        }
        
        public static string IsKrlViewActiveCommand {
            get {
                return ResourceManager.GetString("IsKrlViewActiveCommand", resourceCulture);
            }
        }
        
        public static string IsKrlViewActiveCommandToolTip {
            get {
                return ResourceManager.GetString("IsKrlViewActiveCommandToolTip", resourceCulture);
            }
        }
        
        public static string KrlOutOfData {
            get {
                return ResourceManager.GetString("KrlOutOfData", resourceCulture);
            }
        }
        
        public static string Lin {
            get {
                return ResourceManager.GetString("Lin", resourceCulture);
            }
        }
        
        public static string Loading {
            get {
                return ResourceManager.GetString("Loading", resourceCulture);
            }
        }
        
        public static string Logic {
            get {
                return ResourceManager.GetString("Logic", resourceCulture);
            }
        }
        
        public static string Loops {
            get {
                return ResourceManager.GetString("Loops", resourceCulture);
            }
        }
        
        public static string MachineDataGenerationRequired {
            get {
                return ResourceManager.GetString("MachineDataGenerationRequired", resourceCulture);
            }
        }
        
        public static string MatchCaseText {
            get {
                return ResourceManager.GetString("MatchCaseText", resourceCulture);
            }
        }
        
        public static string MatchWholeWordsText {
            get {
                return ResourceManager.GetString("MatchWholeWordsText", resourceCulture);
            }
        }
        
        public static string MaximumTime {
            get {
                return ResourceManager.GetString("MaximumTime", resourceCulture);
            }
        }
        
        public static string MinimumTime {
            get {
                return ResourceManager.GetString("MinimumTime", resourceCulture);
            }
        }
        
        public static string Miscellaneous {
            get {
                return ResourceManager.GetString("Miscellaneous", resourceCulture);
            }
        }
        
        public static string MixedMotionExecution {
            get {
                return ResourceManager.GetString("MixedMotionExecution", resourceCulture);
            }
        }
        
        public static string Motion {
            get {
                return ResourceManager.GetString("Motion", resourceCulture);
            }
        }
        
        public static string MotionControllerNotFound {
            get {
                return ResourceManager.GetString("MotionControllerNotFound", resourceCulture);
            }
        }
        
        public static string MotionExecutionCategory {
            get {
                return ResourceManager.GetString("MotionExecutionCategory", resourceCulture);
            }
        }
        
        public static string MotionExecutionController {
            get {
                return ResourceManager.GetString("MotionExecutionController", resourceCulture);
            }
        }
        
        public static string MotionExecutionControllerDescription {
            get {
                return ResourceManager.GetString("MotionExecutionControllerDescription", resourceCulture);
            }
        }
        
        public static string MotionExecutionIntegrated {
            get {
                return ResourceManager.GetString("MotionExecutionIntegrated", resourceCulture);
            }
        }
        
        public static string MotionExecutionIntegratedDescription {
            get {
                return ResourceManager.GetString("MotionExecutionIntegratedDescription", resourceCulture);
            }
        }
        
        public static string MotionExecutionLog {
            get {
                return ResourceManager.GetString("MotionExecutionLog", resourceCulture);
            }
        }
        
        public static string MotionExecutionRCS {
            get {
                return ResourceManager.GetString("MotionExecutionRCS", resourceCulture);
            }
        }
        
        public static string MotionExecutionRCSDescription {
            get {
                return ResourceManager.GetString("MotionExecutionRCSDescription", resourceCulture);
            }
        }
        
        public static string MotionExecutionType {
            get {
                return ResourceManager.GetString("MotionExecutionType", resourceCulture);
            }
        }
        
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        public static string NameNotSet {
            get {
                return ResourceManager.GetString("NameNotSet", resourceCulture);
            }
        }
        
        public static string NewDirectoryName {
            get {
                return ResourceManager.GetString("NewDirectoryName", resourceCulture);
            }
        }
        
        public static string NewProgramName {
            get {
                return ResourceManager.GetString("NewProgramName", resourceCulture);
            }
        }
        
        public static string NewSubmitName {
            get {
                return ResourceManager.GetString("NewSubmitName", resourceCulture);
            }
        }
        
        public static string NoConnection {
            get {
                return ResourceManager.GetString("NoConnection", resourceCulture);
            }
        }
        
        public static string NoExchangeForSafety {
            get {
                return ResourceManager.GetString("NoExchangeForSafety", resourceCulture);
            }
        }
        
        public static string NoLandaliaRobotNoProgramEditing {
            get {
                return ResourceManager.GetString("NoLandaliaRobotNoProgramEditing", resourceCulture);
            }
        }
        
        public static string NoMatchesFoundText {
            get {
                return ResourceManager.GetString("NoMatchesFoundText", resourceCulture);
            }
        }
        
        public static string NoRobotExchange {
            get {
                return ResourceManager.GetString("NoRobotExchange", resourceCulture);
            }
        }
        
        public static string NoRobotNoProgramEditing {
            get {
                return ResourceManager.GetString("NoRobotNoProgramEditing", resourceCulture);
            }
        }
        
        public static string NotConnected {
            get {
                return ResourceManager.GetString("NotConnected", resourceCulture);
            }
        }
        
        public static string NoTimerTimesAvailableYet {
            get {
                return ResourceManager.GetString("NoTimerTimesAvailableYet", resourceCulture);
            }
        }
        
        public static string NoValidControllerFound {
            get {
                return ResourceManager.GetString("NoValidControllerFound", resourceCulture);
            }
        }
        
        public static string OnlineAddress {
            get {
                return ResourceManager.GetString("OnlineAddress", resourceCulture);
            }
        }
        
        public static string OnlineCategory {
            get {
                return ResourceManager.GetString("OnlineCategory", resourceCulture);
            }
        }
        
        public static string OnlineConnectionManagementTabHeader {
            get {
                return ResourceManager.GetString("OnlineConnectionManagementTabHeader", resourceCulture);
            }
        }
        
        public static string OnlineConnectionMode {
            get {
                return ResourceManager.GetString("OnlineConnectionMode", resourceCulture);
            }
        }
        
        public static string OnlineConnectionModeSynchronizing {
            get {
                return ResourceManager.GetString("OnlineConnectionModeSynchronizing", resourceCulture);
            }
        }
        
        public static string OnlineConnectionModeSynchronizingDescription {
            get {
                return ResourceManager.GetString("OnlineConnectionModeSynchronizingDescription", resourceCulture);
            }
        }
        
        public static string OnlineConnectionModeViewOnly {
            get {
                return ResourceManager.GetString("OnlineConnectionModeViewOnly", resourceCulture);
            }
        }
        
        public static string OnlineConnectionModeViewOnlyDescription {
            get {
                return ResourceManager.GetString("OnlineConnectionModeViewOnlyDescription", resourceCulture);
            }
        }
        
        public static string OnlineMotionExecution {
            get {
                return ResourceManager.GetString("OnlineMotionExecution", resourceCulture);
            }
        }
        
        public static string OnlineSimulationMode {
            get {
                return ResourceManager.GetString("OnlineSimulationMode", resourceCulture);
            }
        }
        
        public static string OnlineViewOnlyNoAddress {
            get {
                return ResourceManager.GetString("OnlineViewOnlyNoAddress", resourceCulture);
            }
        }
        
        public static string OpenProgramCommand {
            get {
                return ResourceManager.GetString("OpenProgramCommand", resourceCulture);
            }
        }
        
        public static string OpenProgramCommandToolTip {
            get {
                return ResourceManager.GetString("OpenProgramCommandToolTip", resourceCulture);
            }
        }
        
        public static string OperationCancelledComplete {
            get {
                return ResourceManager.GetString("OperationCancelledComplete", resourceCulture);
            }
        }
        
        public static string OperationCancelledTitle {
            get {
                return ResourceManager.GetString("OperationCancelledTitle", resourceCulture);
            }
        }
        
        public static string Out {
            get {
                return ResourceManager.GetString("Out", resourceCulture);
            }
        }
        
        public static string PalletizingModeNotSupportedMessage {
            get {
                return ResourceManager.GetString("PalletizingModeNotSupportedMessage", resourceCulture);
            }
        }
        
        public static string PalModeVariableNotSupported {
            get {
                return ResourceManager.GetString("PalModeVariableNotSupported", resourceCulture);
            }
        }
        
        public static string PasteCommand {
            get {
                return ResourceManager.GetString("PasteCommand", resourceCulture);
            }
        }
        
        public static string PasteError {
            get {
                return ResourceManager.GetString("PasteError", resourceCulture);
            }
        }
        
        public static string Path {
            get {
                return ResourceManager.GetString("Path", resourceCulture);
            }
        }
        
        public static string PathNotValidComplete {
            get {
                return ResourceManager.GetString("PathNotValidComplete", resourceCulture);
            }
        }
        
        public static string PathNotValidTitle {
            get {
                return ResourceManager.GetString("PathNotValidTitle", resourceCulture);
            }
        }
        
        public static string PointNameAlreadyExists {
            get {
                return ResourceManager.GetString("PointNameAlreadyExists", resourceCulture);
            }
        }
        
        public static string PointNameContainsInvalidCharacters {
            get {
                return ResourceManager.GetString("PointNameContainsInvalidCharacters", resourceCulture);
            }
        }
        
        public static string PointNameMustNotBeEmpty {
            get {
                return ResourceManager.GetString("PointNameMustNotBeEmpty", resourceCulture);
            }
        }
        
        public static string PointNameToLong {
            get {
                return ResourceManager.GetString("PointNameToLong", resourceCulture);
            }
        }
        
        public static string PositionPartsCaption {
            get {
                return ResourceManager.GetString("PositionPartsCaption", resourceCulture);
            }
        }
        
        public static string PrintRcsCalls {
            get {
                return ResourceManager.GetString("PrintRcsCalls", resourceCulture);
            }
        }
        
        public static string PrintRcsMethodCalls {
            get {
                return ResourceManager.GetString("PrintRcsMethodCalls", resourceCulture);
            }
        }
        
        public static string ProgramActivateWarning {
            get {
                return ResourceManager.GetString("ProgramActivateWarning", resourceCulture);
            }
        }
        
        public static string ProgramAlreadyExist {
            get {
                return ResourceManager.GetString("ProgramAlreadyExist", resourceCulture);
            }
        }
        
        public static string ProgramAndAdvanceRunPointer {
            get {
                return ResourceManager.GetString("ProgramAndAdvanceRunPointer", resourceCulture);
            }
        }

        public static string ProgramConflict {
            get {
                return ResourceManager.GetString("ProgramConflict", resourceCulture);
            }
        }

        public static string ProgramEditor {
            get {
                return ResourceManager.GetString("ProgramEditor", resourceCulture);
            }
        }

        public static string ProgramEndMode {
            get {
                return ResourceManager.GetString("ProgramEndMode", resourceCulture);
            }
        }
        
        public static string ProgramEndModeContinueSubmits {
            get {
                return ResourceManager.GetString("ProgramEndModeContinueSubmits", resourceCulture);
            }
        }
        
        public static string ProgramEndModeStopSubmits {
            get {
                return ResourceManager.GetString("ProgramEndModeStopSubmits", resourceCulture);
            }
        }
        
        public static string ProgramExecuteCategory {
            get {
                return ResourceManager.GetString("ProgramExecuteCategory", resourceCulture);
            }
        }
        
        public static string ProgramExecuteType {
            get {
                return ResourceManager.GetString("ProgramExecuteType", resourceCulture);
            }
        }
        
        public static string ProgramExecuteTypeActive {
            get {
                return ResourceManager.GetString("ProgramExecuteTypeActive", resourceCulture);
            }
        }
        
        public static string ProgramExecuteTypeNone {
            get {
                return ResourceManager.GetString("ProgramExecuteTypeNone", resourceCulture);
            }
        }
        
        public static string ProgramLoading {
            get {
                return ResourceManager.GetString("ProgramLoading", resourceCulture);
            }
        }
        
        public static string ProgramNotFound {
            get {
                return ResourceManager.GetString("ProgramNotFound", resourceCulture);
            }
        }
        
        public static string ProgramOutOfData {
            get {
                return ResourceManager.GetString("ProgramOutOfData", resourceCulture);
            }
        }
        
        public static string ProgramPointer {
            get {
                return ResourceManager.GetString("ProgramPointer", resourceCulture);
            }
        }
        
        public static string ProgramsImportHeader {
            get {
                return ResourceManager.GetString("ProgramsImportHeader", resourceCulture);
            }
        }
        
        public static string ProgramsManagementTabHeader {
            get {
                return ResourceManager.GetString("ProgramsManagementTabHeader", resourceCulture);
            }
        }
        
        public static string ProgramStepMode {
            get {
                return ResourceManager.GetString("ProgramStepMode", resourceCulture);
            }
        }
        
        public static string ProgramStepModeGo {
            get {
                return ResourceManager.GetString("ProgramStepModeGo", resourceCulture);
            }
        }
        
        public static string ProgramStepModeMotion {
            get {
                return ResourceManager.GetString("ProgramStepModeMotion", resourceCulture);
            }
        }
        
        public static string ProgramStepModeSingleStep {
            get {
                return ResourceManager.GetString("ProgramStepModeSingleStep", resourceCulture);
            }
        }
        
        public static string ProgramSuccessfullySelected {
            get {
                return ResourceManager.GetString("ProgramSuccessfullySelected", resourceCulture);
            }
        }
        
        public static string ProgramTreeDeleteCommand {
            get {
                return ResourceManager.GetString("ProgramTreeDeleteCommand", resourceCulture);
            }
        }
        
        public static string ProgramTreeDeleteCommandToolTip {
            get {
                return ResourceManager.GetString("ProgramTreeDeleteCommandToolTip", resourceCulture);
            }
        }
        
        public static string ProgramTreeRenameCommand {
            get {
                return ResourceManager.GetString("ProgramTreeRenameCommand", resourceCulture);
            }
        }
        
        public static string ProgramTreeRenameCommandToolTip {
            get {
                return ResourceManager.GetString("ProgramTreeRenameCommandToolTip", resourceCulture);
            }
        }
        
        public static string ProgramViewNotAllowedForSystemKrlFiles {
            get {
                return ResourceManager.GetString("ProgramViewNotAllowedForSystemKrlFiles", resourceCulture);
            }
        }
        
        public static string Ptp {
            get {
                return ResourceManager.GetString("Ptp", resourceCulture);
            }
        }
        
        public static string QuestionCopyNumberOfFiles {
            get {
                return ResourceManager.GetString("QuestionCopyNumberOfFiles", resourceCulture);
            }
        }
        
        public static string QuestionDuplicates {
            get {
                return ResourceManager.GetString("QuestionDuplicates", resourceCulture);
            }
        }
        
        public static string QuestionDuplicatesWithFiles {
            get {
                return ResourceManager.GetString("QuestionDuplicatesWithFiles", resourceCulture);
            }
        }
        
        public static string QuickInsertDescription {
            get {
                return ResourceManager.GetString("QuickInsertDescription", resourceCulture);
            }
        }
        
        public static string QuickInsertDisplayName {
            get {
                return ResourceManager.GetString("QuickInsertDisplayName", resourceCulture);
            }
        }
        
        public static string RcsMotionExecution {
            get {
                return ResourceManager.GetString("RcsMotionExecution", resourceCulture);
            }
        }
        
        public static string RcsStatementError {
            get {
                return ResourceManager.GetString("RcsStatementError", resourceCulture);
            }
        }
        
        public static string RcsVersion {
            get {
                return ResourceManager.GetString("RcsVersion", resourceCulture);
            }
        }
        
        public static string ReadOnlyText {
            get {
                return ResourceManager.GetString("ReadOnlyText", resourceCulture);
            }
        }
        
        public static string RecentCommands {
            get {
                return ResourceManager.GetString("RecentCommands", resourceCulture);
            }
        }
        
        public static string ReplaceAllText {
            get {
                return ResourceManager.GetString("ReplaceAllText", resourceCulture);
            }
        }
        
        public static string ReplaceNextText {
            get {
                return ResourceManager.GetString("ReplaceNextText", resourceCulture);
            }
        }
        
        public static string ReplaceWatermarkText {
            get {
                return ResourceManager.GetString("ReplaceWatermarkText", resourceCulture);
            }
        }
        
        public static string ResetAllKrlFiles {
            get {
                return ResourceManager.GetString("ResetAllKrlFiles", resourceCulture);
            }
        }
        
        public static string ResetAllKrlFilesToolTip {
            get {
                return ResourceManager.GetString("ResetAllKrlFilesToolTip", resourceCulture);
            }
        }
        
        public static string ResetAllKrlFilesWarning {
            get {
                return ResourceManager.GetString("ResetAllKrlFilesWarning", resourceCulture);
            }
        }
        
        public static string ResetCategory {
            get {
                return ResourceManager.GetString("ResetCategory", resourceCulture);
            }
        }
        
        public static string ResetSystemKrlFiles {
            get {
                return ResourceManager.GetString("ResetSystemKrlFiles", resourceCulture);
            }
        }
        
        public static string ResetSystemKrlFilesToolTip {
            get {
                return ResourceManager.GetString("ResetSystemKrlFilesToolTip", resourceCulture);
            }
        }
        
        public static string ResetSystemKrlFilesWarning {
            get {
                return ResourceManager.GetString("ResetSystemKrlFilesWarning", resourceCulture);
            }
        }
        
        public static string ResettingSimulationEnvironment {
            get {
                return ResourceManager.GetString("ResettingSimulationEnvironment", resourceCulture);
            }
        }
        
        public static string ReturnType {
            get {
                return ResourceManager.GetString("ReturnType", resourceCulture);
            }
        }
        
        public static string RobotDataFolder {
            get {
                return ResourceManager.GetString("RobotDataFolder", resourceCulture);
            }
        }
        
        public static string RobotDataFolderDescription {
            get {
                return ResourceManager.GetString("RobotDataFolderDescription", resourceCulture);
            }
        }
        
        public static string SaveKrlChanges {
            get {
                return ResourceManager.GetString("SaveKrlChanges", resourceCulture);
            }
        }

        public static string SceneDifferentWarning {
            get {
                return ResourceManager.GetString("SceneDifferentWarning", resourceCulture);
            }
        }
        
        public static string SearchWatermarkText {
            get {
                return ResourceManager.GetString("SearchWatermarkText", resourceCulture);
            }
        }
        
        public static string SelectedRobot {
            get {
                return ResourceManager.GetString("SelectedRobot", resourceCulture);
            }
        }
        
        public static string SelectingProgram {
            get {
                return ResourceManager.GetString("SelectingProgram", resourceCulture);
            }
        }
        
        public static string SelectProgramCommand {
            get {
                return ResourceManager.GetString("SelectProgramCommand", resourceCulture);
            }
        }
        
        public static string SelectProgramCommandToolTip {
            get {
                return ResourceManager.GetString("SelectProgramCommandToolTip", resourceCulture);
            }
        }
        
        public static string SetStepModeForSimulation {
            get {
                return ResourceManager.GetString("SetStepModeForSimulation", resourceCulture);
            }
        }
        
        public static string ShowSimulationConfigurationCommand {
            get {
                return ResourceManager.GetString("ShowSimulationConfigurationCommand", resourceCulture);
            }
        }
        
        public static string ShowSimulationConfigurationCommandToolTip {
            get {
                return ResourceManager.GetString("ShowSimulationConfigurationCommandToolTip", resourceCulture);
            }
        }
        
        public static string SimpleActiveProgramHint {
            get {
                return ResourceManager.GetString("SimpleActiveProgramHint", resourceCulture);
            }
        }
        
        public static string SimpleSelectedProgramHint {
            get {
                return ResourceManager.GetString("SimpleSelectedProgramHint", resourceCulture);
            }
        }
        
        public static string SimulatedTime {
            get {
                return ResourceManager.GetString("SimulatedTime", resourceCulture);
            }
        }
        
        public static string SimulationConfiguration {
            get {
                return ResourceManager.GetString("SimulationConfiguration", resourceCulture);
            }
        }
        
        public static string SimulationModeAttach {
            get {
                return ResourceManager.GetString("SimulationModeAttach", resourceCulture);
            }
        }
        
        public static string SimulationModeAttachDescription {
            get {
                return ResourceManager.GetString("SimulationModeAttachDescription", resourceCulture);
            }
        }
        
        public static string SimulationModeAttachToController {
            get {
                return ResourceManager.GetString("SimulationModeAttachToController", resourceCulture);
            }
        }
        
        public static string SimulationModeDebug {
            get {
                return ResourceManager.GetString("SimulationModeDebug", resourceCulture);
            }
        }
        
        public static string SimulationModeDebugDescription {
            get {
                return ResourceManager.GetString("SimulationModeDebugDescription", resourceCulture);
            }
        }
        
        public static string SimulationModeRcs {
            get {
                return ResourceManager.GetString("SimulationModeRcs", resourceCulture);
            }
        }
        
        public static string SimulationModeRcsDescription {
            get {
                return ResourceManager.GetString("SimulationModeRcsDescription", resourceCulture);
            }
        }
        
        public static string SimulationReset {
            get {
                return ResourceManager.GetString("SimulationReset", resourceCulture);
            }
        }
        
        public static string SimulationResetDescription {
            get {
                return ResourceManager.GetString("SimulationResetDescription", resourceCulture);
            }
        }
        
        public static string SimulationResetDueErrorDescription {
            get {
                return ResourceManager.GetString("SimulationResetDueErrorDescription", resourceCulture);
            }
        }
        
        public static string SimulationSpeedAdjustedByProgram {
            get {
                return ResourceManager.GetString("SimulationSpeedAdjustedByProgram", resourceCulture);
            }
        }
        
        public static string SimulationViewAdjustedByProgram {
            get {
                return ResourceManager.GetString("SimulationViewAdjustedByProgram", resourceCulture);
            }
        }
        
        public static string SimulationViewAdjustedUnknownByProgram {
            get {
                return ResourceManager.GetString("SimulationViewAdjustedUnknownByProgram", resourceCulture);
            }
        }
        
        public static string SimulationViewNotFound {
            get {
                return ResourceManager.GetString("SimulationViewNotFound", resourceCulture);
            }
        }
        
        public static string SnippetAlreadyExistsMessage {
            get {
                return ResourceManager.GetString("SnippetAlreadyExistsMessage", resourceCulture);
            }
        }
        
        public static string SnippetAlreadyExistsTitle {
            get {
                return ResourceManager.GetString("SnippetAlreadyExistsTitle", resourceCulture);
            }
        }
        
        public static string SplineAssignments {
            get {
                return ResourceManager.GetString("SplineAssignments", resourceCulture);
            }
        }
        
        public static string SplineBlockExpert {
            get {
                return ResourceManager.GetString("SplineBlockExpert", resourceCulture);
            }
        }
        
        public static string StartingSimulation {
            get {
                return ResourceManager.GetString("StartingSimulation", resourceCulture);
            }
        }
        
        public static string StartInitializeSimulationForComponent {
            get {
                return ResourceManager.GetString("StartInitializeSimulationForComponent", resourceCulture);
            }
        }
        
        public static string StartSimulationCancelled {
            get {
                return ResourceManager.GetString("StartSimulationCancelled", resourceCulture);
            }
        }
        
        public static string StartSimulationUnhandledError {
            get {
                return ResourceManager.GetString("StartSimulationUnhandledError", resourceCulture);
            }
        }
        
        public static string StatementNotSupported {
            get {
                return ResourceManager.GetString("StatementNotSupported", resourceCulture);
            }
        }
        
        public static string StatusBit0Basic {
            get {
                return ResourceManager.GetString("StatusBit0Basic", resourceCulture);
            }
        }
        
        public static string StatusBit0Description {
            get {
                return ResourceManager.GetString("StatusBit0Description", resourceCulture);
            }
        }
        
        public static string StatusBit0Overhead {
            get {
                return ResourceManager.GetString("StatusBit0Overhead", resourceCulture);
            }
        }
        
        public static string StatusBit1Description {
            get {
                return ResourceManager.GetString("StatusBit1Description", resourceCulture);
            }
        }
        
        public static string StatusBit2Description {
            get {
                return ResourceManager.GetString("StatusBit2Description", resourceCulture);
            }
        }
        
        public static string StatusCaption {
            get {
                return ResourceManager.GetString("StatusCaption", resourceCulture);
            }
        }
        
        public static string StoppingSimulation {
            get {
                return ResourceManager.GetString("StoppingSimulation", resourceCulture);
            }
        }
        
        public static string Submit {
            get {
                return ResourceManager.GetString("Submit", resourceCulture);
            }
        }
        
        public static string SubmitN {
            get {
                return ResourceManager.GetString("SubmitN", resourceCulture);
            }
        }
        
        public static string SubmitNotFound {
            get {
                return ResourceManager.GetString("SubmitNotFound", resourceCulture);
            }
        }
        
        public static string SubmitsCategory {
            get {
                return ResourceManager.GetString("SubmitsCategory", resourceCulture);
            }
        }
        
        public static string TimerOutput {
            get {
                return ResourceManager.GetString("TimerOutput", resourceCulture);
            }
        }
        
        public static string ToggleReplaceModeText {
            get {
                return ResourceManager.GetString("ToggleReplaceModeText", resourceCulture);
            }
        }
        
        public static string TotalTime {
            get {
                return ResourceManager.GetString("TotalTime", resourceCulture);
            }
        }
        
        public static string TouchUpHelpPointDisplayName {
            get {
                return ResourceManager.GetString("TouchUpHelpPointDisplayName", resourceCulture);
            }
        }
        
        public static string TouchUpPointDisplayName {
            get {
                return ResourceManager.GetString("TouchUpPointDisplayName", resourceCulture);
            }
        }
        
        public static string TurnCaption {
            get {
                return ResourceManager.GetString("TurnCaption", resourceCulture);
            }
        }
        
        public static string TurnNegative {
            get {
                return ResourceManager.GetString("TurnNegative", resourceCulture);
            }
        }
        
        public static string TurnPositive {
            get {
                return ResourceManager.GetString("TurnPositive", resourceCulture);
            }
        }
        
        public static string UseKrl {
            get {
                return ResourceManager.GetString("UseKrl", resourceCulture);
            }
        }
        
        public static string UseProgram {
            get {
                return ResourceManager.GetString("UseProgram", resourceCulture);
            }
        }
        
        public static string UseRegexText {
            get {
                return ResourceManager.GetString("UseRegexText", resourceCulture);
            }
        }
        
        public static string UseRobotDataGeneration {
            get {
                return ResourceManager.GetString("UseRobotDataGeneration", resourceCulture);
            }
        }
        
        public static string UseRobotDataGenerationDescription {
            get {
                return ResourceManager.GetString("UseRobotDataGenerationDescription", resourceCulture);
            }
        }
        
        public static string VariableDataDoesNotExistTooltip {
            get {
                return ResourceManager.GetString("VariableDataDoesNotExistTooltip", resourceCulture);
            }
        }
        
        public static string VariableNotInitializedTooltip {
            get {
                return ResourceManager.GetString("VariableNotInitializedTooltip", resourceCulture);
            }
        }
   }
}
