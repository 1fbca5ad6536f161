/*
 * Writes "IMPORT <type> <name> IS <path>" followed by any comment. The inherited Type must be set,
 * or ToKrl throws on the type line.
 */
namespace BelneVel.Krl
{
    public class Import : DeclarationWithDataType
    {
        public string Path { get; set; }

        public string VaribleName { get; set; }    

        public override string ToKrl(System.Version version, Serialization.IndentationCounter indentationCounter)
        {
            var sb = new System.Text.StringBuilder();
            sb.Append("IMPORT ");
            sb.Append(Type.ToKrl(version, indentationCounter));
            sb.Append(" ");
            sb.Append(VaribleName);
            sb.Append(" IS ");
            sb.Append(Path);
            AppendCommentIfExisting(sb);
            return sb.ToString();
        }
    }
}
