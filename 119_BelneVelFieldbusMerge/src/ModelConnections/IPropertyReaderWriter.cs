namespace BelneVel.FieldbusMerge.ModelConnections
{
    /// <summary>
    /// Definitions for read and write merge properties.
    /// </summary>
    /// <seealso cref="BelneVel.FieldbusMerge.ModelConnections.IPropertyReader" />
    public interface IPropertyReaderWriter : IPropertyReader
    {
        /// <summary>
        ///     Sets the property value.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="propertyValue">The proeprty value.</param>
        /// <returns>true of the property was set else false</returns>
        bool SetPropertyValue(string propertyName, string propertyValue);
    }
}
