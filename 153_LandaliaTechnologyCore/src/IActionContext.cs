namespace Landalia.TechnologyCore
{
    /// <summary>
    /// IActionContext contract of the inline-form core.
    /// </summary>
    public interface IActionContext
    {
        /// <summary>Gets the parameter whose action runs.</summary>
        ICommandParameter Parameter { get; }
    }
}
