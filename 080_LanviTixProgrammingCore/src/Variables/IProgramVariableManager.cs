namespace LanviTix.ProgrammingCore.Variables
{
    using BelneVel.Krl2.DataModel;
    using Programs;
    using TelveVo.Create3D;

    /// <summary>
    ///     Represent an object that can return the variables for a program.
    /// </summary>
    public interface IProgramVariableManager
    {
        /// <summary>
        ///     Gets the variables.
        /// </summary>
        /// <param name="program">The program.</param>
        /// <returns>The program variables.</returns>
        IModuleVariables GetVariables(IProgram program);

        /// <summary>
        ///     Gets the variables.
        /// </summary>
        /// <param name="statement">The statement.</param>
        /// <returns>The program variables.</returns>
        IModuleVariables GetVariables(IStatement statement);

        /// <summary>
        ///     Gets the variables.
        /// </summary>
        /// <param name="program">The program.</param>
        /// <returns>The program variables.</returns>
        IModuleVariables GetVariables(IManagedProgram program);
    }
}
