namespace LanviTix.ProgrammingCore.Transformation.ModelToKrl
{
    using System;
    using Programs;

    /// <summary>
    ///     Provides support for transforming VC models back to KRL code.
    /// </summary>
    public interface IProgramTransformerSession : IDisposable
    {
        /// <summary>
        /// Transforms a single managed program into code and returns the program data with the
        /// result.
        /// </summary>
        ProgramDataResult TransformToCode(IManagedProgram program);
    }
}
