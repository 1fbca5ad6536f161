/*
 * Compares and merges the ProConOs properties node of two device controllers. CreateViewModel
 * looks up that node under each controller's properties root, derives a merge action from whether
 * the node exists and what properties it holds, and wraps both controllers in a PlcNodeViewModel.
 * Merge later takes that view model and, inside a transaction on the target root, removes the
 * target node and recreates each source property under the ProConOs path. Merge does not read the
 * stored merge action; it always rebuilds the target from the source.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.Merge.Implementations
{
    using Syritia.Components;
    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices;
    using BelneVel.Merge;
    using BelneVel.SignalConnection.KrcIoAdapter.Merge.Contracts;
    using BelneVel.SignalConnection.KrcIoAdapter.Merge.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    public class PlcConfigurationManager
        : IPlcMergeManager
    {
        /// <summary>
        /// Child node name under a properties root; Merge also uses it as the prefix of property
        /// paths such as ProConOs/Name.
        /// </summary>
        private const string ProconosPropertiesNodePath = "ProConOs";

        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
        private readonly ICommonResourceService2 commonResourceService;

        public PlcConfigurationManager([JetBrains.Annotations.NotNull] ICommonResourceService2 commonResourceService)
        {
            if (commonResourceService == null)
            {
                throw new ArgumentNullException("commonResourceService");
            }

            this.commonResourceService = commonResourceService;
        }

        public PlcNodeViewModel CreateViewModel(IDeviceController targetProject, IDeviceController sourceProject)
        {
            IPropertiesNode targetProconosNode = this.GetProconosNode(targetProject);
            IPropertiesNode sourceProconosNode = this.GetProconosNode(sourceProject);

            // A null node stands for a missing root or a missing ProConOs node, so the action is
            // decided by presence first and by content second.
            MergeAction mergeAction = this.GetNecessaryMergeAction(targetProconosNode, sourceProconosNode);

            var icon = this.commonResourceService.GetIcon("MPIcon@BelneVel.TreeViews.Resources");
            string displayName = this.commonResourceService.GetString("ProConOsEditor.Open@BelneVel.SignalConnection.KrcIoAdapter.Common");

            // Both sides get the same display name, because the node is found by its fixed path
            // rather than by a project name.
            return new PlcNodeViewModel
                {
                    TargetDisplayName = displayName,
                    SourceDisplayName = displayName,
                    TargetDeviceController = targetProject,
                    SourceDeviceController = sourceProject,

                    MergeAction = mergeAction,
                    Icon = icon
                };
        }

        /// <summary>
        /// Expects both controllers to be set on the view model, as CreateViewModel does; a target
        /// without a properties root leaves nothing to change.
        /// </summary>
        public void Merge(PlcNodeViewModel plcNodeViewModel)
        {
            IDeviceController targetProject = plcNodeViewModel.TargetDeviceController;
            IDeviceController sourceProject = plcNodeViewModel.SourceDeviceController;

            IPropertiesNode targetRoot = targetProject.PropertiesRoot;
            IPropertiesNode sourceRoot = sourceProject.PropertiesRoot;
            if (targetRoot == null)
            {
                return;
            }

            using (var transaction = new OsTrans(targetRoot))
            {
                // Deleting first means properties that exist only in the target disappear. A
                // source without the node leaves the target without one too, which matches a
                // Delete action.
                DeleteProconosNode(targetRoot);

                if (sourceRoot != null && sourceRoot.ContainsNode(ProconosPropertiesNodePath))
                {
                    IPropertiesNode sourceProconosNode = sourceRoot.GetPropertiesNode(ProconosPropertiesNodePath);
                    foreach (IPropertyDescription sourcePropertyDescription in sourceProconosNode.Properties)
                    {
                        string propertyName = "ProConOs/" + sourcePropertyDescription.SimpleName();
                        // A newly created property is seeded with the source value, and the next
                        // lines set value, unit and description in either branch, so both paths
                        // end with the same content.
                        IPropertyDescription targetPropertyDescription = targetRoot.ContainsProperty(propertyName)
                                                                         ? targetRoot.GetProperty(propertyName)
                                                                         : targetRoot.CreateProperty(
                                                                             propertyName,
                                                                             sourcePropertyDescription.Value);

                        targetPropertyDescription.Value = sourcePropertyDescription.Value;
                        targetPropertyDescription.Unit = sourcePropertyDescription.Unit;
                        targetPropertyDescription.Description = sourcePropertyDescription.Description;
                    }
                }

                transaction.EndUpdate();
            }
        }

        private static void DeleteProconosNode(IPropertiesNode targetProconosNode)
        {
            if (targetProconosNode.ContainsNode(ProconosPropertiesNodePath))
            {
                targetProconosNode.Nodes.Remove(targetProconosNode.GetPropertiesNode(ProconosPropertiesNodePath));
            }
        }

        /// <summary>
        /// Both null gives Equal, target only gives Delete, and source only gives Add. When both
        /// are present, a differing property count gives Replace; otherwise every target property
        /// must exist in the source by simple name with an equal value, unit and description.
        /// Example: target {A=1, B=2} and source {A=1, B=3} have equal counts and A matches, but B
        /// differs in value, so the result is Replace.
        /// </summary>
        private MergeAction GetNecessaryMergeAction(IPropertiesNode targetProconosNode, IPropertiesNode sourceProconosNode)
        {
            if (targetProconosNode == null && sourceProconosNode == null)
            {
                return MergeAction.Equal;
            }

            if (targetProconosNode != null && sourceProconosNode == null)
            {
                return MergeAction.Delete;
            }

            if (targetProconosNode == null && sourceProconosNode != null)
            {
                return MergeAction.Add;
            }

            if (targetProconosNode.Properties.Count != sourceProconosNode.Properties.Count)
            {
                return MergeAction.Replace;
            }

            foreach (IPropertyDescription targetProperty in targetProconosNode.Properties)
            {
                if (!sourceProconosNode.ContainsProperty(targetProperty.SimpleName()))
                {
                    return MergeAction.Replace;
                }

                IPropertyDescription sourceProperty = sourceProconosNode.GetProperty(targetProperty.SimpleName());
                bool valuesAreEqual = targetProperty.Value.Equals(sourceProperty.Value);
                bool unitIsEqual = targetProperty.Unit == sourceProperty.Unit;
                bool descriptionIsEqual = targetProperty.Description == sourceProperty.Description;

                if (!(valuesAreEqual && unitIsEqual && descriptionIsEqual))
                {
                    return MergeAction.Replace;
                }
            }

            return MergeAction.Equal;
        }

        /// <summary>
        /// Returns null both when the controller has no properties root and when the root lacks a
        /// ProConOs node, so callers cannot tell the two cases apart.
        /// </summary>
        private IPropertiesNode GetProconosNode(IDeviceController deviceController)
        {
            if (deviceController.PropertiesRoot == null)
            {
                return null;
            }

            if (!deviceController.PropertiesRoot.ContainsNode(ProconosPropertiesNodePath))
            {
                return null;
            }

            return deviceController.PropertiesRoot.GetPropertiesNode(ProconosPropertiesNodePath);
        }
    }
}
