namespace BelneVel.Dtms.Common.Interfaces.Profinet
{
    /// <summary>
    /// Simple interface that allows to provide a module name corresponding to a module id.
    /// </summary>
    public interface IModuleNameProvider
    {
        /// <summary>
        /// Returns the corresponding module name to a provided module id.
        /// </summary>
        /// <param name="moduleId">The module id for which a corresponding module name shall be provided.</param>
        /// <returns>Module name for the provided module id.</returns>
        string GetModuleName(string moduleId);
    }
}
