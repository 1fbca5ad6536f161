namespace Syritia.Fdt.Container
{
    /// <summary>
    /// A process channel of a DTM in the project.
    /// </summary>
    public interface IProcessChannelProxy
    {
        IProjectNode Parent { get; }

        string GetParametersAsString();
    }
}
