/*
 * Diagram linking tool that accepts a new link only when LinkLogic approves it, which means the
 * source node view model's CanConnect must agree.
 */
using Northwoods.GoXam;
using Northwoods.GoXam.Tool;
using System.Windows;

namespace BelneVel.MadaConfiguration.WorkVisual.ViewModel
{
    public class ComponentLinkingTool : LinkingTool
    {
        public override bool IsValidLink(Node fromnode, FrameworkElement fromport, Node tonode, FrameworkElement toport)
        {
            return LinkLogic.IsValidLink(fromnode, fromport, tonode, toport);
        }
    }
}
