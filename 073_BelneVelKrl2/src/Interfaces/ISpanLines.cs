using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Interfaces
{
    /// <summary>
    /// An item spanning several lines.
    /// </summary>
    public interface ISpanLines
    {
        /// <summary>
        /// First and last node and line of an item spanning several lines.
        /// </summary>
        IKrlNode EndElement { get; }

        int EndLine { get; }

        IKrlNode StartElement { get; }

        int StartLine { get; }
    }
}
