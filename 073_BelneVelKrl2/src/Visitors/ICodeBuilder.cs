/*
 * Accumulates code text; Append and AppendLine return the builder so calls can chain.
 */
namespace BelneVel.Krl2.Visitors
{
    public interface ICodeBuilder
    {
        int Length { get; set; }
        ICodeBuilder Append(string code);

        ICodeBuilder AppendLine();

        ICodeBuilder AppendLine(string code);
    }
}
