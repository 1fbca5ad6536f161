namespace Landalia.TechnologyCore.ParameterAttributes
{
    /// <summary>
    /// Defines an interface to obtain the default value of a command parameter.
    /// </summary>
    public interface IDefaultValue
    {
        /// <summary> Gets the default value.</summary>
        object Value { get; }
    }
}
