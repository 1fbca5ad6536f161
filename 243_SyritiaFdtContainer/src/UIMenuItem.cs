namespace Syritia.Fdt.Container
{
    /// <summary>
    /// A standard menu entry with whether it can be used now.
    /// </summary>
    public class UIMenuItem : IUIMenuItem
    {
        public UIMenuItem(bool enabled)
        {
            this.Enabled = enabled;
        }

        public bool Enabled { get; }
    }
}
