namespace BelneVel.FieldbusMerge.Utils
{
    /// <summary>
    /// Finds the display names of properties, modules and submodules for the difference list; the
    /// ids are given as strings.
    /// </summary>
    internal interface IVariableLocalizedNameFinder
    {
        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <param name="obj">The object which should inspect.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>desplay name of property</returns>
        string GetName(object obj, string propertyName);

        /// <summary>
        /// Gets the name of the sub modul name.
        /// </summary>
        /// <param name="subModuleId">The sub module identifier.</param>
        /// <returns>desplay name of submodul</returns>
        string GetSubModulName(string subModuleId);

        /// <summary>
        /// Gets the name of the modul name.
        /// </summary>
        /// <param name="moduleId">The module identifier.</param>
        /// <returns>desplay name module</returns>
        string GetModulName(string moduleId);
    }
}
