namespace LanviTix.Properties
{
    /// <summary>
    /// Richer than IPropertyValidation, because it returns a status response instead of a string.
    /// </summary>
    public interface IPropertyExtendedValidation
    {
        /// <summary>
        /// Validates the value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>Always return a valid ValidationResponse!</returns>
        ValidationResponse Validate(object value);
    }
}
