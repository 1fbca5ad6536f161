namespace BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts
{
    /// <summary>
    /// A split in the configuration data.
    /// </summary>
    public interface ISplit : IXElement
    {
    }
}
