/*
 * A highlighting tied to a span given by line, column and length.
 */
namespace BelneVel.Editors.Controls
{
    public interface ILineHighlighting : IHighlighting
    {
        int Line { get; }

        int Column { get; }

        int Length { get; }
    }
}
