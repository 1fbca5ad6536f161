namespace BelneVel.FieldbusMerge.ModelConnections
{
    /// <summary>
    ///     Definitions for property writer on source and target.
    /// </summary>
    internal interface IMergerPropertyReaderWriter
    {
        /// <summary>
        ///     Gets the source property value.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>return a string valut</returns>
        string GetSourcePropertyValue(string propertyName);

        /// <summary>
        ///     Gets the target property value.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>return a string valut</returns>
        string GetTargetPropertyValue(string propertyName);

        /// <summary>
        ///     Sets the target property value.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="propertyValue">The property value.</param>
        /// <returns>true if the property was set else fale</returns>
        bool SetTargetPropertyValue(string propertyName, string propertyValue);
    }
}
