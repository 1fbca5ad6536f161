/*
 * Translates jump, label, comment, macro-call, gripper and macro-loop nodes of a parsed program
 * tree into KRL DOM fold statements. Jumps and labels become tech folds in mainMethode, and their
 * SPS variants become trigger folds under currentParentFold. Macro calls, grippers and loops
 * become trigger folds under currentParentFold in Folge and Up modules, and macro folds in
 * mainMethode in Makro and MakroSG modules. Expression text passes through the shared
 * currentExpressionString buffer: a helper clears it, writes a call prefix, runs the node's
 * ReadValue with callbackSet, appends the tail, and the caller copies the buffer at once. Most
 * Process methods catch failures per node and log them with the node's source text.
 */
using BRAVIDOR.KRC.VW.Design;
using BelneVel.KrcFileLib.Code.KRLDOM;
using BelneVel.VWCodeGenerator.Spline;
using System;
using System.Linq;
using BelneVel.ElraVio;

namespace BelneVel.VWCodeGenerator
{
    public partial class VWKrlGenerator
    {
        /// <summary>
        /// Emits a visible tech fold titled with the jump's label number and source test. Inside it
        /// is a hidden fold holding a CONTINUE and a condition statement that pairs the translated
        /// test with a CONTINUE and a GOTO to "Label{n}".
        /// </summary>
        private void ProcessJump(TreeNode thisStatement)
        {
            try
            {
                Jump currentjump = (Jump)thisStatement;

                // The title keeps the raw source test. The KRL condition uses the translated text
                // gathered in currentExpressionString below.
                string stepString = string.Format("GOTO Label {0} = {1}", currentjump.LabelNumber, currentjump.JumpTest.SourceString.Trim());

                // Clearing the buffer first matters because ReadValue's output is taken as the
                // whole buffer. Leftover text from an earlier node would end up in this condition.
                this.currentExpressionString.Length = 0;
                currentjump.JumpTest.ReadValue(callbackSet);
                KRLSnippetExpression jumpExp = new KRLSnippetExpression(this.currentExpressionString.ToString());

                // Only Folge and Up modules get folds that open expanded and act as closed
                // containers. Every other module type keeps the plain anonymous attribute.
                FoldAttributes Attributes = FoldAttributes.Anonymous;
                if (modulType == Functions.KnownTypes.Folge | modulType == Functions.KnownTypes.Up)
                    Attributes = FoldAttributes.Anonymous | FoldAttributes.ExpandedOnOpen | FoldAttributes.ClosedContainer;

                KRLTechFoldStatement jumpFold = new KRLTechFoldStatement(stepString, Attributes, "KUKATPVW", "CONTROL", "JUMP", new []{"GOTO Label", currentjump.LabelNumber.ToString(), "=", currentjump.JumpTest.SourceString.Trim() });

                KRLFoldStatement fold = new KRLFoldStatement(string.Empty, FoldAttributes.Hidden, string.Empty);

                fold.Statements.Add(new KRLSnippetStatement("CONTINUE"));

                // The goto target "Label{n}" matches the label statement name built in
                // ProcessLabel. For example, jump 4 targets Label4.
                fold.Statements.Add(new KRLConditionStatement(jumpExp, new KRLSnippetStatement("CONTINUE"), new KRLGotoStatement(string.Format("Label{0}", currentjump.LabelNumber.ToString()))));
                jumpFold.Statements.Add(fold);

                mainMethode.Statements.Add(jumpFold);

                // Runs only after the fold has been added. An exception earlier in the try skips
                // it.
                SetNoApproximation();
            }
            catch (Exception ex)
            {
                // Unlike the other handlers, this one logs ex.TargetSite rather than
                // ErrorClassification(ex).
                LogText(string.Format("{0}: {1}", ex.TargetSite, ((Jump)thisStatement).SourceString.Trim()));
            }
        }

        /// <summary>
        /// Builds an SPS trigger fold whose trigger is a condition statement that jumps to an SPS
        /// label inside the current parent fold. It needs currentParentFold to be set, because
        /// every step reads or writes it.
        /// </summary>
        private void ProcessSPSJump(TreeNode thisStatement)
        {
            try
            {
                Jump currentjump = (Jump)thisStatement;

                string stepString = string.Format("GOTO SPSLabel {0} = {1}", currentjump.LabelNumber, currentjump.JumpTest.SourceString.Trim());

                string opnum = currentjump.LabelNumber.ToString();
                string opi ;
                FoldConstants.GetBoolOperandNumber(FoldConstants.GetBoolOperand(currentjump.JumpTest.SourceString.Trim(), out opi));

                this.currentExpressionString.Length = 0;
                // Flags the parent fold as containing a control command before the expression is
                // read and the fold is added.
                currentParentFold.addControlCommand = true;
                currentjump.JumpTest.ReadValue(callbackSet);
                KRLSnippetExpression jumpExp = new KRLSnippetExpression(this.currentExpressionString.ToString());

                KrlVwSpsFoldStatement jumpFold = new KrlVwSpsFoldStatement(stepString, "CONTROL", "JUMP", currentParentFold.MakeSecondTrigger, new string[] { null, stepString, "JUMP" });

                // The target name carries a trigger suffix. It is IncTriggerIndex, plus one when
                // the parent makes a second trigger. For example, label 3 with IncTriggerIndex 4
                // and MakeSecondTrigger true gives SPSLabel3_C5. ProcessSPSLabel uses the same
                // rule, so a jump and its label line up only under the same trigger state.
                jumpFold.TriggerStatements.Add(new KRLConditionStatement(jumpExp,
                    new KRLGotoStatement(string.Format("SPSLabel{0}_C{1}", opnum,
                    (currentParentFold.MakeSecondTrigger) ? currentParentFold.IncTriggerIndex + 1 :
                                                            currentParentFold.IncTriggerIndex))));

                currentParentFold.SpsStatements.Add(jumpFold);
            }
            catch (Exception ex)
            {
                LogText(string.Format("{0}: {1}", ErrorClassification(ex), ((Jump)thisStatement).SourceString.Trim()));
            }
        }

        /// <summary>
        /// Emits a tech fold for a jump target. Its hidden inner fold holds the label statement
        /// "Label{n}" that ProcessJump's GOTO refers to.
        /// </summary>
        private void ProcessLabel(TreeNode thisStatement)
        {
            try
            {
                Label currentLabel = (Label)thisStatement;

                string stepString = string.Format("Label {0}", currentLabel.LabelNumber);

                // Uses the same attribute choice as ProcessJump, so labels and jumps fold alike in
                // Folge and Up modules.
                FoldAttributes Attributes = FoldAttributes.Anonymous;
                if (modulType == Functions.KnownTypes.Folge | modulType == Functions.KnownTypes.Up)
                    Attributes = FoldAttributes.Anonymous | FoldAttributes.ExpandedOnOpen | FoldAttributes.ClosedContainer;

                KRLTechFoldStatement labelFold = new KRLTechFoldStatement(stepString, Attributes, "KUKATPVW", "CONTROL", "LABEL", new string[] { "Label", currentLabel.LabelNumber.ToString() });

                KRLFoldStatement foldStatement = new KRLFoldStatement(string.Empty, FoldAttributes.Hidden, string.Empty);
                foldStatement.Statements.Add(new KRLLabelStatement(string.Format("Label{0}", currentLabel.LabelNumber)));
                labelFold.Statements.Add(foldStatement);

                mainMethode.Statements.Add(labelFold);
            }
            catch (Exception )
            {
            }
        }

        /// <summary>
        /// Emits the SPS trigger counterpart of ProcessSPSJump. The label statement goes into the
        /// trigger part of a fold appended to currentParentFold.SpsStatements.
        /// </summary>
        private void ProcessSPSLabel(TreeNode thisStatement)
        {
            try
            {
                SPSLabel currentLabel = (SPSLabel)thisStatement;

                string stepString = string.Format("SPSLabel {0}", currentLabel.LabelNumber);

                currentParentFold.addControlCommand = true;

                KrlVwSpsFoldStatement labelFold = new KrlVwSpsFoldStatement(stepString, "CONTROL", "LABEL", currentParentFold.MakeSecondTrigger, new string[] { null, stepString, "LABEL" });

                // The suffix follows the same IncTriggerIndex and MakeSecondTrigger rule as the
                // SPS jump target.
                labelFold.TriggerStatements.Add(new KRLLabelStatement(string.Format("SPSLabel{0}_C{1}", currentLabel.LabelNumber,
                    (currentParentFold.MakeSecondTrigger) ? currentParentFold.IncTriggerIndex + 1 :
                                                            currentParentFold.IncTriggerIndex)));

                currentParentFold.SpsStatements.Add(labelFold);
            }
            catch (Exception ex)
            {
                LogText(string.Format("{0}: {1}", ErrorClassification(ex), ((SPSLabel)thisStatement).SourceString.Trim()));
            }
        }

        /// <summary>
        /// Routes a comment by module type. Folge and Up use the standard form. The eight Makro
        /// variants use the macro form. Any other module type adds nothing.
        /// </summary>
        private void ProcessComment(TreeNode thisStatement)
        {
            try
            {
                Comment comment = (Comment)thisStatement;

                if (modulType == Functions.KnownTypes.Folge || modulType == Functions.KnownTypes.Up)
                {

                    StandardComment(comment);

                }

                if (modulType == Functions.KnownTypes.Makro || modulType == Functions.KnownTypes.MakroSG || modulType == Functions.KnownTypes.MakroSPS || modulType == Functions.KnownTypes.MakroSAW ||
                    modulType == Functions.KnownTypes.MakroTrigger || modulType == Functions.KnownTypes.MakroStep || modulType == Functions.KnownTypes.MakroNeustart ||
                    modulType == Functions.KnownTypes.MakroSubmit)
                    MakroComment(comment);

            }

            catch (Exception ex)
            {
                LogText(string.Format("{0}: {1}", ErrorClassification(ex), ((Comment)thisStatement).SourceString.Trim()));
            }
        }

        /// <summary>
        /// Places a comment according to the current parent fold and spline context. The branches
        /// are tested in order, and the first match returns.
        /// </summary>
        private void StandardComment(Comment comment)
        {
            // Comments inside a spline fold at a nonzero spline level become SPS comment folds at
            // attribute level "1" under that parent.
            if (currentParentFold is KrlVwSplFoldStatement && comment.SplineLevel != 0)
            {
                KrlVwSpsFoldStatement commentFold = new KrlVwSpsFoldStatement(comment.SourceString.Trim(), "VW_COM", "COMMENT", currentParentFold.MakeSecondTrigger, new string[] { null, comment.SourceString.Trim(), "VW_COMMENT" });

                commentFold.FoldAttribute |= FoldAttributes.ClosedContainerOnClose;
                commentFold.FoldAttributeLevel = "1";

                currentParentFold.SpsStatements.Add(commentFold);
                return;
            }

            // This branch applies when the parent is a spline block, or when a comment that was a
            // parent sits at a nonzero spline level while block statements are being collected.
            // The same tech fold instance is then added to splineBlockStatements and to
            // mainMethode.
            if (currentParentFold is KrlVwSplineBlockFoldStatement || (splineBlockStatements != null && comment.WasParent && comment.SplineLevel != 0))
            {
                var splineCommentFold = new KRLTechFoldStatement(comment.SourceString.Trim(),  FoldAttributes.Anonymous |
                                                           FoldAttributes.ExpandedOnOpen |
                                                           FoldAttributes.ClosedContainer |
                                                           FoldAttributes.ClosedContainerOnClose, "KUKATPVW", "VW_COM", "COMMENT", new[] { "Comment:", comment.CommentText })
                {
                    FoldAttributeLevel = "1"
                };

                splineBlockStatements.Add(splineCommentFold);

                mainMethode.Statements.Add(splineCommentFold);
                return;
            }


            // This branch applies when a parent fold exists or the comment was not a parent. With
            // no parent, MakeSecondTrigger is taken as false and the fold goes straight into
            // mainMethode.
            if (currentParentFold != null || !comment.WasParent)
            {
                var commentFold = new KrlVwSpsFoldStatement(comment.SourceString.Trim(), "VW_COM", "COMMENT", currentParentFold != null && currentParentFold.MakeSecondTrigger, new string[] { null, comment.SourceString.Trim(), "VW_COMMENT" });

                AdjustSplineAttribute(comment, commentFold);

                if (currentParentFold != null)
                {
                    currentParentFold.SpsStatements.Add(commentFold);
                    return;
                }
                mainMethode.Statements.Add(commentFold);
            }
            else
            {
                // Reached only when there is no parent fold and the comment was a parent. The
                // comment becomes a top-level tech fold.
                var commentFold = new KRLTechFoldStatement(comment.SourceString.Trim(), FoldAttributes.Anonymous |
                                                           FoldAttributes.ExpandedOnOpen |
                                                           FoldAttributes.ClosedContainer, "KUKATPVW", "VW_COM", "COMMENT", new[] { "Comment:", comment.CommentText });

                // An M_COMMENT call is emitted only outside splines and only for non-blank text.
                // The text must also stay non-blank after FoldConstants.ValidatedComment.
                if (comment.SplineLevel == 0 && comment.CommentText.Trim() != string.Empty)
                {
                    string newComment = FoldConstants.ValidatedComment(comment.CommentText);

                    if (newComment.Trim() != string.Empty)
                    {
                        KRLFoldStatement fold = new KrlVwHiddenStatement();
                        fold.Statements.Add(new KRLSnippetStatement(string.Format("M_COMMENT(\"{0}\")", newComment)));
                        commentFold.Statements.Add(fold);
                    }
                }

                AdjustSplineAttribute(comment, commentFold);
                mainMethode.Statements.Add(commentFold);

            }
        }

        /// <summary>
        /// Maps spline levels 1, 2 and 3 to ClosedContainerOnClose with the matching level string,
        /// so level 2 gives "2". Level 0 and levels above 3 leave the fold unchanged.
        /// </summary>
        private void AdjustSplineAttribute(Comment comment, KRLTechFoldStatement fold)
        {
            if (comment.SplineLevel == 1)
            {
                fold.FoldAttribute |= FoldAttributes.ClosedContainerOnClose;
                fold.FoldAttributeLevel = "1";
            }
            if (comment.SplineLevel == 2)
            {
                fold.FoldAttribute |= FoldAttributes.ClosedContainerOnClose;
                fold.FoldAttributeLevel = "2";

            }
            if (comment.SplineLevel == 3)
            {
                fold.FoldAttribute |= FoldAttributes.ClosedContainerOnClose;
                fold.FoldAttributeLevel = "3";

            }
        }

        /// <summary>
        /// In MakroStep modules the comment goes into stepStatement. In every other macro type it
        /// goes into mainMethode.
        /// </summary>
        private void MakroComment(Comment comment)
        {
            KrlVwMakroFoldStatement commentFold = new KrlVwMakroFoldStatement(comment.SourceString.Trim(), "VW_COM", "COMMENT", modulType);

            if (modulType == Functions.KnownTypes.MakroStep)
            {
                stepStatement.Statements.Add(commentFold);

            }
            else
                mainMethode.Statements.Add(commentFold);

        }


        /// <summary>
        /// Registers "MAKRO{n}" with advHelper before any output is built, so the registration
        /// happens even for module types that emit nothing. It then dispatches to the SPS form for
        /// Folge and Up or to the regular form for Makro and MakroSG.
        /// </summary>
        private void ProcessMacroCall(TreeNode thisStatement)
        {
            try
            {
                MacroCall callingMakro = (MacroCall)thisStatement;
                advHelper.AddMacro(string.Format("MAKRO{0}", callingMakro.Number));
                if (modulType == Functions.KnownTypes.Folge | modulType == Functions.KnownTypes.Up)
                    SpsMacroCall((MacroCall)thisStatement);

                if (modulType == Functions.KnownTypes.Makro | modulType == Functions.KnownTypes.MakroSG)
                    RegularMacroCall((MacroCall)thisStatement);
            }
            catch (Exception ex)
            {
                LogText(string.Format("{0}: {1}", ErrorClassification(ex), ((MacroCall)thisStatement).SourceString.Trim()));
            }
        }

        /// <summary>
        /// Has the same registration and dispatch as ProcessMacroCall, for the three-parameter call
        /// node.
        /// </summary>
        private void ProcessMacro3ParCall(TreeNode thisStatement)
        {
            try
            {
                Macro3ParCall callingMakro = (Macro3ParCall)thisStatement;
                advHelper.AddMacro(string.Format("MAKRO{0}", callingMakro.Number));
                if (modulType == Functions.KnownTypes.Folge | modulType == Functions.KnownTypes.Up)
                    SpsMacro3ParCall((Macro3ParCall)thisStatement);

                if (modulType == Functions.KnownTypes.Makro | modulType == Functions.KnownTypes.MakroSG)
                    RegularMacro3ParCall((Macro3ParCall)thisStatement);
            }
            catch (Exception ex)
            {
                LogText(string.Format("{0}: {1}", ErrorClassification(ex), ((MacroCall)thisStatement).SourceString.Trim()));
            }
        }


        /// <summary>
        /// Builds the fold before MakroFunctionCall fills the buffer. The snippet is then read from
        /// the buffer right after, so the call must stay between construction and the snippet.
        /// </summary>
        private void SpsMacroCall(MacroCall makro)
        {

            string macroText = makro.SourceString;
            // The fold title is cut at the first case-sensitive "Par". For example, "Makro 5 Par
            // 1" becomes "Makro 5". The generated call still comes from the full node.
            if (macroText.Contains("Par"))
                macroText = macroText.Substring(0, macroText.IndexOf("Par"));
            KrlVwSpsFoldStatement macroFold = new KrlVwSpsFoldStatement(macroText.Trim(), "VW_SPS", "MAKRO", currentParentFold.MakeSecondTrigger, new string[] { null, macroText.Trim(), "MAKRO" });

            MakroFunctionCall(makro);

            macroFold.TriggerStatements.Add(new KRLSnippetStatement(this.currentExpressionString.ToString()));

            currentParentFold.SpsStatements.Add(macroFold);

        }

        /// <summary>
        /// Matches SpsMacroCall but keeps the whole source string as the fold title.
        /// </summary>
        private void SpsMacro3ParCall(Macro3ParCall makro)
        {
            KrlVwSpsFoldStatement macroFold = new KrlVwSpsFoldStatement(makro.SourceString.Trim(), "VW_SPS", "MAKRO", currentParentFold.MakeSecondTrigger, new string[] { null, makro.SourceString.Trim(), "MAKRO" });

            Makro3ParCall(makro);

            macroFold.TriggerStatements.Add(new KRLSnippetStatement(this.currentExpressionString.ToString()));

            currentParentFold.SpsStatements.Add(macroFold);
        }



        /// <summary>
        /// Builds the regular macro-module form. A macro fold in mainMethode holds the SELECT
        /// snippet, and its title is trimmed at "Par" as in SpsMacroCall.
        /// </summary>
        private void RegularMacroCall(MacroCall makro)
        {
            string macroText = makro.SourceString;
            if (macroText.Contains("Par"))
                macroText = macroText.Substring(0, macroText.IndexOf("Par"));
            KrlVwMakroFoldStatement macroFold = new KrlVwMakroFoldStatement(macroText.Trim(), "VW_SPS", "MAKRO");

            MakroFunctionCall(makro);

            macroFold.Statements.Add(new KRLSnippetStatement(this.currentExpressionString.ToString()));
            mainMethode.Statements.Add(macroFold);

        }

        /// <summary>
        /// Matches RegularMacroCall but uses the untrimmed source string as the title.
        /// </summary>
        private void RegularMacro3ParCall(Macro3ParCall makro)
        {
            KrlVwMakroFoldStatement macroFold = new KrlVwMakroFoldStatement(makro.SourceString.Trim(), "VW_SPS", "MAKRO");

            Makro3ParCall(makro);

            macroFold.Statements.Add(new KRLSnippetStatement(this.currentExpressionString.ToString()));
            mainMethode.Statements.Add(macroFold);
        }

        /// <summary>
        /// Writes the full SELECT call into the cleared buffer, with the translated execute
        /// condition in the third argument. For example, macro 7 with condition C gives
        /// SEL_RES=SELECT(#MAKRO,7,C,,,,,FALSE).
        /// </summary>
        private void MakroFunctionCall(MacroCall makro)
        {
            this.currentExpressionString.Length = 0;
            currentExpressionString.AppendFormat("SEL_RES=SELECT(#MAKRO,{0},", makro.Number);
            makro.ExecuteCondition.ReadValue(callbackSet);
            currentExpressionString.Append(",,,,,FALSE)");

        }

        /// <summary>
        /// Produces text identical to MakroFunctionCall, taken from the three-parameter node's
        /// Number and ExecuteCondition.
        /// </summary>
        private void Makro3ParCall(Macro3ParCall makro)
        {
            this.currentExpressionString.Length = 0;
            currentExpressionString.AppendFormat("SEL_RES=SELECT(#MAKRO,{0},", makro.Number);
            makro.ExecuteCondition.ReadValue(callbackSet);
            currentExpressionString.Append(",,,,,FALSE)");

        }

        /// <summary>
        /// Opening and closing use the same routing as ProcessCloseGripper. The open or close
        /// difference appears only in GripperFunction's type test.
        /// </summary>
        private void ProcessOpenGripper(TreeNode thisStatement)
        {
            try
            {
                Gripper gripper = (Gripper)thisStatement;
                if (modulType == Functions.KnownTypes.Folge | modulType == Functions.KnownTypes.Up)
                    SpsGripper(gripper);

                if (modulType == Functions.KnownTypes.Makro | modulType == Functions.KnownTypes.MakroSG)
                    RegularGripper(gripper);
            }
            catch (Exception ex)
            {
                LogText(string.Format("{0}: {1}", ErrorClassification(ex), ((Gripper)thisStatement).SourceString.Trim()));
            }
        }

        /// <summary>
        /// Builds the SPS trigger form of a gripper command, with the VW(#GUN,...) snippet taken
        /// from the buffer just after GripperFunction fills it.
        /// </summary>
        private void SpsGripper(Gripper gripper)
        {
            KrlVwSpsFoldStatement gripperFold = new KrlVwSpsFoldStatement(gripper.SourceString.Trim(), "VW_SPS", "ZASG", currentParentFold.MakeSecondTrigger, new string[] { null, gripper.SourceString.Trim(), "ZASG" });

            GripperFunction(gripper);

            gripperFold.TriggerStatements.Add(new KRLSnippetStatement(this.currentExpressionString.ToString()));
            currentParentFold.SpsStatements.Add(gripperFold);
        }

        /// <summary>
        /// Builds the macro-module form, where the same snippet goes into a macro fold in
        /// mainMethode.
        /// </summary>
        private void RegularGripper(Gripper gripper)
        {
            KrlVwMakroFoldStatement gripperFold = new KrlVwMakroFoldStatement(gripper.SourceString.Trim(), "VW_SPS", "ZASG");

            GripperFunction(gripper);

            gripperFold.Statements.Add(new KRLSnippetStatement(this.currentExpressionString.ToString()));
            mainMethode.Statements.Add(gripperFold);
        }

        private void ProcessCloseGripper(TreeNode thisStatement)
        {
            try
            {
                Gripper gripper = (Gripper)thisStatement;
                if (modulType == Functions.KnownTypes.Folge | modulType == Functions.KnownTypes.Up)
                    SpsGripper(gripper);

                if (modulType == Functions.KnownTypes.Makro | modulType == Functions.KnownTypes.MakroSG)
                    RegularGripper(gripper);
            }
            catch (Exception ex)
            {
                LogText(string.Format("{0}: {1}", ErrorClassification(ex), ((Gripper)thisStatement).SourceString.Trim()));
            }
        }

        private void GripperFunction(Gripper gripper)
        {
            // The result is VW(#GUN, followed by the translated execute expression, the gripper
            // number and the open flag. For example, gripper 2 opening with expression E gives
            // VW(#GUN,E,2,1).
            this.currentExpressionString.Length = 0;

            currentExpressionString.Append("VW(#GUN,");
            gripper.ExecuteExpression.ReadValue(callbackSet);
            // The last argument is 1 for OpenGripper and 0 for any other gripper, so close
            // commands depend on not being OpenGripper. For gripper 2 opening with expression E
            // this gives "MELLETOR(#GUN,E,2,1)".
            currentExpressionString.AppendFormat(",{0},{1})", gripper.Number, gripper is OpenGripper ? 1 : 0);

        }


        /// <summary>
        /// Dispatches a macro loop to the SPS form for Folge and Up or to the regular form for
        /// Makro and MakroSG. Other module types produce nothing.
        /// </summary>
        private void ProcessMacroLoop(TreeNode thisStatement)
        {
            try
            {
                MacroLoop loopCommand = (MacroLoop)thisStatement;

                if (modulType == Functions.KnownTypes.Folge | modulType == Functions.KnownTypes.Up)
                    SPSMacroLoop(loopCommand);

                if (modulType == Functions.KnownTypes.Makro | modulType == Functions.KnownTypes.MakroSG)
                    RegularMacroLoop(loopCommand);
            }
            catch (Exception ex)
            {
                LogText(string.Format("{0}: {1}", ErrorClassification(ex), ((MacroLoop)thisStatement).SourceString.Trim()));
            }
        }

        private void SPSMacroLoop(MacroLoop makroLoop)
        {
            // Marks the parent fold for an advance-run stop before adding the loop fold. Unlike
            // RegularMacroLoop, this path does not register the macro with advHelper.
            currentParentFold.advanceRunStop = true;

            KrlVwSpsFoldStatement cyclupFold = new KrlVwSpsFoldStatement(makroLoop.SourceString.Trim(), "VW_SPS", "CYCUP", currentParentFold.MakeSecondTrigger, new string[] { null, makroLoop.SourceString.Trim(), "CYCUP" });

            MakroLoopFunction(makroLoop);

            cyclupFold.TriggerStatements.Add(new KRLSnippetStatement(this.currentExpressionString.ToString()));

            currentParentFold.SpsStatements.Add(cyclupFold);
        }

        private void RegularMacroLoop(MacroLoop makroLoop)
        {
            KrlVwMakroFoldStatement cyclupFold = new KrlVwMakroFoldStatement(makroLoop.SourceString.Trim(), "VW_SPS", "CYCUP");

            MakroLoopFunction(makroLoop);

            cyclupFold.Statements.Add(new KRLSnippetStatement(this.currentExpressionString.ToString()));
            mainMethode.Statements.Add(cyclupFold);

            // Registration happens only after the fold is added, so an exception earlier skips it.
            advHelper.AddMacro(string.Format("MAKRO{0}", makroLoop.Number));
        }

        /// <summary>
        /// Unlike the other helpers, this one does not call ReadValue. The whole SELECT line comes
        /// from one format call.
        /// </summary>
        private void MakroLoopFunction(MacroLoop makroLoop)
        {
            this.currentExpressionString.Length = 0;
            // The wrapper is built from the stop condition's root token. Its expression enum and
            // operand fill the fourth and fifth SELECT arguments.
            VWBooleanOperandExpression booleanCondition = new VWBooleanOperandExpression(makroLoop.StopCondition.RootToken);
            // The arguments are, in order: loop number, TRUE, the stop value's enum, the stop
            // value's index or value, the condition's enum, and the operand's index or value, then
            // FALSE.
            currentExpressionString.AppendFormat("SEL_RES=SELECT(#CYC_MAKRO,{0},TRUE,{1},{2},{3},{4},FALSE)", makroLoop.Number, FoldConstants.GetVwEnumForOperand(makroLoop.StopValue), FoldConstants.GetIndexOrValue(makroLoop.StopValue), booleanCondition.GetVwEnumForExpression, FoldConstants.GetIndexOrValue(booleanCondition.operand));

            // RemoveCallbacks is called only after every property of booleanCondition has been
            // read into the string.
            booleanCondition.RemoveCallbacks();
        }
    }
}
