/*
 * Base visitor for KRL statements in which each typed Visit method passes its statement to
 * VisitStatement, whose default body does nothing. A derived visitor overrides only the statement
 * kinds it handles and can override VisitStatement to catch all the others in one place. Nothing
 * here descends into nested statements. Loops, IF, SWITCH, folds and spline blocks arrive as
 * single statements, so an override must walk their contents itself if it needs them.
 */
namespace BelneVel.Krl2.Contracts
{
	public abstract class StatementVisitor : IStatementVisitor
	{
		/// <summary>
		/// Calls use the same fallback as every other kind; an override that still wants the shared
		/// handling can call the base method.
		/// </summary>
		public virtual void VisitCall(IKrlCall callStatement)
		{
			VisitStatement(callStatement);
		}

		public virtual void VisitAssignment(IKrlAssignment assignmentStatement)
		{
			VisitStatement(assignmentStatement);
		}

		public void VisitAsyncCancel(IKrlAsyncCancel asyncCancelStatement)
		{
			VisitStatement(asyncCancelStatement);
		}

		public virtual void VisitVariableDeclaration(IVariableDeclaration variableDeclarationStatement)
		{
			VisitStatement(variableDeclarationStatement);
		}

		public virtual void VisitArrayInitialization(IKrlArrayInitialization arrayInitializationStatement)
		{
			VisitStatement(arrayInitializationStatement);
		}

		public virtual void VisitAsyncContinue(IKrlAsyncContinue asyncContinueStatement)
		{
			VisitStatement(asyncContinueStatement);
		}

		public virtual void VisitAsyncStop(IKrlAsyncStop asyncStopStatement)
		{
			VisitStatement(asyncStopStatement);
		}

		public virtual void VisitAsyncPtp(IKrlAsyncPtpStatement asyncPtpStatement)
		{
			VisitStatement(asyncPtpStatement);
		}

		public virtual void VisitBrake(IKrlBrake brakeStatement)
		{
			VisitStatement(brakeStatement);
		}

		public virtual void VisitChannel(IKrlChannel channelStatement)
		{
			VisitStatement(channelStatement);
		}

		public virtual void VisitEmptyLine(IKrlEmptyLine emptyLineStatement)
		{
			VisitStatement(emptyLineStatement);
		}

		public virtual void VisitAnalogInput(IKrlAnalogInput analogInputStatement)
		{
			VisitStatement(analogInputStatement);
		}

		public virtual void VisitAnalogOutput(IKrlAnalogOutput analogOutputStatement)
		{
			VisitStatement(analogOutputStatement);
		}

		/// <summary>
		/// A fold end arrives separately from its fold, and the base class does nothing to pair the
		/// two.
		/// </summary>
		public virtual void VisitEndFold(IKrlEndFold endFoldStatement)
		{
			VisitStatement(endFoldStatement);
		}

		public virtual void VisitFold(IKrlFold foldStatement)
		{
			VisitStatement(foldStatement);
		}

		/// <summary>
		/// Struct, signal and enum declarations each have their own entry point but share the same
		/// fallback.
		/// </summary>
		public virtual void VisitStructDeclaration(IKrlStrucDeclaration strucDeclaration)
		{
			VisitStatement(strucDeclaration);
		}

		public virtual void VisitSignalDeclaration(IKrlSignalDeclaration signalDeclaration)
		{
			VisitStatement(signalDeclaration);
		}

		public virtual void VisitEnumDeclaration(IKrlEnumDeclaration enumDeclaration)
		{
			VisitStatement(enumDeclaration);
		}

		public virtual void VisitImport(IKrlImport importStatement)
		{
			VisitStatement(importStatement);
		}

		public virtual void VisitExternalProgramPointer(IKrlExternalProgramPointer externalProgramPointerStatement)
		{
			VisitStatement(externalProgramPointerStatement);
		}

		public virtual void VisitExternalProgram(IKrlExternalProgram externalProgramStatement)
		{
			VisitStatement(externalProgramStatement);
		}

		public virtual void VisitExternalFunctionPointer(IKrlExternalFunctionPointer externalFunctionPointerStatement)
		{
			VisitStatement(externalFunctionPointerStatement);
		}

		public virtual void VisitExternalFunction(IKrlExternalFunction externalFunctionStatement)
		{
			VisitStatement(externalFunctionStatement);
		}

		/// <summary>
		/// Motion statements (CIRC, LIN, PTP and their spline and relative variants) each get a
		/// typed method, which lets a visitor handle one variant without type checks.
		/// </summary>
		public virtual void VisitCirc(IKrlCircStatement circStatement)
		{
			VisitStatement(circStatement);
		}

		public virtual void VisitSCirc(IKrlSCircStatement sCircStatement)
		{
			VisitStatement(sCircStatement);
		}

		public virtual void VisitContinue(IKrlContinue continueStatement)
		{
			VisitStatement(continueStatement);
		}

		public virtual void VisitConfirm(IKrlConfirm confirmStatement)
		{
			VisitStatement(confirmStatement);
		}

		public virtual void VisitConstVel(IKrlConstVelStatement constVelStatement)
		{
			VisitStatement(constVelStatement);
		}

		public virtual void VisitWaitSec(IKrlWaitSecStatement waitSecStatement)
		{
			VisitStatement(waitSecStatement);
		}

		public virtual void VisitWaitFor(IKrlWaitFor waitForStatement)
		{
			VisitStatement(waitForStatement);
		}

		public virtual void VisitTrigger(IKrlTrigger triggerStatement)
		{
			VisitStatement(triggerStatement);
		}

		/// <summary>
		/// Time block start, part and end come through three separate methods; any grouping of them
		/// is up to the derived visitor.
		/// </summary>
		public virtual void VisitTimeBlockStart(IKrlTimeBlockStart timeBlockStartStatement)
		{
			VisitStatement(timeBlockStartStatement);
		}

		public virtual void VisitTimeBlockEnd(IKrlTimeBlockEnd timeBlockEndStatement)
		{
			VisitStatement(timeBlockEndStatement);
		}

		public virtual void VisitTimeBlockPart(IKrlTimeBlockPart timeBlockPartStatement)
		{
			VisitStatement(timeBlockPartStatement);
		}

		public virtual void VisitStopWhen(IKrlStopWhen stopWhenStatement)
		{
			VisitStatement(stopWhenStatement);
		}

		public virtual void VisitSplineTrigger(IKrlSplineTrigger splineTriggerStatement)
		{
			VisitStatement(splineTriggerStatement);
		}

		public virtual void VisitReturn(IKrlReturn returnStatement)
		{
			VisitStatement(returnStatement);
		}

		public virtual void VisitHalt(IKrlHalt haltStatement)
		{
			VisitStatement(haltStatement);
		}

		public virtual void VisitGotoLabel(IKrlGotoLabel gotoLabelStatement)
		{
			VisitStatement(gotoLabelStatement);
		}

		public virtual void VisitGoto(IKrlGoto gotoStatement)
		{
			VisitStatement(gotoStatement);
		}

		public virtual void VisitExit(IKrlExitStatement exitStatement)
		{
			VisitStatement(exitStatement);
		}

		public virtual void VisitInterruptDeclaration(IKrlInterruptDeclaration interruptDeclaration)
		{
			VisitStatement(interruptDeclaration);
		}

		public virtual void VisitLin(IKrlLinStatement linStatement)
		{
			VisitStatement(linStatement);
		}

		public virtual void VisitOnErrorProceed(IKrlOnErrorProceed onErrorProceedStatement)
		{
			VisitStatement(onErrorProceedStatement);
		}

		public virtual void VisitPtp(IKrlPtpStatement ptpStatement)
		{
			VisitStatement(ptpStatement);
		}

		public virtual void VisitSPtp(IKrlSPtpStatement sPtpStatement)
		{
			VisitStatement(sPtpStatement);
		}

		public virtual void VisitResume(IKrlResume resumeStatement)
		{
			VisitStatement(resumeStatement);
		}

		/// <summary>
		/// Loop kinds (FOR, LOOP, WHILE, REPEAT) each arrive as one statement; this base class
		/// never visits their bodies.
		/// </summary>
		public virtual void VisitForLoop(IKrlFor forStatement)
		{
			VisitStatement(forStatement);
		}

		public virtual void VisitSLin(IKrlSLinStatement sLinStatement)
		{
			VisitStatement(sLinStatement);
		}

		public virtual void VisitInterrupt(IKrlInterrupt interruptStatement)
		{
			VisitStatement(interruptStatement);
		}

		public virtual void VisitLoop(IKrlLoop loopStatement)
		{
			VisitStatement(loopStatement);
		}

		public virtual void VisitIf(IKrlIf ifStatement)
		{
			VisitStatement(ifStatement);
		}

		public virtual void VisitWhileLoop(IKrlWhile whileStatement)
		{
			VisitStatement(whileStatement);
		}

		public virtual void VisitRepeatLoop(IKrlRepeat repeatStatement)
		{
			VisitStatement(repeatStatement);
		}

		/// <summary>
		/// A SWITCH and its cases come through separate methods; VisitSwitch in the base class does
		/// not call VisitSwitchCase.
		/// </summary>
		public virtual void VisitSwitchCase(IKrlSwitchCase switchCaseStatement)
		{
			VisitStatement(switchCaseStatement);
		}

		public virtual void VisitSwitch(IKrlSwitchStatement switchStatement)
		{
			VisitStatement(switchStatement);
		}

		public virtual void VisitSplRel(IKrlSplRelStatement splRelStatement)
		{
			VisitStatement(splRelStatement);
		}

		public virtual void VisitMoveEmi(IKrlMoveEmi moveEmiStatement)
		{
			VisitStatement(moveEmiStatement);
		}

		public virtual void VisitPtpSplineBlock(IKrlPtpSplineBlock ptpSplineBlockStatement)
		{
			VisitStatement(ptpSplineBlockStatement);
		}

		public virtual void VisitSLinRel(IKrlSLinRelStatement sLinRelStatement)
		{
			VisitStatement(sLinRelStatement);
		}

		/// <summary>
		/// Spline blocks are passed as a whole; the segments inside them are not visited here.
		/// </summary>
		public virtual void VisitSplineBlock(IKrlSplineBlock splineBlockStatement)
		{
			VisitStatement(splineBlockStatement);
		}

		public virtual void VisitSCircRel(IKrlSCircRelStatement sCircRelStatement)
		{
			VisitStatement(sCircRelStatement);
		}

		public virtual void VisitSPtpRel(IKrlSPtpRelStatement sPtpRelStatement)
		{
			VisitStatement(sPtpRelStatement);
		}

		public virtual void VisitSpl(IKrlSplStatement splineStatement)
		{
			VisitStatement(splineStatement);
		}

		/// <summary>
		/// Common sink for all statement kinds. It is empty, so a visitor that overrides nothing
		/// runs without effect.
		/// </summary>
		public virtual void VisitStatement(IKrlStatement statement)
		{
		}
	}
}
