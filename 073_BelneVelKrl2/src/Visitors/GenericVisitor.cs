/*
 * Walks a KRL syntax tree in pre-order, calling user-registered callbacks for each node it
 * reaches. AddHandler stores an Action<T> in the shared handlers list, and every Visit method
 * first passes its node to InvokeHandlers, which picks the stored delegates whose type matches the
 * node's static type. After that, each method descends into the node's sub-expressions, nested
 * statements and trailing comment, roughly in source order. Arithmetic and logical expressions are
 * followed through a fixed chain of private helpers down to terms, which can lead back into
 * VisitExpression or VisitCall. Handlers should be registered before a traversal starts, because
 * the list is enumerated while nodes are visited.
 */
using System;
using System.Collections.Generic;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using static System.Linq.Enumerable;

namespace BelneVel.Krl2.Visitors
{
    /// <summary>
    /// Provides a concrete implementation of a <see cref="Visitor"/> used to 
    /// handle an element of the KRL AST, where descendents of the <see cref="GenericVisitor"/>
    /// type can register handlers for each element.
    /// </summary>
    /// <seealso cref="T:BelneVel.Krl2.Contracts.Visitor" />
    public class GenericVisitor : Visitor
    {
        /// <summary>
        ///   Adds the handler.
        /// </summary>
        /// <typeparam name="T">The type of argument the handler can be applied to.</typeparam>
        /// <param name="handler">The handler.</param>
        /// <exception cref="ArgumentNullException"><paramref name="handler" /> is <see langword="null" />.</exception>
        public void AddHandler<T>([NotNull] Action<T> handler)
        {
            // A null delegate would otherwise be stored and then fail later inside InvokeHandlers,
            // far from where it was registered.
            if (handler == null)
            {
                throw new ArgumentNullException(nameof(handler));
            }

            // Duplicates are kept: adding the same delegate twice makes it run twice per matching
            // node. Handlers run in the order they were added. Adding a handler from inside a
            // running handler changes the list while InvokeHandlers is enumerating it, and the
            // List enumerator throws InvalidOperationException.
            this.handlers.Add(handler);
        }

        /// <inheritdoc />
        public override void VisitAccessHeader(IKrlFileHeaderAccess fileHeaderAccess)
        {
            // Header nodes have no sub-expressions or trailing comment here, so they only notify
            // handlers and then defer to the base Visitor.
            this.InvokeHandlers(fileHeaderAccess);
            base.VisitAccessHeader(fileHeaderAccess);
        }

        /// <inheritdoc />
        public override void VisitAnalogInput(IKrlAnalogInput analogInputStatement)
        {
            // The node's own handlers fire before any of its children, so a handler for the
            // statement always runs before handlers for its expression or comment. A null
            // statement is still passed to handlers as null.
            this.InvokeHandlers(analogInputStatement);

            // The input expression is an addition, so it enters the addition → multiplication →
            // unary → negation → term chain instead of VisitExpression.
            this.VisitAddition(analogInputStatement?.Expression);
            this.VisitComment(analogInputStatement);

            base.VisitAnalogInput(analogInputStatement);
        }

        /// <inheritdoc />
        public override void VisitAnalogOutput(IKrlAnalogOutput analogOutputStatement)
        {
            this.InvokeHandlers(analogOutputStatement);

            // The four additions are visited in a fixed order: expression, delay, minimum, then
            // maximum. VisitAddition skips any of them that is null.
            this.VisitAddition(analogOutputStatement?.Expression);
            this.VisitAddition(analogOutputStatement?.Delay);
            this.VisitAddition(analogOutputStatement?.Minimum);
            this.VisitAddition(analogOutputStatement?.Maximum);
            this.VisitComment(analogOutputStatement);

            base.VisitAnalogOutput(analogOutputStatement);
        }

        /// <inheritdoc />
        public override void VisitArrayInitialization(IKrlArrayInitialization arrayInitializationStatement)
        {
            this.InvokeHandlers(arrayInitializationStatement);
            // The comment is reported after the statement's own handlers and before the base
            // Visitor continues.
            this.VisitComment(arrayInitializationStatement);
            base.VisitArrayInitialization(arrayInitializationStatement);
        }

        /// <inheritdoc />
        public override void VisitAssignment(IKrlAssignment assignmentStatement)
        {
            this.InvokeHandlers(assignmentStatement);
            // A FOR loop's From part is also routed through this method, so assignment handlers
            // fire for loop initializers as well as for ordinary assignments.
            this.VisitExpression(assignmentStatement?.Expression);
            this.VisitComment(assignmentStatement);

            base.VisitAssignment(assignmentStatement);
        }

        /// <inheritdoc />
        public override void VisitAsyncContinue(IKrlAsyncContinue asyncContinueStatement)
        {
            this.InvokeHandlers(asyncContinueStatement);

            // The axis number can be a full expression, so it goes through VisitExpression and
            // both of its logical operands.
            this.VisitExpression(asyncContinueStatement?.AxisNumber);
            this.VisitComment(asyncContinueStatement);

            base.VisitAsyncContinue(asyncContinueStatement);
        }

        /// <inheritdoc />
        public override void VisitAsyncPtp(IKrlAsyncPtpStatement asyncPtpStatement)
        {
            this.InvokeHandlers(asyncPtpStatement);

            // The target point is a geometric expression, which is walked as a right-nested chain
            // by VisitGeometricExpression.
            this.VisitGeometricExpression(asyncPtpStatement?.Point);
            this.VisitComment(asyncPtpStatement);
        }

        /// <inheritdoc />
        public override void VisitAsyncStop(IKrlAsyncStop asyncStopStatement)
        {
            this.InvokeHandlers(asyncStopStatement);

            this.VisitExpression(asyncStopStatement?.AxisNumber);
            this.VisitComment(asyncStopStatement);
        }

        /// <inheritdoc />
        public override void VisitBrake(IKrlBrake brakeStatement)
        {
            this.InvokeHandlers(brakeStatement);
            this.VisitComment(brakeStatement);
            base.VisitBrake(brakeStatement);
        }

        /// <inheritdoc />
        public override void VisitCall(IKrlCall callStatement)
        {
            this.InvokeHandlers(callStatement);

            // Null-conditional access keeps a null call statement from throwing here. IKrlCall
            // handlers still receive the null, because InvokeHandlers runs first.
            var arguments = callStatement?.Arguments;
            // A null argument list is treated as empty, so a call without arguments produces only
            // the call handler and comment visits.
            foreach (var expression in arguments ?? Empty<IKrlExpression>())
            {
                // Each argument is visited in list order as a full expression, so nested calls
                // inside arguments are reached through VisitTerm.
                this.VisitExpression(expression);
            }

            this.VisitComment(callStatement);
        }

        /// <inheritdoc />
        public override void VisitChannel(IKrlChannel channelStatement)
        {
            this.InvokeHandlers(channelStatement);
            this.VisitComment(channelStatement);
        }

        /// <inheritdoc />
        public override void VisitCirc(IKrlCircStatement circStatement)
        {
            this.InvokeHandlers(circStatement);

            // The help point is visited before the end point, and the optional angle comes last.
            // This matches the order of the statement's parts.
            this.VisitGeometricExpression(circStatement?.HelpPoint);
            this.VisitGeometricExpression(circStatement?.Point);
            this.VisitAddition(circStatement?.Angle);
            this.VisitComment(circStatement);
        }

        /// <inheritdoc />
        public override void VisitComment(IFilePartComment comment) => this.InvokeHandlers(comment);

        /// <inheritdoc />
        public override void VisitCommentHeader(IKrlFileHeaderComment fileHeaderComment)
        {
            // Like the other header overrides, this only notifies handlers and then hands the node
            // to the base implementation.
            this.InvokeHandlers(fileHeaderComment);
            base.VisitCommentHeader(fileHeaderComment);
        }

        /// <inheritdoc />
        public override void VisitConfirm(IKrlConfirm confirmStatement)
        {
            this.InvokeHandlers(confirmStatement);

            this.VisitAddition(confirmStatement?.Expression);
            this.VisitComment(confirmStatement);
        }

        /// <inheritdoc />
        public override void VisitConstVel(IKrlConstVelStatement constVelStatement)
        {
            this.InvokeHandlers(constVelStatement);

            // The path expression is an addition. A null path is skipped by the null guard in
            // VisitAddition.
            this.VisitAddition(constVelStatement?.PathExpression);
            this.VisitComment(constVelStatement);
        }

        /// <inheritdoc />
        public override void VisitContinue(IKrlContinue continueStatement)
        {
            this.InvokeHandlers(continueStatement);
            this.VisitComment(continueStatement);
        }

        /// <inheritdoc />
        public override void VisitDeclarationList(IDeclarationList declarationList)
        {
            // Declaration lists get no comment visit here, only handlers and then whatever the
            // base Visitor does with the list.
            this.InvokeHandlers(declarationList);
            base.VisitDeclarationList(declarationList);
        }

        /// <inheritdoc />
        public override void VisitEmptyLine(IKrlEmptyLine emptyLineStatement)
        {
            // Empty lines can still carry a trailing comment, which is why the comment is visited
            // even though the line has no code.
            this.InvokeHandlers(emptyLineStatement);
            this.VisitComment(emptyLineStatement);
        }

        /// <inheritdoc />
        public override void VisitEndFold(IFilePartFoldEnd endFold) => this.InvokeHandlers(endFold);

        /// <inheritdoc />
        public override void VisitEndFold(IKrlEndFold endFoldStatement) => this.InvokeHandlers(endFoldStatement);

        /// <inheritdoc />
        public override void VisitEnumDeclaration(IKrlEnumDeclaration enumDeclaration)
        {
            this.InvokeHandlers(enumDeclaration);
            this.VisitComment(enumDeclaration);
        }

        /// <inheritdoc />
        public override void VisitExit(IKrlExitStatement exitStatement)
        {
            this.InvokeHandlers(exitStatement);
            this.VisitComment(exitStatement);
        }

        /// <inheritdoc />
        public override void VisitExternalFunction(IKrlExternalFunction externalFunctionStatement)
        {
            this.InvokeHandlers(externalFunctionStatement);
            this.VisitComment(externalFunctionStatement);
        }

        /// <inheritdoc />
        public override void VisitExternalFunctionPointer(IKrlExternalFunctionPointer externalFunctionPointerStatement)
        {
            this.InvokeHandlers(externalFunctionPointerStatement);
            this.VisitComment(externalFunctionPointerStatement);
        }

        /// <inheritdoc />
        public override void VisitExternalProgram(IKrlExternalProgram externalProgramStatement)
        {
            this.InvokeHandlers(externalProgramStatement);
            this.VisitComment(externalProgramStatement);
        }

        /// <inheritdoc />
        public override void VisitExternalProgramPointer(IKrlExternalProgramPointer externalProgramPointerStatement)
        {
            this.InvokeHandlers(externalProgramPointerStatement);
            this.VisitComment(externalProgramPointerStatement);
        }

        /// <inheritdoc />
        public override void VisitFold(IFilePartFold fold) => this.InvokeHandlers(fold);

        /// <inheritdoc />
        public override void VisitFold(IKrlFold foldStatement) => this.InvokeHandlers(foldStatement);

        /// <inheritdoc />
        public override void VisitForLoop(IKrlFor forStatement)
        {
            this.InvokeHandlers(forStatement);

            // From is visited as an assignment, which also walks its right-hand expression. To is
            // visited as an addition.
            this.VisitAssignment(forStatement?.From);
            this.VisitAddition(forStatement?.To);
            this.VisitComment(forStatement);

            // The loop body is visited after the FOR line's own comment and before the ENDFOR
            // comment, so comment handlers see the comments in source order.
            this.VisitChildren(forStatement?.Statements);
            this.VisitComment(forStatement?.EndFor);
        }

        /// <inheritdoc />
        public override void VisitFunction(IKrlFunction function)
        {
            this.InvokeHandlers(function);
            base.VisitFunction(function);
        }

        /// <inheritdoc />
        public override void VisitGoto(IKrlGoto gotoStatement)
        {
            this.InvokeHandlers(gotoStatement);
            this.VisitComment(gotoStatement);
        }

        /// <inheritdoc />
        public override void VisitGotoLabel(IKrlGotoLabel gotoLabelStatement)
        {
            this.InvokeHandlers(gotoLabelStatement);
            this.VisitComment(gotoLabelStatement);
        }

        /// <inheritdoc />
        public override void VisitHalt(IKrlHalt haltStatement)
        {
            this.InvokeHandlers(haltStatement);
            this.VisitComment(haltStatement);
            base.VisitHalt(haltStatement);
        }

        /// <inheritdoc />
        public override void VisitIf(IKrlIf ifStatement)
        {
            this.InvokeHandlers(ifStatement);

            // The condition is visited before either branch, and each branch reports its own
            // header comment before its statements. With a null Else, both Else calls receive null
            // and add nothing beyond the existing null handling of VisitComment and VisitChildren.
            this.VisitExpression(ifStatement?.Expression);
            this.VisitComment(ifStatement?.Then);
            this.VisitChildren(ifStatement?.Then?.Statements);
            this.VisitComment(ifStatement?.Else);
            this.VisitChildren(ifStatement?.Else?.Statements);
            this.VisitComment(ifStatement?.EndIf);
        }

        /// <inheritdoc />
        public override void VisitImport(IKrlImport importStatement) => this.InvokeHandlers(importStatement);

        /// <inheritdoc />
        public override void VisitInterrupt(IKrlInterrupt interruptStatement)
        {
            this.InvokeHandlers(interruptStatement);

            // The interrupt number is an arithmetic addition and is walked down to its terms.
            this.VisitAddition(interruptStatement?.Number);
            this.VisitComment(interruptStatement);
        }

        /// <inheritdoc />
        public override void VisitInterruptDeclaration(IKrlInterruptDeclaration interruptDeclaration)
        {
            this.InvokeHandlers(interruptDeclaration);

            // The parts are visited in the order priority, condition, handler call. Priority and
            // condition are skipped when null.
            this.VisitAddition(interruptDeclaration?.Priority);
            this.VisitExpression(interruptDeclaration?.Condition);
            // VisitCall has no null guard before InvokeHandlers. When the declaration has no call,
            // IKrlCall handlers receive null here.
            this.VisitCall(interruptDeclaration?.Call);
            this.VisitComment(interruptDeclaration);
        }

        /// <inheritdoc />
        public override void VisitLin(IKrlLinStatement linStatement)
        {
            this.InvokeHandlers(linStatement);

            this.VisitGeometricExpression(linStatement?.Point);
            this.VisitComment(linStatement);
        }

        /// <inheritdoc />
        public override void VisitLoop(IKrlLoop loopStatement)
        {
            this.InvokeHandlers(loopStatement);
            // Both the LOOP and ENDLOOP comments are reported before base.VisitLoop runs, so they
            // come before anything the base implementation visits for this node.
            this.VisitComment(loopStatement);
            this.VisitComment(loopStatement?.EndLoop);
            base.VisitLoop(loopStatement);
        }

        /// <inheritdoc />
        public override void VisitMinorRevisionHeader(IKrlFileHeaderMinorRevision fileHeaderMinorRevision)
        {
            this.InvokeHandlers(fileHeaderMinorRevision);
            base.VisitMinorRevisionHeader(fileHeaderMinorRevision);
        }

        /// <inheritdoc />
        public override void VisitMoveEmi(IKrlMoveEmi moveEmiStatement)
        {
            this.InvokeHandlers(moveEmiStatement);

            // The four MOVE EMI operands are each visited as full expressions in a fixed order:
            // device, file name, filter, exec.
            this.VisitExpression(moveEmiStatement?.DeviceName);
            this.VisitExpression(moveEmiStatement?.FileName);
            this.VisitExpression(moveEmiStatement?.Filter);
            this.VisitExpression(moveEmiStatement?.Exec);
            this.VisitComment(moveEmiStatement);
        }

        /// <inheritdoc />
        public override void VisitOnErrorProceed(IKrlOnErrorProceed onErrorProceedStatement)
        {
            this.InvokeHandlers(onErrorProceedStatement);
            this.VisitComment(onErrorProceedStatement);
        }

        /// <inheritdoc />
        public override void VisitParameterHeader(IKrlFileHeaderParameter fileHeaderParameter)
        {
            this.InvokeHandlers(fileHeaderParameter);
            base.VisitParameterHeader(fileHeaderParameter);
        }

        /// <inheritdoc />
        public override void VisitPtp(IKrlPtpStatement ptpStatement)
        {
            this.InvokeHandlers(ptpStatement);

            this.VisitGeometricExpression(ptpStatement?.Point);
            this.VisitComment(ptpStatement);
        }

        /// <inheritdoc />
        public override void VisitPtpSplineBlock(IKrlPtpSplineBlock ptpSplineBlockStatement)
        {
            this.InvokeHandlers(ptpSplineBlockStatement);

            // Block-level assignments are visited before the block's own comment and before its
            // entries.
            var assignments = ptpSplineBlockStatement?.Assignments;
            foreach (var assignment in assignments ?? Empty<IKrlAssignment>())
            {
                this.VisitAssignment(assignment);
            }

            this.VisitComment(ptpSplineBlockStatement);
            // Entries are visited between the opening comment and the ENDSPLINE comment, so
            // comment handlers see the comments in source order.
            this.VisitChildren(ptpSplineBlockStatement?.Entries);
            this.VisitComment(ptpSplineBlockStatement?.EndSpline);
        }

        /// <inheritdoc />
        public override void VisitRepeatLoop(IKrlRepeat repeatStatement)
        {
            this.InvokeHandlers(repeatStatement);

            // Unlike the WHILE and FOR visits, the body comes before the condition here: the
            // REPEAT comment, then the body, then the UNTIL expression, and last the UNTIL
            // comment.
            this.VisitComment(repeatStatement);
            this.VisitChildren(repeatStatement?.Statements);
            // The chained null-conditional lets a repeat with no Until part pass null to
            // VisitExpression, which then returns at once.
            this.VisitExpression(repeatStatement?.Until?.Expression);

            this.VisitComment(repeatStatement?.Until);
        }

        /// <inheritdoc />
        public override void VisitResume(IKrlResume resumeStatement)
        {
            this.InvokeHandlers(resumeStatement);
            this.VisitComment(resumeStatement);
        }

        /// <inheritdoc />
        public override void VisitReturn(IKrlReturn returnStatement)
        {
            this.InvokeHandlers(returnStatement);

            // A RETURN without a value has a null expression, and VisitExpression ignores it.
            this.VisitExpression(returnStatement?.Expression);
            this.VisitComment(returnStatement);
        }

        /// <inheritdoc />
        public override void VisitSCirc(IKrlSCircStatement sCircStatement)
        {
            this.InvokeHandlers(sCircStatement);

            // The help point, end point and angle are visited before the trailing assignments, and
            // the comment comes last.
            this.VisitGeometricExpression(sCircStatement?.HelpPoint);
            this.VisitGeometricExpression(sCircStatement?.Point);
            this.VisitAddition(sCircStatement?.Angle);

            // A null assignment list is treated as empty, and each assignment goes through
            // VisitAssignment with its handlers and expression.
            var assignments = sCircStatement?.Assignments;
            foreach (var assignment in assignments ?? Empty<IKrlAssignment>())
            {
                this.VisitAssignment(assignment);
            }

            this.VisitComment(sCircStatement);
        }

        /// <inheritdoc />
        public override void VisitSignalDeclaration(IKrlSignalDeclaration signalDeclaration)
        {
            this.InvokeHandlers(signalDeclaration);
            this.VisitComment(signalDeclaration);
            base.VisitSignalDeclaration(signalDeclaration);
        }

        /// <inheritdoc />
        public override void VisitSLin(IKrlSLinStatement sLinStatement)
        {
            this.InvokeHandlers(sLinStatement);
            // The point is visited before the assignments, the same pattern used by the other
            // single-point spline motions below.
            this.VisitGeometricExpression(sLinStatement?.Point);

            var assignments = sLinStatement?.Assignments;
            foreach (var assignment in assignments ?? Empty<IKrlAssignment>())
            {
                this.VisitAssignment(assignment);
            }

            this.VisitComment(sLinStatement);
        }

        /// <inheritdoc />
        public override void VisitSCircRel(IKrlSCircRelStatement sCircRelStatement)
        {
            this.InvokeHandlers(sCircRelStatement);

            this.VisitGeometricExpression(sCircRelStatement?.HelpPoint);
            this.VisitGeometricExpression(sCircRelStatement?.Point);
            this.VisitAddition(sCircRelStatement?.Angle);

            var assignments = sCircRelStatement?.Assignments;
            foreach (var assignment in assignments ?? Empty<IKrlAssignment>())
            {
                this.VisitAssignment(assignment);
            }

            this.VisitComment(sCircRelStatement);
        }

        /// <inheritdoc />
        public override void VisitSpl(IKrlSplStatement splineStatement)
        {
            this.InvokeHandlers(splineStatement);

            this.VisitGeometricExpression(splineStatement?.Point);

            var assignments = splineStatement?.Assignments;
            foreach (var assignment in assignments ?? Empty<IKrlAssignment>())
            {
                this.VisitAssignment(assignment);
            }

            this.VisitComment(splineStatement);
        }

        /// <inheritdoc />
        public override void VisitSplineBlock(IKrlSplineBlock splineBlockStatement)
        {
            this.InvokeHandlers(splineBlockStatement);

            var assignments = splineBlockStatement?.Assignments;
            foreach (var assignment in assignments ?? Empty<IKrlAssignment>())
            {
                this.VisitAssignment(assignment);
            }

            this.VisitComment(splineBlockStatement);
            this.VisitChildren(splineBlockStatement?.Entries);
            this.VisitComment(splineBlockStatement?.EndSpline);
        }

        /// <inheritdoc />
        public override void VisitSplineTrigger(IKrlSplineTrigger splineTriggerStatement)
        {
            this.InvokeHandlers(splineTriggerStatement);

            // VisitTrigger returns without notifying anyone when the inner trigger is null. In
            // that case only the spline trigger's handlers and its own comment are seen.
            this.VisitTrigger(splineTriggerStatement?.Trigger);
            // VisitTrigger visits the inner trigger's comment, and the spline trigger
            // statement's own comment is visited here.
            this.VisitComment(splineTriggerStatement);
        }

        /// <inheritdoc />
        public override void VisitSLinRel(IKrlSLinRelStatement sLinRelStatement)
        {
            this.InvokeHandlers(sLinRelStatement);
            this.VisitGeometricExpression(sLinRelStatement?.Point);

            var assignments = sLinRelStatement?.Assignments;
            foreach (var assignment in assignments ?? Empty<IKrlAssignment>())
            {
                this.VisitAssignment(assignment);
            }

            this.VisitComment(sLinRelStatement);
        }

        /// <inheritdoc />
        public override void VisitSPtpRel(IKrlSPtpRelStatement sPtpRelStatement)
        {
            this.InvokeHandlers(sPtpRelStatement);
            // The relative variant is walked exactly like its absolute counterpart: point,
            // assignments, then comment.
            this.VisitGeometricExpression(sPtpRelStatement?.Point);

            var assignments = sPtpRelStatement?.Assignments;
            foreach (var assignment in assignments ?? Empty<IKrlAssignment>())
            {
                this.VisitAssignment(assignment);
            }

            this.VisitComment(sPtpRelStatement);
        }

        /// <inheritdoc />
        public override void VisitSplRel(IKrlSplRelStatement splRelStatement)
        {
            this.InvokeHandlers(splRelStatement);
            this.VisitGeometricExpression(splRelStatement?.Point);

            var assignments = splRelStatement?.Assignments;
            foreach (var assignment in assignments ?? Empty<IKrlAssignment>())
            {
                this.VisitAssignment(assignment);
            }

            this.VisitComment(splRelStatement);
        }

        /// <inheritdoc />
        public override void VisitSPtp(IKrlSPtpStatement sPtpStatement)
        {
            this.InvokeHandlers(sPtpStatement);

            this.VisitGeometricExpression(sPtpStatement?.Point);

            var assignments = sPtpStatement?.Assignments;
            foreach (var assignment in assignments ?? Empty<IKrlAssignment>())
            {
                this.VisitAssignment(assignment);
            }

            this.VisitComment(sPtpStatement);
        }

        /// <inheritdoc />
        public override void VisitStopWhen(IKrlStopWhen stopWhenStatement)
        {
            this.InvokeHandlers(stopWhenStatement);

            // The path expression is visited before the stop condition, and both come before the
            // comment and the base call.
            this.VisitAddition(stopWhenStatement?.PathExpression);
            this.VisitExpression(stopWhenStatement?.Condition);
            this.VisitComment(stopWhenStatement);

            base.VisitStopWhen(stopWhenStatement);
        }

        /// <inheritdoc />
        public override void VisitStructDeclaration(IKrlStrucDeclaration strucDeclaration)
        {
            this.InvokeHandlers(strucDeclaration);
            this.VisitComment(strucDeclaration);
        }

        /// <inheritdoc />
        public override void VisitSwitch(IKrlSwitchStatement switchStatement)
        {
            this.InvokeHandlers(switchStatement);

            this.VisitExpression(switchStatement?.Expression);
            this.VisitComment(switchStatement);
            // The ordinary cases are visited through VisitChildren first. The default case is then
            // visited on its own through VisitSwitchCase, so it always comes after every regular
            // case.
            this.VisitChildren(switchStatement?.Cases);
            // VisitSwitchCase has no null guard, so with no default case the IKrlSwitchCase
            // handlers receive null.
            this.VisitSwitchCase(switchStatement?.Default);
            this.VisitComment(switchStatement?.EndSwitch);
        }

        /// <inheritdoc />
        public override void VisitSwitchCase(IKrlSwitchCase switchCaseStatement)
        {
            this.InvokeHandlers(switchCaseStatement);

            // The case label's comment is reported before its statements.
            this.VisitComment(switchCaseStatement);
            this.VisitChildren(switchCaseStatement?.Statements);
        }

        /// <inheritdoc />
        public override void VisitTimeBlockEnd(IKrlTimeBlockEnd timeBlockEndStatement)
        {
            this.InvokeHandlers(timeBlockEndStatement);

            // The time block end and part statements carry an expression that goes through
            // VisitExpression, while a time block start has only its comment.
            this.VisitExpression(timeBlockEndStatement?.Expression);
            this.VisitComment(timeBlockEndStatement);
        }

        /// <inheritdoc />
        public override void VisitTimeBlockPart(IKrlTimeBlockPart timeBlockPartStatement)
        {
            this.InvokeHandlers(timeBlockPartStatement);

            this.VisitExpression(timeBlockPartStatement?.Expression);
            this.VisitComment(timeBlockPartStatement);
        }

        /// <inheritdoc />
        public override void VisitTimeBlockStart(IKrlTimeBlockStart timeBlockStartStatement)
        {
            this.InvokeHandlers(timeBlockStartStatement);
            this.VisitComment(timeBlockStartStatement);
        }

        /// <inheritdoc />
        public override void VisitTrigger(IKrlTrigger triggerStatement)
        {
            // Returning before InvokeHandlers means trigger handlers never receive null. This
            // differs from most statement visits, which pass a null node straight to handlers.
            if (triggerStatement == null)
            {
                return;
            }

            this.InvokeHandlers(triggerStatement);
            // The trigger parts are visited in a fixed order: distance, path, delay, call,
            // assignment, priority. Null additions are skipped by VisitAddition.
            this.VisitAddition(triggerStatement.Distance);
            this.VisitAddition(triggerStatement.PathExpression);
            this.VisitAddition(triggerStatement.DelayExpression);
            // VisitCall does not return early on null, so a trigger without a call still notifies
            // IKrlCall handlers with null.
            this.VisitCall(triggerStatement.Call);
            this.VisitAssignment(triggerStatement.Assignment);
            this.VisitAddition(triggerStatement.PrioExpression);

            // The exec expression and its aggregate are only visited when an Exec part exists. The
            // expression is visited before the aggregate.
            if (triggerStatement.Exec != null)
            {
                this.VisitExpression(triggerStatement.Exec?.Expression);
                this.VisitAggregate(triggerStatement.Exec?.Aggregate);
            }

            // The trigger's comment is visited last, after all of its expression parts.
            this.VisitComment(triggerStatement);
        }

        /// <inheritdoc />
        public override void VisitUserHeader(IKrlFileHeaderUser fileHeaderUser)
        {
            this.InvokeHandlers(fileHeaderUser);
            base.VisitUserHeader(fileHeaderUser);
        }

        /// <inheritdoc />
        public override void VisitVariableDeclaration(IVariableDeclaration variableDeclarationStatement)
        {
            this.InvokeHandlers(variableDeclarationStatement);
            this.VisitComment(variableDeclarationStatement);
            base.VisitVariableDeclaration(variableDeclarationStatement);
        }

        /// <inheritdoc />
        public override void VisitWaitFor(IKrlWaitFor waitForStatement)
        {
            this.InvokeHandlers(waitForStatement);

            // The wait condition is visited before the comment and before the base implementation.
            this.VisitExpression(waitForStatement?.Expression);
            this.VisitComment(waitForStatement);
            base.VisitWaitFor(waitForStatement);
        }

        /// <inheritdoc />
        public override void VisitWaitSec(IKrlWaitSecStatement waitSecStatement)
        {
            this.InvokeHandlers(waitSecStatement);

            // The wait time is an addition, so a constant like 0.5 is reached as a term through
            // multiplication, unary and negation.
            this.VisitAddition(waitSecStatement?.Seconds);
            this.VisitComment(waitSecStatement);
            base.VisitWaitSec(waitSecStatement);
        }

        /// <inheritdoc />
        public override void VisitWhileLoop(IKrlWhile whileStatement)
        {
            this.InvokeHandlers(whileStatement);

            // The condition and both the WHILE and ENDWHILE comments are reported before
            // base.VisitWhileLoop runs.
            this.VisitExpression(whileStatement?.Expression);
            this.VisitComment(whileStatement);
            this.VisitComment(whileStatement?.EndWhile);

            base.VisitWhileLoop(whileStatement);
        }

        /// <summary>
        /// Visits the addition.
        /// </summary>
        /// <param name="addition">The addition.</param>
        protected virtual void VisitAddition(IKrlAddition addition)
        {
            // Every caller may pass an optional part here, so null is skipped without notifying
            // any handler.
            if (addition == null)
            {
                return;
            }

            this.InvokeHandlers(addition);
            // Each operand is a multiplication. For a + b, addition handlers fire once and
            // multiplication handlers fire twice, once for each side.
            foreach (var operand in addition.Operands)
            {
                this.VisitMultiplication(operand);
            }
        }

        /// <summary>
        ///   Visits the aggregate.
        /// </summary>
        /// <param name="aggregate">The aggregate.</param>
        protected virtual void VisitAggregate(IKrlAggregate aggregate) => this.InvokeHandlers(aggregate);

        /// <summary>
        /// Visits the comment of the commented item.
        /// </summary>
        /// <param name="commentedItem">The commented item.</param>
        protected virtual void VisitComment(ObjectModel.ICommentedItem commentedItem)
        {
            // Both a null item and an item without a comment end the visit, so no handler is ever
            // called with a null comment from this path.
            var comment = commentedItem?.CommentElement;
            if (comment != null)
            {
                // This is passed on to the IKrlComment overload, so the handlers notified are
                // those typed for IKrlComment.
                this.VisitComment(comment);
            }
        }

        /// <summary>Visits the comment.</summary>
        /// <param name="comment">The comment.</param>
        protected virtual void VisitComment([NotNull] IKrlComment comment) => this.InvokeHandlers(comment);

        /// <summary>Visits the expression.</summary>
        /// <param name="expression">The expression.</param>
        protected virtual void VisitExpression(IKrlExpression expression)
        {
            // The null guard makes every optional expression part safe to pass directly, which the
            // statement visits rely on.
            if (expression == null)
            {
                return;
            }

            // Expression handlers fire before both operands. For an expression with both sides
            // set, the order is the expression, then the whole left logical subtree, then the
            // whole right one.
            this.InvokeHandlers(expression);

            // Either operand may be absent. Only operands that are present reach
            // VisitLogicalExpression, which does not check for null itself.
            if (expression.LeftOperand != null)
            {
                this.VisitLogicalExpression(expression.LeftOperand);
            }

            if (expression.RightOperand != null)
            {
                this.VisitLogicalExpression(expression.RightOperand);
            }
        }

        /// <summary>
        /// Visits the geometric expression.
        /// </summary>
        /// <param name="geometricExpression">The geometric expression.</param>
        protected virtual void VisitGeometricExpression(IKrlGeometricExpression geometricExpression)
        {
            // A null expression ends the recursion, including the end of the right-nested chain.
            if (geometricExpression != null)
            {
                this.InvokeHandlers(geometricExpression);
                // The left operand is visited before recursing right. A chain of three operands
                // therefore yields three geometric-expression handler calls, each followed by its
                // own operand's visit.
                this.VisitGeometricOperand(geometricExpression.LeftOperand);
                this.VisitGeometricExpression(geometricExpression.RightOperand);
            }
        }

        /// <summary>
        /// Visits the geometric operand.
        /// </summary>
        /// <param name="geometricOperand">The geometric operand.</param>
        protected virtual void VisitGeometricOperand(IKrlGeometricOperand geometricOperand)
        {
            if (geometricOperand == null)
            {
                return;
            }

            // Dispatch is on concrete object-model classes. An operand of any other type is passed
            // over without any handler being called.
            switch (geometricOperand)
            {
                case ObjectModel.GeometricOperandAggregate geometricOperandAggregate:
                    // An aggregate operand notifies aggregate handlers only; its members are not
                    // walked further here.
                    this.VisitAggregate(geometricOperandAggregate.Aggregate);
                    break;

                case ObjectModel.GeometricOperandCall geometricOperandCall:
                    this.VisitCall(geometricOperandCall.Call);
                    break;

                case ObjectModel.GeometricOperandId geometricOperandId:
                    // Identifier operands go to VisitIdReference, which does nothing in this class
                    // and exists for subclasses to override.
                    this.VisitIdReference(geometricOperandId.IdReference);
                    break;
            }
        }

        /// <summary>
        ///   Visits the identifier reference.
        /// </summary>
        /// <param name="idReference">The identifier reference.</param>
        protected virtual void VisitIdReference(IKrlIdentifierReference idReference)
        {
            // Empty
        }

        /// <summary>
        /// Delegates of different Action&lt;T&gt; types share one list, so the element type has to
        /// be the common base Delegate. The T is recovered by filtering in InvokeHandlers.
        /// </summary>
        private readonly IList<Delegate> handlers = new List<Delegate>();

        /// <summary>
        /// T is the static type at the call site, not the node's runtime type. VisitCall always
        /// selects handlers for IKrlCall, even when the object is of a more derived class.
        /// </summary>
        private void InvokeHandlers<T>(T nodeType)
        {
            // OfType uses a runtime type test, which respects the contravariance of Action<in T>.
            // A handler registered for a base type or interface of T is matched, while one
            // registered for a more derived type is not.
            foreach (var handler in this.handlers.OfType<Action<T>>())
            {
                // Handlers are called in registration order, and an exception from one stops the
                // remaining handlers and the rest of the traversal.
                handler(nodeType);
            }
        }

        /// <summary>
        /// The caller passes only operands it has checked for null. This method then dereferences
        /// Operands directly.
        /// </summary>
        private void VisitLogicalExpression(IKrlLogicalExpression logicalExpression)
        {
            this.InvokeHandlers(logicalExpression);

            // Each operand of a logical expression is an addition, so this is the step from
            // logical operators into arithmetic.
            foreach (var addition in logicalExpression.Operands)
            {
                this.VisitAddition(addition);
            }
        }

        /// <summary>
        /// Each multiplication operand is a unary, and every one of them gets its own handler call.
        /// </summary>
        private void VisitMultiplication(IKrlMultiplication multiplication)
        {
            this.InvokeHandlers(multiplication);
            foreach (var unary in multiplication.Operands)
            {
                this.VisitUnary(unary);
            }
        }

        /// <summary>
        /// A negation always has exactly one term to visit, so there is no loop here.
        /// </summary>
        private void VisitNegation(IKrlNegation negation)
        {
            this.InvokeHandlers(negation);
            this.VisitTerm(negation.Term);
        }

        private void VisitTerm(IKrlTerm term)
        {
            // This is where the chain can recurse: a parenthesised sub-expression goes back into
            // VisitExpression, and a call goes into VisitCall along with its arguments. Terms of
            // any other kind end the walk at the negation without a term-level handler call.
            switch (term)
            {
                case IKrlExpression expression:
                    this.VisitExpression(expression);
                    break;

                case IKrlCall call:
                    this.VisitCall(call);
                    break;

                case IKrlConstantAggregate constant:
                    // For a constant aggregate, only its aggregate value is visited, through the
                    // aggregate handlers.
                    this.VisitAggregate(constant.Value);
                    break;
            }
        }

        private void VisitUnary(IKrlUnary unary)
        {
            this.InvokeHandlers(unary);
            // The unary step sits between multiplication and negation, so one operand a leads to
            // unary handlers and then negation handlers before its term is reached.
            this.VisitNegation(unary.Negation);
        }
    }
}
