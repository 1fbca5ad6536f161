/*
 * Inline form that writes a single 'INTERRUPT <ON|OFF> <number>' statement. Starting values come
 * from the open parameters, module parameters or global cache, with defaults 20 and 'ON'. An
 * integer field and an ON/OFF list field update NumberValue and ActionValue through their
 * callbacks. Accepting the form first stores both values in the global cache and then writes the
 * line. Because ParameterHelper checks the cache, the next form opened without its own parameters
 * starts from the values last accepted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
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
    public class InterruptOnOff : InlineFormProviderBase
    {
        /// <summary>
        /// Keys and values are identical, so the list shows and returns the same text.
        /// </summary>
        private readonly Dictionary<string, string> actionDictionary = new Dictionary<string, string>
        {
            {"ON", "ON"},
            {"OFF", "OFF"}
        };

        private InlineFormIntField intValueField;
        private InlineFormListField actionTypeField;
        public static readonly string ActionKey = "Landalia.Interrupt.Action";
        public static readonly string IntNumberKey = "Landalia.Interrupt.Number";

        public int NumberValue { get; set; }
        public string ActionValue { get; set; }
        /// <summary>
        /// Derived forms can set this to write the last rather than the first line of the generated
        /// text when editing an existing line.
        /// </summary>
        public virtual bool ChangeLastKrlLine { get; set; }

        protected override bool CanChangeInlineForm(InlineFormParameters parameters)
        {
            // Changing or opening is refused when the current cursor line sits in a fold that is
            // open; a closed fold or no fold is allowed.
            var fold = Module.FoldModel.GetFoldByLineNumber(Module.LineCursorIsOn);
            if ((fold != null) && !Module.IsCursorOnClosedFold)
            {
                Messages.ShowMessage("NotAllowedInsideAnOpenedFold");
                return false;
            }

            return true;
        }

        protected override bool CanOpenInlineForm()
        {
            var fold = Module.FoldModel.GetFoldByLineNumber(Module.LineCursorIsOn);
            if ((fold != null) && !Module.IsCursorOnClosedFold)
            {
                Messages.ShowMessage("NotAllowedInsideAnOpenedFold");
                return false;
            }

            return base.CanOpenInlineForm();
        }

        protected override Control OnDisplayInlineForm(InlineFormParameters parameters, object[] transferParameters)
        {
            InitializeProperties(parameters);

            InlineFormGenerator.AddLabel("INTERRUPT With Priority: ");
            // Number range 1 to 128, starting from NumberValue; the list field is set to
            // ActionValue after creation so the stored selection is shown.
            intValueField = InlineFormGenerator.AddIntField("intField", 1, 128, NumberValue, OnIntValueChanged);
            intValueField.IsVisible = true;
            InlineFormGenerator.AddLabel("Action: ");
            actionTypeField = InlineFormGenerator.AddListField("ActionValue", actionDictionary, OnActionChanged);
            actionTypeField.Value = ActionValue;

            ShowSoftkeyBar();

            return InlineFormGenerator.GenerateControl(string.Empty);
        }

        private void InitializeProperties(InlineFormParameters parameters)
        {
            // Defaults 20 and 'ON' apply only when neither the parameters, the module parameters
            // nor the global cache have the key.
            NumberValue = ParameterHelper.GetInitialValue(IntNumberKey, parameters, ModuleParameters, GlobalCache, 20);
            ActionValue = ParameterHelper.GetInitialValue(ActionKey, parameters, ModuleParameters, GlobalCache, "ON");
        }

        private void OnIntValueChanged(ChildBase field, int oldValue, int newValue)
        {
            NumberValue = newValue;
        }

        private void OnActionChanged(ChildBase field, string oldValue, string newValue)
        {
            ActionValue = newValue;
        }

        private void InitializeSoftKeyBars(CommandProvider commands, SoftKeyBarProvider softKeyBars)
        {
            Commands = commands;
            SoftKeyBars = softKeyBars;
        }

        protected override bool CanCloseInlineForm()
        {
            if (!Validate())
            {
                return false;
            }

            return true;
        }

        private string GenerateKrl()
        {
            var statementList = new StatementList();

            // Example: ActionValue 'OFF' and NumberValue 5 give the statement text 'INTERRUPT OFF
            // 5'.
            statementList.Add(
                new StatementGeneral
                {
                    Stuff = "INTERRUPT " + ActionValue + " " + NumberValue
                });

            return statementList.ToKrl();
        }

        private void WriteKrl()
        {
            var krl = GenerateKrl();
            // A text edit replaces the line at the opening cursor. Otherwise the text goes after a
            // closed fold at the opening cursor, or to the line InsertLines chooses, and the
            // cursor moves one line past the insert point.
            if (OpenReason.OpenAction == OpenActions.TextEdit)
            {
                var replacementLine = ChangeLastKrlLine ? krl.SplitLines().Last() : krl.SplitLines().First();
                Editor.ReplaceLines(Module.LineCursorWasOnOpening, 1, replacementLine);
            }
            else
            {
                if (Module.CursorWasOnClosedFoldOnOpening)
                {
                    var lineNumberInserted = Module.InsertLinesAfterCurrentFold(krl);
                    Module.LineCursorIsOn = lineNumberInserted + 1;
                }
                else
                {
                    InsertLines(krl);
                    Module.LineCursorIsOn = Module.LineCursorWasOnOpening + 1;
                }
            }
        }

        protected int InsertLines(string lines)
        {
            // Same insert rule as InterruptDecl.InsertLines: the cursor line by default, or the
            // end of the first child fold when on a spline or PTP spline fold's start line,
            // opening the fold if closed. Any other closed fold uses its end line.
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
                    lineNumber =
                        fold.Children.Where(f => f is FoldModelFold).Cast<FoldModelFold>().First()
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

        private bool Validate()
        {
            // Pending typed input is committed first so the error check sees the current field
            // contents.
            InlineFormGenerator.UpdatePendingInputs();

            if (!InlineFormGenerator.CheckInlineformForErrorsAndWriteMessage(Messages))
            {
                return false;
            }

            return true;
        }

        protected override void OnFirstUsing()
        {
            // Defaults set here are replaced by InitializeProperties each time the form is
            // displayed; FirstUsing runs last as a hook for derived classes.
            base.OnFirstUsing();
            NumberValue = 20;
            ActionValue = "ON";
            InitializeSoftKeyBars(Commands, SoftKeyBars);
            FirstUsing();
        }

        protected virtual void FirstUsing()
        {
        }

        protected virtual void ShowSoftkeyBar()
        {
            SoftKeyBars["Default"].Show();
        }

        protected override void OnCloseInlineForm(bool accept)
        {
            if (accept)
            {
                // Caching happens before writing, and only on accept.
                SaveLastUsedValuesToGlobalCache();
                WriteKrl();
            }
        }

        protected void SaveLastUsedValuesToGlobalCache()
        {
            GlobalCache.AddOrChange(ActionKey, ActionValue);
            GlobalCache.AddOrChange(IntNumberKey, NumberValue);
        }
    }
}
