namespace Landalia.TechnologyCore
{
    /// <summary>
    /// A parameter value that knows the parameter holding it (e.g. a parameter container that is the value
    /// of a group parameter), so that names and lists can be resolved upwards.
    /// </summary>
    public interface ICommandParameterValue
    {
        /// <summary>Gets or sets the parameter whose value this is, or null.</summary>
        ICommandParameter Owner { get; set; }
    }
}
