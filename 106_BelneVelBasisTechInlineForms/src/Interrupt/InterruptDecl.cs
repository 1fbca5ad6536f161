/*
 * Inline form that edits one interrupt declaration line of the form 'INTERRUPT DECL <priority>
 * WHEN <condition> DO <subroutine>()'. On display it takes starting values from the open
 * parameters, module parameters or global cache. It then builds a priority field, the condition
 * fields supplied by CtrlStructParams and a subroutine name field, whose change callbacks copy
 * edits back into the properties. Closing is refused until the generator, priority and subroutine
 * name checks pass. Accepting writes the line at the cursor and then offers to add a matching DEF
 * … END subprogram if the module has none.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using BelneVel.KRCModel.Language;
using BelneVel.BasisTech.InlineForms.ControlStructure;
using BelneVel.BasisTech.InlineForms.Helper;
using BelneVel.Common.ApplicationServices.CodeEdit;
using BelneVel.Common.Technology;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.Krl;
using BelneVel.Common.Technology.MovementBasics;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.TechHandler2.FileWork;
using BelneVel.Common.Technology.TechHandler2.ParameterParser;
using BelneVel.Krl;

namespace BelneVel.BasisTech.InlineForms.Interrupt
{
    public class InterruptDecl : InlineFormProviderBase
    {
        /// <summary>
        /// Keys under which the priority and subroutine are looked up in the inline form
        /// parameters, module parameters and global cache.
        /// </summary>
        public const string PriorityParameterKey = "Landalia.Interrupt.Priority";
        public const string SubRoutineParameterKey = "Landalia.Interrupt.Subroutine";

        /// <summary>
        /// Starting value of numInOut; OnDisplayInlineForm overwrites it from the local $NUM_OUT
        /// variable before the condition fields are built.
        /// </summary>
        private const int DefaultNumInOut = 4096;
        private ConfigWaitForUserList userListConfig;
        private IUserText userText;
        private int numInOut = DefaultNumInOut;

        public InterruptDecl()
        {
            CtrlStructParams = new CtrlStructParameters();
        }

        public CtrlStructParameters CtrlStructParams { get; set; }
        public int Priority { get; set; }
        public string Subroutine { get; set; }
        public IUserText UserText => userText ?? (userText = GetService<IUserText>());

        protected override bool CanChangeInlineForm(InlineFormParameters parameters)
        {
            // Editing is blocked while the module is selected as the program; CanOpenInlineForm
            // applies the same rule.
            if (Module.IsProgramSelected)
            {
                Messages.ShowMessage("NotAllowedIfModuleIsSelected");
                return false;
            }

            return true;
        }

        protected override bool CanCloseInlineForm()
        {
            // The checks run left to right and stop at the first failure, so only one message is
            // shown: generator field errors, then the priority, then the subroutine name.
            if (!InlineFormGenerator.CheckInlineformForErrorsAndWriteMessage(Messages) ||
                !CheckPriorityLevel() || !CheckSubroutineName())
            {
                return false;
            }

            return base.CanCloseInlineForm();
        }

        protected override bool CanDoBlockChange(InlineFormParameters parameters)
        {
            return false;
        }

        protected override bool CanExternalInlineFormInsertCode(string providerName,
            InlineFormParameters parameters, int foldStartLineNumber)
        {
            // Another inline form may not insert code inside this one; the message is shown and
            // the request refused.
            Messages.ShowMessage("TechHandler#ErrorNoOtherIlfAllowedInside", "BasisTech");
            return false;
        }

        protected override bool CanOpenInlineForm()
        {
            if (Module.IsProgramSelected)
            {
                Messages.ShowMessage("NotAllowedIfModuleIsSelected");
                return false;
            }

            return base.CanOpenInlineForm();
        }

        protected override InlineFormParameters GetChangedValues()
        {
            return InlineFormGenerator.GetChangedValues();
        }

        protected int InsertLines(string lines)
        {
            // Picks the insert line from the fold at the opening cursor line. With no fold, or
            // inside a spline block away from its start, it uses the cursor line. On the start
            // line of a spline or PTP spline fold it uses the end line of the first child fold,
            // opening the fold if closed. Any other closed fold uses its end line, and an open
            // non-spline fold keeps the cursor line.
            var lineNumber = Module.LineCursorWasOnOpening;
            var fold = Module.FoldModel.GetFoldByLineNumber(Module.LineCursorWasOnOpening);

            if (fold == null)
            {
                lineNumber = Module.LineCursorWasOnOpening;
            }
            else if (fold.IsSplineFold() || fold.IsPtpSplineFold())
            {
                if (fold.StartLine.LineNumber == Module.LineCursorWasOnOpening)
                {
                    // First() needs the spline fold to contain at least one child fold.
                    lineNumber = fold.Children.Where(f => f is FoldModelFold).Cast<FoldModelFold>().First()
                        .EndLine.LineNumber;

                    if (Module.IsCursorOnClosedFold)
                    {
                        Module.OpenCloseFoldCursorIsOn();
                    }
                }
                else
                {
                    lineNumber = Module.LineCursorWasOnOpening;
                }
            }
            else if (Module.IsCursorOnClosedFold)
            {
                lineNumber = fold.EndLine.LineNumber;
            }

            Module.InsertLines(lineNumber, lines);

            return lineNumber;
        }

        protected override void OnCloseInlineForm(bool accept)
        {
            if (accept)
            {
                WriteKrl();
            }
        }

        protected override Control OnDisplayInlineForm(InlineFormParameters parameters, object[] transferParameters)
        {
            InlineFormGenerator.OnCurrentFieldIndexChangedAction += OnFocusChanged;
            // Properties are initialized before the fields are added so each field starts from the
            // resolved value.
            numInOut = Variables.GetLocalIntVariable("$NUM_OUT");
            InitializeProperties(parameters);

            InlineFormGenerator.AddLabel("INTERRUPT");
            // Priority is limited to 1–128 here; CheckPriorityLevel rejects further values in that
            // range when closing.
            InlineFormGenerator.AddIntField(PriorityParameterKey, 1, 128, Priority, OnPriorityChanged).Label =
                "Priority=";
            InlineFormGenerator.AddLabel("WHEN");
            CtrlStructParams.AddConditionFields(InlineFormGenerator, UserAccess, numInOut, UserText, Messages);
            InlineFormGenerator.AddLabel("DO");
            InlineFormGenerator.AddNameField(SubRoutineParameterKey, Subroutine, OnSubroutineChanged);
            InlineFormGenerator.AddLabel("()");

            ShowSoftkeyBar();

            return InlineFormGenerator.GenerateControl(string.Empty);
        }


        protected override void OnFirstUsing()
        {
            InitializeSoftKeyBars();
        }

        protected virtual void ShowSoftkeyBar()
        {
            SoftKeyBars["Default"].Show();
        }

        private static OperandStructure GetDefaultOperand()
        {
            // The default operand is a free-text entry with key '2' at index 1, with no operator,
            // system variable or condition text set.
            var operand = new OperandStructure
            {
                Key = "2",
                IsFreeText = true,
                IsUserList = false,
                SysVar = string.Empty,
                Index = 1,
                Negated = false,
                Operand = OperandType.None,
                IndexName = string.Empty,
                Condition = string.Empty
            };
            return operand;
        }

        private void CheckForSubroutineInModuleAndCreateIfApplicable()
        {
            var lastLineNumber = Editor.LineCount - 1;

            // Looks for a 'DEF <Subroutine>(' header in the module text, ignoring case and
            // allowing whitespace after DEF and before the parenthesis.
            if (
                Regex.IsMatch(Editor.GetLines(1, lastLineNumber), @"DEF\s+" + Subroutine + @"\s*\(",
                    RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant))
            {
                return;
            }

            var modalresult = Messages.ShowMessageBox("BasisTech#CreateSubProgramTitle",
                "BasisTech#CreateSubProgramText", MessageBoxButtons.YesNo, MessageBoxSymbols.Information);

            if (modalresult == MessageBoxButtons.Yes)
            {
                // Scans upward from the last line for the first line that is exactly 'END',
                // inserts there, and stops after one insertion.
                for (var i = lastLineNumber; i >= 0; i--)
                {
                    if (Editor.GetLine(i) == "END")
                    {
                        // Builds an empty 'DEF <Subroutine>()' with comment lines on adding
                        // parameters, an indented placeholder line and a closing END.
                        var stringBuilder = new IndentedStringBuilder();
                        stringBuilder.AppendLine("");
                        stringBuilder.Append("DEF ");
                        stringBuilder.Append(Subroutine);
                        stringBuilder.Append("()");
                        stringBuilder.AppendLine("");
                        stringBuilder.AppendLine(";If you want to add parameters for this sub program,");
                        stringBuilder.AppendLine(";please follow these steps:");
                        stringBuilder.AppendLine(";e.g. DEF interrupt_prog(num1:IN, num2:OUT)");
                        stringBuilder.AppendLine(";e.g. DECL INT num1");
                        stringBuilder.AppendLine(";e.g. DECL REAL num2");
                        stringBuilder.Indent += 2;
                        stringBuilder.AppendLine("");
                        stringBuilder.AppendLine(";insert your code here...");
                        stringBuilder.Indent -= 2;
                        stringBuilder.AppendLine("");
                        stringBuilder.AppendLine("END");
                        Editor.InsertLines(i, stringBuilder.ToString());

                        break;
                    }
                }

                // Shown whenever Yes was chosen, including when no END line was found.
                Messages.ShowMessage("BasisTech#SubProgramAdded");
            }
        }

        private bool CheckPriorityLevel()
        {
            // Priority 3 and 40 to 80 are rejected; for example 39 and 81 pass, 40 and 80 fail.
            if (Priority == 3 || Priority > 39 && Priority < 81)
            {
                Messages.ShowMessageBox("BasisTech#WrongPriority");
                return false;
            }
            
            return true;
        }

        private bool CheckSubroutineName()
        {
            if (string.IsNullOrEmpty(Subroutine))
            {
                Messages.ShowMessageBox("Basistech#FieldMustNotBeEmpty");
                return false;
            }

            return true;
        }

        private string GenerateKrl()
        {
            var condition = CtrlStructParams.GetTheCondition();

            // Example: with Priority 20, subroutine Interrupt_prog and condition text
            // '$IN[1]==TRUE', the cleaned condition is '$IN[1]' and the line is 'INTERRUPT DECL 20
            // WHEN $IN[1] DO Interrupt_prog()'.
            return string.Format("INTERRUPT DECL {0} WHEN {1} DO {2}()",
                Priority,
                condition.RemoveInvalidPartsOfInterruptCondition(),
                Subroutine);
        }

        private void GetDefaultCondition(CtrlStructParameters ctrlStruct)
        {
            // Replaces whatever condition was held with a single non-negated term keyed '1'
            // holding the default operand, after ResetTermAndOpKeys.
            ctrlStruct.Terms.Clear();
            ctrlStruct.ResetTermAndOpKeys();

            var operand = GetDefaultOperand();

            var newTerm = new TermStructure
            {
                Key = "1",
                Negated = false
            };
            newTerm.Operands.Add(operand);
            newTerm.OperandType = OperandType.None;

            ctrlStruct.Terms.Add(newTerm);
        }

        private void InitializeProperties(InlineFormParameters parameters)
        {
            // Priority defaults to 20 and the subroutine to 'Interrupt_prog' when no parameter
            // source has them.
            Priority = ParameterHelper.GetInitialValue(PriorityParameterKey, parameters, ModuleParameters, GlobalCache, 20);

            // A new line starts from the default condition; any other open action restores the
            // condition from the parameters.
            if (OpenReason.OpenAction == OpenActions.NewLine)
            {
                GetDefaultCondition(CtrlStructParams);
            }
            else
            {
                CtrlStructParams.DeserializeFromInlineFormParameters(parameters, ModuleParameters, GlobalCache);
            }

            Subroutine = ParameterHelper.GetInitialValue(SubRoutineParameterKey, parameters, ModuleParameters, GlobalCache,
                "Interrupt_prog");
        }

        private void InitializeSoftKeyBars()
        {
            userListConfig = CtrlStructParams.ReadUserListConfig();
            CtrlStructParams.InitializeSoftKeyBars(Commands, SoftKeyBars);
        }

        private void OnFocusChanged(object field, CurrentFieldIndexChangedEventArgs e)
        {
            // The soft key bar shown depends on the newly focused field's key and its current
            // value text.
            CtrlStructParams.ShowSoftKeyBar(e.NewField.Key, e.NewField.TPValueString, Commands, SoftKeyBars);
        }

        private void OnPriorityChanged(ChildBase field, int oldValue, int newValue)
        {
            Priority = newValue;
        }

        private void OnSubroutineChanged(ChildBase field, string oldValue, string newValue)
        {
            Subroutine = newValue;
        }

        private void WriteKrl()
        {
            // There are three write paths. A text edit replaces the opening line with the first
            // line of the generated text. A closed fold at opening gets the line inserted after
            // that fold, and otherwise InsertLines chooses the line. In the last two cases the
            // cursor moves to the line below the insert point.
            var krl = GenerateKrl();

            if (OpenReason.OpenAction == OpenActions.TextEdit)
            {
                var replacementLine = krl.SplitLines().First();
                Editor.ReplaceLines(Module.LineCursorWasOnOpening, 1, replacementLine);
            }
            else if (Module.CursorWasOnClosedFoldOnOpening)
            {
                var lineNumberInserted = Module.InsertLinesAfterCurrentFold(krl);
                Module.LineCursorIsOn = lineNumberInserted + 1;
            }
            else
            {
                InsertLines(krl);
                Module.LineCursorIsOn = Module.LineCursorWasOnOpening + 1;
            }

            // Runs after the declaration is written in every path, so the subprogram prompt comes
            // after the edit.
            CheckForSubroutineInModuleAndCreateIfApplicable();
        }
    }
}
