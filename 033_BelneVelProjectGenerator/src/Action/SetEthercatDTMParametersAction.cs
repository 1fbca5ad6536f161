/*
 * Describes a step that sets the EtherCAT device parameters of one topology element. It uses the
 * element's mapping as the base mapping and the element's name, or its catalog element if the name
 * is empty, as the display name. ToString reports where the element sits relative to its parent.
 */
using BelneVel.ProjectGenerator.Mappings;

namespace BelneVel.ProjectGenerator.Action
{
    internal class SetEthercatDTMParametersAction : ActionDescription
    {
        /// <summary>
        /// The element must not be null, because its Mapping is read before the constructor body
        /// runs.
        /// </summary>
        public SetEthercatDTMParametersAction(TopologieElement element, ActionExecutionOrder executionOrder = ActionExecutionOrder.SetEthercatDTMParameters)
            : base(element.Mapping, executionOrder)
        {
            TopologyItem = element;
        }
        /// <summary>
        /// Name of the changed object
        /// </summary>
        public override string Name => string.IsNullOrEmpty(TopologyItem.Name) ? TopologyItem.Mapping.CatalogElement : TopologyItem.Name;

        public TopologieElement TopologyItem { get; }

        /// <summary>
        /// Complex to String
        /// </summary>
        /// <returns>Presentation of the class data</returns>
        public override string ToString()
        {
            TopologieElement parent = TopologyItem.GetParent();

            // The branches check, in order: no parent, a root parent, a parent without a mapping
            // (named by its MappingId), and a parent with a mapping (named by its catalog
            // element).
            if (parent == null)
            {
                return "Set EtherCAT DTM Parameter of \"" + TopologyItem.Mapping.CatalogElement + "\" ";
            }

            if (parent.IsRootElement())
            {
                return "Set EtherCAT DTM Parameter of \"" + TopologyItem.Mapping.CatalogElement + "\". Accept default fieldbus topology.";
            }

            if (parent.Mapping == null)
            {
                return "Set EtherCAT DTM Parameter of \"" + TopologyItem.Mapping.CatalogElement + "\" " + "to parent \"" + parent.MappingId + "\" on port \"" +
                       TopologyItem.ParentPort + "\".";
            }
            return "Set EtherCAT DTM Parameter of \"" + TopologyItem.Mapping.CatalogElement + "\" " + "to parent \"" + parent.Mapping.CatalogElement + "\" on port \"" +
                   TopologyItem.ParentPort + "\".";
        }
    }
}
