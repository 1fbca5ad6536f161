namespace LanviTix.Properties
{
    /// <summary>
    /// Interface to validate a PropertyGridPropertyItemm (Regular Expressions etc.)
    /// </summary>
    public interface IPropertyValidation
    {
        /// <summary>
        /// Returns null if succeeded or an errorExplanation in case the validation failed
        /// </summary>
        string Validate(object value);

    }


}
