/*
 * Writes an indented GOTO statement naming the jump target Id, followed by any comment attached to
 * the statement.
 */
namespace BelneVel.Krl
{
    public class Goto : InstructionFlow
    {
        #region Properties (1)

        public string Id { get; set; }

        public override string ToKrl(System.Version version, Serialization.IndentationCounter indentationCounter)
        {
            var sb = new System.Text.StringBuilder();
            sb.Append(indentationCounter.GetIndentation());
            sb.Append("GOTO ");
            // Id is written as is, so a null Id leaves just "GOTO ".
            sb.Append(Id);
            AppendCommentIfExisting(sb);
            return sb.ToString();
        }

        #endregion Properties
    }
}
