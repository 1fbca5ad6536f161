/*
 * Turns a parsed macro source into a KRL module and writes it to an output stream. Each Generate
 * method checks syntax, builds the parse tree, creates a fresh module and main method for its
 * module kind, registers the handlers under a callback set, walks the tree, removes the set,
 * appends closing snippets and then calls WriteMakro. The handlers and these methods share
 * currentKrlModule, mainMethode, callbackSet, callbackName, advHelper and analogAdv. The Create
 * step must run before the tree walk, because the handlers append to mainMethode. Most methods
 * swallow every exception, so a failure ends the step silently; SetCallbacks is the exception and
 * rethrows.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using BRAVIDOR.KRC.VW.Design;
using BRAVIDOR.KRC.VW.Design.Spline;
using BelneVel.KrcFileLib;
using BelneVel.KrcFileLib.Code;
using BelneVel.KrcFileLib.Code.KRLDOM;
using BRAVIDOR.KRC.VW.Parser;
using BelneVel.ElraVio;

namespace BelneVel.VWCodeGenerator
{
    public partial class VWKrlGenerator
    {
        #region public Methodes

        /// <summary>
        /// Only a Makro module gets a return value: RETURN 1 in the branch already open, then an
        /// ELSE branch returning the combined advance factor taken from the path-advance and
        /// analog-advance helpers.
        /// </summary>
        private void AddADVResult()
        {
            if (modulType == Functions.KnownTypes.Makro)
            {
                mainMethode.Statements.Add(new KRLMethodReturnStatement(new KRLSnippetExpression("1")));
                mainMethode.Statements.Add(new KRLSnippetStatement("ELSE"));

                // Both helpers return KRL expression text. The literals "0" and "1" are matched as
                // strings, so a "0" or "1" built from a longer expression is not simplified.
                var perAdvance = advHelper.ReturnExpression();
                var analogAdvance = analogAdv.ReturnExpression();

                // A zero on either side makes the product zero, so the generated function returns
                // 0 without emitting a multiplication.
                if ((perAdvance == "0") || (analogAdvance == "0"))
                {
                    mainMethode.Statements.Add(new KRLMethodReturnStatement(new KRLSnippetExpression("0")));
                }
                else if (perAdvance == "1")
                {
                    mainMethode.Statements.Add(new KRLMethodReturnStatement(new KRLSnippetExpression(analogAdvance)));
                }
                else if (analogAdvance == "1")
                {
                    mainMethode.Statements.Add(new KRLMethodReturnStatement(new KRLSnippetExpression(perAdvance)));
                }
                else
                {
                    mainMethode.Statements.Add(new KRLMethodReturnStatement(new KRLSnippetExpression(perAdvance + " * " + analogAdvance)));
                }

            }
            // ENDIF is appended for every module type, not only inside the Makro branch.
            mainMethode.Statements.Add(new KRLSnippetStatement("ENDIF"));
        }

        /// <summary>
        /// Builds a module and a parameterless main method, both named after moduleName, and links
        /// the method into the module. If construction throws, the previous currentKrlModule and
        /// mainMethode stay in place.
        /// </summary>
        private void CreateSpecialMakro()
        {
            try
            {
                currentKrlModule = new KRLModule(moduleName);
                mainMethode = new KRLMemberMethod(moduleName);
                currentKrlModule.Members.Add(mainMethode);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Generation path for a plain macro. It is the only path that resets the advance helpers,
        /// which AddADVResult later reads.
        /// </summary>
        private void GenerateSpecialMakro(Stream sourceIn, Stream sourceOut)
        {
            try
            {
                // Syntax checking is configured before the parse so that it applies to the tree
                // built on the next line.
                parser.CheckSyntax(CheckSyntax);
                ParseTree tree = parser.GenerateParseTree(sourceIn, moduleName, 0);
                CreateSpecialMakro();
                // Fresh helpers are created before the tree walk so that advance values gathered
                // for an earlier module do not leak into this one's return expression.
                advHelper = new AdvanceHelper();
                analogAdv = new AnalogAdv();
                SetCallbacks();
                tree.ProcessTree(callbackSet);
                // The set is removed by its current name after the walk, so a later SetCallbacks
                // can register again without finding a leftover set.
                Parser.RemoveCallbackSet(GetGeneratorCallbackName);
                mainMethode.Statements.Add(new KRLSnippetStatement("; FOLD ;%{H}"));

                WriteMakro(sourceOut);

                // Resetting to -1 marks that no set is registered. If an exception skipped the
                // removal above, callbackSet keeps its id, and SetCallbacks will reuse the
                // still-existing set.
                callbackSet = -1;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Generation path for a trigger macro. It follows the same parse, create, register, walk
        /// and write order as the other paths.
        /// </summary>
        private void GenerateMakroTrigger(Stream sourceIn, Stream sourceOut)
        {
            try
            {
                parser.CheckSyntax(CheckSyntax);
                ParseTree tree = parser.GenerateParseTree(sourceIn, moduleName, 0);
                CreateMakroTrigger();
                SetCallbacks();
                tree.ProcessTree(callbackSet);
                Parser.RemoveCallbackSet(GetGeneratorCallbackName);
                mainMethode.Statements.Add(new KRLSnippetStatement("; FOLD ;%{H}"));
                // Two ENDSWITCH lines are emitted after the walk, closing two SWITCH blocks
                // produced during the walk.
                mainMethode.Statements.Add(new KRLSnippetStatement("ENDSWITCH"));
                mainMethode.Statements.Add(new KRLSnippetStatement("ENDSWITCH"));


                WriteMakro(sourceOut);

                callbackSet = -1;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Only a module of type MakroTrigger is created. For any other type, currentKrlModule and
        /// mainMethode keep their earlier values, and the walk appends to those.
        /// </summary>
        private void CreateMakroTrigger()
        {
            try
            {
                if (modulType == Functions.KnownTypes.MakroTrigger)
                {
                    currentKrlModule = new KRLModule(moduleName);
                    mainMethode = new KRLMemberMethod(moduleName);
                    // The generated method takes two INT inputs, Funktion and Nummer, in that
                    // order. Parameter order is the order of these Add calls.
                    mainMethode.Parameters.Add(new KRLParameterDeclarationExpression("INT", "Funktion",
                                             FieldDirections.In)
                              );
                    mainMethode.Parameters.Add(new KRLParameterDeclarationExpression("INT", "Nummer",
                                                                                     FieldDirections.In)
                                              );
                    currentKrlModule.Members.Add(mainMethode);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Generation path for a step macro. The closing line comes from FoldConstants.EndMakroStep
        /// for the module name, not from a fixed snippet.
        /// </summary>
        private void GenerateMakroStep(Stream sourceIn, Stream sourceOut)
        {
            try
            {
                parser.CheckSyntax(CheckSyntax);
                ParseTree tree = parser.GenerateParseTree(sourceIn, moduleName, 0);
                CreateMakroStep();
                SetCallbacks();
                tree.ProcessTree(callbackSet);
                Parser.RemoveCallbackSet(GetGeneratorCallbackName);
                mainMethode.Statements.Add(new KRLSnippetStatement("; FOLD ;%{H}"));
                mainMethode.Statements.Add(new KRLSnippetStatement(FoldConstants.EndMakroStep(moduleName)));
                WriteMakro(sourceOut);

                callbackSet = -1;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Only a module of type MakroStep is created. Otherwise the earlier module and method are
        /// kept.
        /// </summary>
        private void CreateMakroStep()
        {
            try
            {
                if (modulType == Functions.KnownTypes.MakroStep)
                {
                    currentKrlModule = new KRLModule(moduleName);
                    mainMethode = new KRLMemberMethod(moduleName);
                    // The step method has a single INT input parameter named Function.
                    mainMethode.Parameters.Add(new KRLParameterDeclarationExpression("INT", "Function",
                                             FieldDirections.In)
                              );
                    currentKrlModule.Members.Add(mainMethode);
                    // The flag is cleared for each new step module so that step-begin handling
                    // starts fresh.
                    makroStepBegin = false;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Renders currentKrlModule through the KRL DOM generator into two in-memory writers, one
        /// for the body and one for the header. It then empties the output stream and writes the
        /// header writer's text as UTF-8.
        /// </summary>
        private void WriteMakro(Stream sourceOut)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                StringBuilder sbHeader = new StringBuilder();

                TextWriter tw = new StringWriter(sb);
                TextWriter twHeader = new StringWriter(sbHeader);

                KRLGenerator generator = KRLDomProvider.CreateGenerator();
                generator.GenerateCodeFromModule(currentKrlModule, tw, twHeader, null);
                // SetLength(0) truncates the stream first, so a shorter result does not leave
                // stale bytes from earlier content. This requires a writable, seekable stream;
                // otherwise the catch below swallows the error.
                sourceOut.SetLength(0);
                byte[] ba = Encoding.UTF8.GetBytes(sbHeader.ToString());
                // Encoding.UTF8.GetBytes emits no byte-order mark, so the stream starts directly
                // with the text.
                sourceOut.Write(ba, 0, ba.GetLength(0));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Finds the first free callback-set name by appending an increasing index. For example,
        /// with base "Gen" and index 1: if "Gen1" exists, it tries "Gen2"; if that is free, it
        /// returns "Gen2". Each taken name adds one recursion level.
        /// </summary>
        private string GetNextCallback(string actualCallback, int index)
        {
            string nextCallback = string.Format("{0}{1}", actualCallback, index);
            if (Parser.IsCallbackSetAlreadyExists(nextCallback))
                return GetNextCallback(actualCallback, index + 1);
            return nextCallback;
        }

        /// <summary>
        /// Registers every statement, operand and expression handler of this generator under one
        /// callback set. The tree walk dispatches through this set, so the set must be registered
        /// before ProcessTree.
        /// </summary>
        private void SetCallbacks()
        {
            try
            {
                // An id is held and a set under the current name still exists, so the existing
                // registration is reused and nothing is re-registered.
                if (callbackSet != -1 && Parser.IsCallbackSetAlreadyExists(GetGeneratorCallbackName)) return;

                // When the name is already taken by another set, a free indexed variant is stored
                // in callbackName.
                if (Parser.IsCallbackSetAlreadyExists(GetGeneratorCallbackName))
                {
                    callbackName = GetNextCallback(GetGeneratorCallbackName, 1);
                }

                // If GetGeneratorCallbackName still reports a taken name after that, creating a
                // duplicate set is refused with an exception.
                if (Parser.IsCallbackSetAlreadyExists(GetGeneratorCallbackName))
                {
                    throw new Exception("Callback allready exists:" + GetGeneratorCallbackName);
                }

                // All registrations below go into this id. ProcessTree receives the same value, so
                // only these handlers fire during the walk.
                callbackSet = Parser.CreateCallbackSet(GetGeneratorCallbackName);

                PreDEFComments.SetProcessStatementCallback(ProcessPreDEFComments, callbackSet);

                FolgeWait.SetProcessStatementCallback(ProcessFolgeWait, callbackSet);

                BRAVIDOR.KRC.VW.Design.MacroAnfang.SetProcessStatementCallback(ProcessMakroAnfang, callbackSet);

                BRAVIDOR.KRC.VW.Design.MacroStepBegin.SetProcessStatementCallback(ProcessMacroStepBegin, callbackSet);

                PTPMotion.SetProcessStatementCallback(ProcessPTPMotion, callbackSet);

                KPTPMotion.SetProcessStatementCallback(ProcessKPTPMotion, callbackSet);

                LINMotion.SetProcessStatementCallback(ProcessLINMotion, callbackSet);

                CIRCMotion.SetProcessStatementCallback(ProcessCIRCMotion, callbackSet);

                KLINMotion.SetProcessStatementCallback(ProcessKlinMotion, callbackSet);

                KCIRCMotion.SetProcessStatementCallback(ProcessKcircMotion, callbackSet);

                SearchMotion.SetProcessStatementCallback(ProcessSearchMotion, callbackSet);

                Label.SetProcessStatementCallback(ProcessLabel, callbackSet);

                Jump.SetProcessStatementCallback(ProcessJump, callbackSet);

                SplineBlock.SetProcessStatementCallback(ProcessSplineBlock, callbackSet);

                SplineMovement.SetProcessStatementCallback(ProcessSplineMovement, callbackSet);

                EndSplineMovement.SetProcessStatementCallback(ProcessEndSplineMovement, callbackSet);

                SingleSplineMovement.SetProcessStatementCallback(ProcessSingleSplineMovement, callbackSet);

                ExpertFold.SetProcessStatementCallback(ProcessVW_Expert, callbackSet);

                Comment.SetProcessStatementCallback(ProcessComment, callbackSet);

                // The pre- and post-statement hooks run around every statement, in addition to the
                // type-specific handler registered for it.
                ParseTree.SetPreProcessStatementCallback(PreProcessStatement, callbackSet); /* Callback before statement processed */

                ParseTree.SetPostProcessStatementCallback(PostProcessStatement, callbackSet); /* Callback after statement processed */

                BooleanAssignment.SetProcessStatementCallback(ProcessBooleanAssignment, callbackSet);

                IntegerAssignment.SetProcessStatementCallback(ProcessIntegerAssignment, callbackSet);

                MacroCall.SetProcessStatementCallback(ProcessMacroCall, callbackSet);

                Macro3ParCall.SetProcessStatementCallback(ProcessMacro3ParCall, callbackSet);

                SubprogramCall.SetProcessStatementCallback(ProcessSubprogramCall, callbackSet);

                Interlock.SetProcessStatementCallback(ProcessInterlock, callbackSet);

                MacroLoop.SetProcessStatementCallback(ProcessMacroLoop, callbackSet);

                SubprogramLoop.SetProcessStatementCallback(ProcessSubprogramLoop, callbackSet);

                StopONL.SetProcessStatementCallback(ProcessStopONL, callbackSet);

                StopPSPS.SetProcessStatementCallback(ProcessStopPSPS, callbackSet);

                OpenGripper.SetProcessStatementCallback(ProcessOpenGripper, callbackSet);

                CloseGripper.SetProcessStatementCallback(ProcessCloseGripper, callbackSet);

                StartTimer.SetProcessStatementCallback(ProcessStartTimer, callbackSet);

                StopTimer.SetProcessStatementCallback(ProcessStopTimer, callbackSet);

                Pulse.SetProcessStatementCallback(ProcessPulse, callbackSet);

                StartPathProcessing.SetProcessStatementCallback(ProcessIBGN, callbackSet);

                StopPathProcessing.SetProcessStatementCallback(ProcessIBGNEnd, callbackSet);

                ConditionalWaitONL.SetProcessStatementCallback(ProcessWarteONL, callbackSet);

                ConditionalWaitBIS.SetProcessStatementCallback(ProcessWarteBIS, callbackSet);

                Interbus.SetProcessStatementCallback(ProcessInterbus, callbackSet);

                ConditionalTimeBasedWait.SetProcessStatementCallback(ProcessConditionalTimeBasedWait, callbackSet);

                TimeBasedWait.SetProcessStatementCallback(ProcessTimeBasedWait, callbackSet);

                /* Analogwertberechnung */
                AnalogConstantAssignment.SetProcessStatementCallback(ProcessAnaKONST, callbackSet);

                AnalogVelocityAssignment.SetProcessStatementCallback(ProcessAnaVPROP, callbackSet);

                BinaryVelocityAssignment.SetProcessStatementCallback(ProcessBinVPROP, callbackSet);

                AnalogWeaveAssignment.SetProcessStatementCallback(ProcessAnaWeave, callbackSet);

                BooleanTriggeredAssignment.SetProcessStatementCallback(ProcessBoolTrigAsgn, callbackSet);

                IntegerTriggeredAssignment.SetProcessStatementCallback(ProcessIntTrigAsgn, callbackSet);

                ActivateWeave.SetProcessStatementCallback(ProcessActivateWeave, callbackSet);

                DeactivateWeave.SetProcessStatementCallback(ProcessDeactivateWeave, callbackSet);

                KRLFunctionCall.SetProcessStatementCallback(ProcessVW_User, callbackSet);

                WeldProgramCall.SetProcessStatementCallback(ProcessServoGun, callbackSet);

                PositionFlag.SetProcessStatementCallback(ProcessPosFlag, callbackSet);

                SPSLabel.SetProcessStatementCallback(ProcessSPSLabel, callbackSet);

                SPSJump.SetProcessStatementCallback(ProcessSPSJump, callbackSet);

                // Operand callbacks are split into read and write. Types that only appear on the
                // right-hand side, such as inputs and literals, register a read handler alone.
                DigitalOutput.SetReadOperandCallback(ReadDigitalOutput, callbackSet);

                DigitalOutput.SetWriteOperandCallback(WriteDigitalOutput, callbackSet);

                DigitalInput.SetReadOperandCallback(ReadDigitalInput, callbackSet);

                Flag.SetReadOperandCallback(ReadFlag, callbackSet);

                Flag.SetWriteOperandCallback(WriteFlag, callbackSet);

                Merker.SetReadOperandCallback(ReadMerker, callbackSet);

                Merker.SetWriteOperandCallback(WriteMerker, callbackSet);

                TimerFlag.SetReadOperandCallback(ReadTimerFlag, callbackSet);

                SensorFlag.SetReadOperandCallback(ReadSensorFlag, callbackSet);

                BooleanLiteral.SetReadOperandCallback(ReadBooleanLiteral, callbackSet);

                IntegerLiteral.SetReadOperandCallback(ReadIntegerLiteral, callbackSet);

                IntegerCounter.SetReadOperandCallback(ReadIntegerCounter, callbackSet);

                IntegerCounter.SetWriteOperandCallback(WriteIntegerCounter, callbackSet);

                BinaryOutput.SetReadOperandCallback(ReadBinaryOutput, callbackSet);

                BinaryOutput.SetWriteOperandCallback(WriteBinaryOutput, callbackSet);

                BinaryInput.SetReadOperandCallback(ReadBinaryInput, callbackSet);

                AnalogOutput.SetReadOperandCallback(ReadAnalogOutput, callbackSet);

                AnalogOutput.SetWriteOperandCallback(WriteAnalogOutput, callbackSet);

                AnalogInput.SetReadOperandCallback(ReadAnalogInput, callbackSet);

                BRAVIDOR.KRC.VW.Design.Timer.SetReadOperandCallback(ReadTimer, callbackSet);

                BRAVIDOR.KRC.VW.Design.Timer.SetWriteOperandCallback(WriteTimer, callbackSet);

                AnalogVprop.SetReadOperandCallback(ReadAnalogVprop, callbackSet);

                AnalogVprop.SetWriteOperandCallback(WriteAnalogVprop, callbackSet);

                BinaryVprop.SetReadOperandCallback(ReadBinaryVprop, callbackSet);

                BinaryVprop.SetWriteOperandCallback(WriteBinaryVprop, callbackSet);

                AnalogOffset.SetReadOperandCallback(ReadAnalogOffset, callbackSet);

                AnalogOffset.SetWriteOperandCallback(WriteAnalogOffset, callbackSet);

                Axis.SetReadOperandCallback(ReadAxis, callbackSet);

                ExternalAxis.SetReadOperandCallback(ReadExAxis, callbackSet);

                IntegerConstant.SetReadOperandCallback(ReadProcPar, callbackSet);

                MakroParameter.SetReadOperandCallback(ReadMakroPar, callbackSet);

                // Operators and relations register read callbacks, through which nested
                // expressions are turned into KRL text.
                AdditionOperation.SetReadCallback(ProcessAddition, callbackSet);

                AndOperation.SetReadCallback(ProcessAnd, callbackSet);

                DivisionOperation.SetReadCallback(ProcessDivision, callbackSet);

                EqualRelation.SetReadCallback(ProcessEqual, callbackSet);

                GreaterThanOrEqualRelation.SetReadCallback(ProcessGreaterThanOrEqual, callbackSet);

                GreaterThanRelation.SetReadCallback(ProcessGreaterThan, callbackSet);

                LessThanOrEqualRelation.SetReadCallback(ProcessLessThanOrEqual, callbackSet);

                LessThanRelation.SetReadCallback(ProcessLessThan, callbackSet);

                MultiplicationOperation.SetReadCallback(ProcessMultiplication, callbackSet);

                NotEqualRelation.SetReadCallback(ProcessNotEqual, callbackSet);

                NotOperation.SetReadCallback(ProcessNot, callbackSet);

                OrOperation.SetReadCallback(ProcessOr, callbackSet);

                ParenthesizedExpression.SetReadCallback(ProcessParens, callbackSet);

                SubtractionOperation.SetReadCallback(ProcessSubtraction, callbackSet);

                ErrorStatement.SetProcessStatementCallback(ProcessError, callbackSet);

                MacroTrigger.SetProcessStatementCallback(ProcessTrigger, callbackSet);

                MacroStep.SetProcessStatementCallback(ProcessStep, callbackSet);
            }
            catch (Exception)
            {
                throw;
            }


        }

        /// <summary>
        /// Rebuilds the module header from the lines that stand before DEF, one output line per
        /// input line, each ending in CRLF, including the last.
        /// </summary>
        private void ProcessPreDEFComments(TreeNode thisStatement)
        {
            try
            {
                IEnumerator enumer = ((PreDEFComments)thisStatement).PreDEFLines.GetEnumerator();
                StringBuilder sb = new StringBuilder(100);
                while (enumer.MoveNext())
                {
                    // A line recognised as a version line is replaced by a TPVW_VERSION parameter
                    // line when Functions.VersionNr supplies a non-empty number. With an empty
                    // number, the line is kept unchanged.
                    if (Functions.IsVersionNumber(enumer.Current.ToString()))
                    {
                        string number = Functions.VersionNr();
                        if (number != String.Empty)
                        {
                            sb.Append("&PARAM TPVW_VERSION = " + number + "\r\n");
                        }
                        else
                        {
                            sb.Append(enumer.Current + "\r\n");
                        }
                    }
                    else
                    {
                        // Every other line passes through CheckVisibility before it is appended.
                        sb.Append(CheckVisibility((string)enumer.Current) + "\r\n"); ;
                    }
                }
                // The assignment replaces any header already set on the module. If an exception
                // occurs earlier, the header stays unchanged.
                currentKrlModule.Header = new KRLSnippetModuleHeader(sb.ToString());
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
