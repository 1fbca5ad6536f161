/*
 * Turns nodes of the parsed program tree into KRL output held in the generator's shared state.
 * Each motion handler builds a fold statement for one node and keeps it in currentParentFold. When
 * that same node finishes, PostProcessStatement fills in advance strings, closes the fold, adds it
 * to the main method, collects its trigger cases and declarations, then clears it, so a handler
 * must run before the post-processing of its own node. Spline movements are also gathered in
 * splineBlockStatements, which the spline block handler starts. Operand and operator handlers are
 * reached through callbackSet and append KRL text to currentExpressionString in tree order,
 * returning 0 instead of an evaluated value.
 */
using BRAVIDOR.KRC.VW.Design;
using BRAVIDOR.KRC.VW.Design.Spline;

using BelneVel.KrcFileLib.Code.KRLDOM;
using BelneVel.VWCodeGenerator.Spline;

using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.ElraVio;

namespace BelneVel.VWCodeGenerator
{
    public partial class VWKrlGenerator
    {
        /// <summary>
        /// Appends a V to an &amp;ACCESS line that contains no V, case-insensitively. For example
        /// "&amp;ACCESS RO  " becomes "&amp;ACCESS ROV". "&amp;ACCESS RVO", or a line without
        /// &amp;ACCESS, is returned unchanged, and null or empty input comes back as given.
        /// </summary>
        private string CheckVisibility(string paramsLine)
        {
            // All three tests must hold. The V search covers the whole line, so a V anywhere, even
            // outside the access flags, leaves the line unchanged.
            if (!string.IsNullOrEmpty(paramsLine)
                && (paramsLine.IndexOf("&ACCESS", StringComparison.InvariantCultureIgnoreCase) >= 0)
                && (paramsLine.IndexOf("V", StringComparison.InvariantCultureIgnoreCase) == -1))
            {
                // Trailing whitespace is removed first so the V joins the last flag directly.
                return paramsLine.TrimEnd() + "V";
            }

            return paramsLine;
        }

        // Processing the MSTEP
        private void ProcessMacroStepBegin(TreeNode thisStatement)
        {
            // Exceptions from adding the start fold are caught and discarded here, so processing
            // of the tree continues without the fold.
            try
            {
                CheckMakroStepBegin();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds the macro step start fold for moduleName to the main method. While makroStepBegin
        /// stays true, later calls add nothing, so the fold appears at most once per flag reset.
        /// </summary>
        private void CheckMakroStepBegin()
        {
            if (!makroStepBegin)
            {
                mainMethode.Statements.Add(new KRLSnippetStatement(FoldConstants.StartMakroStep(moduleName)));
                makroStepBegin = true;
            }
        }

        // Processing fragment that is needed by each module the right place
        private KRLStatementCollection AddMakroStartCode()
        {
            // Builds the header code for the current module type. Each listed macro type gets its
            // own fixed KRL snippet, and any other type returns an empty collection, so the result
            // can be inserted without a type check.
            var newMakroCode = new KRLStatementCollection();

            if (modulType == Functions.KnownTypes.Makro)
            {
                // The Makro header declares the external routines, sets SPS_N, and initializes ADV
                // to FALSE when it is not yet initialized. It then opens IF (NOT ADV) THEN, which
                // has no matching ENDIF inside this snippet.
                newMakroCode.Add(new KRLSnippetStatement(
@"BOOL ADV
; interface to basic routines
EXT  BAS (BAS_COMMAND  :IN,REAL  :IN )
; interface to VW-standard routines
EXT VW (VW_COMMAND:IN, BOOL: IN, REAL:IN, REAL:IN, REAL:IN, REAL:IN, BOOL :IN, E6POS :IN )
; interface select routine
EXTFCT INT  SELECT (SUBTYPE  :IN,INT  :IN,BOOL  :IN,ARI_TYP  :IN,INT  :IN,BOOL_TYP  :IN,INT  :IN,BOOL  :IN)
SPS_N=-1
;FOLD ;%{H} %MKUKATPVW
IF VARSTATE (""ADV"") <> #INITIALIZED THEN
   ADV=FALSE
ENDIF
IF (NOT ADV) THEN
;ENDFOLD
"
                    ));
            }
            else if (modulType == Functions.KnownTypes.MakroSPS)
            {
                // The SPS, SAW and Neustart types all get the same single SPS_N=-1 line.
                newMakroCode.Add(new KRLSnippetStatement(
@"SPS_N=-1
"));
            }
            else if (modulType == Functions.KnownTypes.MakroSAW)
            {
                newMakroCode.Add(new KRLSnippetStatement(
@"SPS_N=-1
"));
            }
            else if (modulType == Functions.KnownTypes.MakroNeustart)
            {
                newMakroCode.Add(new KRLSnippetStatement(
@"SPS_N=-1
"));
            }
            else if (modulType == Functions.KnownTypes.MakroSubmit)
            {
                // Both {0} placeholders receive the submit number derived from ModuleName, so the
                // reset call and its CURR_SUB comparison refer to the same number.
                newMakroCode.Add(new KRLSnippetStatement(string.Format(
@"; interface to VW-standard routines
EXT VW (VW_COMMAND:IN, BOOL: IN, REAL:IN, REAL:IN, REAL:IN, REAL:IN, BOOL :IN, E6POS :IN )
RESET_MSG_DELAY ({0},(CURR_SUB=={0}))
", Functions.GetMakroSubmitNumber(ModuleName))));
            }
            else if (modulType == Functions.KnownTypes.MakroSG)
            {
                newMakroCode.Add(new KRLSnippetStatement(
@"; interface to basic routines
EXT  BAS (BAS_COMMAND  :IN,REAL  :IN )
; interface to VW-standard routines
EXT VW (VW_COMMAND:IN, BOOL: IN, REAL:IN, REAL:IN, REAL:IN, REAL:IN, BOOL :IN, E6POS :IN )
; interface select routine
EXTFCT INT  SELECT (SUBTYPE  :IN,INT  :IN,BOOL  :IN,ARI_TYP  :IN,INT  :IN,BOOL_TYP  :IN,INT  :IN,BOOL  :IN)
SPS_N=-1
"));
                // The SG type gets this second snippet after the declarations, so the interrupt
                // command follows SPS_N=-1 in the output.
                newMakroCode.Add(new KRLSnippetStatement(
@"INTERRUPT OFF 84"));

            }

            return newMakroCode;
        }

        // Processing the PTP
        private void ProcessPTPMotion(TreeNode thisStatement)
        {
            // Only records the fold for this PTP node. It is written out when PostProcessStatement
            // sees the same node finish, and any fold still pending in currentParentFold is
            // replaced without being written.
            currentParentFold = new KrlVwPTPFoldStatement((PTPMotion)thisStatement);
        }

        // Processing the KPTP
        private void ProcessKPTPMotion(TreeNode thisStatement)
        {
            // Same pattern as the PTP handler, for a KPTP node; the cast throws if the node has
            // another type.
            currentParentFold = new KrlVwKPTPFoldStatement((KPTPMotion)thisStatement);
        }

        // Processing the LIN
        private void ProcessLINMotion(TreeNode thisStatement)
        {
            // Same pattern for a LIN node: the fold waits in currentParentFold until its node is
            // post-processed.
            currentParentFold = new KrlVwLINFoldStatement((LINMotion)thisStatement);
        }

        // Processing the CIRC
        private void ProcessCIRCMotion(TreeNode thisStatement)
        {
            // Same pattern for a CIRC node; a cast failure leaves the previous pending fold in
            // place.
            currentParentFold = new KrlVwCIRCFoldStatement((CIRCMotion)thisStatement);
        }

        // Processing the KLIN
        private void ProcessKlinMotion(TreeNode thisStatement)
        {
            // Same pattern for a KLIN node.
            currentParentFold = new KrlVwKLINFoldStatement((KLINMotion)thisStatement);
        }
        // Processing the KCIRC
        private void ProcessKcircMotion(TreeNode thisStatement)
        {
            // Same pattern for a KCIRC node.
            currentParentFold = new KrlVwKCIRCFoldStatement((KCIRCMotion)thisStatement);
        }
        // Processing the SUCHEN
        private void ProcessSearchMotion(TreeNode thisStatement)
        {
            // Same pattern for a search node. PostProcessStatement treats SearchMotion specially
            // when deciding on second trigger cases.
            currentParentFold = new KrlVwSuchenFoldStatement((SearchMotion)thisStatement);
        }
        #region Spline

        // Processing the SPLINE BLOCK
        private void ProcessSplineBlock(TreeNode thisStatement)
        {
            // Starts a fresh collection for this spline block and drops any previous one. The
            // block fold becomes its first element and also holds a reference to the collection.
            splineBlockStatements = new KRLStatementCollection();
            currentParentFold = new Spline.KrlVwSplineBlockFoldStatement((SplineBlock)thisStatement, splineBlockStatements);
            splineBlockStatements.Add(currentParentFold);
        }

        // Processing the SPLINE movment
        private void ProcessSplineMovement(TreeNode thisStatement)
        {
            // The fold receives the current collection, which is null when no spline block has
            // been processed yet.
            currentParentFold = new Spline.KrlVwSplFoldStatement((SplineMovement)thisStatement, splineBlockStatements);
            // Without a started block, the movement still becomes currentParentFold but is not
            // added to any block collection.
            if (splineBlockStatements != null)
            {
                splineBlockStatements.Add(currentParentFold);
            }
        }

        // Processing the END SPLINE movment
        private void ProcessEndSplineMovement(TreeNode thisStatement)
        {
            // The end fold gets the same collection, so it can refer to the movements gathered
            // since the block began.
            currentParentFold = new Spline.KrlVwEndSplFoldStatement((EndSplineMovement)thisStatement, splineBlockStatements);
            if (splineBlockStatements != null)
            {
                splineBlockStatements.Add(currentParentFold);
            }
        }
        // Processing the SINGLE SPLINE movment
        private void ProcessSingleSplineMovement(TreeNode thisStatement)
        {
            // A single spline is not tied to splineBlockStatements and is handled like the plain
            // motion types.
            currentParentFold = new Spline.KrlVwSingleSplineFoldStatement((SingleSplineMovement)thisStatement);
        }
        #endregion Spline

        //Processing the MakroStep (MStep)
        private void PreProcessStatement(TreeNode thisStatement)
        {
            // Marks that a definition step has seen no children yet. PostProcessStatement clears
            // the mark when a non-error statement finishes. If the mark is still set when the
            // definition itself finishes, it inserts an empty fold into the step.
            if (modulType == Functions.KnownTypes.MakroStep && thisStatement is MacroStep && ((MacroStep)thisStatement).IsDefinition)
            {
                stepCommandWithoutChilds = true;
            }
        }

        private void PostProcessStatement(TreeNode thisStatement)
        {
            // An exception in any of these steps stops the remaining ones for this node and is not
            // passed on to the caller.
            try //Process Ende of each one node
            {
                // Acts only when the finished node is the one whose fold is pending. Other nodes
                // that finish while a fold is pending fall through to the macro step branch.
                if (currentParentFold != null && currentParentFold.MotionNode == thisStatement)
                {
                    // Folds without a base are written only when ConvertVersionWithoutBase allows
                    // it; otherwise they are logged and dropped.
                    if (currentParentFold.IsVersionWithBase || ConvertVersionWithoutBase)
                    {
                        // The advance strings are read from the helpers before the helpers are
                        // replaced below, so each fold gets the values gathered for its own
                        // motion. P1 is read with true and P2 with false.
                        currentParentFold.advanceValueP1 = advHelper.GetAdvanceString(true);
                        currentParentFold.advanceValueP2 = advHelper.GetAdvanceString(false);
                        currentParentFold.advanceValueP1AnaVprp = analogAdv.GetAdvanceString(true);
                        currentParentFold.advanceValueP2AnaVprp = analogAdv.GetAdvanceString(false);
                        currentParentFold.TerminateCodeGeneration();
                        mainMethode.Statements.Add(currentParentFold);

                        // The trigger cases of every written fold go into the shared SPS trigger
                        // switch.
                        spsTrigSwitch.CaseStatements.AddRange(currentParentFold.Trigger1Cases);

                        // Have second trigger to process
                        if (currentParentFold.MakeSecondTrigger || currentParentFold.NeedAnaVprop() && !(thisStatement is SearchMotion))
                        {
                            // && binds tighter than ||, so a SearchMotion is excluded only from
                            // the analog Vprop condition. It still gets its second trigger cases
                            // when MakeSecondTrigger is true.
                            spsTrigSwitch.CaseStatements.AddRange(currentParentFold.Trigger2Cases);
                        }

                        // Indexes are needed for second trigger for Vprop of analog output
                        lastTrigIndex = currentParentFold.GetFreeTriggerIndex;
                        // Both indices are overwritten by each written fold, so afterwards they
                        // describe that fold.
                        lastPointIndex = currentParentFold.ActPointIndex;

                        // Declarations are skipped entirely when noDeclarations is set.
                        if (!noDeclarations)
                        {
                            // A hidden end-spline fold is still written to the main method but
                            // adds no variable declarations to the module.
                            if (!(currentParentFold is KrlVwEndSplFoldStatement && ((KrlVwEndSplFoldStatement)currentParentFold).IsHiddenEndspline))
                            {
                                currentKrlModule.Members.AddRange(currentParentFold.GetVarDeclarations());
                            }
                        }
                        // The finished fold stays reachable through lastParentFold. Clearing
                        // currentParentFold means the next motion starts with nothing pending.
                        lastParentFold = currentParentFold;
                        currentParentFold = null;

                        //reset advance value
                        advHelper = new AdvanceHelper();
                        // With fresh helpers, advance values collected after this point belong
                        // only to the next motion.
                        analogAdv = new AnalogAdv();
                    }
                    else
                    {
                        // On this path the fold text and each inner fold's text are logged. The
                        // helpers are not reset, so advance values gathered so far carry over to
                        // the next motion.
                        LogText(string.Format("Movement command without base: {0}", currentParentFold.TextWithoutBase.Trim()));
                        foreach (KRLFoldStatement statement in currentParentFold.Statements)
                        {
                            LogText(string.Format(" {0}", statement.Text));
                        }
                        currentParentFold = null;
                    }
                }
                else if (modulType == Functions.KnownTypes.MakroStep)
                {
                    // In macro step modules, the end of a definition step moves the collected
                    // stepStatement into the main method and clears it.
                    if (thisStatement is MacroStep && ((MacroStep)thisStatement).IsDefinition)
                    {
                        // A step still marked as having no children gets an empty ;FOLD/;ENDFOLD
                        // pair added to its statements.
                        if (stepCommandWithoutChilds && stepStatement != null)
                        {
                            stepStatement.Statements.Add(new KRLSnippetStatement(";FOLD 1:;%{SE} %MKUKATPVW"));
                            stepStatement.Statements.Add(new KRLSnippetStatement(";ENDFOLD"));
                        }
                        mainMethode.Statements.Add(stepStatement);
                        stepStatement = null;
                    }
                    else if (stepStatement != null && !(thisStatement is ErrorStatement))
                    {
                        // Any non-error statement finishing while a step is open counts as a
                        // child, so error statements alone leave the step marked as empty.
                        stepCommandWithoutChilds = false;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        #region Processing methodes of fragment expressions
        // Integer literal.
        private int ReadIntegerLiteral(Operand thisOperand)
        {
            // Appends the literal to the shared expression text and returns its value. It returns
            // 0 if the operand is not an IntegerLiteral, in which case nothing is appended.
            bool needTrenner;
            IntegerLiteral readValue;
            string operatorString;
            int result;
            try
            {
                needTrenner = false;
                readValue = (IntegerLiteral)thisOperand;

                // if it's a negative number
                if (readValue.Value < 0)
                {
                    // if before it stands an other operator we insert inner bracket so that it is clear to krl-compiler that this is literal expression
                    operatorString = currentExpressionString.ToString().Trim();
                    // Only the last non-blank character of the text built so far decides the
                    // parentheses. For example, after "A - " the value -5 is written as "A -
                    // (-5)". At the start, after "(" or after " == ", it stays "-5".
                    if (operatorString.Length > 0)
                    {
                        operatorString = operatorString.Substring(operatorString.Length - 1);
                        if ("+-/*".IndexOf(operatorString, StringComparison.Ordinal) >= 0)
                        {
                            needTrenner = true;
                        }
                    }
                }

                // Non-negative values are never parenthesized, because needTrenner only becomes
                // true for negative ones.
                if (needTrenner)
                {
                    currentExpressionString.AppendFormat("({0})", readValue.Value.ToString());
                }
                else
                {
                    currentExpressionString.Append(readValue.Value.ToString());
                }
                result = readValue.Value;
            }
            catch (Exception)
            {
                result = 0;
            }
            return result;
        }

        // Boolean literal.
        private int ReadBooleanLiteral(Operand thisOperand)
        {
            try
            {
                // Only the value 1 produces TRUE. 0 and any other value produce FALSE and return
                // 0.
                if (((BooleanLiteral)thisOperand).Value == 1)
                {
                    currentExpressionString.Append("TRUE");
                    return 1;
                }
                else
                {
                    currentExpressionString.Append("FALSE");
                    return 0;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }


        // Digital output.
        private int ReadDigitalOutput(Operand thisOperand)
        {
            // Like the other element readers, this appends the KRL expression that FoldConstants
            // builds for the operand and returns 0, since no value is evaluated during generation.
            // A cast failure appends nothing.
            try
            {
                currentExpressionString.Append(FoldConstants.GetKrlExpression((ElementOperand)thisOperand));
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        // Digital output.
        private void WriteDigitalOutput(Operand thisOperand, int theNewValue)
        {
            // Only the operand's expression is appended; theNewValue does not appear in the text.
            try
            {
                currentExpressionString.Append(FoldConstants.GetKrlExpression((ElementOperand)thisOperand));
            }
            catch (Exception)
            {
            }
        }

        // Digital input.
        private int ReadDigitalInput(Operand thisOperand)
        {
            // Returns 0 whether or not the append succeeds, so the result cannot tell a failure
            // from success.
            try
            {
                currentExpressionString.Append(FoldConstants.GetKrlExpression((ElementOperand)thisOperand));
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        // Flag.
        private int ReadFlag(Operand thisOperand)
        {
            // A flag is written through the same FoldConstants expression as the other element
            // operands.
            try
            {
                currentExpressionString.Append(FoldConstants.GetKrlExpression((ElementOperand)thisOperand));
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        // Flag.
        private void WriteFlag(Operand thisOperand, int theNewValue)
        {
            // The written text is the same as what ReadFlag produces for this operand.
            try
            {
                currentExpressionString.Append(FoldConstants.GetKrlExpression((ElementOperand)thisOperand));
            }
            catch (Exception)
            {
            }
        }


        // Merker.
        private int ReadMerker(Operand thisOperand)
        {
            // If the operand is not an ElementOperand, the cast throws before anything is
            // appended, and 0 is returned.
            try
            {
                currentExpressionString.Append(FoldConstants.GetKrlExpression((ElementOperand)thisOperand));

                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        // Merker.
        private void WriteMerker(Operand thisOperand, int theNewValue)
        {
            // Appends only the target expression; the surrounding assignment text is not built
            // here.
            try
            {
                currentExpressionString.Append(FoldConstants.GetKrlExpression((ElementOperand)thisOperand));
            }
            catch (Exception)
            {
            }
        }

        // Timer / Counter.
        private int ReadTimerFlag(Operand thisOperand)
        {
            // Unlike ReadTimer, this reader adds no scaling factor.
            try
            {
                currentExpressionString.Append(FoldConstants.GetKrlExpression((ElementOperand)thisOperand));

                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        // SensorFlag
        private int ReadSensorFlag(Operand thisOperand)
        {
            // Appends the sensor flag expression unchanged and returns 0.
            try
            {
                currentExpressionString.Append(FoldConstants.GetKrlExpression((ElementOperand)thisOperand));

                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }


        // Interger counter.
        private int ReadIntegerCounter(Operand thisOperand)
        {
            // The counter's value is not read; only its KRL expression enters the text.
            try
            {
                currentExpressionString.Append(FoldConstants.GetKrlExpression((ElementOperand)thisOperand));
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        // Interger counter.
        private void WriteIntegerCounter(Operand thisOperand, int theNewValue)
        {
            // Same text as ReadIntegerCounter produces for the operand.
            try
            {
                currentExpressionString.Append(FoldConstants.GetKrlExpression((ElementOperand)thisOperand));
            }
            catch (Exception)
            {
            }
        }

        // Binary output.
        private int ReadBinaryOutput(Operand thisOperand)
        {
            // Returns 0 whether or not the append succeeds, like the other element readers.
            try
            {
                currentExpressionString.Append(FoldConstants.GetKrlExpression((ElementOperand)thisOperand));
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        // Binary output.
        private void WriteBinaryOutput(Operand thisOperand, int theNewValue)
        {
            // Same text as ReadBinaryOutput produces for the operand.
            try
            {
                currentExpressionString.Append(FoldConstants.GetKrlExpression((ElementOperand)thisOperand));
            }
            catch (Exception)
            {
            }
        }

        // Binary input.
        private int ReadBinaryInput(Operand thisOperand)
        {
            // A cast failure leaves the expression text unchanged.
            try
            {
                currentExpressionString.Append(FoldConstants.GetKrlExpression((ElementOperand)thisOperand));
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        // Analog output.
        private int ReadAnalogOutput(Operand thisOperand)
        {
            try
            {
                // Scales the analog output in the text: an expression X is appended as "X*10000".
                currentExpressionString.AppendFormat("{0}*10000", FoldConstants.GetKrlExpression((ElementOperand)thisOperand));
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        // Analog output.
        private void WriteAnalogOutput(Operand thisOperand, int theNewValue)
        {
            try
            {
                // Appended without the *10000 factor used by ReadAnalogOutput, so a write target
                // appears as the bare expression.
                currentExpressionString.Append(FoldConstants.GetKrlExpression((ElementOperand)thisOperand));
            }
            catch (Exception)
            {
            }
        }

        // Analog input.
        private int ReadAnalogInput(Operand thisOperand)
        {
            try
            {
                // Analog inputs get the same *10000 scaling as analog output reads.
                currentExpressionString.AppendFormat("{0}*10000", FoldConstants.GetKrlExpression((ElementOperand)thisOperand));
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        // Timer.
        private int ReadTimer(Operand thisOperand)
        {
            try
            {
                // Timer reads are scaled by 0.01: an expression T becomes "T*0.01".
                currentExpressionString.AppendFormat("{0}*0.01", FoldConstants.GetKrlExpression((ElementOperand)thisOperand));
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        // Timer.
        private void WriteTimer(Operand thisOperand, int theNewValue)
        {
            try
            {
                // Appended without the *0.01 factor that ReadTimer adds.
                currentExpressionString.Append(FoldConstants.GetKrlExpression((ElementOperand)thisOperand));
            }
            catch (Exception)
            {
            }
        }

        // ExAxis.
        private int ReadExAxis(Operand thisOperand)
        {
            try
            {
                // External axis values are appended unscaled.
                currentExpressionString.Append(FoldConstants.GetKrlExpression((ElementOperand)thisOperand));
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        // Robot axis.
        private int ReadAxis(Operand thisOperand)
        {
            try
            {
                // Robot axis values are appended unscaled, like external axes.
                currentExpressionString.Append(FoldConstants.GetKrlExpression((ElementOperand)thisOperand));
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }


        /// Analog Vprop. 
        private int ReadAnalogVprop(Operand thisOperand)
        {
            // currently not in use
            return 0;
        }

        // Analog Vprop.
        private void WriteAnalogVprop(Operand thisOperand, int theNewValue)
        {
            // currently not in use
        }

        // Binary Vprop.
        private int ReadBinaryVprop(Operand thisOperand)
        {
            // currently not in use
            return 0;
        }

        // Binary Vprop.
        private void WriteBinaryVprop(Operand thisOperand, int theNewValue)
        {
            // currently not  in use
        }
        // Analog offset.
        private int ReadAnalogOffset(Operand thisOperand)
        {
            // currently not in use
            return 0;
        }

        // Analog offset.
        private void WriteAnalogOffset(Operand thisOperand, int theNewValue)
        {
            // currently not in use
        }

        // MakroPar.
        private int ReadMakroPar(Operand thisOperand)
        {
            try
            {
                // Macro parameters are appended as the expression FoldConstants builds for them.
                currentExpressionString.Append(FoldConstants.GetKrlExpression((ElementOperand)thisOperand));
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        // ProgramRun.
        private int ReadProcPar(Operand thisOperand)
        {
            try
            {
                // Appended unchanged; 0 is returned as with every element reader.
                currentExpressionString.Append(FoldConstants.GetKrlExpression((ElementOperand)thisOperand));
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        // Open parens.
        private int ProcessParens(Operator thisOperator)
        {
            try
            {
                // Parentheses in the output come only from this node. The inner operand is written
                // between them through callbackSet, which dispatches back to these handlers.
                currentExpressionString.Append("(");
                thisOperator.RightOperand.ReadValue(callbackSet);
                currentExpressionString.Append(")");
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        // Addition.
        private int ProcessAddition(BinaryOperator thisOperator)
        {
            try
            {
                // Binary handlers write the left operand, then the operator with blanks, then the
                // right operand, recursing through callbackSet. No parentheses are added, so
                // Sub(A, Add(B, C)) without a Parens node yields "A - B + C".
                thisOperator.LeftOperand.ReadValue(callbackSet);
                currentExpressionString.Append(" + ");
                thisOperator.RightOperand.ReadValue(callbackSet);
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        // And.
        private int ProcessAnd(BinaryOperator thisOperator)
        {
            try
            {
                // The same in-order pattern; the result is 0 regardless of the operand values.
                thisOperator.LeftOperand.ReadValue(callbackSet);
                currentExpressionString.Append(" AND ");
                thisOperator.RightOperand.ReadValue(callbackSet);
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        // Division.
        private int ProcessDivision(BinaryOperator thisOperator)
        {
            try
            {
                thisOperator.LeftOperand.ReadValue(callbackSet);
                // The trimmed text ends in /, so a negative literal on the right is written in
                // parentheses.
                currentExpressionString.Append(" / ");
                thisOperator.RightOperand.ReadValue(callbackSet);
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        // Equal.
        private int ProcessEqual(BinaryOperator thisOperator)
        {
            try
            {
                thisOperator.LeftOperand.ReadValue(callbackSet);
                // Equality is emitted as ==.
                currentExpressionString.Append(" == ");
                thisOperator.RightOperand.ReadValue(callbackSet);
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }
        // GreaterThanOrEqual.
        private int ProcessGreaterThanOrEqual(BinaryOperator thisOperator)
        {
            try
            {
                thisOperator.LeftOperand.ReadValue(callbackSet);
                // Both sides are written in full before and after the >= operator.
                currentExpressionString.Append(" >= ");
                thisOperator.RightOperand.ReadValue(callbackSet);
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }
        // GreaterThan.
        private int ProcessGreaterThan(BinaryOperator thisOperator)
        {
            try
            {
                thisOperator.LeftOperand.ReadValue(callbackSet);
                // No grouping is added around either side of >.
                currentExpressionString.Append(" > ");
                thisOperator.RightOperand.ReadValue(callbackSet);
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }
        // LessThanOrEqual.
        private int ProcessLessThanOrEqual(BinaryOperator thisOperator)
        {
            try
            {
                thisOperator.LeftOperand.ReadValue(callbackSet);
                // Same in-order pattern for <=.
                currentExpressionString.Append(" <= ");
                thisOperator.RightOperand.ReadValue(callbackSet);
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }
        // LessThan.
        private int ProcessLessThan(BinaryOperator thisOperator)
        {
            try
            {
                thisOperator.LeftOperand.ReadValue(callbackSet);
                // Same in-order pattern for <.
                currentExpressionString.Append(" < ");
                thisOperator.RightOperand.ReadValue(callbackSet);
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }
        // Multiplication.
        private int ProcessMultiplication(BinaryOperator thisOperator)
        {
            try
            {
                thisOperator.LeftOperand.ReadValue(callbackSet);
                // The trimmed text ends in *, so ReadIntegerLiteral parenthesizes a negative right
                // operand, for example "A * (-2)".
                currentExpressionString.Append(" * ");
                thisOperator.RightOperand.ReadValue(callbackSet);
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }
        // NotEqual.
        private int ProcessNotEqual(BinaryOperator thisOperator)
        {
            try
            {
                thisOperator.LeftOperand.ReadValue(callbackSet);
                // Inequality is emitted as <>.
                currentExpressionString.Append(" <> ");
                thisOperator.RightOperand.ReadValue(callbackSet);
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        // Or.
        private int ProcessOr(BinaryOperator thisOperator)
        {
            try
            {
                thisOperator.LeftOperand.ReadValue(callbackSet);
                // No parentheses are added, so mixing OR and AND relies on Parens nodes in the
                // tree for grouping.
                currentExpressionString.Append(" OR ");
                thisOperator.RightOperand.ReadValue(callbackSet);
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        // Not.
        private int ProcessNot(Operator thisOperator)
        {
            try
            {
                // NOT is a prefix: only RightOperand is read, and no parentheses are added around
                // it. So NOT over A AND B yields "NOT A AND B" unless a Parens node wraps it.
                currentExpressionString.Append("NOT ");
                thisOperator.RightOperand.ReadValue(callbackSet);
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }
        // Subtraction.
        private int ProcessSubtraction(BinaryOperator thisOperator)
        {
            try
            {
                thisOperator.LeftOperand.ReadValue(callbackSet);
                // The trimmed text ends in -, so a following negative literal is written in
                // parentheses, as in "A - (-5)".
                currentExpressionString.Append(" - ");
                thisOperator.RightOperand.ReadValue(callbackSet);
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }
        #endregion Processing methodes of fragment expressions

    }
}
