/*
 * Exposes a settable IsOpen flag for a process visualization action item.
 */
namespace UX.LanviTix.ProcessLayer.Visualization3D.Ux
{
    public interface IProcessVisuActionItem
    {
        bool IsOpen { get; set; }
    }
}
