namespace BelneVel.KrlInterpreter.Stacks
{
    /// <summary>
    /// Represents the statement call stack of the interpreter.
    /// </summary>
    public interface IMutableCallStack : ICallStack
    {
        /// <summary>
        /// Resumes the inner progam flow behaviour to given function. This pops all function stacks which are on top of specified one.
        /// </summary>
        /// <param name="functionStack">The function to the inner program flow behaviour should resume.</param>
        void ResumeToFunction(IFunctionStack functionStack);
    }
}
