/*
 * Picks the data template for each diagram node from the "nodeTemplates" dictionary found under
 * the root element given at construction.
 */
using System.Windows;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using Northwoods.GoXam;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyVisualEditor.Tools {
	public class DevicePartManager : PartManager {
		private readonly FrameworkElement root;

		public DevicePartManager(FrameworkElement root) => this.root = root;

		protected override DataTemplate FindTemplateForNode(
		  object nodeData,
		  Northwoods.GoXam.Model.IDiagramModel model,
		  bool isGroup,
		  bool isLinklabel,
		  string category) {
			var dataTemplateDictionary = Northwoods.GoXam.Diagram.FindResource<DataTemplateDictionary>(this.root, "nodeTemplates");
			// Only device view models with device ports get the "deviceTemplate" entry; any other
			// node data gets null.
			return nodeData is IDeviceViewModel<IDevicePortViewModel> ? dataTemplateDictionary["deviceTemplate"] : null;
		}
	}
}
