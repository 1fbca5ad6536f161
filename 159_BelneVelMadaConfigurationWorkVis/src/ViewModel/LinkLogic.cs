/*
 * Shared validity check behind both linking tools. A link is allowed only when both nodes exist
 * and the source node's data is a NodeViewModel whose CanConnect accepts the two port ids and the
 * target view model.
 */
using CoreUtils = BelneVel.CoreUtil;

using Northwoods.GoXam;

using System.Windows;

namespace BelneVel.MadaConfiguration.WorkVisual.ViewModel
{
    class LinkLogic
    {
        public static bool IsValidLink(Node fromnode, FrameworkElement fromport, Node tonode, FrameworkElement toport)
        {
            if (fromnode == null || tonode == null)
                return false;

            NodeViewModel fromNodeViewModel = fromnode.Data as NodeViewModel;
            string fromPortId = Node.GetPortId(fromport);
            NodeViewModel toNodeViewModel = tonode.Data as NodeViewModel;
            string toPortId = Node.GetPortId(toport);
            // The target view model may be null at this point; it is passed to CanConnect as is,
            // which leaves that case to CanConnect.
            if (fromNodeViewModel == null)
                return false;
            return fromNodeViewModel.CanConnect(fromPortId, toNodeViewModel, toPortId);
        }
    }
}
