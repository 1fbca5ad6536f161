/*
 * Element spanning source lines, given by start and end elements together with their line numbers.
 */
namespace BelneVel.Krl.Interfaces
{
    public interface ISpanLines
    {
        KrlElement EndElement { get; }
        int EndLine { get; }
        KrlElement StartElement { get; }
        int StartLine { get; }
    }
}
