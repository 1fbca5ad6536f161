/*
 * Checks each link the user draws in the diagram: both end nodes must carry device view models,
 * and the source device's CanConnect decides whether the pair may be joined.
 */
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using Northwoods.GoXam;
using Northwoods.GoXam.Tool;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyVisualEditor.Tools {

	public class DeviceLinkingTool : LinkingTool {

		public override bool IsValidLink(Node fromnode, System.Windows.FrameworkElement fromport, Node tonode, System.Windows.FrameworkElement toport) {
			var portFrom = fromnode.Data as IDeviceViewModelBase;
			var portTo = tonode.Data as IDeviceViewModelBase;
			if (portFrom == null || portTo == null)
				return false;
			return portFrom.CanConnect(portTo, false);
		}

	}

}
