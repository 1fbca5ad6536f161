namespace BelneVel.FieldbusMerge.ModelConnections
{
    /// <summary>
    ///     Definitions for merging properties.
    /// </summary>
    public interface IPropertyMerger
    {
        /// <summary>
        ///     Has the same property information.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>true if source is same as target</returns>
        bool HasSameProperty(string propertyName);

        /// <summary>
        ///     Transfers from source to target the property value to target .
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>true if has been transferred</returns>
        bool TransferProperty(string propertyName);
    }
}
