using System.Windows.Automation.Peers;

using Northwoods.GoXam;

namespace BelneVel.CellConfiguration.View
{
    /// <summary>
    /// Adds support for the additional <see cref="LinkShapeAutomationPeer"/>
    /// </summary>
    /// <seealso cref="Northwoods.GoXam.LinkShape" />
    public class AutomatableLinkShape : LinkShape
    {
        /// <summary>
        /// Returns a <see cref="LinkShapeAutomationPeer" /> for this shape.
        /// </summary>
        /// <returns>
        /// The <see cref="LinkShapeAutomationPeer" /> of this shape.
        /// </returns>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // Provides a link-specific automation peer so that links in the diagram can be found
            // by UI automation.
            return new LinkShapeAutomationPeer(this);
        }
    }
}
