/*
 * Rewrites the point name held in a single parameter line that follows a motion fold, after a
 * point variable has been renamed. The constructor records that line and the new name. Perform
 * reads the line from the document and asks the object model whether the renamed reference is the
 * help point of an enclosing help-point movement. It then swaps only the value of the matching
 * help-point-name or point-name key and leaves the rest of the line as it was.
 */
namespace BelneVel.Editors.Common.Refactoring
{
    using System;
    using System.Diagnostics;
    using System.Text;
    using System.Text.RegularExpressions;
    using ICSharpCode.AvalonEdit.Document;
    using JetBrains.Annotations;
    using Krl2.Contracts;
    using Krl2.ObjectModel;

    [DebuggerDisplay("PointName L: {Line}, NewValue: {NewValue}")]
    internal class ParameterChange : ChangeBase
    {
        #region Constants

        private const string Identifier = @"[A-Za-z_$]{1}[A-Za-z_$0-9]{0,23}";

        #endregion

        #region Fields

        private readonly IKrlIdentifierReference reference;

        /// <summary>
        /// The group takes a letter, underscore or dollar sign followed by at most 23 more such
        /// characters or digits, so a value longer than 24 characters is matched only up to 24 and
        /// the remainder stays after the replacement.
        /// </summary>
        private readonly Regex helpPointNameRegex = new Regex(
            @"landalia\.helppointname=(?<HelpPointName>[A-Za-z_$]{1}[A-Za-z_$0-9]{0,23})",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        private readonly Regex pointNameRegex = new Regex(@"landalia\.pointname=(?<PointName>[A-Za-z_$]{1}[A-Za-z_$0-9]{0,23})",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        #endregion

        #region Constructors

        public ParameterChange(IKrlIdentifierReference reference, [NotNull] IKrlEmptyLine parameterLine, string newName) 
            : base(parameterLine.GetPath())
        {
            if (parameterLine == null)
            {
                throw new ArgumentNullException("parameterLine");
            }

            this.reference = reference;
            this.Line = parameterLine.Line;
            // InvolvedLines covers just this one line, so the edit never reaches neighbouring
            // lines.
            this.InvolvedLines = new LineSpan(this.Line, this.Line);
            this.NewValue = newName;
        }

        #endregion

        #region Properties
        protected string NewValue { get; }

        #endregion

        #region Methods

        public override void Perform(TextDocument document)
        {
            var line = document.GetLineByNumber(this.Line);
            var text = document.GetText(line);
            var movement = this.reference.GetParentNode<IKrlHelpPointMovement>();

            IKrlIdentifierReference helpPoint;
            // Reference equality decides the branch. Only when this exact reference is the
            // movement's help point is the help-point key edited; a reference to the end point, or
            // one outside any help-point movement, edits the point-name key.
            if (movement != null && movement.HelpPoint.TryGetIdentifierReference(out helpPoint) && helpPoint == this.reference)
            {
                this.ChangeHelpPointName(document, line, text);
            }
            else
            {
                this.ChangePointName(document, line, text);
            }
        }

        #endregion

        #region UpdateProgramOperation implementation

        private static string ReplaceGroup(Regex regex, string input, string groupName, string replacement)
        {
            // Only the named group is replaced inside each match and the text around it is kept,
            // so landalia.pointname=P1 becomes landalia.pointname=P2.
            return regex.Replace(input, m =>
            {
                var group = m.Groups[groupName];
                var result = new StringBuilder();
                int prevIndex = 0;

                foreach (Capture capture in group.Captures)
                {
                    // Offsets are relative to the match. If the match is 21 characters long and
                    // the group value P1 starts at offset 19, lengthNotToCopy is 19, so the
                    // 19-character prefix is copied and the new name appended; prevIndex becomes
                    // 21 and the empty tail is appended last.
                    int lengthToCurIndex = capture.Index + capture.Length - m.Index;
                    int lengthNotToCopy = capture.Index - m.Index - prevIndex;

                    result.Append(m.Value.Substring(prevIndex, lengthNotToCopy));
                    result.Append(replacement);

                    prevIndex = lengthToCurIndex;
                }

                result.Append(m.Value.Substring(prevIndex));

                return result.ToString();
            });
        }

        private void ChangeHelpPointName(TextDocument document, DocumentLine line, string lineText)
        {
            var replace = ReplaceGroup(this.helpPointNameRegex, lineText, "HelpPointName", this.NewValue);
            // The whole document line is replaced with the rebuilt text; if no key matched, the
            // line is written back unchanged.
            document.Replace(line, replace);
        }

        private void ChangePointName(TextDocument document, DocumentLine line, string lineText)
        {
            var replace = ReplaceGroup(this.pointNameRegex, lineText, "PointName", this.NewValue);
            document.Replace(line, replace);
        }

        #endregion
    }
}
