/*
 * Visitor over statement nodes. IKrlStatement.AcceptVisitor hands a statement to the visitor,
 * which has one Visit method per concrete statement kind. Adding a statement type therefore means
 * adding a method here and updating every class that implements this interface. Declarations such
 * as enums, structures, signals, interrupts and variables are visited like statements, and so are
 * spline elements and trigger parts.
 */
namespace BelneVel.Krl2.Contracts
{
  public interface IStatementVisitor
  {
    /// <summary>
    /// Analog input and analog output statements have separate visits.
    /// </summary>
    void VisitAnalogInput(IKrlAnalogInput analogInputStatement);

    void VisitAnalogOutput(IKrlAnalogOutput analogOutputStatement);

    void VisitArrayInitialization(IKrlArrayInitialization arrayInitializationStatement);

    void VisitAssignment(IKrlAssignment assignmentStatement);

    /// <summary>
    /// Asynchronous cancel, continue, ptp and stop each have their own method.
    /// </summary>
    void VisitAsyncCancel(IKrlAsyncCancel asyncCancelStatement);

    void VisitAsyncContinue(IKrlAsyncContinue asyncContinueStatement);

    void VisitAsyncPtp(IKrlAsyncPtpStatement asyncPtpStatement);

    void VisitAsyncStop(IKrlAsyncStop asyncStopStatement);

    void VisitBrake(IKrlBrake brakeStatement);

    void VisitCall(IKrlCall callStatement);

    void VisitChannel(IKrlChannel channelStatement);

    /// <summary>
    /// Circular moves come in a plain and an S-prefixed variant; the relative form SCircRel is
    /// further down.
    /// </summary>
    void VisitCirc(IKrlCircStatement circStatement);

    void VisitSCirc(IKrlSCircStatement sCircStatement);

    void VisitConfirm(IKrlConfirm confirmStatement);

    void VisitConstVel(IKrlConstVelStatement constVelStatement);

    void VisitContinue(IKrlContinue continueStatement);

    /// <summary>
    /// Empty lines and fold markers count as statements here, so a visitor walking a body meets
    /// them between the other statements.
    /// </summary>
    void VisitEmptyLine(IKrlEmptyLine emptyLineStatement);

    void VisitEndFold(IKrlEndFold endFoldStatement);

    void VisitEnumDeclaration(IKrlEnumDeclaration enumDeclaration);

    void VisitExit(IKrlExitStatement exitStatement);

    /// <summary>
    /// External declarations come in four forms: function, function pointer, program and program
    /// pointer.
    /// </summary>
    void VisitExternalFunction(IKrlExternalFunction externalFunctionStatement);

    void VisitExternalFunctionPointer(IKrlExternalFunctionPointer externalFunctionPointerStatement);

    void VisitExternalProgram(IKrlExternalProgram externalProgramStatement);

    void VisitExternalProgramPointer(IKrlExternalProgramPointer externalProgramPointerStatement);

    /// <summary>
    /// A fold has its own visit, and its end is visited separately through VisitEndFold.
    /// </summary>
    void VisitFold(IKrlFold foldStatement);

    void VisitForLoop(IKrlFor forStatement);

    void VisitGoto(IKrlGoto gotoStatement);

    void VisitGotoLabel(IKrlGotoLabel gotoLabelStatement);

    void VisitHalt(IKrlHalt haltStatement);

    void VisitIf(IKrlIf ifStatement);

    void VisitImport(IKrlImport importStatement);

    void VisitInterrupt(IKrlInterrupt interruptStatement);

    void VisitInterruptDeclaration(IKrlInterruptDeclaration interruptDeclaration);

    void VisitLin(IKrlLinStatement linStatement);

    void VisitSLin(IKrlSLinStatement sLinStatement);

    void VisitLoop(IKrlLoop loopStatement);

    void VisitMoveEmi(IKrlMoveEmi moveEmiStatement);

    void VisitOnErrorProceed(IKrlOnErrorProceed onErrorProceedStatement);

    void VisitPtp(IKrlPtpStatement ptpStatement);

    void VisitSPtp(IKrlSPtpStatement sPtpStatement);

    void VisitPtpSplineBlock(IKrlPtpSplineBlock ptpSplineBlockStatement);

    /// <summary>
    /// Repeat loops are visited through the repeat node. IKrlUntil is a node and not a statement,
    /// so it has no method here.
    /// </summary>
    void VisitRepeatLoop(IKrlRepeat repeatStatement);

    void VisitResume(IKrlResume resumeStatement);

    void VisitReturn(IKrlReturn returnStatement);

    void VisitSignalDeclaration(IKrlSignalDeclaration signalDeclaration);

    void VisitSCircRel(IKrlSCircRelStatement sCircRelStatement);

    void VisitSpl(IKrlSplStatement splineStatement);

    void VisitSplineBlock(IKrlSplineBlock splineBlockStatement);

    /// <summary>
    /// IKrlSplineTrigger also implements IKrlStatement, so it is dispatched like any other
    /// statement.
    /// </summary>
    void VisitSplineTrigger(IKrlSplineTrigger splineTriggerStatement);

    void VisitSLinRel(IKrlSLinRelStatement sLinRelStatement);

    void VisitSPtpRel(IKrlSPtpRelStatement sPtpRelStatement);

    void VisitSplRel(IKrlSplRelStatement splRelStatement);

    void VisitStopWhen(IKrlStopWhen stopWhenStatement);

    void VisitStructDeclaration(IKrlStrucDeclaration strucDeclaration);

    void VisitSwitch(IKrlSwitchStatement switchStatement);

    /// <summary>
    /// Switch cases are statements as well and have their own method besides VisitSwitch.
    /// </summary>
    void VisitSwitchCase(IKrlSwitchCase switchCaseStatement);

    /// <summary>
    /// The end, part and start of a time block are three separate visits.
    /// </summary>
    void VisitTimeBlockEnd(IKrlTimeBlockEnd timeBlockEndStatement);

    void VisitTimeBlockPart(IKrlTimeBlockPart timeBlockPartStatement);

    void VisitTimeBlockStart(IKrlTimeBlockStart timeBlockStartStatement);

    void VisitTrigger(IKrlTrigger triggerStatement);

    void VisitVariableDeclaration(IVariableDeclaration variableDeclarationStatement);

    void VisitWaitFor(IKrlWaitFor waitForStatement);

    void VisitWaitSec(IKrlWaitSecStatement waitSecStatement);

    void VisitWhileLoop(IKrlWhile whileStatement);
  }
}
