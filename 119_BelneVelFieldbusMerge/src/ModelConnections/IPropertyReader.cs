namespace BelneVel.FieldbusMerge.ModelConnections
{
    /// <summary>
    ///     defines read merge property value
    /// </summary>
    public interface IPropertyReader
    {
        /// <summary>
        ///     Gets the property value.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>the property value as string</returns>
        string GetPropertyValue(string propertyName);
    }
}
