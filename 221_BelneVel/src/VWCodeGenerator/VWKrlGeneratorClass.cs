using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.KrcFileLib.Code.KRLDOM;
using BRAVIDOR.KRC.VW.Design;
using BelneVel.KrcFileLib;
using BelneVel.ElraVio;






namespace BelneVel.VWCodeGenerator
{
    public partial class VWKrlGenerator
  {
		private void ProcessBooleanAssignment(TreeNode thisStatement)
        {
            try
            {
                var boolAssignmentStmt = thisStatement as BooleanAssignment;
                // The module type decides the output. Sequence-type modules add to the current SPS
                // fold, macro types add to the method, and any other type produces no output.
                switch (modulType)
                {
                    case Functions.KnownTypes.Folge:
                    case Functions.KnownTypes.Up:
                        SpsBooleanAssignment(boolAssignmentStmt, boolAssignmentStmt.SourceString.Trim());
                        break;
                    case Functions.KnownTypes.Makro:
                    case Functions.KnownTypes.MakroSG:
                    case Functions.KnownTypes.MakroSPS:
                    case Functions.KnownTypes.MakroSAW:
                    case Functions.KnownTypes.MakroTrigger:
                    case Functions.KnownTypes.MakroStep:
                    case Functions.KnownTypes.MakroNeustart:
                    case Functions.KnownTypes.MakroSubmit:
                        RegularBooleanAssignment(boolAssignmentStmt, boolAssignmentStmt.SourceString.Trim());
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // A failure is logged together with the statement's source text and is not
                // rethrown, so one bad statement does not stop the rest of the program being
                // generated.
                LogText(string.Format("{0}: {1}",ErrorClassification(ex), ((BooleanAssignment)thisStatement).SourceString.Trim()));
            }
        }

        /// <summary>
        /// Creates an SPS fold for a boolean assignment.
        /// </summary>
        /// <param name="boolAssignmentStmt">
        /// The Ctoolboolean assignment statement.
        /// </param>
        /// <param name="sourceString">
        /// The source string to use in a tooltip.
        /// </param>
        private void SpsBooleanAssignment(BooleanAssignment boolAssignmentStmt, string sourceString)
        {
            KrlVwSpsFoldStatement spsFoldBoolAssignment;
            // Compare commands are tagged BOCMP and plain assignments BOASG. Both tags use the
            // same assignment text as their body.
            if (Functions.IsCompareCommand(sourceString))
            {
                // The string array holds the tooltip data: its second entry is the source text and
                // its third is the fold tag.
                spsFoldBoolAssignment = new KrlVwSpsFoldStatement(sourceString, "VW_SPS", "BOCMP", currentParentFold.MakeSecondTrigger, new string[] { null, sourceString, "BOCMP" });
            }
            else
            {
                 spsFoldBoolAssignment = new KrlVwSpsFoldStatement(sourceString, "VW_SPS", "BOASG", currentParentFold.MakeSecondTrigger, new string[] { null, sourceString, "BOASG" });
            }
            MakeBooleanAssignment(boolAssignmentStmt);
            // The snippet is built only after MakeBooleanAssignment has filled the shared buffer.
            // Taking the buffer text any earlier would pick up the previous statement's
            // expression.
            spsFoldBoolAssignment.TriggerStatements.Add(new KRLSnippetStatement(currentExpressionString.ToString()));
            currentParentFold.SpsStatements.Add(spsFoldBoolAssignment);
        }

        /// <summary>
        /// Creates a regular fold for a boolean assignment.
        /// </summary>
        /// <param name="boolAssignmentStmt">
        /// The Ctoolboolean assignment statement.
        /// </param>
        /// <param name="sourceString">
        /// The source string to use in a tooltip.
        /// </param>
        private void RegularBooleanAssignment(BooleanAssignment boolAssignmentStmt, string sourceString)
        {
            KrlVwMakroFoldStatement myMakroFoldStatement;
            // In macros, the comparison check is made on the parsed statement, whereas the SPS
            // path checks the source string.
            if (FoldConstants.IsComparison(boolAssignmentStmt))
            {
                myMakroFoldStatement = new KrlVwMakroFoldStatement(sourceString, "VW_SPS", "BOCMP", modulType);
            }
            else
            {
                myMakroFoldStatement = new KrlVwMakroFoldStatement(sourceString, "VW_SPS", "BOASG", modulType);
            }
            MakeBooleanAssignment(boolAssignmentStmt);
            myMakroFoldStatement.Statements.Add(new KRLSnippetStatement(currentExpressionString.ToString()));
            // Step macros collect their folds in the step statement, and other macros collect
            // theirs directly in the main method.
            if (modulType == Functions.KnownTypes.MakroStep)
            {
                stepStatement.Statements.Add(myMakroFoldStatement);
            }
            else
            {
                mainMethode.Statements.Add(myMakroFoldStatement);
            }
        }

        /// <summary>
        /// Makes the boolean assignment.
        /// </summary>
        /// <param name="boolAssignmentStmt">
        /// The bool assignment stmt.
        /// </param>
        private void MakeBooleanAssignment(BooleanAssignment boolAssignmentStmt)
        {
            // The expression buffer is shared by every statement, and the read and write callbacks
            // append to it, so it must be emptied first or the previous statement's text would
            // leak into this one.
            currentExpressionString.Length = 0;
            // The order of these calls is the order of the text: target, then " = ", then the new
            // value. Swapping them would produce a reversed assignment.
            boolAssignmentStmt.Target.WriteValue(callbackSet, 0);
            currentExpressionString.Append(" = ");
            boolAssignmentStmt.NewValue.ReadValue(callbackSet);
        }

        private void ProcessIntegerAssignment(TreeNode thisStatement)
        {
            try
            {
                var intAssignmentStmt = thisStatement as IntegerAssignment;
                // Each check is a separate if, so a module type that matches neither list produces
                // no output.
                if (modulType == Functions.KnownTypes.Folge | modulType == Functions.KnownTypes.Up)
                {
                    SpsIntegerAssignment(intAssignmentStmt, intAssignmentStmt.SourceString.Trim());
                }
                if (modulType == Functions.KnownTypes.Makro | modulType == Functions.KnownTypes.MakroSG | modulType == Functions.KnownTypes.MakroSPS
                    | modulType == Functions.KnownTypes.MakroTrigger | modulType == Functions.KnownTypes.MakroStep | modulType == Functions.KnownTypes.MakroSubmit)
                {
                    RegularIntegerAssignment(intAssignmentStmt, intAssignmentStmt.SourceString.Trim());
                }
            }
            catch (Exception ex)
            {
                LogText(string.Format("{0}: {1}", ErrorClassification(ex), ((IntegerAssignment)thisStatement).SourceString.Trim()));
            }
        }

        /// <summary>
        /// Creates an SPS fold for an integer assignment.
        /// </summary>
        /// <param name="intAssignmentStmt">
        /// The Ctoolinteger assignment statement.
        /// </param>
        /// <param name="sourceString">
        /// The source string to use in a tooltip.
        /// </param>
        private void SpsIntegerAssignment(IntegerAssignment intAssignmentStmt, string sourceString)
        {
            var foldIntegerAssignment = new KrlVwSpsFoldStatement(sourceString, "VW_SPS", "ARIASG", currentParentFold.MakeSecondTrigger, new string[] { null, sourceString, "ARIASG" });
            MakeIntAssignment(intAssignmentStmt);
            foldIntegerAssignment.TriggerStatements.Add(new KRLSnippetStatement(currentExpressionString.ToString()));
            currentParentFold.SpsStatements.Add(foldIntegerAssignment);
        }

        /// <summary>
        /// Creates a regular fold for an integer assignment.
        /// </summary>
        /// <param name="intAssignmentStmt">
        /// The Ctoolinteger assignment statement.
        /// </param>
        /// <param name="sourceString">
        /// The source string to use in a tooltip.
        /// </param>
        private void RegularIntegerAssignment(IntegerAssignment intAssignmentStmt, string sourceString)
        {
            var myMakroFoldStatement = new KrlVwMakroFoldStatement(sourceString, "VW_SPS", "ARIASG", modulType);
            MakeIntAssignment(intAssignmentStmt);
            myMakroFoldStatement.Statements.Add(new KRLSnippetStatement(currentExpressionString.ToString()));
            if (modulType == Functions.KnownTypes.MakroStep)
            {
                stepStatement.Statements.Add(myMakroFoldStatement);
            }
            else
            {
                mainMethode.Statements.Add(myMakroFoldStatement);
            }
        }

        /// <summary>
        /// Makes the int assignment.
        /// </summary>
        /// <param name="intAssignmentStmt">
        /// The int assignment stmt.
        /// </param>
        private void MakeIntAssignment(IntegerAssignment intAssignmentStmt)
        {
            // The buffer is reset here because ReadValue appends through callbackSet rather than
            // returning text.
            currentExpressionString.Length = 0;
            // Counters and binary outputs share one call form and differ only in the selector.
            // Everything that is not an IntegerCounter is written as #BINOUT.
            if (intAssignmentStmt.Target is IntegerCounter)
            {
                currentExpressionString.Append("VW(#COUNTER,");
            }
            else
            {
                currentExpressionString.Append("VW(#BINOUT,");
            }
            intAssignmentStmt.Condition.ReadValue(callbackSet);
            // The target must be an ElementOperand, because only its Index reaches the output. For
            // a target index 5 and a new value 3, the result is
            // "MELLETOR(#COUNTER,<condition>,5,3)".
            currentExpressionString.Append(string.Format(",{0},", intAssignmentStmt.Target.Index));
            intAssignmentStmt.NewValue.ReadValue(callbackSet);
            currentExpressionString.Append(")");
        }

        private void ProcessStartTimer(TreeNode thisStatement)
        {
            try
            {
                StartTimer startTimer = thisStatement as StartTimer;
                if (modulType == Functions.KnownTypes.Folge | modulType == Functions.KnownTypes.Up)
                {
                    SpsStartTimer(startTimer);
                }
                if (modulType == Functions.KnownTypes.Makro | modulType == Functions.KnownTypes.MakroSG | modulType == Functions.KnownTypes.MakroSPS
                    | modulType == Functions.KnownTypes.MakroTrigger | modulType == Functions.KnownTypes.MakroStep | modulType == Functions.KnownTypes.MakroSubmit)
                {
                    RegularStartTimer(startTimer);
                }
            }
            catch (Exception ex)
            {
                LogText(string.Format("{0}: {1}", ErrorClassification(ex), ((StartTimer)thisStatement).SourceString.Trim()));
            }
        }

        /// <summary>
        /// Creates an SPS fold for a start timer statement.
        /// </summary>
        /// <param name="startTimer">
        /// The start timer.
        /// </param>
        private void SpsStartTimer(StartTimer startTimer)
        {
            string sourceString = startTimer.SourceString.Trim().Trim();
            KrlVwSpsFoldStatement returnFold = new KrlVwSpsFoldStatement(sourceString, "VW_SPS", "TASG", currentParentFold.MakeSecondTrigger, new string[] { null, sourceString, "TASG" });
            MakeTimerStartFunction(startTimer);
            returnFold.TriggerStatements.Add(new KRLSnippetStatement(currentExpressionString.ToString()));
            currentParentFold.SpsStatements.Add(returnFold);
        }

        /// <summary>
        /// Creates a regular fold for a timer start.
        /// </summary>
        /// <param name="startTimer">
        /// The start timer.
        /// </param>
        private void RegularStartTimer(StartTimer startTimer)
        {
            var myMakroFoldStatement = new KrlVwMakroFoldStatement(startTimer.SourceString.Trim().Trim(), "VW_SPS", "TASG", modulType);
            MakeTimerStartFunction(startTimer);
            myMakroFoldStatement.Statements.Add(new KRLSnippetStatement(currentExpressionString.ToString()));
            if (modulType == Functions.KnownTypes.MakroStep)
            {
                stepStatement.Statements.Add(myMakroFoldStatement);
            }
            else
            {
                mainMethode.Statements.Add(myMakroFoldStatement);
            }
        }

        /// <summary>
        /// Makes the timer start function.
        /// </summary>
        /// <param name="startTimer">
        /// The start timer.
        /// </param>
        private void MakeTimerStartFunction(StartTimer startTimer)
        {
            currentExpressionString.Length = 0;
            currentExpressionString.Append("VW(#SET_TIME,");
            startTimer.Condition.ReadValue(callbackSet);
            // The 0 after the timer index marks a start. For timer 2 with a start value of 50, the
            // output is "MELLETOR(#SET_TIME,<condition>,2,0,50)".
            currentExpressionString.Append(string.Format(",{0},0,", startTimer.MyTimer.Index));
            startTimer.StartValue.ReadValue(callbackSet);
            currentExpressionString.Append(")");
        }

        private void ProcessStopTimer(TreeNode thisStatement)
        {
            try
            {
                StopTimer stopTimer = thisStatement as StopTimer;
                if (modulType == Functions.KnownTypes.Folge | modulType == Functions.KnownTypes.Up)
                {
                    SpsStopTimer(stopTimer);
                }
                if (modulType == Functions.KnownTypes.Makro | modulType == Functions.KnownTypes.MakroSG | modulType == Functions.KnownTypes.MakroSPS
                    | modulType == Functions.KnownTypes.MakroTrigger | modulType == Functions.KnownTypes.MakroStep | modulType == Functions.KnownTypes.MakroSubmit)
                {
                    RegularStopTimer(stopTimer);
                }
            }
            catch (Exception ex)
            {
                LogText(string.Format("{0}: {1}", ErrorClassification(ex), ((StopTimer)thisStatement).SourceString.Trim()));
            }
        }

        /// <summary>
        /// Creates an SPS fold for a stop timer statement.
        /// </summary>
        /// <param name="stopTimer">
        /// The statement that is to be wrapped in a fold and added to the inner SPS fold.
        /// </param>
        private void SpsStopTimer(StopTimer stopTimer)
        {
            string sourceString = stopTimer.SourceString.Trim();
            KrlVwSpsFoldStatement returnFold = new KrlVwSpsFoldStatement(sourceString, "VW_SPS", "TSTOP", currentParentFold.MakeSecondTrigger, new string[] { null, sourceString, "TSTOP" });
            MakeStopTimerFunction(stopTimer);
            returnFold.TriggerStatements.Add(new KRLSnippetStatement(currentExpressionString.ToString()));
            currentParentFold.SpsStatements.Add(returnFold);
        }

        /// <summary>
        /// Creates a regular fold for a timer stop.
        /// </summary>
        /// <param name="stopTimer">
        /// The stop timer.
        /// </param>
        private void RegularStopTimer(StopTimer stopTimer)
        {
            var myMakroFoldStatement = new KrlVwMakroFoldStatement(stopTimer.SourceString.Trim(), "VW_SPS", "TSTOP", modulType);
            MakeStopTimerFunction(stopTimer);
            myMakroFoldStatement.Statements.Add(new KRLSnippetStatement(currentExpressionString.ToString()));
            if (modulType == Functions.KnownTypes.MakroStep)
            {
                stepStatement.Statements.Add(myMakroFoldStatement);
            }
            else
            {
                mainMethode.Statements.Add(myMakroFoldStatement);
            }
        }

        /// <summary>
        /// Makes the timer stop function.
        /// </summary>
        /// <param name="stopTimer">
        /// The stop timer.
        /// </param>
        private void MakeStopTimerFunction(StopTimer stopTimer)
        {
            currentExpressionString.Length = 0;
            currentExpressionString.Append("VW(#SET_TIME,");
            stopTimer.Condition.ReadValue(callbackSet);
            // A stop uses the same #SET_TIME call with the flag set to 1 and the value fixed at 0,
            // so timer 2 gives "MELLETOR(#SET_TIME,<condition>,2,1,0)". No value operand is read
            // here.
            currentExpressionString.Append(string.Format(",{0},1,0)", stopTimer.MyTimer.Index));
        }

        private void ProcessPulse(TreeNode thisStatement)
        {
            try
            {
                var pulse = thisStatement as Pulse;
               
                // Pulses in macros are generated only for Makro, MakroSG and MakroSubmit.
                if (modulType == Functions.KnownTypes.Folge || modulType == Functions.KnownTypes.Up)
                {
                    SPSPulse(pulse);
                }
                if (modulType == Functions.KnownTypes.Makro || modulType == Functions.KnownTypes.MakroSG || modulType == Functions.KnownTypes.MakroSubmit)
                {
                    RegularPulse(pulse);
                }
                
            }
            catch (Exception ex)
            {
                LogText(string.Format("{0}: {1}",ErrorClassification(ex), ((Pulse)thisStatement).SourceString.Trim()));
            }
        }

        /// <summary>
        /// This function produces a fold containing one snippet statement.
        /// </summary>
        /// <param name="pulse">
        /// Ctoolpulse object.
        /// </param>
        private void SPSPulse(Pulse pulse)
        {
            var spsfoldStatement = new KrlVwSpsFoldStatement(
                pulse.SourceString.Trim(),
                "VW_SPS",
                "PULS",
                currentParentFold.MakeSecondTrigger,
                new string[] { null, pulse.SourceString.Trim(), "PULS" });
            MakePulseFunction(pulse);
            spsfoldStatement.TriggerStatements.Add(new KRLSnippetStatement(currentExpressionString.ToString()));
            currentParentFold.SpsStatements.Add(spsfoldStatement);
        }

        private void RegularPulse(Pulse pulse)
        {
            // This constructor call passes no module type, unlike the assignment and timer macro
            // folds.
            var makrofoldStatement = new KrlVwMakroFoldStatement(pulse.SourceString.Trim(), "VW_SPS", "PULS");
            MakePulseFunction(pulse);
            makrofoldStatement.Statements.Add(new KRLSnippetStatement(currentExpressionString.ToString()));
            mainMethode.Statements.Add(makrofoldStatement);
        }

        /// <summary>
        /// Formats the krl pulse function. The pulse function needs information from
        /// a Ctoolboolean expression thats why a boolean operand is needed. The number of the pulseOutput is literally
        /// needed in the function .
        /// </summary>
        /// <param name="pulse">
        /// <list type="bullet">
        /// <item>
        /// <description>
        /// <para> PulseDuration is the duration of the pulse.</para></description>
        /// </item>
        /// <item>
        /// <description> <para/><para> Uses the condition of the packaged CtoolBoolean</para></description>
        /// </item>
        /// </list>
        /// <para/>
        /// </param>
        private void MakePulseFunction(Pulse pulse)
        {
            // The operand is parsed from the pulse value's root token so that its number, index
            // and operator can be placed directly into the argument list.
            var boolOperOperand = new VWBooleanOperandExpression(pulse.PulseValue.RootToken);
            currentExpressionString.Length = 0;
            // This call writes the whole string with AppendFormat and does not use ReadValue. Its
            // arguments are the operand number, the operand index, the pulse duration, the target
            // index and the operator flag.
            currentExpressionString.AppendFormat(
            "VW(#VW_PULSE, TRUE, {0}, {1}, {2}, {3}, {4})",
                boolOperOperand.OperandNumber,
                boolOperOperand.OperandIndex,
                pulse.PulseDuration,
                pulse.PulseTarget.Index,
                boolOperOperand.OperatorToKrl == string.Empty ? "TRUE" : "FALSE");
            // The callbacks registered by the operand expression are removed after formatting, so
            // they do not keep appending to the shared buffer for later statements.
            boolOperOperand.RemoveCallbacks();
        }

        private void ProcessWarteBIS(TreeNode thisStatement)
        {
            try
            {
                var warteBis = thisStatement as ConditionalWaitBIS;
                if (modulType == Functions.KnownTypes.Folge || modulType == Functions.KnownTypes.Up)
                {
                    SpsWarteBIS(warteBis);
                }
                if (modulType == Functions.KnownTypes.Makro || modulType == Functions.KnownTypes.MakroSG || modulType == Functions.KnownTypes.MakroSubmit)
                {
                    RegularWarteBIS(warteBis);
                }
            }
            catch (Exception ex)
            {
                LogText(string.Format("{0}: {1}",ErrorClassification(ex), ((ConditionalWaitBIS)thisStatement).SourceString.Trim()));
            }
        }

        /// <summary>
        /// Creates an SPS fold for a wait for statement and adds it to the current SPS fold.
        /// </summary>
        /// <param name="warteBis">
        /// The wait until statement.
        /// </param>
        private void SpsWarteBIS(ConditionalWaitBIS warteBis)
        {
            var myRv = new KrlVwSpsFoldStatement(
                warteBis.SourceString.Trim(),
                "VW_SPS",
                "WBOASG",
                currentParentFold.MakeSecondTrigger,
                new string[] { null, warteBis.SourceString.Trim(), "WBOASG" });
            // The SPS fold holds the complete message, flag, wait and clear sequence as its
            // trigger statements.
            myRv.TriggerStatements.AddRange(MakeWaitForStatements(warteBis));
            currentParentFold.SpsStatements.Add(myRv);
        }

        /// <summary>
        /// Creates a regular fold for a wait for statement and adds it to the main method.
        /// </summary>
        /// <param name="warteBis">
        /// The wait until statement.
        /// </param>
        private void RegularWarteBIS(ConditionalWaitBIS warteBis)
        {
            var myRv = new KrlVwMakroFoldStatement(warteBis.SourceString.Trim(), "VW_SPS", "WBOASG");
            // Only submit macros use the variant without $LOOP_CONT, and the other macro types use
            // the global loop flag.
            if (modulType == Functions.KnownTypes.MakroSubmit)
            {
                myRv.Statements.AddRange(MakeWaitForStatementsWithoutLoopCondition(warteBis));
            }
            else
            {
                myRv.Statements.AddRange(MakeWaitForStatements(warteBis));
            }
            mainMethode.Statements.Add(myRv);
            // After a wait in the main method, approximation is switched off so that the motion
            // before the wait is not blended past it.
            SetNoApproximation();
        }

        /// <summary>
        /// Makes the wait for statements.
        /// </summary>
        /// <param name="warteBis">
        /// The wait until function.
        /// </param>
        /// <returns>
        /// The KRL statements.
        /// </returns>
        private KRLStatementCollection MakeWaitForStatements(ConditionalWaitBIS warteBis)
        {
            string message;
            currentExpressionString.Length = 0;
            warteBis.WaitCondition.ReadValue(callbackSet);
            // The wait condition's source text is shown as the loop message while the robot waits.
            // The statement list clears the message afterwards by overwriting it with blanks.
            message = string.Format("$LOOP_MSG[]=\"{0}\"", warteBis.WaitCondition.SourceString.Trim());
            return new KRLStatementCollection {
                    new KRLSnippetStatement(message),
                    new KRLSnippetStatement("$LOOP_CONT=TRUE"),
                    new KRLSnippetStatement(String.Format("WAIT FOR ({0}) OR (NOT $LOOP_CONT AND ($MODE_OP<>#EX))", currentExpressionString)),
                    new KRLSnippetStatement("$LOOP_MSG[]=\"                                                                                                                                \"")};
        }

        private KRLStatementCollection MakeWaitForStatementsWithoutLoopCondition(ConditionalWaitBIS warteBis)
        {
            currentExpressionString.Length = 0;
            warteBis.WaitCondition.ReadValue(callbackSet);
            // A submit macro keeps its own message and continue slots, indexed by the number taken
            // from the module name. That is why it cannot use the global $LOOP_MSG and $LOOP_CONT.
            string number = Functions.GetMakroSubmitNumber(ModuleName);
            string message = string.Format("MS_LOOP_MSG[{0}].LOOP_INFO[]=\"{1}\"", number, warteBis.WaitCondition.SourceString.Trim());
            return new KRLStatementCollection{
                    new KRLSnippetStatement(message),
                    new KRLSnippetStatement(string.Format("SET_MSG_DELAY ({0},(CURR_SUB=={0}))",number)),
                    new KRLSnippetStatement(string.Format("WAIT FOR ({0}) OR (NOT MS_LOOP_CONT[{1}] AND ($MODE_OP<>#EX))", currentExpressionString,number)),
                    new KRLSnippetStatement(string.Format("RESET_MSG_DELAY ({0},(CURR_SUB=={0}))",number))};
        }

        private void ProcessTimeBasedWait(TreeNode thisStatement)
        {
            try
            {
                var warteZeit = thisStatement as TimeBasedWait;
                // Time waits get a fixed title built from the wait length instead of the
                // statement's full source text. The same title is used as the SPS tooltip.
                string fixRangeValueAsFoldTitel = string.Format("WARTE ( EIN ) ZEIT {0} [1/10Sek]", warteZeit.WaitLength.SourceString.Trim());
                if (modulType == Functions.KnownTypes.Folge | modulType == Functions.KnownTypes.Up)
                {
                    SPSTimeBasedWait(warteZeit, fixRangeValueAsFoldTitel);
                }
                // Time-based waits are generated for macros only when the module type is Makro or
                // MakroSG.
                if (modulType == Functions.KnownTypes.Makro | modulType == Functions.KnownTypes.MakroSG)
                {
                    RegularTimeBasedWait(warteZeit, fixRangeValueAsFoldTitel);
                }
            }
            catch (Exception ex)
            {
                LogText(string.Format("{0}: {1}",ErrorClassification(ex), ((TimeBasedWait)thisStatement).SourceString.Trim()));
            }
        }

        /// <summary>
        /// Creates an SPS fold for a timed wait statement.
        /// </summary>
        /// <param name="warteZeit">
        /// The wait statement.
        /// </param>
        private void SPSTimeBasedWait(TimeBasedWait warteZeit, string foldTitel)
        {
            var foldWarteZeit = new KrlVwSpsFoldStatement(foldTitel, "VW_SPS", "WTASG", currentParentFold.MakeSecondTrigger, new string[] { null, foldTitel, "WTASG" });
            foldWarteZeit.TriggerStatements.AddRange(MakeWaitTimeStatements(warteZeit));
            currentParentFold.SpsStatements.Add(foldWarteZeit);
        }

        /// <summary>
        /// Creates a regular fold for a timed wait statement.
        /// </summary>
        /// <param name="warteZeit">
        /// The wait statement.
        /// </param>
        private void RegularTimeBasedWait(TimeBasedWait warteZeit, string foldTitel)
        {
            var foldWarteZeit = new KrlVwMakroFoldStatement(foldTitel, "VW_SPS", "WTASG");
            foldWarteZeit.Statements.AddRange(MakeWaitTimeStatements(warteZeit));
            mainMethode.Statements.Add(foldWarteZeit);
        }

        /// <summary>
        /// This Funktion calls all the function necessary to generate the WaitTime in KRL.
        /// </summary>
        /// <param name="warteZeit">
        /// The wait time function.
        /// </param>
        /// <returns>
        /// The KRL statements.
        /// </returns>
        private KRLStatementCollection MakeWaitTimeStatements(TimeBasedWait warteZeit)
        {

            // The loop message and flag are set before the wait is built, so that they precede
            // WAIT FOR in the output.
            var rv = new KRLStatementCollection {
                        new KRLSnippetStatement("$LOOP_MSG[]=\"Wartezeit...\""),
                        new KRLSnippetStatement("$LOOP_CONT=TRUE")};
            currentExpressionString.Length = 0;
            warteZeit.WaitLength.ReadValue(callbackSet);
            rv.Add(new KRLSnippetStatement(
                 string.Format("WAIT FOR (FALSE OR TIMER_LIMIT (({0})*0.1) OR (NOT $LOOP_CONT AND ($MODE_OP<>#EX)))",currentExpressionString.ToString())));
            // Overwriting the message with blanks clears the waiting text once the wait has ended.
            rv.Add(new KRLSnippetStatement("$LOOP_MSG[]=\"                                                                                                                                \""));
            return rv;
        }
        private void ProcessConditionalTimeBasedWait(TreeNode thisStatement)
        {
            try
            {
                ConditionalTimeBasedWait warteZeit = thisStatement as ConditionalTimeBasedWait;
                // A conditional timed wait is routed by module type in the same way as a
                // conditional wait.
                if (modulType == Functions.KnownTypes.Folge || modulType == Functions.KnownTypes.Up)
                {
                    SPSConditionalWaitTime(warteZeit);
                }
                if (modulType == Functions.KnownTypes.Makro || modulType == Functions.KnownTypes.MakroSG || modulType == Functions.KnownTypes.MakroSubmit)
                {
                    RegularConditionalWaitTime(warteZeit);
                }
            }
            catch (Exception ex)
            {
                LogText(string.Format("{0}: {1}",ErrorClassification(ex), ((ConditionalTimeBasedWait)thisStatement).SourceString.Trim()));
            }
        }

        /// <summary>
        /// Creates an SPS fold for a conditional timed wait statement.
        /// </summary>
        /// <param name="warteZeit">
        /// The wait statement.
        /// </param>
        private void SPSConditionalWaitTime(ConditionalTimeBasedWait warteZeit)
        {
            var foldWarteZeit = new KrlVwSpsFoldStatement(
                warteZeit.SourceString.Trim(),
                "VW_SPS",
                "WTASG",
                currentParentFold.MakeSecondTrigger,
                new string[] { null, warteZeit.SourceString.Trim(), "WTASG" });
            // The SPS variant always uses the global loop-flag form, including for sequence
            // modules.
            foldWarteZeit.TriggerStatements.AddRange(MakeConditionalWaitTime(warteZeit));
            currentParentFold.SpsStatements.Add(foldWarteZeit);
        }

        /// <summary>
        /// Creates a regular fold for a conditional timed wait statement.
        /// </summary>
        /// <param name="warteZeit">
        /// The wait timed statement.
        /// </param>
        private void RegularConditionalWaitTime(ConditionalTimeBasedWait warteZeit)
        {
            var foldWarteZeit = new KrlVwMakroFoldStatement(warteZeit.SourceString.Trim(), "VW_SPS", "WTASG");
            // Submit macros use their own numbered loop variables. All other macro types use the
            // global loop-flag form.
            if (modulType == Functions.KnownTypes.MakroSubmit)
            {
                foldWarteZeit.Statements.AddRange(MakeConditionalWaitTimeWithoutLoopCondition(warteZeit));
            }
            else
            {
                foldWarteZeit.Statements.AddRange(MakeConditionalWaitTime(warteZeit));
            }
            mainMethode.Statements.Add(foldWarteZeit);
            // Approximation is switched off here after the wait, as it is for the conditional wait
            // in RegularWarteBIS.
            SetNoApproximation();
        }
    }
}
