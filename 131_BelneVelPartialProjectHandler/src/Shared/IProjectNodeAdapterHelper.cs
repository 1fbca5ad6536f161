using BelneVel.PartialProjectHandler.Contracts;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;
using System.Collections.Generic;

namespace BelneVel.PartialProjectHandler.Shared
{
    /// <summary>
    /// Describes helper methods for handle completly project nodes.
    /// </summary>
    public interface IProjectNodeAdapterHelper
    {
        /// <summary>
        /// Builds dtm tree of given project node adapter.
        /// </summary>
        /// <param name="projectNode">project node adapter</param>
        /// <returns>dtm tree of given project node adapter</returns>
        IDtmTreeNode BuildDtmTree(ProjectNodeAdapter projectNode);

        /// <summary>
        /// Finds profinet device sack node of given project node adapter.
        /// </summary>
        /// <param name="projectNode">project node adapter</param>
        /// <returns>profinet device stack node</returns>
        ProjectNodeAdapter FindProfinetDeviceStackNode(ProjectNodeAdapter projectNode);

        /// <summary>
        /// Gets dtm system tags of nodes which are not selected recursively as list of strings.
        /// </summary>
        /// <param name="projectNode">project node adapter</param>
        /// <returns>dtm system tags of nodes which are not selected recursively</returns>
        List<string> GetDtmSystemTagsOfNotSelectedNodes(ProjectNodeAdapter projectNode);

        /// <summary>
        /// Determines that given project node adapter is a bus structure node.
        /// </summary>
        /// <param name="projectNode">project node adapter</param>
        /// <returns>true if given project node adapter is a bus structure node, otherwise false</returns>
        bool IsBusStructureNode(ProjectNodeAdapter projectNode);

        /// <summary>
        /// Determines that bus structure node of in parent chinld chain of given project node adapter is checked.
        /// </summary>
        /// <param name="projectNode">project node adapter</param>
        /// <returns>true if bus structure node of in parent chinld chain of given project node adapter is checked, otherwise false</returns>
        bool IsBusStructureNodeChecked(ProjectNodeAdapter projectNode);

        /// <summary>
        /// Determines that project node adapter id fdt cell level prcos node.
        /// </summary>
        /// <param name="projectNode">project node adapter</param>
        /// <returns>true if given project node adapter is fdt cell level procos node, otherwise false</returns>
        bool IsProConOSNode(ProjectNodeAdapter projectNode);

        /// <summary>
        /// Determines that project node adapter is selected.
        /// </summary>
        /// <param name="projectNode">project node adapter</param>
        /// <returns>true if given project node adapter is selected, otherwise false</returns>
        bool IsSelected(ProjectNodeAdapter projectNode);

        /// <summary>
        /// Sets project node adapter as unchecked.
        /// </summary>
        /// <param name="node">project node adapter</param>
        void SetNodeAsUnchecked(ProjectNodeAdapter node);
    }
}
