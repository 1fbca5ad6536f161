namespace LanviTix.Programming.Statements.Icons
{
  /// <summary>
  /// Provides icon names.
  /// </summary>
  public static class IconNames
  {
    /// <summary>
    /// ANIN statement icon.
    /// </summary>
    public static readonly string AnalogInStatementIcon = "Statement/AnIn";

    /// <summary>
    /// ANOUT statement icon.
    /// </summary>
    public static readonly string AnalogOutStatementIcon = "Statement/AnOut";

    /// <summary>
    /// Assignment statement icon.
    /// </summary>
    public static readonly string AssignmentStatementIcon = "Statement/Assignment";

    /// <summary>
    /// BRAKE statement icon.
    /// </summary>
    public static readonly string BrakeStatementIcon = "Statement/Brake";

    /// <summary>
    /// Call statement icon.
    /// </summary>
    public static readonly string CallStatementIcon = "Statement/Call";

    /// <summary>
    /// EXPERT mode circular motion statement icon.
    /// </summary>
    public static readonly string CircExpertStatementIcon = "Statement/CircExpert";

    /// <summary>
    /// Circ motion statement icon.
    /// </summary>
    public static readonly string CircStatementIcon = "Statement/CircMotion";

    /// <summary>
    /// Comment statement icon.
    /// </summary>
    public static readonly string CommentStatementIcon = "Statement/Comment";
    
    /// <summary>
    /// CONTINUE statement icon.
    /// </summary>
    public static readonly string ContinueStatementIcon = "Statement/Continue";

    /// <summary>
    /// Default initialization statement statement icon.
    /// </summary>
    public static readonly string DefaultInitializationStatementIcon = "Statement/DefaultInitialization";

    /// <summary>
    /// Digital assignment statement icon.
    /// </summary>
    public static readonly string DigitalAssignmentStatementIcon = "Statement/DigitalAssignment";

    /// <summary>
    /// Digital assignment via dollar variable statement icon.
    /// </summary>
    public static readonly string DollarVariableAssignmentStatementIcon = "Statement/DollarVariableAssignment";

    /// <summary>
    /// Error icon.
    /// </summary>
    public static readonly string Error = "MessageBox/Error";

    /// <summary>
    /// EXIT statement icon.
    /// </summary>
    public static readonly string ExitStatementIcon = "Statement/Break";

    /// <summary>
    /// FOLD statement icon.
    /// </summary>
    public static readonly string FoldStatementIcon = "Statement/Fold";

    /// <summary>
    /// FOR loop statement icon.
    /// </summary>
    public static readonly string ForStatementIcon = "Statement/For";

    /// <summary>
    /// Function icon.
    /// </summary>
    public static readonly string FunctionIcon = "Statement/AddMethod";

    /// <summary>
    /// GOTO label statement icon.
    /// </summary>
    public static readonly string GotoLabelStatementIcon = "Statement/GotoLabel";

    /// <summary>
    /// GOTO statement icon.
    /// </summary>
    public static readonly string GotoStatementIcon = "Statement/Goto";

    /// <summary>
    /// HALT statement icon.
    /// </summary>
    public static readonly string HaltStatementIcon = "Statement/Halt";

    /// <summary>
    /// If statement icon.
    /// </summary>
    public static readonly string IfStatementIcon = "Statement/If";

    /// <summary>
    /// Inline forms statement icon.
    /// </summary>
    public static readonly string InlineFormsStatementIcon = "Statement/InlineForms";

    /// <summary>
    /// Global Interrupt Declaration statement icon.
    /// </summary>
    public static readonly string InterruptDeclarationStatementIcon = "Statement/InterruptDecl";

    /// <summary>
    /// INTERRUPT statement icon.
    /// </summary>
    public static readonly string InterruptStatementIcon = "Statement/Interrupt";

    /// <summary>
    /// EXPERT mode PTP statement icon.
    /// </summary>
    public static readonly string JointExpertStatementIcon = "Statement/JointExpert";

    /// <summary>
    /// PTP statement icon.
    /// </summary>
    public static readonly string JointStatementIcon = "Statement/JointMotion";

    /// <summary>
    /// EXPERT mode LIN statement icon.
    /// </summary>
    public static readonly string LinExpertStatementIcon = "Statement/LinExpert";

    /// <summary>
    /// LIN statement icon.
    /// </summary>
    public static readonly string LinStatementIcon = "Statement/LinearMotion";

    /// <summary>
    /// LOOP...ENDLOOP statement icon.
    /// </summary>
    public static readonly string LoopStatementIcon = "Statement/Loop";

    /// <summary>
    /// PRINT statement icon.
    /// </summary>
    public static readonly string PrintStatementIcon = "Statement/Print";

    /// <summary>
    /// SET... statement icon.
    /// </summary>
    public static readonly string SetSimulationSpeedStatementIcon = "Statement/SetSimulationSpeed";

    /// <summary>
    /// Set View statement icon.
    /// </summary>
    public static readonly string SetSimulationViewStatementIcon = "Toolbar/rViewEditor";

    /// <summary>
    /// Python statement icon.
    /// </summary>
    public static readonly string PythonStatementIcon = "Gallery/Misc/rPythonScript";

    /// <summary>
    /// RCS space statement icon.
    /// </summary>
    public static readonly string RcsSafetySpaceInput = "Statement/InputOutput";

    /// <summary>
    /// RCS tool statement icon.
    /// </summary>
    public static readonly string RcsSafetyTool = "SafetyConfiguration/Tool";

    /// <summary>
    /// PULSE... statement icon.
    /// </summary>
    public static readonly string PulseStatementIcon = "Statement/Pulse";

    /// <summary>
    /// REPEAT...UNTIL statement icon.
    /// </summary>
    public static readonly string RepeatStatementIcon = "Statement/Repeat";

    /// <summary>
    /// RESUME statement icon.
    /// </summary>
    public static readonly string ResumeStatementIcon = "Statement/Resume";

    /// <summary>
    /// RETURN statement icon.
    /// </summary>
    public static readonly string ReturnStatementIcon = "Statement/Return";

    /// <summary>
    /// WAIT FOR [SIGNAL] statement icon.
    /// </summary>
    public static readonly string SetOutputStatementIcon = "Statement/WaitDigitalOutput";

    /// <summary>
    /// SIGNAL statement icon.
    /// </summary>
    public static readonly string SignalDeclarationStatementIcon = "Statement/SignalDeclaration";

    /// <summary>
    /// STOPWHEN statement icon.
    /// </summary>
    public static readonly string StopWhenStatementIcon = "Statement/StopWhen";

    /// <summary>
    /// SWITCH ... CASE ... statement icon.
    /// </summary>
    public static readonly string SwitchCaseStatementIcon = "Statement/SwitchCase";

    /// <summary>
    /// SWITCH...ENDSWITCH statement icon.
    /// </summary>
    public static readonly string SwitchStatementIcon = "Statement/Switch";

    /// <summary>
    /// TIMER statement icon.
    /// </summary>
    public static readonly string TimerStatementIcon = "Statement/Timer";

    /// <summary>
    /// TRIGGER ... statement icon.
    /// </summary>
    public static readonly string TriggerStatementIcon = "Statement/Trigger";

    /// <summary>
    /// Inline forms statement icon.
    /// </summary>
    public static readonly string UnknownInlineFormStatementIcon = "Statement/UnknownInlineForms";

    /// <summary>
    /// Unknown KRL statement.
    /// </summary>
    public static readonly string UnknownKrlStatementIcon = "Statement/UnknownKrlStatement";

    /// <summary>
    /// Variable declaration statement icon.
    /// </summary>
    public static readonly string VariableDeclarationStatementIcon = "Statement/VariableDeclaration";

    /// <summary>
    /// WAIT FOR [...] statement icon.
    /// </summary>
    public static readonly string WaitForStatementIcon = "Statement/WaitDigitalInput";

    /// <summary>
    /// WAIT SEC ... statement icon.
    /// </summary>
    public static readonly string WaitSecStatementIcon = "Statement/WaitSec";
    
    /// <summary>
    /// WHILE...ENDWHILE statement icon.
    /// </summary>
    public static readonly string WhileStatementIcon = "Statement/While";

    /// <summary>
    /// PTP_SPLINE -> PTP_SPLINE_END predefined block statement icon.
    /// </summary>
    public static readonly string PtpSplineBlockStatementIcon = "Statement/PtpSplineBlock";
    
    /// <summary>
    /// EXPERT mode PTP_SPLINE -> PTP_SPLINE_END predefined block statement icon.
    /// </summary>
    public static readonly string PtpSplineBlockExpertStatementIcon = "Statement/PtpSplineBlockExpert";

    /// <summary>
    /// SPLINE statement icon.
    /// </summary>
    public static readonly string SplineStatementIcon = "Statement/Spline";

    /// <summary>
    /// EXPERT mode SPLINE statement icon.
    /// </summary>
    public static readonly string SplineExpertStatementIcon = "Statement/SplineExpert";

    /// <summary>
    /// SPLINE -> SPLINE_END predefined block statement icon.
    /// </summary>
    public static readonly string SplineBlockStatementIcon = "Statement/SplineBlock";

    /// <summary>
    /// EXPERT mode SPLINE -> SPLINE_END predefined block statement icon.
    /// </summary>
    public static readonly string SplineBlockExpertStatementIcon = "Statement/SplineBlockExpert";

    /// <summary>
    /// HOP statement icon.
    /// </summary>
    public static readonly string HopStatementIcon = "Statement/HopMotion";

    /// <summary>
    /// CONST_VEL statement icon.
    /// </summary>
    public static readonly string ConstantVelocityStatementIcon = "Statement/ConstantVelocity";

    /// <summary>
    /// MOTIONMODE statement icon.
    /// </summary>
    public static readonly string MotionModeStatementIcon = "Statement/MotionMode";

    /// <summary>
    /// PARA(#TOOL) statement icon.
    /// </summary>
    public static readonly string SetToolDataStatementIcon = "Statement/tool-set";

    /// <summary>
    /// PARA(#BASE) statement icon.
    /// </summary>
    public static readonly string SetBaseDataStatementIcon = "Statement/base-set";

    /// <summary>
    /// ROBOTEAM synchronization statement icon.
    /// </summary>
    public static readonly string RoboTeamIcon = "Gallery/Custom/RoboTeam";

    /// <summary>
    /// PROG_SYNC statement icon.
    /// </summary>
    public static readonly string ProgSyncIcon = "Statement/ProgSync";

    /// <summary>
    /// GEOLINK statement icon.
    /// </summary>
    public static readonly string GeoLinkStatementIcon = "Statement/geolink";

    /// <summary>
    /// WorkspaceEnter statement icon.
    /// </summary>
    public static readonly string WorkspaceEnterStatementIcon = "Statement/workspace-enter";

    /// <summary>
    /// WorkspaceExit statement icon.
    /// </summary>
    public static readonly string WorkspaceExitStatementIcon = "Statement/workspace-exit";
    }
}
