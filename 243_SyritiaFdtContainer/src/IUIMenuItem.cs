namespace Syritia.Fdt.Container
{
    /// <summary>
    /// A standard menu entry of a node.
    /// </summary>
    public interface IUIMenuItem
    {
        bool Enabled { get; }
    }
}
