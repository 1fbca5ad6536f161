namespace BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts
{
    /// <summary>
    /// Makes deep copies of view model data (channels, triggers, controller versions).
    /// </summary>
    public interface ICloner
    {
        /// <summary>
        /// Returns a deep copy of the given object; null gives null.
        /// </summary>
        /// <typeparam name="T">The type of the object.</typeparam>
        /// <param name="source">The object to copy.</param>
        /// <returns>The copy.</returns>
        T Clone<T>(T source);
    }
}
