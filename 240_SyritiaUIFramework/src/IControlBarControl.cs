namespace Syritia.UIFramework
{
    /// <summary>
    /// Marks a control shown in a control bar (docked tool window).
    /// </summary>
    public interface IControlBarControl
    {
    }
}
