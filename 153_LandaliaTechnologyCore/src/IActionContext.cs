namespace Landalia.TechnologyCore
{
    /// <summary>
    /// What an action parameter's callback gets: the parameter whose action runs.
    /// </summary>
    public interface IActionContext
    {
        /// <summary>Gets the parameter whose action runs.</summary>
        ICommandParameter Parameter { get; }
    }
}
