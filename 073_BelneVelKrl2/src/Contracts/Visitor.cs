namespace BelneVel.Krl2.Contracts {
	using System.Collections.Generic;

	/// <summary>
	/// Base for walkers over parsed program files. Every Visit method first calls one of two shared
	/// hooks, VisitFilePart or VisitStatement, and block statements then descend into their nested
	/// statements, so a subclass can either override the shared hooks or individual Visit methods.
	/// </summary>
	public abstract class Visitor : IFilePartVisitor, IStatementVisitor {
		#region IFilePartVisitor Members
		/// <summary>
		/// Visit a function.
		/// </summary>
		/// <param name="function">The function to visit</param>
		public virtual void VisitFunction(IKrlFunction function) {
			// Overrides that replace this method without calling base skip both the generic hook
			// and the walk into the function body.
			this.VisitFilePart(function);
			// Order matters: the generic VisitFilePart hook runs before the function dispatches to
			// its contents, so a subclass sees the function itself before anything inside it.
			function.AcceptVisitor(this);
		}
		/// <summary>
		/// Visit the declaration list of variables.
		/// </summary>
		/// <param name="declarationList">The DeclarationList to visit</param>
		public virtual void VisitDeclarationList(IDeclarationList declarationList) {
			// Same pattern as functions: the generic hook first, then the list hands itself back
			// to this visitor so each declaration is visited.
			this.VisitFilePart(declarationList);
			declarationList.AcceptVisitor(this);
		}
		/// <summary>
		/// Visit separate comments 
		/// </summary>
		/// <param name="comment">The comment to visit</param>
		public virtual void VisitComment(IFilePartComment comment) {
			// Comments, folds and headers are leaves here: only the generic file-part hook runs
			// and nothing nested is walked.
			this.VisitFilePart(comment);
		}
		/// <summary>
		/// Visit fold comment
		/// </summary>
		/// <param name="fold">The part of the file to visit</param>
		public virtual void VisitFold(IFilePartFold fold) {
			this.VisitFilePart(fold);
		}
		/// <summary>
		/// Visit end fold comment
		/// </summary>
		/// <param name="endFold">The part of the file to visit</param>
		public virtual void VisitEndFold(IFilePartFoldEnd endFold) {
			this.VisitFilePart(endFold);
		}
		//Headers
		/// <summary>
		/// Visit the file header deklaration for file access
		/// </summary>
		/// <param name="fileHeaderAccess">File access header</param>
		public virtual void VisitAccessHeader(IKrlFileHeaderAccess fileHeaderAccess) {
			this.VisitFilePart(fileHeaderAccess);
		}
		/// <summary>
		/// Visit the file header deklaration for file user
		/// </summary>
		/// <param name="fileHeaderUser">User header</param>
		public virtual void VisitUserHeader(IKrlFileHeaderUser fileHeaderUser) {
			this.VisitFilePart(fileHeaderUser);
		}
		/// <summary>
		/// Visit the file header deklaration for file parameter
		/// </summary>
		/// <param name="fileHeaderParameter">File parameter header</param>
		public virtual void VisitParameterHeader(IKrlFileHeaderParameter fileHeaderParameter) {
			this.VisitFilePart(fileHeaderParameter);
		}
		/// <summary>
		/// Visit the file header for the file comment
		/// </summary>
		/// <param name="fileHeaderComment">File comment header</param>
		public virtual void VisitCommentHeader(IKrlFileHeaderComment fileHeaderComment) {
			this.VisitFilePart(fileHeaderComment);
		}
		/// <summary>
		/// Visit the file header for the minor revision
		/// </summary>
		/// <param name="fileHeaderMinorRevision">File minor revision</param>
		public virtual void VisitMinorRevisionHeader(IKrlFileHeaderMinorRevision fileHeaderMinorRevision) {
			this.VisitFilePart(fileHeaderMinorRevision);
		}
		#endregion IFilePartVisitor Members

		#region IStatementVisitor Members
		/// <summary>
		/// Visit a FUNCTION call. The called function arguments are not visited per default.
		/// </summary>
		/// <param name="callStatement">The statement to visit</param>
		public virtual void VisitCall(IKrlCall callStatement) {
			// Leaf statement: only the generic statement hook runs, and the call's arguments are
			// not walked, as the summary notes.
			this.VisitStatement(callStatement);
		}
		/// <summary>
		/// Visit an assignment
		/// </summary>
		/// <param name="assignmentStatement">The statement to visit</param>
		public virtual void VisitAssignment(IKrlAssignment assignmentStatement) {
			this.VisitStatement(assignmentStatement);
		}
		/// <summary>
		/// Visit all statements of type ASYCN CANCEL
		/// </summary>
		/// <param name="asyncCancelStatement">The statement to visit</param>
		public void VisitAsyncCancel(IKrlAsyncCancel asyncCancelStatement) {
			this.VisitStatement(asyncCancelStatement);
		}
		/// <summary>
		/// Visit the variable deklaration
		/// </summary>
		/// <param name="variableDeclarationStatement">The statement to visit</param>
		public virtual void VisitVariableDeclaration(IVariableDeclaration variableDeclarationStatement) {
			this.VisitStatement(variableDeclarationStatement);
		}
		/// <summary>
		/// Visit the arry initialization
		/// </summary>
		/// <param name="arrayInitializationStatement">The statement to visit</param>
		public virtual void VisitArrayInitialization(IKrlArrayInitialization arrayInitializationStatement) {
			this.VisitStatement(arrayInitializationStatement);
		}
		/// <summary>
		/// Visit all statements of type ASYCN CONTINUE
		/// </summary>
		/// <param name="asyncContinueStatement">The statement to visit</param>
		public virtual void VisitAsyncContinue(IKrlAsyncContinue asyncContinueStatement) {
			this.VisitStatement(asyncContinueStatement);
		}
		/// <summary>
		/// Visit all statements of type ASYNC STOP
		/// </summary>
		/// <param name="asyncStopStatement">The statement to visit</param>
		public virtual void VisitAsyncStop(IKrlAsyncStop asyncStopStatement) {
			this.VisitStatement(asyncStopStatement);
		}
		/// <summary>
		/// Visit all statements of type ASYNC PTP
		/// </summary>
		/// <param name="asyncPtpStatement">The statement to visit</param>
		public virtual void VisitAsyncPtp(IKrlAsyncPtpStatement asyncPtpStatement) {
			this.VisitStatement(asyncPtpStatement);
		}
		/// <summary>
		/// Visit all statements of type BRAKE
		/// </summary>
		/// <param name="brakeStatement">The statement to visit</param>
		public virtual void VisitBrake(IKrlBrake brakeStatement) {
			this.VisitStatement(brakeStatement);
		}
		/// <summary>
		/// Visit the channel statements
		/// </summary>
		/// <param name="channelStatement">The statement to visit</param>
		public virtual void VisitChannel(IKrlChannel channelStatement) {
			this.VisitStatement(channelStatement);
		}
		/// <summary>
		/// Visit all statements of empty line
		/// </summary>
		/// <param name="emptyLineStatement">The statement to visit</param>
		public virtual void VisitEmptyLine(IKrlEmptyLine emptyLineStatement) {
			this.VisitStatement(emptyLineStatement);
		}
		/// <summary>
		/// Visit an analog input
		/// </summary>
		/// <param name="analogInputStatement">The statement to visit</param>
		public virtual void VisitAnalogInput(IKrlAnalogInput analogInputStatement) {
			this.VisitStatement(analogInputStatement);
		}
		/// <summary>
		/// Visit an analog output
		/// </summary>
		/// <param name="analogOutputStatement">The statement to visit</param>
		public virtual void VisitAnalogOutput(IKrlAnalogOutput analogOutputStatement) {
			this.VisitStatement(analogOutputStatement);
		}
		/// <summary>
		/// Visit an end fold
		/// </summary>
		/// <param name="endFoldStatement">The statement to visit</param>
		public virtual void VisitEndFold(IKrlEndFold endFoldStatement) {
			this.VisitStatement(endFoldStatement);
		}
		/// <summary>
		/// Visit a fold
		/// </summary>
		/// <param name="foldStatement">The statement to visit</param>
		public virtual void VisitFold(IKrlFold foldStatement) {
			this.VisitStatement(foldStatement);
		}
		/// <summary>
		/// Visit a struct deklaration
		/// </summary>
		/// <param name="strucDeclaration">The statement to visit</param>
		public virtual void VisitStructDeclaration(IKrlStrucDeclaration strucDeclaration) {
			this.VisitStatement(strucDeclaration);
		}
		/// <summary>
		/// Visit a signal deklaration
		/// </summary>
		/// <param name="signalDeclaration">The statement to visit</param>
		public virtual void VisitSignalDeclaration(IKrlSignalDeclaration signalDeclaration) {
			this.VisitStatement(signalDeclaration);
		}
		/// <summary>
		/// Visit an enum declaration
		/// </summary>
		/// <param name="enumDeclaration">The statement to visit</param>
		public virtual void VisitEnumDeclaration(IKrlEnumDeclaration enumDeclaration) {
			this.VisitStatement(enumDeclaration);
		}
		/// <summary>
		/// Visit an import declaration
		/// </summary>
		/// <param name="importStatement">The statement to visit</param>
		public virtual void VisitImport(IKrlImport importStatement) {
			this.VisitStatement(importStatement);
		}
		/// <summary>
		/// Visit an extern program pointer declaration
		/// </summary>
		/// <param name="externalProgramPointerStatement">The statement to visit</param>
		public virtual void VisitExternalProgramPointer(IKrlExternalProgramPointer externalProgramPointerStatement) {
			this.VisitStatement(externalProgramPointerStatement);
		}
		/// <summary>
		/// Visit an extern program declaration
		/// </summary>
		/// <param name="externalProgramStatement">The statement to visit</param>
		public virtual void VisitExternalProgram(IKrlExternalProgram externalProgramStatement) {
			this.VisitStatement(externalProgramStatement);
		}
		/// <summary>
		/// Visit an extern function pointer declaration
		/// </summary>
		/// <param name="externalFunctionPointerStatement">The statement to visit</param>
		public virtual void VisitExternalFunctionPointer(IKrlExternalFunctionPointer externalFunctionPointerStatement) {
			this.VisitStatement(externalFunctionPointerStatement);
		}
		/// <summary>
		/// Visit an extern function declaration
		/// </summary>
		/// <param name="externalFunctionStatement">The statement to visit</param>
		public virtual void VisitExternalFunction(IKrlExternalFunction externalFunctionStatement) {
			this.VisitStatement(externalFunctionStatement);
		}
		/// <summary>
		/// Visit all statements of type CIRC
		/// </summary>
		/// <param name="circStatement">The statement to visit</param>
		public virtual void VisitCirc(IKrlCircStatement circStatement) {
			this.VisitStatement(circStatement);
		}
		/// <summary>
		/// Visit all statements of type SCIRC
		/// </summary>
		/// <param name="sCircStatement">The statement to visit</param>
		public virtual void VisitSCirc(IKrlSCircStatement sCircStatement) {
			this.VisitStatement(sCircStatement);
		}
		/// <summary>
		/// Visit a Continue
		/// </summary>
		/// <param name="continueStatement">The statement to visit</param>
		public virtual void VisitContinue(IKrlContinue continueStatement) {
			this.VisitStatement(continueStatement);
		}
		/// <summary>
		/// Visit a Confirm
		/// </summary>
		/// <param name="confirmStatement">The statement to visit</param>
		public virtual void VisitConfirm(IKrlConfirm confirmStatement) {
			this.VisitStatement(confirmStatement);
		}
		/// <summary>
		/// Visit a ConstVelStatement
		/// </summary>
		/// <param name="constVelStatement">The statement to visit</param>
		public virtual void VisitConstVel(IKrlConstVelStatement constVelStatement) {
			this.VisitStatement(constVelStatement);
		}
		/// <summary>
		/// Visit a WaitSecStatemnt
		/// </summary>
		/// <param name="waitSecStatement">The statement to visit</param>
		public virtual void VisitWaitSec(IKrlWaitSecStatement waitSecStatement) {
			this.VisitStatement(waitSecStatement);
		}
		/// <summary>
		/// Visit a  waitforstatement
		/// </summary>
		/// <param name="waitForStatement">The statement to visit</param>
		public virtual void VisitWaitFor(IKrlWaitFor waitForStatement) {
			this.VisitStatement(waitForStatement);
		}
		/// <summary>
		/// Visit a trigger statement
		/// </summary>
		/// <param name="triggerStatement">The statement to visit</param>
		public virtual void VisitTrigger(IKrlTrigger triggerStatement) {
			this.VisitStatement(triggerStatement);
		}
		/// <summary>
		/// Visit a time block start-statement
		/// </summary>
		/// <param name="timeBlockStartStatement">The statement to visit</param>
		public virtual void VisitTimeBlockStart(IKrlTimeBlockStart timeBlockStartStatement) {
			this.VisitStatement(timeBlockStartStatement);
		}
		/// <summary>
		/// Visit a time block end-statement
		/// </summary>
		/// <param name="timeBlockEndStatement">The statement to visit</param>
		public virtual void VisitTimeBlockEnd(IKrlTimeBlockEnd timeBlockEndStatement) {
			this.VisitStatement(timeBlockEndStatement);
		}
		/// <summary>
		/// Visit a time block part-statement
		/// </summary>
		/// <param name="timeBlockPartStatement">The statement to visit</param>
		public virtual void VisitTimeBlockPart(IKrlTimeBlockPart timeBlockPartStatement) {
			this.VisitStatement(timeBlockPartStatement);
		}
		/// <summary>
		/// Visit a stop-when-statement
		/// </summary>
		/// <param name="stopWhenStatement">The statement to visit</param>
		public virtual void VisitStopWhen(IKrlStopWhen stopWhenStatement) {
			this.VisitStatement(stopWhenStatement);
		}
		/// <summary>
		/// Visit a spline-trigger-statement
		/// </summary>
		/// <param name="splineTriggerStatement">The statement to visit</param>
		public virtual void VisitSplineTrigger(IKrlSplineTrigger splineTriggerStatement) {
			this.VisitStatement(splineTriggerStatement);
		}
		/// <summary>
		/// Visit a return statement
		/// </summary>
		/// <param name="returnStatement">The statement to visit</param>
		public virtual void VisitReturn(IKrlReturn returnStatement) {
			this.VisitStatement(returnStatement);
		}
		/// <summary>
		/// Visit a halt-statement
		/// </summary>
		/// <param name="haltStatement">The statement to visit</param>
		public virtual void VisitHalt(IKrlHalt haltStatement) {
			this.VisitStatement(haltStatement);
		}
		/// <summary>
		/// Visit a goto-label-statement
		/// </summary>
		/// <param name="gotoLabelStatement">The statement to visit</param>
		public virtual void VisitGotoLabel(IKrlGotoLabel gotoLabelStatement) {
			this.VisitStatement(gotoLabelStatement);
		}
		/// <summary>
		/// Visit a goto-statement
		/// </summary>
		/// <param name="gotoStatement">The statement to visit</param>
		public virtual void VisitGoto(IKrlGoto gotoStatement) {
			this.VisitStatement(gotoStatement);
		}
		/// <summary>
		/// Visit an exit-statement
		/// </summary>
		/// <param name="exitStatement">The statement to visit</param>
		public virtual void VisitExit(IKrlExitStatement exitStatement) {
			this.VisitStatement(exitStatement);
		}
		/// <summary>
		/// Visit an interrupt-declaration-statement
		/// </summary>
		/// <param name="interruptDeclaration">The statement to visit</param>
		public virtual void VisitInterruptDeclaration(IKrlInterruptDeclaration interruptDeclaration) {
			this.VisitStatement(interruptDeclaration);
		}
		/// <summary>
		/// Visit a LIN-statement
		/// </summary>
		/// <param name="linStatement">The statement to visit</param>
		public virtual void VisitLin(IKrlLinStatement linStatement) {
			this.VisitStatement(linStatement);
		}
		/// <summary>
		/// Visit an on-error-proceed-statement
		/// </summary>
		/// <param name="onErrorProceedStatement">The statement to visit</param>
		public virtual void VisitOnErrorProceed(IKrlOnErrorProceed onErrorProceedStatement) {
			this.VisitStatement(onErrorProceedStatement);
		}
		/// <summary>
		/// Visit a PTP-statement
		/// </summary>
		/// <param name="ptpStatement">The statement to visit</param>
		public virtual void VisitPtp(IKrlPtpStatement ptpStatement) {
			this.VisitStatement(ptpStatement);
		}
		/// <summary>
		/// Visit a SPTP-statement
		/// </summary>
		/// <param name="sPtpStatement">The statement to visit</param>
		public virtual void VisitSPtp(IKrlSPtpStatement sPtpStatement) {
			this.VisitStatement(sPtpStatement);
		}
		/// <summary>
		/// Visit a  resume-statement
		/// </summary>
		/// <param name="resumeStatement">The statement to visit</param>
		public virtual void VisitResume(IKrlResume resumeStatement) {
			this.VisitStatement(resumeStatement);
		}
		/// <summary>
		/// Visit a for-loop.
		/// All statements inside the for-loop are recursive visited.
		/// </summary>
		/// <param name="forStatement">The for-loop statement to visit</param>
		public virtual void VisitForLoop(IKrlFor forStatement) {
			this.VisitStatement(forStatement);
			// The loop node is reported through VisitStatement first, then its body statements in
			// order. An override that drops this call stops descent into the body.
			this.VisitChildren(forStatement.Statements);
		}
		/// <summary>
		/// Visit a SLIN-statement
		/// </summary>
		/// <param name="sLinStatement">The statement to visit</param>
		public virtual void VisitSLin(IKrlSLinStatement sLinStatement) {
			this.VisitStatement(sLinStatement);
		}
		/// <summary>
		/// Visit an interrupt-statement
		/// </summary>
		/// <param name="interruptStatement">The statement to visit</param>
		public virtual void VisitInterrupt(IKrlInterrupt interruptStatement) {
			this.VisitStatement(interruptStatement);
		}
		/// <summary>
		/// Visit a loop.
		/// All statements inside the loop are recursive visited.
		/// </summary>
		/// <param name="loopStatement">The loop statement to visit</param>
		public virtual void VisitLoop(IKrlLoop loopStatement) {
			this.VisitStatement(loopStatement);
			// Same parent-before-children order as the other block statements; a null body is
			// tolerated by VisitChildren.
			this.VisitChildren(loopStatement.Statements);
		}
		/// <summary>
		/// Visit an if-then-else statement element
		/// </summary>
		/// <param name="ifStatement">The statement to visit</param>
		public virtual void VisitIf(IKrlIf ifStatement) {
			// The if node itself is reported before any branch, then Then before Else, mirroring
			// source order.
			this.VisitStatement(ifStatement);
			// Then and Else may each be absent; a null branch is skipped rather than walked.
			if (ifStatement.Then != null)
				this.VisitChildren(ifStatement.Then.Statements);
			if (ifStatement.Else != null)
				this.VisitChildren(ifStatement.Else.Statements);
		}
		/// <summary>
		/// Visit a while-loop
		/// </summary>
		/// <param name="whileStatement">The statement to visit</param>
		public virtual void VisitWhileLoop(IKrlWhile whileStatement) {
			this.VisitStatement(whileStatement);
			// Parent-before-children order; a null Statements collection is tolerated by
			// VisitChildren.
			this.VisitChildren(whileStatement.Statements);
		}
		/// <summary>
		/// Visit a repeat-loop
		/// </summary>
		/// <param name="repeatStatement">The statement to visit</param>
		public virtual void VisitRepeatLoop(IKrlRepeat repeatStatement) {
			this.VisitStatement(repeatStatement);
			// Parent-before-children order; a null Statements collection is tolerated by
			// VisitChildren.
			this.VisitChildren(repeatStatement.Statements);
		}
		/// <summary>
		/// Visit a switch case element
		/// </summary>
		/// <param name="switchCaseStatement">The statement to visit</param>
		public virtual void VisitSwitchCase(IKrlSwitchCase switchCaseStatement) {
			this.VisitStatement(switchCaseStatement);
			// Reached through the owning switch statement's case loop; reports the case element,
			// then walks its statements.
			this.VisitChildren(switchCaseStatement.Statements);
		}
		/// <summary>
		/// Visit a switch statement
		/// </summary>
		/// <param name="switchStatement">The statement to visit</param>
		public virtual void VisitSwitch(IKrlSwitchStatement switchStatement) {
			this.VisitStatement(switchStatement);
			// Each case is dispatched through its own AcceptVisitor rather than VisitChildren, so
			// the case element's own Visit method runs first and then walks its statements.
			foreach (var c in switchStatement.Cases)
				c.AcceptVisitor(this);
			// Default is optional, so the null-conditional call skips it when absent; when present
			// it is dispatched after all cases, keeping source order for visitors that emit text.
			switchStatement.Default?.AcceptVisitor(this);
		}
		/// <summary>
		/// Visit all statements of type SPLREL
		/// </summary>
		/// <param name="splRelStatement">The statement to visit</param>
		public virtual void VisitSplRel(IKrlSplRelStatement splRelStatement) {
			this.VisitStatement(splRelStatement);
		}
		/// <summary>
		/// Visit all statements of type MOVE EMI
		/// </summary>
		/// <param name="moveEmiStatement">The statement to visit</param>
		public virtual void VisitMoveEmi(IKrlMoveEmi moveEmiStatement) {
			this.VisitStatement(moveEmiStatement);
		}

		/// <summary>
		/// Visit all statements ptp spline
		/// </summary>
		/// <param name="ptpSplineBlockStatement">The statement to visit</param>
		public virtual void VisitPtpSplineBlock(IKrlPtpSplineBlock ptpSplineBlockStatement) {
			this.VisitStatement(ptpSplineBlockStatement);
		}
		/// <summary>
		/// Visit all statements of type SLIN REL
		/// </summary>
		/// <param name="sLinRelStatement">The statement to visit</param>
		public virtual void VisitSLinRel(IKrlSLinRelStatement sLinRelStatement) {
			this.VisitStatement(sLinRelStatement);
		}
		/// <summary>
		/// Visit spline block statement
		/// </summary>
		/// <param name="splineBlockStatement">The block statement</param>
		public virtual void VisitSplineBlock(IKrlSplineBlock splineBlockStatement) {
			this.VisitStatement(splineBlockStatement);
		}
		/// <summary>
		/// Visit all statements of type SCIRC REL
		/// </summary>
		/// <param name="sCircRelStatement">The statement to visit</param>
		public virtual void VisitSCircRel(IKrlSCircRelStatement sCircRelStatement) {
			this.VisitStatement(sCircRelStatement);
		}
		/// <summary>
		/// Visit all statements of type SPTP REL
		/// </summary>
		/// <param name="sPtpRelStatement">The statement to visit</param>
		public virtual void VisitSPtpRel(IKrlSPtpRelStatement sPtpRelStatement) {
			this.VisitStatement(sPtpRelStatement);
		}
		/// <summary>
		/// Visit all SPL statements
		/// </summary>
		/// <param name="splineStatement">The statement to visit</param>
		public virtual void VisitSpl(IKrlSplStatement splineStatement) {
			this.VisitStatement(splineStatement);
		}
		#endregion IStatementVisitor Members

		/// <summary>
		/// Visits a set of children.
		/// </summary>
		/// <param name="children">The children to visit</param>
		protected virtual void VisitChildren(IEnumerable<IKrlStatement> children) {
			// Block statements may carry no body; a null collection is treated as empty rather
			// than throwing.
			if (children == null)
				return;
			// Each child dispatches back through its own AcceptVisitor, so nested blocks recurse
			// through their matching Visit method and the walk is depth-first in list order.
			foreach (var child in children)
				child.AcceptVisitor(this);
		}
		/// <summary>
		/// Catch-all hook run by every file-part Visit method before any nested walk; overriding it
		/// gives one place to handle all file parts. The default does nothing.
		/// </summary>
		protected virtual void VisitFilePart(IKrlFilePart filePart) { }
		/// <summary>
		/// Catch-all hook run by every statement Visit method before its children; overriding it
		/// gives one place to see every statement. The default does nothing.
		/// </summary>
		protected virtual void VisitStatement(IKrlStatement statement) { }
	}
}
