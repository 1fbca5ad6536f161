/*
 * Turns single CNC statement nodes (step markers, IBGN start and stop, stop and wait conditions,
 * weaving on and off, triggered assignments, subprogram calls and loops) into KRL fold statements
 * attached to the current parent fold. Most handlers cast the node and build a
 * KrlVwSpsFoldStatement labelled with the trimmed source line. They then clear the shared
 * currentExpressionString builder, let the node's expression write its KRL text into it through
 * callbackSet, and add snippet statements to the fold's hidden or trigger lists before placing the
 * fold on a member of currentParentFold. Because every expression goes through that one builder,
 * each one must be read right after a clear and copied to a string before the next is read. Errors
 * in a handler are caught per statement and logged with its source line, so generation carries on
 * with the next statement.
 */
#pragma warning restore
using System;
using System.IO;
using System.Linq;
using BelneVel.VWCodeGenerator.Spline;
using KRCKrlTools = BelneVel.KrcFileLib.Code.KRLDOM;
using KRCFileTools = BelneVel.KrcFileLib;
using KDLCNCTOOLS = BRAVIDOR.KRC.VW.Design;
using BelneVel.ElraVio;

namespace BelneVel.VWCodeGenerator
{
    /// <summary>
    /// This Class encapsulates the generation of KRL code from a CNC Program
    /// The semantic of the KRL statements comes from the statements tbemselves.
    /// </summary>
    public partial class VWKrlGenerator
    {
        #region private _variables

        /// <summary>
        /// Acts only while modulType is MakroStep, and does nothing for any other module type. A
        /// step definition opens a new stepStatement. A step condition is appended to the
        /// stepStatement made by the latest definition, so definitions must be processed before
        /// their conditions.
        /// </summary>
        private void ProcessStep(KDLCNCTOOLS.TreeNode thisStatement)
        {
            try
            {
                if (modulType == Functions.KnownTypes.MakroStep)
                {
                    var thisMacroStep = (KDLCNCTOOLS.MacroStep)thisStatement;
                    if (thisMacroStep.IsDefinition)
                    {
                        CheckMakroStepBegin();
                        // Fold title for the step; an empty comment becomes a single space, so
                        // step 3 with no comment gives "SCHRITT 3 -- --" and with comment "Start"
                        // gives "SCHRITT 3 --Start--".
                        string stepname = string.Format("SCHRITT {0} --{1}--", thisMacroStep.StepNumber,
                            thisMacroStep.CommentText.Length == 0 ? " " : thisMacroStep.CommentText);

                        // stepStatement is kept in a field so the following condition statements
                        // of this step can be added to it.
                        stepStatement = new KRCKrlTools.KRLTechFoldStatement(stepname,
                            KRCKrlTools.FoldAttributes.Expanded, "KUKATPVW", "STEP", "ST_NR",
                            new[] { "SCHRITT", thisMacroStep.StepNumber.ToString(), thisMacroStep.CommentText });


                        // A hidden ";%" fold carries the "Case N" line, so the step number appears
                        // as a case label without being shown in the expanded fold.
                        KRCKrlTools.KRLFoldStatement caseFoldStmt = new KrlVwHiddenStatement(";%", KRCKrlTools.FoldAttributes.Hidden);
                        caseFoldStmt.Statements.Add(new KRCKrlTools.KRLSnippetStatement(string.Format("Case {0}", thisMacroStep.StepNumber)));
                        stepStatement.Statements.Add(caseFoldStmt);

                    }
                    else
                    {
                        var makroStatement = new KrlVwMakroFoldStatement(thisMacroStep.SourceString.Trim(), "VW_SPS", "ST_CON", modulType);
                        // Cleared so that only this step's condition ends up in the builder read
                        // on the next line.
                        this.currentExpressionString.Length = 0;
                        thisMacroStep.StepExpression.ReadValue(this.callbackSet);
                        // When the condition holds, the previous-step counter is assigned before
                        // the step counter is overwritten, so it keeps the old step; with the
                        // counter at 2 and step 5, the result is prev=2 and then counter=5.
                        makroStatement.Statements.Add(new KRCKrlTools.KRLConditionStatement(new KRCKrlTools.KRLSnippetExpression(this.currentExpressionString.ToString()),
                            new KRCKrlTools.KRLSnippetStatement(string.Format("{0} = {1}", FoldConstants.GetPrevStepCounterName(moduleName), FoldConstants.GetStepCounterName(moduleName))),
                            new KRCKrlTools.KRLSnippetStatement(string.Format("{0} = {1}", FoldConstants.GetStepCounterName(moduleName), thisMacroStep.StepNumber))));
                        this.stepStatement.Statements.Add(makroStatement);
                    }
                }
            }
            catch (Exception ex)
            {
                LogText(string.Format("{0}: {1}", ErrorClassification(ex), ((KDLCNCTOOLS.MacroStep)thisStatement).SourceString.Trim()));
            }
        }

        private void ProcessIBGN(KDLCNCTOOLS.TreeNode thisStatement)


        {
            try
            {
                // Marks the parent fold with advanceRunStop before the IBGN fold is built;
                // ProcessIBGNEnd sets the same flag.
                currentParentFold.advanceRunStop = true;
                var ibgnStart = (KDLCNCTOOLS.StartPathProcessing)thisStatement;
                // The descriptor array holds null, the source text and the tag, the same layout
                // every handler in this file uses.
                KrlVwSpsFoldStatement ibgnFold = new KrlVwSpsFoldStatement(ibgnStart.SourceString.Trim(), "VW_SPS", "IBGN", currentParentFold.MakeSecondTrigger, new string[] { null, ibgnStart.SourceString.Trim(), "IBGN" });
                this.currentExpressionString.Length = 0;
                // The write condition is read first and formatted straight into the record-start
                // call, because the builder is cleared again before the execute condition is read.
                ibgnStart.WriteFileCondition.ReadValue(this.callbackSet);
                // The record start is tied to the parent fold's first point through P plus
                // firstPointIndex.
                ibgnFold.HiddenStatements.Add(new KRCKrlTools.KRLSnippetStatement(string.Format("IBGN(#IBGN_RECORD_START,{0},{1},0,FALSE,P{2})", this.currentExpressionString.ToString(), ibgnStart.FileNumber, currentParentFold.firstPointIndex)));
                this.currentExpressionString.Length = 0;
                ibgnStart.ExecuteFileCondition.ReadValue(this.callbackSet);
                ibgnFold.HiddenStatements.Add(new KRCKrlTools.KRLSnippetStatement(string.Format("IBGN(#IBGN_MOVE,TRUE,{0},0,{1},P{2})", ibgnStart.FileNumber, this.currentExpressionString.ToString(), currentParentFold.firstPointIndex)));
                // The file number is padded to two digits, so file 7 plays "IBGN07.IBG".
                ibgnFold.HiddenStatements.Add(new KRCKrlTools.KRLSnippetStatement(string.Format("MOVE_EMI \"VW_ASCII\" \"IBGN{0:00}.IBG\" FLT 0 EXEC IBGN_PLAY", ibgnStart.FileNumber)));
                ibgnFold.HiddenStatements.Add(new KRCKrlTools.KRLSnippetStatement(string.Format("SKIP {0} EXEC SKIP_FLAG", ibgnStart.FileNumber)));
                // The fold is set into the single Ibgn slot of the parent rather than added to a
                // list, and the stop handler below uses the same slot.
                currentParentFold.Ibgn = ibgnFold;
            }
            catch (Exception ex)
            {
                LogText(string.Format("{0}: {1}", ErrorClassification(ex), ((KDLCNCTOOLS.StartPathProcessing)thisStatement).SourceString.Trim()));

            }
        }

        private void ProcessIBGNEnd(KDLCNCTOOLS.TreeNode thisStatement)
        {
            try
            {
                // A stop sets the same flags as a start but reads no condition, so the shared
                // builder is left untouched.
                currentParentFold.advanceRunStop = true;
                var ibgnStop = (KDLCNCTOOLS.StopPathProcessing)thisStatement;
                KrlVwSpsFoldStatement ibgnFold = new KrlVwSpsFoldStatement(ibgnStop.SourceString.Trim(), "VW_SPS", "IBGN", currentParentFold.MakeSecondTrigger, new string[] { null, ibgnStop.SourceString.Trim(), "IBGN" });
                // ENDSKIP for the file number is emitted before the record-stop call, closing the
                // SKIP block the start handler opens for the same number.
                ibgnFold.HiddenStatements.Add(new KRCKrlTools.KRLSnippetStatement(string.Format("ENDSKIP {0}", ibgnStop.FileNumber)));
                ibgnFold.HiddenStatements.Add(new KRCKrlTools.KRLSnippetStatement(string.Format("IBGN(#IBGN_RECORD_STOP, TRUE, {0}, 0, FALSE, P{1})", ibgnStop.FileNumber, currentParentFold.firstPointIndex)));
                currentParentFold.Ibgn = ibgnFold;
            }
            catch (Exception ex)
            {
                LogText(string.Format("{0}: {1}", ErrorClassification(ex), ((KDLCNCTOOLS.StopPathProcessing)thisStatement).SourceString.Trim()));
            }
        }

        private void ProcessStopONL(KDLCNCTOOLS.TreeNode thisStatement)
        {
            try
            {
                var stopONL = (KDLCNCTOOLS.StopONL)thisStatement;
                KrlVwSpsFoldStatement fbFold = new KrlVwSpsFoldStatement(stopONL.SourceString.Trim(), "VW_SPS", "FB", currentParentFold.MakeSecondTrigger, new string[] { null, stopONL.SourceString.Trim(), "FB" });
                currentExpressionString.Length = 0;
                stopONL.StopCondition.ReadValue(callbackSet);

                // Spline parents get a PATH trigger fired ONSTART, and all other parents get a
                // DISTANCE=0 trigger; the flag expression is the same in both cases.
                if (currentParentFold is SplFoldStatementBase)
                {
                    // $CYCFLAG[254] becomes true when the stop condition and $CYCFLAG[255] both
                    // hold, or when $TIMER[61] is negative.
                    fbFold.HiddenStatements.Add(new KRCKrlTools.KRLSnippetStatement(string.Format("TRIGGER WHEN Path=0 ONSTART DELAY=0 DO $CYCFLAG[254]=({0}) AND $CYCFLAG[255] OR ($TIMER[61]<0)", currentExpressionString)));
                }
                else
                {
                    fbFold.HiddenStatements.Add(new KRCKrlTools.KRLSnippetStatement(string.Format("TRIGGER WHEN DISTANCE=0 DELAY=0 DO $CYCFLAG[254]=({0}) AND $CYCFLAG[255] OR ($TIMER[61]<0)", currentExpressionString)));
                }
                // Stored in the single FbStatement slot of the parent fold.
                currentParentFold.FbStatement = fbFold;
            }
            catch (Exception ex)
            {
                LogText(string.Format("{0}: {1}", ErrorClassification(ex), ((KDLCNCTOOLS.StopONL)thisStatement).SourceString.Trim()));
            }
        }

        private void ProcessWarteONL(KDLCNCTOOLS.TreeNode thisStatement)
        {
            try
            {
                var waitONL = (KDLCNCTOOLS.ConditionalWaitONL)thisStatement;
                KrlVwSpsFoldStatement waitFold = new KrlVwSpsFoldStatement(waitONL.SourceString.Trim(), "VW_SPS", "WBOASG", currentParentFold.MakeSecondTrigger, new string[] { null, waitONL.SourceString.Trim(), "WBOASG" });
                currentExpressionString.Length = 0;
                waitONL.WaitCondition.ReadValue(callbackSet);
                // The loop message shows the condition's original source text, not its translated
                // KRL, so the operator sees the CNC wording.
                waitFold.HiddenStatements.Add(new KRCKrlTools.KRLSnippetStatement(string.Format("$LOOP_MSG[]=\"{0}\"", waitONL.WaitCondition.SourceString.Trim())));
                waitFold.HiddenStatements.Add(new KRCKrlTools.KRLSnippetStatement("$LOOP_CONT=TRUE"));
                waitFold.HiddenStatements.Add(new KRCKrlTools.KRLSnippetStatement("CONTINUE"));
                // The wait ends when the condition holds, or when $LOOP_CONT has been cleared
                // while the mode is not #EX.
                waitFold.HiddenStatements.Add(new KRCKrlTools.KRLSnippetStatement(string.Format("WAIT FOR ({0}) OR (NOT $LOOP_CONT AND ($MODE_OP<>#EX))", currentExpressionString)));
                // Writing a blank string clears the message once the wait is over.
                waitFold.HiddenStatements.Add(new KRCKrlTools.KRLSnippetStatement("$LOOP_MSG[]=\"                                                                                                                                \""));
                // Added to NoNumberStatements, unlike the stop handlers, which use FbStatement or
                // SpsStatements.
                currentParentFold.NoNumberStatements.Add(waitFold);
            }
            catch (Exception ex)
            {
                LogText(string.Format("{0}: {1}", ErrorClassification(ex), ((KDLCNCTOOLS.ConditionalWaitONL)thisStatement).SourceString.Trim()));
            }
        }

        private void ProcessStopPSPS(KDLCNCTOOLS.TreeNode thisStatement)
        {
            try
            {
                var stopPSPS = (KDLCNCTOOLS.StopPSPS)thisStatement;
                KrlVwSpsFoldStatement fbpspsFold = new KrlVwSpsFoldStatement(stopPSPS.SourceString.Trim(), "VW_SPS", "FBPSPS", currentParentFold.MakeSecondTrigger, new string[] { null, stopPSPS.SourceString.Trim(), "FBPSPS" });
                currentExpressionString.Length = 0;
                stopPSPS.StopCondition.ReadValue(callbackSet);
                // The current $CYCFLAG[254] is saved in VALCYCFL30 before the next statement
                // overwrites it. These lines go to TriggerStatements, not HiddenStatements.
                fbpspsFold.TriggerStatements.Add(new KRCKrlTools.KRLSnippetStatement("VALCYCFL30=$CYCFLAG[254]"));
                fbpspsFold.TriggerStatements.Add(new KRCKrlTools.KRLSnippetStatement(string.Format("$CYCFLAG[254]=({0}) AND $CYCFLAG[255] OR ($TIMER[61]<0)", currentExpressionString.ToString())));
                // The FB check runs after the flag has been recomputed, so it sees the new value.
                fbpspsFold.TriggerStatements.Add(new KRCKrlTools.KRLSnippetStatement("VW(#FB_CHECK,TRUE)"));
                currentParentFold.SpsStatements.Add(fbpspsFold);
            }
            catch (Exception ex)
            {
                LogText(string.Format("{0}: {1}", ErrorClassification(ex), ((KDLCNCTOOLS.StopPSPS)thisStatement).SourceString.Trim()));
            }
        }

        private void ProcessActivateWeave(KDLCNCTOOLS.TreeNode thisStatement)
        {
            try
            {
                var activateWeave = (KDLCNCTOOLS.ActivateWeave)thisStatement;
                KrlVwSpsFoldStatement weaveFold = new KrlVwSpsFoldStatement(activateWeave.SourceString.Trim(), "VW_SPS", "WEAV", currentParentFold.MakeSecondTrigger, new string[] { null, activateWeave.SourceString.Trim(), "WEAV" });
                // The trigger variant defaults to the non-spline enum and switches to the _SP enum
                // when the parent is a spline fold.
                var ptpOrsplSplineGen = "#VW_WEAV_C";
                if (currentParentFold != null && currentParentFold is SplFoldStatementBase)
                {
                    ptpOrsplSplineGen = "#VW_WEAV_C_SP";
                }
                // The hidden statement always uses #VW_WEAV; only the trigger statement below uses
                // the parent-dependent enum. The final TRUE switches weaving on.
                weaveFold.HiddenStatements.Add(new KRCKrlTools.KRLSnippetStatement(string.Format("VW(#VW_WEAV, TRUE, {0}, {1}, {2}, {3}, TRUE )", activateWeave.WeavePattern, activateWeave.Amplitude, activateWeave.WeaveLength, activateWeave.PlaneRotation)));
                weaveFold.TriggerStatements.Add(new KRCKrlTools.KRLSnippetStatement(string.Format("VW({0}, TRUE, {1}, {2}, {3}, {4}, TRUE )", ptpOrsplSplineGen, activateWeave.WeavePattern, activateWeave.Amplitude, activateWeave.WeaveLength, activateWeave.PlaneRotation)));
                // Added to WeaveStatements, which holds both activate and deactivate folds.
                currentParentFold.WeaveStatements.Add(weaveFold);
            }
            catch (Exception ex)
            {
                LogText(string.Format("{0}: {1}", ErrorClassification(ex), ((KDLCNCTOOLS.ActivateWeave)thisStatement).SourceString.Trim()));
            }
        }

        private void ProcessDeactivateWeave(KDLCNCTOOLS.TreeNode thisStatement)
        {
            try
            {
                var deactivateWeave = (KDLCNCTOOLS.DeactivateWeave)thisStatement;
                KrlVwSpsFoldStatement weaveFold = new KrlVwSpsFoldStatement(deactivateWeave.SourceString.Trim(), "VW_SPS", "WEAV", currentParentFold.MakeSecondTrigger, new string[] { null, deactivateWeave.SourceString.Trim(), "WEAV" });
                var ptpOrsplSplineGen = "#VW_WEAV_C";
                if (currentParentFold != null && currentParentFold is SplFoldStatementBase)
                {
                    ptpOrsplSplineGen = "#VW_WEAV_C_SP";
                }
                // Same as ProcessActivateWeave except that the final argument is FALSE, which
                // switches weaving off with the same pattern, amplitude, length and rotation.
                weaveFold.HiddenStatements.Add(new KRCKrlTools.KRLSnippetStatement(string.Format("VW(#VW_WEAV, TRUE, {0}, {1}, {2}, {3}, FALSE )", deactivateWeave.WeavePattern, deactivateWeave.Amplitude, deactivateWeave.WeaveLength, deactivateWeave.PlaneRotation)));
                weaveFold.TriggerStatements.Add(new KRCKrlTools.KRLSnippetStatement(string.Format("VW({0}, TRUE, {1}, {2}, {3}, {4}, FALSE )", ptpOrsplSplineGen, deactivateWeave.WeavePattern, deactivateWeave.Amplitude, deactivateWeave.WeaveLength, deactivateWeave.PlaneRotation)));
                currentParentFold.WeaveStatements.Add(weaveFold);
            }
            catch (Exception ex)
            {
                LogText(string.Format("{0}: {1}", ErrorClassification(ex), ((KDLCNCTOOLS.DeactivateWeave)thisStatement).SourceString.Trim()));
            }
        }

        private void ProcessBoolTrigAsgn(KDLCNCTOOLS.TreeNode thisStatement)
        {
            try
            {
                var asg = (KDLCNCTOOLS.BooleanTriggeredAssignment)thisStatement;
                KrlVwSpsFoldStatement asgFold = new KrlVwSpsFoldStatement(asg.SourceString.Trim(), "VW_SPS", "BSBO", currentParentFold.MakeSecondTrigger, new string[] { null, asg.SourceString.Trim(), "BSBO" });
                // The condition is read first and copied to condStr, because the builder is then
                // cleared and reused for the trigger line.
                currentExpressionString.Length = 0;
                asg.Condition.ReadValue(callbackSet);
                string condStr = currentExpressionString.ToString();
                currentExpressionString.Length = 0;
                // Starts the line with the trigger prefix, and the target and value are appended
                // after it; for example, PATH distance 10 and delay 0 with target A, value B and
                // condition C give "TRIGGER WHEN PATH=10 DELAY=0 DO A=(B) EXEC C".
                AddKrlForDistanceAndDeley(asg.Distance, asg.TimeDelay);
                asg.Target.ReadValue(callbackSet);
                currentExpressionString.Append("=(");
                asg.NewValue.ReadValue(callbackSet);
                currentExpressionString.Append(")");
                // A condition whose text is exactly "TRUE" adds no EXEC clause, so the assignment
                // runs unconditionally.
                if (condStr != "TRUE") currentExpressionString.Append(" EXEC " + condStr);
                // Replace collapses the double space written after WHEN by
                // AddKrlForDistanceAndDeley.
                asgFold.HiddenStatements.Add(new KRCKrlTools.KRLSnippetStatement(currentExpressionString.ToString().Replace("  "," ")));
                // Added to BSStatements, which the integer handler also uses.
                currentParentFold.BSStatements.Add(asgFold);
            }
            catch (Exception ex)
            {
                LogText(string.Format("{0}: {1}", ErrorClassification(ex), thisStatement.SourceString.Trim()));
            }
        }

        private void ProcessIntTrigAsgn(KDLCNCTOOLS.TreeNode thisStatement)
        {
            try
            {
                var asg = (KDLCNCTOOLS.IntegerTriggeredAssignment)thisStatement;
                KrlVwSpsFoldStatement asgFold = new KrlVwSpsFoldStatement(asg.SourceString.Trim(), "VW_SPS", "BSARI", currentParentFold.MakeSecondTrigger, new string[] { null, asg.SourceString.Trim(), "BSARI" });
                //we evaluate the assignment FIRST, because of the way VW_SPS.SRC is coded
                currentExpressionString.Length = 0;
                asg.NewValue.ReadValue(callbackSet);
                string condValStr = currentExpressionString.ToString();

                //now the conditon of the asssignment:
                currentExpressionString.Length = 0;
                asg.Condition.ReadValue(callbackSet);
                string condStr = currentExpressionString.ToString();
                currentExpressionString.Length = 0;

                // The builder now holds only the trigger prefix, and the target-specific branches
                // below append the assignment after it.
                AddKrlForDistanceAndDeley(asg.Distance, asg.TimeDelay);

                // Binary outputs receive the value unscaled. This test is separate from the
                // if/else chain that follows, which handles the analog targets.
                if (asg.Target is KDLCNCTOOLS.BinaryOutput)
                {
                    currentExpressionString.AppendFormat("{0}=({1})", FoldConstants.GetKrlExpression(asg.Target), condValStr);
                }
                if (asg.Target is KDLCNCTOOLS.AnalogOutput)
                {
                    // Analog outputs are scaled by 0.0001; a value of 5000 becomes 0.0001*(5000).
                    currentExpressionString.AppendFormat("{0}=0.0001*({1})", FoldConstants.GetKrlExpression(asg.Target), condValStr);
                }
                else if (asg.Target is KDLCNCTOOLS.AnalogVprop)
                {
                    // For a V_PROP target the value goes through an extra #ANAOUT call. In a
                    // spline parent that call is wrapped in its own PATH trigger whose delay is
                    // TimeDelay minus 24, so a delay of 100 becomes DELAY=76.
                    if (currentParentFold is SplFoldStatementBase)
                    {
                        asgFold.HiddenStatements.Add(new KRCKrlTools.KRLSnippetStatement(string.Format("TRIGGER WHEN PATH={0} ONSTART DELAY={1} DO VW(#ANAOUT,TRUE,4,0,({2}),0) PRIO=-1", asg.Distance, asg.TimeDelay - 24, condValStr)));
                    }
                    else
                    {
                        asgFold.HiddenStatements.Add(new KRCKrlTools.KRLSnippetStatement(string.Format("VW(#ANAOUT,TRUE,4,0,({0}),0)", condValStr)));
                    }
                    // The V_PROP target itself is then assigned V_PROP*1 in the main trigger line,
                    // which is added after the #ANAOUT snippet.
                    currentExpressionString.AppendFormat("{0}=(V_PROP*1)", FoldConstants.GetKrlExpression(asg.Target));
                }
                else if (asg.Target is KDLCNCTOOLS.AnalogOffset)
                {
                    // Offsets use the same scaling as analog outputs, written as 1E-04.
                    currentExpressionString.AppendFormat("{0}=1E-04*({1})", FoldConstants.GetKrlExpression(asg.Target), condValStr);
                }
                // As in the boolean handler, a literal "TRUE" condition adds no EXEC clause.
                if (condStr != "TRUE") currentExpressionString.Append(" EXEC " + condStr);
                asgFold.HiddenStatements.Add(new KRCKrlTools.KRLSnippetStatement(currentExpressionString.ToString().Replace("  ", " ")));
                currentParentFold.BSStatements.Add(asgFold);
            }
            catch (Exception ex)
            {
                LogText(string.Format("{0}: {1}", ErrorClassification(ex), ((KDLCNCTOOLS.IntegerTriggeredAssignment)thisStatement).SourceString.Trim()));
            }
        }

        /// <summary>
        /// Appends the trigger prefix to currentExpressionString without clearing it, so callers
        /// clear the builder first and append the assignment afterwards. Any exception here is
        /// caught and nothing is logged.
        /// </summary>
        private void AddKrlForDistanceAndDeley(int distance, int delay)
        {
            try
            {
                // The type test is exact, so subclasses of the PTP fold types fall to the PATH
                // branch. PTP and KPTP parents always get DISTANCE=1, and the distance argument is
                // ignored for them.
                if (currentParentFold.GetType() == typeof(KrlVwPTPFoldStatement) || currentParentFold.GetType() == typeof(KrlVwKPTPFoldStatement))
                {
                    currentExpressionString.Append("TRIGGER WHEN  DISTANCE=1 ");
                }
                else
                {
                    // Other parents use the given path distance; distance 20 and delay 5 give
                    // "TRIGGER WHEN  PATH=20 DELAY=5 DO ".
                    currentExpressionString.AppendFormat("TRIGGER WHEN  PATH={0} ", distance);
                }
                currentExpressionString.AppendFormat("DELAY={0} DO ", delay);
            }
            catch (Exception)
            {
            }
        }
        private void ProcessSubprogramCall(KDLCNCTOOLS.TreeNode thisStatement)
        {
            try
            {
                var callStatement = (KDLCNCTOOLS.SubprogramCall)thisStatement;
                KrlVwSpsFoldStatement upCallFold = new KrlVwSpsFoldStatement(callStatement.SourceString.Trim(), "VW_SPS", "UP", currentParentFold.MakeSecondTrigger, new string[] { null, callStatement.SourceString.Trim(), "UP" });
                currentExpressionString.Length = 0;
                // The call number is written before the condition, so call 4 yields
                // "SEL_RES=SELECT(#UP,4," followed by the condition text and the closing
                // parenthesis appended next.
                currentExpressionString.AppendFormat("SEL_RES=SELECT(#UP,{0},", callStatement.Number);
                callStatement.ExecuteCondition.ReadValue(callbackSet);
                currentExpressionString.Append(")");
                upCallFold.HiddenStatements.Add(new KRCKrlTools.KRLSnippetStatement(currentExpressionString.ToString()));
                // Subprogram calls and subprogram loops share the UpCalls list of the parent fold.
                currentParentFold.UpCalls.Add(upCallFold);
            }
            catch (Exception ex)
            {
                LogText(string.Format("{0}: {1}", ErrorClassification(ex), ((KDLCNCTOOLS.SubprogramCall)thisStatement).SourceString.Trim()));
            }
        }

        private void ProcessSubprogramLoop(KDLCNCTOOLS.TreeNode thisStatement)
        {
            try
            {
                var loopStatement = (KDLCNCTOOLS.SubprogramLoop)thisStatement;

                KrlVwSpsFoldStatement cycUPFold = new KrlVwSpsFoldStatement(loopStatement.SourceString.Trim(), "VW_SPS", "CYCUP", currentParentFold.MakeSecondTrigger, new string[] { null, loopStatement.SourceString.Trim(), "CYCUP" });
                // The stop condition is taken from its root token and wrapped in a
                // VWBooleanOperandExpression instead of being read through ReadValue, so the
                // builder receives only the formatted SELECT line.
                var logicalExpr = loopStatement.StopCondition.RootToken;
                currentExpressionString.Length = 0;
                VWBooleanOperandExpression expr = new VWBooleanOperandExpression(logicalExpr);
                // Fills the loop number, the enum and index-or-value of the stop value, then the
                // expression's enum and its operand's index-or-value, ending with the fixed TRUE
                // and FALSE flags.
                currentExpressionString.AppendFormat("SEL_RES=SELECT(#CYC_UP,{0},TRUE,{1},{2},{3},{4},FALSE)", loopStatement.Number,
                     FoldConstants.GetVwEnumForOperand(loopStatement.StopValue),
                    FoldConstants.GetIndexOrValue(loopStatement.StopValue),
                    expr.GetVwEnumForExpression,
                    FoldConstants.GetIndexOrValue(expr.operand));
                // RemoveCallbacks is called only after the format call has read
                // GetVwEnumForExpression and operand from the expression.
                expr.RemoveCallbacks();

                cycUPFold.HiddenStatements.Add(new KRCKrlTools.KRLSnippetStatement(currentExpressionString.ToString()));
                currentParentFold.UpCalls.Add(cycUPFold);
            }
            catch (Exception ex)
            {
                LogText(string.Format("{0}: {1}", ErrorClassification(ex), ((KDLCNCTOOLS.SubprogramLoop)thisStatement).SourceString.Trim()));
            }
        }
#endregion
    }

}
