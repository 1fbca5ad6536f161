namespace BelneVel.Debugging
{
    /// <summary>
    /// Öffnet die aktuelle IPO-Datei im Quellcode.
    /// </summary>
    public interface IFileJumper
    {
        /// <summary>
        /// Opens the source file of the given interpreter position.
        /// </summary>
        void JumpToFile(InterpreterPosition position);
    }
}
