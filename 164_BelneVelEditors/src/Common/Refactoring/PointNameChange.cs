/*
 * Renames a point inside the header line of a motion fold after its variable has been renamed. The
 * constructor takes the line from the reference's parent fold. Perform reads that line and,
 * depending on whether the reference lies inside a help-point movement, picks one of two rewrite
 * paths. Each path first replaces the name that follows the motion keyword and then the identifier
 * after a numbered "2:" or "3:" tag. Both passes use ReplaceGroup, so only the named group
 * changes.
 */
namespace BelneVel.Editors.Common.Refactoring
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using ICSharpCode.AvalonEdit.Document;
    using JetBrains.Annotations;
    using Krl2.Contracts;
    using Krl2.ObjectModel;

    [DebuggerDisplay("PointName L: {Line}, NewValue: {NewValue}")]
    internal class PointNameChange : ChangeBase
    {
        #region Constants

        private const string Identifier = @"[A-Za-z_$]{1}[A-Za-z_$0-9]{0,23}";
        private const string Parameter = @"{1}:(?<Parameter>{0})";

        #endregion

        #region Fields

        private readonly IKrlIdentifierReference reference;

        /// <summary>
        /// Captures two identifiers after a circular motion keyword: the first as HelpPointName and
        /// the second as PointName, each at most 24 characters.
        /// </summary>
        private readonly Regex circNameRegex = new Regex(string.Format(@"(CIRC|SCIRC|CIRC_REL|SCIRC_REL)\s+(?<HelpPointName>{0})\s+(?<PointName>{0})", Identifier), 
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        private readonly Regex pointNameRegex = new Regex(@"(PTP|LIN|PTP_REL|LIN_REL|SPTP|SLIN|SLIN_REL|SPTP_REL)\s+(?<PointName>" + Identifier + ")",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// string.Format fills {1} with 2 and {0} with the identifier pattern, giving a pattern
        /// that matches "2:" followed by a name; the third-parameter regex does the same with 3.
        /// </summary>
        private readonly Regex secondParameterRegex = new Regex(string.Format(@"{1}:(?<Parameter>{0})", Identifier, 2), 
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        private readonly Regex thirdParameterRegex = new Regex(string.Format(@"{1}:(?<Parameter>{0})", Identifier, 3),
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        #endregion

        #region Constructors

        public PointNameChange([NotNull] IKrlIdentifierReference reference, string newName)
            : base(reference.GetPath())
        {
            if (reference == null)
            {
                throw new ArgumentNullException("reference");
            }

            this.reference = reference;
            // Line comes from the parent fold, so the edit targets the fold's header line rather
            // than the reference's own line.
            this.Line = reference.ParentFold.Line;
            this.InvolvedLines = new LineSpan(this.Line, this.Line);
            this.NewValue = newName;
        }

        #endregion

        #region Properties

        protected string NewValue { get; private set; }

        #endregion

        #region Methods

        public override void Perform(TextDocument document)
        {
            var line = document.GetLineByNumber(this.Line);
            var text = document.GetText(line);
            var movement = this.reference.GetParentNode<IKrlHelpPointMovement>();

            // A help-point movement carries two names on one line and needs the circular pattern;
            // every other motion goes through the single-name pattern.
            if (movement != null)
            {
                this.PerformChange(document, line, text, movement);
            }
            else
            {
                this.PerformChange(document, line, text);
            }

        }

        #endregion

        #region UpdateProgramOperation implementation

        private static string ReplaceGroup(Regex regex, string input, string groupName, string replacement)
        {
            return regex.Replace(input, m =>
            {
                var group = m.Groups[groupName];
                var result = new StringBuilder();
                int prevIndex = 0;

                foreach (Capture capture in group.Captures)
                {
                    // Text between captures is copied from the match, and each capture is swapped
                    // for the replacement. For the match "LIN P1" with the group at offset 4, the
                    // first 4 characters are kept, prevIndex becomes 6 and the tail is empty.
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

        private void PerformChange(TextDocument document, DocumentLine line, string lineText, IKrlHelpPointMovement movement)
        {
            var parentGeometric = this.reference.GetParentNode<IKrlGeometricExpression>();

            // The reference's nearest geometric expression tells which operand it belongs to. The
            // help point rewrites the first name and the "2:" tag, and the end point rewrites the
            // second name and the "3:" tag; if it matches neither, the document is left as it is.
            if (Equals(movement.HelpPoint, parentGeometric))
            {
                var replace = ReplaceGroup(this.circNameRegex, lineText, "HelpPointName", this.NewValue);
                var newLine = ReplaceGroup(this.secondParameterRegex, replace, "Parameter", this.NewValue);
                
                document.Replace(line, newLine);
            }
            else if(Equals(movement.Point, parentGeometric))
            {
                var replace = ReplaceGroup(this.circNameRegex, lineText, "PointName", this.NewValue);
                var newLine = ReplaceGroup(this.thirdParameterRegex, replace, "Parameter", this.NewValue);
                
                document.Replace(line, newLine);
            }
        }

        private void PerformChange(TextDocument document, DocumentLine line, string lineText)
        {
            // Both passes run over the same line, so the "2:" tag is rewritten in text that
            // already carries the new name.
            var replace = ReplaceGroup(this.pointNameRegex, lineText, "PointName", this.NewValue);
            var newLine = ReplaceGroup(this.secondParameterRegex, replace, "Parameter", this.NewValue);
            document.Replace(line, newLine);
        }

        #endregion
    }
}
