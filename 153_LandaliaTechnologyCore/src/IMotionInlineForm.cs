namespace Landalia.TechnologyCore
{
    /// <summary>
    /// An inline form of a motion command.
    /// </summary>
    public interface IMotionInlineForm : IInlineForm
    {
        /// <summary>Gets the motion the inline form generates.</summary>
        Motion Motion { get; }

        /// <summary>Gets the name of the motion.</summary>
        string MotionName { get; }
    }
}
