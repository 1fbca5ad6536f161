/*
 * Inspects and edits a tree of ProjectNodeAdapter nodes whose Tag holds the payload: a DTM tree
 * node, a bus-structure marker or an option description. Selection is read from each node's
 * nullable Checked flag. The recursive methods walk Nodes depth-first to collect the DTM system
 * tags of selected or unselected branches. SetNodeAsUnchecked clears a node and puts every
 * ancestor into the indeterminate null state, and the PROFINET device stack node, found by its
 * system tag, is treated specially.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using BelneVel.Atoms.Device;
using BelneVel.Common.OptionPackage.Helper;
using BelneVel.PartialProjectHandler.Contracts;
using BelneVel.PartialProjectHandler.Properties;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;
namespace BelneVel.PartialProjectHandler.Shared
{
   class ProjectNodeAdapterHelper : IProjectNodeAdapterHelper
   {
      /// <summary>
      /// System tag that marks the PROFINET device stack node; it is compared with ordinal string
      /// equality.
      /// </summary>
      internal static readonly string ProfinetDeviceStackDtmSystemTag = "PROFINET-Device-Stack-DtmSystemTag";
      internal static readonly string ProfinetDeviceStackNodeName = "PROFINET Device Stack";

      [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Validation done by the own methods")]
      public IDtmTreeNode BuildDtmTree(ProjectNodeAdapter projectNode)
      {
         if (projectNode == null)
         {
            throw new ArgumentNullException("projectNode");
         }
         var dtmTreeNode = GetDtmTreeNode(projectNode);
         if (dtmTreeNode == null)
         {
            // A node whose Tag is not an IDtmTreeNode is rejected with ArgumentException instead
            // of returning null.
            throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, 
               "Project node {0} is not containing DTM data", projectNode.NodeName));
         }
         return dtmTreeNode;
      }

      [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Validated by own methods")]
      public bool IsBusStructureNode(ProjectNodeAdapter projectNode)
      {
         // True when Tag is a DTM tree node or equals the bus-structure resource name; a null Tag
         // gives false.
         return projectNode.Tag is IDtmTreeNode ||
                projectNode.Tag != null && projectNode.Tag.Equals(Resources.BusStructureNodeName);
      }

      [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Validated by own methods")]
      public bool IsBusStructureNodeChecked(ProjectNodeAdapter projectNode)
      {
         // Unlike IsSelected, an indeterminate (null) check state counts as not checked here.
         return IsBusStructureNode(projectNode) && projectNode.Checked.HasValue && projectNode.Checked.Value;
      }

      [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Validation done within HandleOption function")]
      public bool IsProConOSNode(ProjectNodeAdapter projectNode)
      {
         // A node whose Tag is not an option description is never a ProConOS node.
         var option = projectNode.Tag as IOptionDescription;
         if (option == null)
         {
            return false;
         }
         return ProConOSHandler.IsProConOSOption(option);
      }

      /// <summary>
      /// Determines whether the specified project node is selected in the device configurator tree.
      /// </summary>
      /// <param name="projectNode">The project node.</param>
      /// <returns>
      ///   <c>true</c> if node has state checked and checked is true.
      ///   <c>true</c> if node has no checked state (this is true for all FDT nodes)
      /// </returns>
      [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Validation done within HandleOption function")]
      public bool IsSelected(ProjectNodeAdapter projectNode)
      {
         // Only a node that has a check state and is explicitly false is unselected; null
         // (indeterminate) counts as selected, and a node without a check state is selected
         // whatever Checked holds.
         return !projectNode.Checked.HasValue || projectNode.Checked.Value || !projectNode.HasCheckedState;
      }

      [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Validation done within HandleOption function")]
      public List<string> GetDtmSystemTagsOfNotSelectedNodes(ProjectNodeAdapter projectNode)
      {
         var notSelectedDtmSystemTags = new List<string>();
         // Selected nodes are descended into; an unselected node contributes only its own tag, and
         // its subtree is not visited.
         if (IsSelected(projectNode))
         {
            foreach (var node in projectNode.Nodes)
            {
               notSelectedDtmSystemTags.AddRange(GetDtmSystemTagsOfNotSelectedNodes(node));
            }
         }
         else
         {
            // Special Handling for Profinet
            if (projectNode.DtmSystemTag != ProfinetDeviceStackDtmSystemTag)
            {
               // The PROFINET device stack node is never reported as unselected, and because its
               // children are not visited either, nothing from that branch is returned.
               notSelectedDtmSystemTags.Add(projectNode.DtmSystemTag);
            }
         }
         return notSelectedDtmSystemTags;
      }

      [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Validation done within HandleOption function")]
      public IList<string> GetSystemTagsOfSelectedNodes(ProjectNodeAdapter projectNode)
      {
         var selectedDtmSystemTags = new List<string>();
         foreach (var node in projectNode.Nodes)
         {
            // This ignores HasCheckedState: only an explicit false skips a node together with its
            // whole subtree, while null or true includes it. The root's own tag is never added,
            // only those of its descendants.
            if (node.Checked.HasValue && !node.Checked.Value)
            {
               continue;
            }
            // A parent's tag is added before its descendants' tags, which gives pre-order.
            selectedDtmSystemTags.Add(node.DtmSystemTag);
            selectedDtmSystemTags.AddRange(GetSystemTagsOfSelectedNodes(node));
         }
         return selectedDtmSystemTags;
      }

      [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Validation done within HandleOption function")]
      public ProjectNodeAdapter FindProfinetDeviceStackNode(ProjectNodeAdapter projectNode)
      {
         if (projectNode.DtmSystemTag != ProfinetDeviceStackDtmSystemTag)
         {
            // Depth-first search; FirstOrDefault over the lazy Select stops at the first subtree
            // that returns a match, and null means none was found.
            return projectNode.Nodes.Select(FindProfinetDeviceStackNode).FirstOrDefault(result => result != null);
         }
         return projectNode;
      }

      [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Validation done within HandleOption function")]
      public void SetNodeAsUnchecked(ProjectNodeAdapter node)
      {
         // Every ancestor up to the root is set to null (indeterminate), not false, so each one
         // shows a mixed state whatever its other children hold.
         node.Checked = false;
         var parent = node.Parent;
         while (parent != null)
         {
            parent.Checked = null;
            parent = parent.Parent;
         }
      }

      /// <summary>
      /// Gets the DTM tree node.
      /// </summary>
      /// <param name="projectNode">The project node.</param>
      /// <returns>Found DTM tree node</returns>
      [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Validation done before")]
      private static IDtmTreeNode GetDtmTreeNode(ProjectNodeAdapter projectNode)
      {
         // Returns null when Tag holds anything else.
         return projectNode.Tag as IDtmTreeNode;
      }
   }
}
