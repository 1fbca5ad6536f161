namespace LanviTix.ProgrammingCore.Transformation.ModelToKrl
{
    using System.Collections.Generic;
    using Programs;

    /// <summary>
    ///     Represent an object which can create sessions that transform models into code.
    /// </summary>
    public interface IProgramTransformer
    {
        /// <summary>
        ///     Creates a program transformer session.
        /// </summary>
        /// <param name="initialPrograms">The initial programs.</param>
        /// <returns>A new <see cref="IProgramTransformerSession" />.</returns>
        IProgramTransformerSession CreateProgramTransformerSession(IEnumerable<IManagedProgram> initialPrograms);
    }
}
