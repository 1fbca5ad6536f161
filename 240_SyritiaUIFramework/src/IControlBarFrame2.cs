namespace Syritia.UIFramework
{
    /// <summary>
    /// A control bar (docked tool window).
    /// </summary>
    public interface IControlBarFrame2
    {
        object Control { get; }

        bool Visible { get; set; }

        void Activate();
    }
}
