namespace LanviTix.Properties.Editors
{
    /// <summary>
    /// Simple generic value/string validation
    /// </summary>
    public interface IPropertyItemValidator
    {
        /// <summary>
        /// Validation for standard editors, like <see cref="Validation"/>
        /// </summary>
        ValidationResponse Validate(object value);

        /// <summary>
        /// Validation from a string, like a simple textbox input.
        /// </summary>
        ValidationResponse ValidateFromString(string value, out object realValue);
    }
}
