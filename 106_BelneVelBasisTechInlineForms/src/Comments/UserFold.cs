/*
 * Edits a fold name in an inline form and writes it into the module as KRL fold text. On display,
 * the name comes from the form parameters and may be replaced by a string transfer parameter. It
 * is then bound to a text field whose change callback keeps FoldComment current. Closing is
 * refused while the name is empty. On accept, GenerateKrl builds the text, and WriteKrl places it
 * according to the open action and the fold state the cursor had when the form opened.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using BelneVel.Common.ApplicationServices.CodeEdit;
using BelneVel.Common.Technology;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.MovementBasics;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.TechHandler2.FileWork;
using BelneVel.Common.Technology.TechHandler2.ParameterParser;
using BelneVel.BasisTech.InlineForms.Helper;

namespace BelneVel.BasisTech.InlineForms.Comments
{
    public class UserFold: InlineFormProviderBase
    {
        #region properties

        /// <summary>
        /// Holds the fold name; it is set at initialization, by a string transfer parameter, and on
        /// each text-field change.
        /// </summary>
        public string FoldComment { get; set; }

        #endregion

        #region protected methods

        protected override bool CanCloseInlineForm()
        {
            // Flushes input still being typed through OnFoldCommentChanged, so the empty check
            // sees the current text.
            InlineFormGenerator.UpdatePendingInputs();
            if (String.IsNullOrEmpty(FoldComment))
            {
                Messages.ShowMessage("BasisTech#FoldNameMayNotBeEmpty");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Inserts the given lines.
        /// </summary>
        /// <param name="lines">The lines to insert</param>
        protected int InsertLines(string lines)
        {
            var insertLine = Module.LineCursorWasOnOpening;
            var currentFold = Module.FoldModel.GetFoldByLineNumber(Module.LineCursorWasOnOpening);
            if (currentFold == null)
            {
                insertLine = Module.LineCursorWasOnOpening;
            }
            else
            {
                // On a spline fold's declaration line, text goes to the end line of the first
                // FoldModelFold child; First throws if the spline has no such child.
                if (currentFold.IsSplineFold() || currentFold.IsPtpSplineFold())
                {
                    if (currentFold.StartLine.LineNumber == Module.LineCursorWasOnOpening)
                    {
                        // We are on the declaration inside the spline: Insert at the end of the spline via the first contained fold
                        insertLine = currentFold.Children.Where(f => f is FoldModelFold).Cast<FoldModelFold>().First().EndLine.LineNumber;
                        // If the spline is closed and we are on the declaration, we also should open it
                        if (Module.IsCursorOnClosedFold)
                        {
                            Module.OpenCloseFoldCursorIsOn();
                        }
                    }
                    else
                    {
                        insertLine = Module.LineCursorWasOnOpening;
                    }
                }
                else
                {
                    // For a closed ordinary fold, the fold's end line is used instead of the
                    // cursor line; an open fold keeps the cursor line.
                    if (Module.IsCursorOnClosedFold)
                    {
                        insertLine = currentFold.EndLine.LineNumber;
                    }
                }
            }

            Module.InsertLines(insertLine, lines);
            return insertLine;
        }

        protected override void OnCloseInlineForm(bool accept)
        {
            if (accept)
            {
                InlineFormGenerator.UpdatePendingInputs();

                string krlCode = GenerateKrl();

                WriteKrl(krlCode);
            }

            // For InsertComment and ChangeComment, a fold still closed under the cursor after
            // writing is opened.
            if (accept)
            {
                if (OpenReason.OpenAction == OpenActions.InsertComment || OpenReason.OpenAction == OpenActions.ChangeComment)
                {
                    if (Module.IsCursorOnClosedFold)
                    {
                        Module.OpenCloseFoldCursorIsOn();
                    }
                }
            }
        }

        protected override Control OnDisplayInlineForm(InlineFormParameters parameters, Object[] transferParameters)
        {
            InitializeProperties(parameters);

            // Only a string in the first slot overrides the initialized name; a null or empty
            // array, or another type, keeps it.
            if ((transferParameters != null) && (transferParameters.Length > 0))
            {
                if (transferParameters[0] is string)
                {
                    FoldComment = (string)transferParameters[0];
                }
            }

            InlineFormGenerator.AddTextField(FoldCommentParamKey, FoldComment, "Name", OnFoldCommentChanged);

            SoftKeyBars["Default"].Show();

            var control = InlineFormGenerator.GenerateControl("FOLD", "1");
            return control;
        }

        #endregion

        #region private methods

        private string GenerateKrl()
        {
            StringBuilder stb = new StringBuilder();

            // Example: name "Gripper" with InsertFold gives ";FOLD Gripper", a placeholder line, a
            // blank line and ";ENDFOLD". Any other action gives only the header line with no line
            // break.
            stb.Append(";FOLD " + FoldComment);
            if (OpenReason.OpenAction==OpenActions.InsertComment || OpenReason.OpenAction == OpenActions.InsertFold)
            {
                stb.AppendLine();
                stb.AppendLine("   ;enter your code here");
                stb.AppendLine();
                stb.AppendLine(";ENDFOLD");
            }
            return stb.ToString();
        }

        /// <summary>
        /// This key is both the lookup key for the initial value and the identifier of the text
        /// field.
        /// </summary>
        public static readonly string FoldCommentParamKey = "Landalia.FoldComment";

        /// <summary>
        /// Initializes the inline form with the parameters.
        /// </summary>
        /// <param name="parameters">The parameters</param>
        private void InitializeProperties(InlineFormParameters parameters)
        {
            // Falls back to an empty string when no stored value is found, and the result is
            // decoded.
            FoldComment = ParameterHelper.GetInitialValue(FoldCommentParamKey, parameters, ModuleParameters, GlobalCache, String.Empty).DecodeParameter();
        }

        private void OnFoldCommentChanged(ChildBase field, string oldValue, string newValue)
        {
            FoldComment = newValue;
        }

        private void WriteKrl(string krlCode)
        {
            // ChangeComment overwrites exactly one line, the one the cursor was on at opening,
            // with the bare header.
            if (OpenReason.OpenAction == OpenActions.ChangeComment)
            {
                // Change Comment
                Editor.ReplaceLines(Module.LineCursorWasOnOpening, 1, krlCode);
                return;
            }
            if (Module.CursorWasOnClosedFoldOnOpening)
            {
                // The text goes after the whole closed fold. The cursor is set one past the
                // returned position; for example, a returned 10 puts it on 11.
                int pos = Module.InsertLinesAfterCurrentFold(krlCode);
                Module.LineCursorIsOn = pos + 1;
                return;
            }
            InsertLines(krlCode);
            // The cursor moves one line below where it was when the form opened.
            Module.LineCursorIsOn = Module.LineCursorWasOnOpening + 1;
        }
        #endregion
    }
}
