using Northwoods.GoXam;
using Northwoods.GoXam.Model;
using System;
using System.Linq;
using System.Windows;

namespace BelneVel.CellConfiguration.ViewModel
{
    /// <summary>
    /// Chooses templates from the "LinkTemplates", "GroupTemplates" and "NodeTemplates"
    /// dictionaries found from Element. It falls back to the base template whenever the data is not
    /// a known view model, or a dictionary or key is missing.
    /// </summary>
    public class CellComponentsPartManager : PartManager
    {
        /// <summary>
        /// The element used to look up the template resources.
        /// </summary>
        public FrameworkElement Element { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CellComponentsPartManager" /> class.
        /// </summary>
        public CellComponentsPartManager(FrameworkElement element)
        {
            Element = element;
        }

        /// <summary>
        /// Determine a DataTemplate to use with a Link View.
        /// </summary>
        /// <param name="linkdata">The node data for a particular Link.</param>
        /// <param name="model">The diagram model.</param>
        /// <param name="category">The category value of the Link, which may be null.</param>
        /// <returns>A DataTemplate to use with data bound to an individual <see cref="Northwoods.GoXam.Model.Link"/> in the diagram.</returns>
        protected override DataTemplate FindTemplateForLink(object linkdata, IDiagramModel model, string category)
        {
            WireViewModel currentWireViewModel = linkdata as WireViewModel;
            // The dictionary is looked up again on every call, so templates follow the resources
            // in scope for Element.
            DataTemplateDictionary linkTemplates = Diagram.FindResource<DataTemplateDictionary>(Element, "LinkTemplates");

            if (currentWireViewModel == null || linkTemplates == null)
            {
                return base.FindTemplateForLink(linkdata, model, category);
            }

            // Temporary wires get their own template; all other wire types share "WireTemplate".
            if (currentWireViewModel.Type == WireType.Temporary)
            {
                if (!linkTemplates.ContainsKey("TemporaryWireTemplate"))
                {
                    return base.FindTemplateForLink(linkdata, model, category);
                }
                return linkTemplates["TemporaryWireTemplate"];
            }

            if (!linkTemplates.ContainsKey("WireTemplate"))
            {
                return base.FindTemplateForLink(linkdata, model, category);
            }
            return linkTemplates["WireTemplate"];
        }

        /// <summary>
        /// Determine a DataTemplate to use with a Node View.
        /// </summary>
        /// <param name="nodedata">The node data for a particular Node, which may be a <see cref="Node" />, possibly a <see cref="Group" />.</param>
        /// <param name="model">The diagram model.</param>
        /// <param name="isgroup">This is true if the <paramref name="nodedata" /> is a Group or something that is supposedly acting like a Group, typically derived from Group.</param>
        /// <param name="islinklabel">True if the <paramref name="nodedata" /> or data corresponding to this node is linked to a Link and the purpose of this node is to label that link.</param>
        /// <param name="category">The category value of the Node, which may be null.</param>
        /// <returns>
        /// A DataTemplate to use with data bound to an individual <see cref="Northwoods.GoXam.Model.Node" /> in the diagram.
        /// </returns>
        protected override DataTemplate FindTemplateForNode(object nodedata, IDiagramModel model, bool isgroup, bool islinklabel, string category)
        {
            NodeViewModel nodeViewModel = nodedata as NodeViewModel;

            DataTemplateDictionary groupTemplates;
            if (isgroup)
            {
                groupTemplates = Diagram.FindResource<DataTemplateDictionary>(Element, "GroupTemplates");
                if (nodeViewModel == null || groupTemplates == null)
                {
                    return base.FindTemplateForNode(nodedata, model, isgroup, islinklabel, category);
                }

                RobotsNetworkNodeViewModel robotsNetworkNodeViewModel = nodeViewModel as RobotsNetworkNodeViewModel;
                if (robotsNetworkNodeViewModel != null)
                {
                    // Group templates are read by key without a ContainsKey check, unlike node and
                    // link templates.
                    return groupTemplates[robotsNetworkNodeViewModel.TemplateKey];
                }

                RoboTeamNodeViewModel roboTeamViewModel = nodeViewModel as RoboTeamNodeViewModel;
                if (roboTeamViewModel != null)
                {
                    return groupTemplates[roboTeamViewModel.TemplateKey];
                }
            }
            // here we are only if the node was not already handled above
            DataTemplateDictionary nodeTemplates = Diagram.FindResource<DataTemplateDictionary>(Element, "NodeTemplates");

            // This also covers groups that are neither a network nor a team; they fall through to
            // the node templates.
            if (nodeViewModel == null || nodeTemplates == null)
            {
                return base.FindTemplateForNode(nodedata, model, isgroup, islinklabel, category);
            }

            // Only these four types use their TemplateKey. Any other view model gets the base
            // default template even when its key exists in the dictionary.
            if (nodeViewModel is DeviceControllerNodeViewModel ||
                nodeViewModel is KinematicMachineNodeViewModel ||
                nodeViewModel is SemaphoreNodeViewModel ||
                nodeViewModel is SmartPadNodeViewModel)
            {
                if (nodeTemplates.ContainsKey(nodeViewModel.TemplateKey))
                {
                    return nodeTemplates[nodeViewModel.TemplateKey];
                }
            }


            // if node is not in diagram default node template is used.
            return base.FindTemplateForNode(nodedata, model, isgroup, islinklabel, category);
        }
    }
}
