namespace LanviTix.ProgrammingCore.Transformation.ModelToKrl
{
    using KrlToModel;

    /// <summary>
    ///     Represent an object that can transform routines to KRL code.
    /// </summary>
    public interface IRoutineToKrlTransformer
    {
        /// <summary>
        /// Writes the controller code for one routine through the given routine context.
        /// </summary>
        void Transform(IRoutineTransformationContext routineContext);
    }
}
