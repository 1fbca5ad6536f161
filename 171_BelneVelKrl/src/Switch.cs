/*
 * Models a SWITCH statement and writes it as KRL text. The output is the SWITCH line with its
 * expression and comment, any stored comment lines, each CASE line with its labels followed by
 * that case's statements, an optional DEFAULT section, and ENDSWITCH. GetStatements exposes the
 * cases and the default as statements. The line span runs from this element to the matching
 * EndSwitch.
 */
namespace BelneVel.Krl
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    using Serialization;

    using Interfaces;

    /// <summary>
    /// SWITCH case expression statement.
    /// </summary>
    public class Switch : InstructionFlow, IStatementHolder, ISpanLines
    {
        #region Properties
        public Expression Expression { get; set; }

        public List<SwitchCase> Cases { get; set; }

        public SwitchCase Default { get; set; }

        /// <summary>
        /// Settable only inside the assembly. While it is null, EndLine reports -1 and EndElement
        /// returns null.
        /// </summary>
        public EndSwitch EndSwitch { get; internal set; }
        public IList<string> SwitchComments { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public Switch()
        {
            this.Cases = new List<SwitchCase>();
            this.SwitchComments = new List<string>();
        }
        #endregion

        #region Serializing
        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            var sb = new StringBuilder();
            // Raises the level of the shared counter before any nested ToKrl call receives it.
            indentationCounter.Up();

            sb.Append("SWITCH ");
            sb.Append(Expression.ToKrl(version, indentationCounter));
            AppendCommentIfExisting(sb);

            // Each stored comment goes on its own line after the SWITCH line, prefixed with a
            // semicolon.
            foreach (String comm in SwitchComments)
            {
                sb.AppendLine();
                sb.Append(";");
                sb.Append(comm);
            }

            foreach (var caseItem in Cases)
            {
                sb.AppendLine();
                // All labels of one case share a single CASE line, so labels 1 and 2 give CASE 1,
                // 2.
                bool isFirstId = true;
                foreach (SwitchId id in caseItem.SwitchIds)
                {
                    if (isFirstId)
                    {
                        isFirstId = false;
                        sb.Append("CASE ");
                    }
                    else
                        sb.Append(", ");

                    sb.Append(id.ToKrl(version, indentationCounter));
                }

                sb.AppendLine();

                // The case's statements follow on the lines after its label line, in list order.
                sb.AppendWithNewlinesBetweenItems(caseItem.Statements.Select(x => x.ToKrl(version, indentationCounter)));

            }

            // DEFAULT is written only when a default exists and holds at least one statement, so
            // an empty default does not appear in the output.
            if (Default != null && Default.Statements.Count > 0)
            {
                sb.AppendLine();
                sb.Append("DEFAULT");
                sb.AppendLine();
                sb.AppendWithNewlinesBetweenItems(Default.Statements.Select(x => x.ToKrl(version, indentationCounter)));
            }

            // ENDSWITCH always starts a new line.
            sb.AppendLine();
            sb.Append("ENDSWITCH");

            return sb.ToString();
        }

        public IEnumerable<Statement> GetStatements()
        {
            // Cases come first, in list order, followed by the default if one is set, even when it
            // holds no statements.
            foreach (var switchCase in Cases)
                yield return switchCase;

            if (Default == null)
                yield break;

            yield return Default;
        }

        public int StartLine
        {
            get { return this.ParsedFromLine; }
        }
        public int EndLine
        {
            get
            {
                // -1 marks a switch that has no recorded EndSwitch.
                return EndSwitch == null ? -1 : EndSwitch.ParsedFromLine;
            }
        }

        public KrlElement StartElement
        {
            get { return this; }
        }

        public KrlElement EndElement
        {
            get { return this.EndSwitch; }
        }
        #endregion
    }
}
