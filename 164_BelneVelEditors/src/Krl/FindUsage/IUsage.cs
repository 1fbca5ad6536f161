/*
 * One found usage: file path, line, column, length and its text.
 */
namespace BelneVel.Editors.Krl.FindUsage
{
    public interface IUsage
    {
        int Column { get; }

        int Length { get; }

        int Line { get; }

        string Path { get; }

        string Text { get; }
    }
}
