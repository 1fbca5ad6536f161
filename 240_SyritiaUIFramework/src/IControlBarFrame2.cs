namespace Syritia.UIFramework
{
    /// <summary>
    /// A control bar (docked tool window).
    /// </summary>
    public interface IControlBarFrame2 : IFrameworkWindow2
    {
        new object Control { get; }

        /// <summary>
        /// Gets the name the control bar is configured and looked up under.
        /// </summary>
        string SystemName { get; }

        bool Visible { get; set; }

        void Activate();
    }
}
