namespace BelneVel.Debugging
{
    /// <summary>
    /// Implementations support only the Submit and Robot interpreter types.
    /// </summary>
    public interface ISubmitHost
    {
        /// <summary>
        /// Liefert einen Interpreter einer bestimmeten Art.
        /// </summary>
        /// <param name="interpreterType">Die Interpreterart. Unterstützt werden nur Submit und Robot.</param>
        /// <returns>Den Interpreter des gewünschen Typs.</returns>
        IInterpreter GetInterpreter(InterpreterType interpreterType);

        /// <summary>
        /// Wählt ein Programm aus.
        /// </summary>
        /// <param name="interpreterType">Die Interpreterart, für die geswitcht werden soll. Unterstützt werden nur Submit und Robot.</param>
        /// <param name="path">Relativer Programmpfad.</param>
        void Select(InterpreterType interpreterType, string path);

        /// <summary>
        /// Gibt true zurück, falls die Submit-Interpreterart je nach Robotersystem unterstützt wird, andernfalls false.
        /// </summary>
        bool SupportsSubmitSelection { get; }
    }
}
