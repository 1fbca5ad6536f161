namespace LanviTix.Programming.Icons
{
    /// <summary>
    /// Contains all IconNames for the statements.
    /// </summary>
    public static class IconNames
    {
        /// <summary>
        /// Name of the icon for the AddDirectory button.
        /// </summary>
        public static readonly string AddDirectoryIcon = "AddDirectory";

        /// <summary>
        /// Name of the icon for the AddProgram button.
        /// </summary>
        public static readonly string AddProgramIcon = "AddProgram";

        /// <summary>
        /// Name of the icon to add a submit interpreter program. Submit programs are not supported by the robot controller. Only used in the simulation.
        /// </summary>
        public static readonly string AddSubmitIcon = "AddSubmit";

        /// <summary>
        /// Icon name for the DeselectProgram button
        /// </summary>
        public static readonly string DeselectProgramIcon = "DeselectProgram";

        /// <summary>
        /// Icon name for the ExportKrl button.
        /// </summary>
        public static readonly string ExportKrlIcon = "ExportKrl";

        /// <summary>
        /// Icon name for the ImportKrlDirectory button.
        /// </summary>
        public static readonly string ImportKrlDirectoryIcon = "ImportKrlDirectory";

        /// <summary>
        /// Icon name for the ImportKrlFiles button.
        /// </summary>
        public static readonly string ImportKrlFilesIcon = "ImportKrlFiles";

        /// <summary>
        /// Icon name for the IsDataViewActive toggle button.
        /// </summary>
        public static readonly string IsDataViewActiveIcon = "IsDataViewActive";

        /// <summary>
        /// Icon name for the IsExtendedProgramsViewActive toggle button.
        /// </summary>
        public static readonly string IsExtendedProgramsViewActiveIcon = "IsExtendedProgramsViewActive";

        /// <summary>
        /// Icon name for the IsKrlViewActive toggle button.
        /// </summary>
        public static readonly string IsKrlViewActiveIcon = "IsKrlViewActive";

        /// <summary>
        /// Icon name for the OpenProgram button.
        /// </summary>
        public static readonly string OpenProgramIcon = "OpenProgram";

        /// <summary>
        /// Icon name for the ProgramTreeRename button.
        /// </summary>
        public static readonly string ProgramTreeRenameIcon = "ProgramTreeRename";

        /// <summary>
        /// Icon name for the SelectProgram button.
        /// </summary>
        public static readonly string SelectProgramIcon = "SelectProgram";

        /// <summary>
        /// Name of the icon for the touch-up buttong.
        /// </summary>
        public static readonly string TouchUpIcon = "TouchUp";

        #region Programs ProgramTreeViewNode

        /// <summary>
        /// Icon name for the closed folder program.
        /// </summary>
        public static readonly string ClosedFolderProgramIcon = "Program/ClosedFolder";

        /// <summary>
        /// Icon name for the DatFile program.
        /// </summary>
        public static readonly string DatFileProgramIcon = "Program/DatFile";

        /// <summary>
        /// Icon name for the open folder program.
        /// </summary>
        public static readonly string OpenFolderProgramIcon = "Program/OpenFolder";

        /// <summary>
        /// Icon name for the PositionFrame program.
        /// </summary>
        public static readonly string PositionFrameProgramIcon = "Program/PositionFrame";

        #endregion

        #region Programs ProgramTreeViewNode Controller

        #region Controller programs

        /// <summary>
        /// Icon name for the ControllerDatFile program.
        /// </summary>
        public static readonly string ControllerDatFileProgramIcon = "Program/ControllerDatFile";

        /// <summary>
        /// Icon name for the ControllerProgram program.
        /// </summary>
        public static readonly string ControllerProgramProgramIcon = "Program/ControllerProgram";

        /// <summary>
        /// Icon name for the ControllerProgramSelected program.
        /// </summary>
        public static readonly string ControllerProgramSelectedProgramIcon = "Program/ControllerProgramSelected";

        /// <summary>
        /// Icon name for the ControllerSubmit program.
        /// </summary>
        public static readonly string ControllerSubmitProgramIcon = "Program/ControllerSubmit";

        /// <summary>
        /// Icon name for the ControllerSubmitSelected program.
        /// </summary>
        public static readonly string ControllerSubmitSelectedProgramIcon = "Program/Program";

        /// <summary>
        /// Icon name for the Program program.
        /// </summary>
        public static readonly string ProgramProgramIcon = "Program/Program";

        /// <summary>
        /// Icon name for the SelectedProgram program.
        /// </summary>
        public static readonly string SelectedProgramProgramIcon = "Program/SelectedProgram";

        /// <summary>
        /// Icon name for the SelectedSourceFile program.
        /// </summary>
        public static readonly string SelectedSourceFileProgramIcon = "Program/SelectedSourceFile";

        /// <summary>
        /// Icon name for the SelectedSubmit program.
        /// </summary>
        public static readonly string SelectedSubmitProgramIcon = "Program/SelectedSubmit";

        /// <summary>
        /// Icon name for the SourceFile program.
        /// </summary>
        public static readonly string SourceFileProgramIcon = "Program/SourceFile";

        /// <summary>
        /// Icon name for the Submit program.
        /// </summary>
        public static readonly string SubmitProgramIcon = "Program/Submit";

        #endregion

        #endregion

        #region CompletionWindow

        #region Statements CompletionWindow

        /// <summary>
        /// Icon name for the completion window icon for expert statements.
        /// </summary>
        public static readonly string ExpertStatementIcon = "Statement/Expert";

        /// <summary>
        /// Icon name for the completion window icon for global data statements.
        /// </summary>
        public static readonly string GlobalDataStatementIcon = "Statement/GlobalData";

        /// <summary>
        /// Icon name for the completion window icon for input/output statements.
        /// </summary>
        public static readonly string InputOutputStatementIcon = "Statement/InputOutput";

        /// <summary>
        /// Icon name for the completion window icon for interrupt statements.
        /// </summary>
        public static readonly string InterruptStatementIcon = "Statement/Interrupt";

        /// <summary>
        /// Icon name for the completion window icon for logic statements.
        /// </summary>
        public static readonly string LogicStatementIcon = "Statement/Logic";

        /// <summary>
        /// Icon name for the completion window icon for methods statements.
        /// </summary>
        public static readonly string FunctionsIcon = "Statement/AddMethod";

        /// <summary>
        /// Icon name for the completion window icon for advance run statements.
        /// </summary>
        public static readonly string AdvanceRunIcon = "Statement/AdvanceRun";

        /// <summary>
        /// Icon name for the completion window icon for loops statements.
        /// </summary>
        public static readonly string LoopsStatementIcon = "Statement/Loops";

        /// <summary>
        /// Icon name for the completion window icon for motion statements.
        /// </summary>
        public static readonly string MotionStatementIcon = "Statement/JointMotion";

        /// <summary>
        /// Icon name for the completion window icon for method statements.
        /// </summary>
        public static readonly string MethodStatementIcon = "Statement/Method";

        /// <summary>
        /// Icon name for the completion window icon for miscellaneous statements.
        /// </summary>
        public static readonly string MiscellaneousStatementIcon = "Statement/Miscellaneous";

        /// <summary>
        /// Icon name for the completion window icon for recent commands.
        /// </summary>
        public static readonly string RecentCommandsStatementIcon = "Statement/RecentCommands";

        /// <summary>
        /// Icon name for the completion window icon for variable declaration statements.
        /// </summary>
        public static readonly string VariablesStatementIcon = "Statement/VariableDeclaration";

        /// <summary>
        /// Name of the icon for the UnusedVaraiableCleanup button.
        /// </summary>
        public static readonly string UnusedVaraiableCleanup = "UnusedVaraiableCleanup";

        #endregion

        #endregion

        /// <summary>
        /// Icon name for the Controller button.
        /// </summary>
        public static readonly string ControllerIcon = "Controller";

        /// <summary>
        /// Icon name for the ControllerConnected button.
        /// </summary>
        public static readonly string ControllerConnectedIcon = "ControllerConnected";

        /// <summary>
        /// Icon name for the ControllerError button.
        /// </summary>
        public static readonly string ControllerErrorIcon = "ControllerError";

        /// <summary>
        /// Icon name for the ControllerWarning button.
        /// </summary>
        public static readonly string ControllerWarningIcon = "ControllerWarning";

        /// <summary>
        /// Icon name for the ControllerWait button.
        /// </summary>
        public static readonly string ControllerWaitIcon = "ControllerWait";

        #region Statement icons

        /// <summary>
        /// Icon name for the path group statement icon.
        /// </summary>
        public static readonly string PathGroupStatementIcon = "Statement/PathGroup";

        /// <summary>
        /// Name of the icon for the QuickInsert button.
        /// </summary>
        public static readonly string QuickInsertIcon = "QuickInsert";

        /// <summary>
        /// Icon for KrlExecutor button.
        /// </summary>
        public static readonly string KrlExecutorIcon = "Gallery/Custom/KrlExecutor";

        /// <summary>
        /// Icon name for the ResetSystemKrlFiles button.
        /// </summary>
        public static readonly string ResetSystemKrlFilesIcon = "ResetSystemKrlFiles";

        /// <summary>
        /// Icon name for statements that could not be parsed.
        /// </summary>
        public static readonly string UnknownStatement = "Statement/UnknownStatement";

        /// <summary>
        /// Icon name for DuplicateParam button.
        /// </summary>
        public static readonly string DuplicateParameterIcon = "DuplicateParam";

        /// <summary>
        /// Icon name for DeleteParam button.
        /// </summary>
        public static readonly string DeleteParameterIcon = "DeleteParam";

        #endregion
    }
}
