/*
 * Renders a group of statements as KRL text: the fold line if any, each statement on its own line,
 * then the end-fold line.
 */
using System.Collections.Generic;
using System.Text;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Manipulation
{
    public class StatementGroup
    {
        public IKrlFold Fold { get; set; }

        public IList<IKrlStatement> Statements { get; set; }

        public IKrlEndFold Endfold { get; set; }

        public string ToKrl()
        {
            var retval = new StringBuilder();

            if (Fold != null)
                retval.AppendLine(Fold.ToKrl());

            foreach (var statement in Statements)
                retval.AppendLine(statement.ToKrl());

            if (Endfold != null)
                retval.Append(Endfold.ToKrl());

            // Trailing line breaks are trimmed, so a group without an Endfold does not end in a
            // newline.
            return retval.ToString().TrimEnd('\r','\n');
        }
    }
}
