namespace Syritia.Fdt.Container
{
    /// <summary>
    /// A node of the FDT project tree.
    /// </summary>
    public interface IProjectNode
    {
        string Name { get; }
    }
}
