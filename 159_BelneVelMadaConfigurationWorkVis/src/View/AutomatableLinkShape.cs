using Northwoods.GoXam;

namespace BelneVel.MadaConfiguration.WorkVisual.View
{
    using System.Windows.Automation.Peers;

    /// <summary>
    /// Link shape that supplies its own automation peer so UI automation can reach diagram links.
    /// </summary>
    public class AutomatableLinkShape : LinkShape
    {
        /// <summary>
        /// Overridden to create a custom class.
        /// </summary>
        /// <returns>LinkShapeAutomationPeer instance.</returns>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new LinkShapeAutomationPeer(this);
        }
    }
}
