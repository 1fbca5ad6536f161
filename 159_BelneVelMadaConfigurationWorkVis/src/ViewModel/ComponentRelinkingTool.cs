/*
 * Relinking tool that lets only the target end of an existing link move. IsValidFrom always
 * refuses, and each candidate target is checked by LinkLogic against the link's unchanged source
 * node and port.
 */
using Northwoods.GoXam;
using Northwoods.GoXam.Tool;
using System.Windows;

namespace BelneVel.MadaConfiguration.WorkVisual.ViewModel
{
    public class ComponentRelinkingTool : RelinkingTool
    {
        public override bool IsValidLink(Node fromnode, FrameworkElement fromport, Node tonode, FrameworkElement toport)
        {
            return LinkLogic.IsValidLink(fromnode, fromport, tonode, toport);
        }

        public override bool IsValidFrom(Node fromnode, FrameworkElement fromport)
        {
            return false;
        }

        public override bool IsValidTo(Node tonode, FrameworkElement toport)
        {
            // The source is read from the link being relinked, because the source end itself is
            // never offered for moving.
            Node fromNode = OriginalLink.FromNode;
            FrameworkElement fromPort = OriginalLink.FromPort;
            return LinkLogic.IsValidLink(fromNode, fromPort, tonode, toport);
        }
    }
}
