using TelveVo.Create3D;

namespace LanviTix.StoppingDistance.CellDiagramIntegration
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;

    using Caliburn.Micro;

    using LanviTix.CellDiagram.Interfaces;
    using LanviTix.CellDiagram.Interfaces.Nodes;
    using LanviTix.StoppingDistance.Service;

    /// <summary>
    /// Stopping Distance provider for the HardwareStructureViewModel
    /// </summary>
    [Export(typeof(IStructureProvider))]
    public class StoppingDistanceProvider : IStructureProvider
    {
        /// <summary>
        /// The application.
        /// </summary>
        private IApplication application;

        /// <summary>
        /// Structure changed event handler.
        /// </summary>
        public event EventHandler StructureChanged;

        /// <summary>
        /// Disposes the hardware structure calculation.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gets the child nodes.
        /// </summary>
        /// <param name="parentNode">The parent node.</param>
        /// <returns>List of child nodes.</returns>
        public IEnumerable<INode> GetChildNodes(INode parentNode)
        {
            switch (parentNode)
            {
                // Each cell holds one freshly created results folder node on every query.
                case ICellNode _:
                    {
                        // Cell node contains the stop simulation results folder node.
                        StopSimulationResultsRootNode rootNode = new StopSimulationResultsRootNode();
                        return new INode[] { rootNode };
                    }
                // Results are not cached; the world is scanned again each time this folder is
                // expanded.
                case StopSimulationResultsRootNode _:
                    {
                        // Recheck all components that have the stop simulation result feature attached.
                        return this.CreateStopSimulationResutNodes();
                    }

                // A component node has exactly one child, built from its feature; if that feature
                // has since become invalid, the child gets null.
                case StopSimulationComponentResultsNode node:
                    {
                        // Create child node for every stop simulation result data, current only one can exist.
                        return new INode[] { new StopSimulationFeatureResultsNode(node.Feature) };
                    }

                // Any other node type gets an empty list, never null.
                default: return new List<INode>();
            }
        }

        /// <summary>
        /// Disposes.
        /// </summary>
        /// <param name="disposing">Is Dispose called</param>
        protected virtual void Dispose(bool disposing)
        {
            // noone needs to be disposed yet.
        }

        /// <summary>
        /// Enumerates through all components of the world to create nodes for those that hold a stop simulation result feature.
        /// </summary>
        /// <returns>List of nodes.</returns>
        private IEnumerable<INode> CreateStopSimulationResutNodes()
        {
            // The application is resolved on first enumeration, not at composition, and then kept
            // for later calls.
            if (this.application == null)
            {
                this.application = IoC.Get<IApplication>();
            }

            // The method is an iterator, so this scan runs only when the caller enumerates the
            // result, and reflects the world at that moment.
            foreach (ISimComponent simComponent in this.application.World.Components)
            {
                // Check if the component has custom data.
                IGeometryFeature stopSimulationResultFeature =
                    simComponent.FindFeature(StoppingDistanceService.stopSimulationResultFeatureName) as IGeometryFeature;

                // Add node if feature is found.
                if (stopSimulationResultFeature != null)
                {
                    // Only a geometry feature with the stop simulation result name qualifies; a
                    // feature of another type with that name is skipped.
                    yield return new StopSimulationComponentResultsNode(stopSimulationResultFeature, simComponent);
                }
            }
        }
    }
}
