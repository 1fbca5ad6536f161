using TelveVo.Create3D;

namespace LanviTix.StoppingDistance.CellDiagramIntegration
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Threading;

    using Caliburn.Micro;

    using LanviTix.CellDiagram.Implementation;
    using LanviTix.CellDiagram.Interfaces;
    using LanviTix.CellDiagram.Interfaces.Nodes;
    using LanviTix.StoppingDistance.Properties;

    /// <summary>
    /// StopSimulationComponentResultsNode implementation for the cell diagram tree.
    /// </summary>
    public class StopSimulationComponentResultsNode : NodeBase
    {
        /// <summary>
        /// The referenced sim component feature instance.
        /// </summary>
        private IFeature _feature;

        /// <summary>
        /// Initializes a new instance of the <see cref="StopSimulationComponentResultsNode"/> class.
        /// </summary>
        /// <param name="feature">The stored simulation results feature.</param>
        /// <param name="component">The feature container component.</param>
        public StopSimulationComponentResultsNode(IFeature feature, ISimComponent component)
        {
            // Feature and Component must be set before AttachEventHandlers, which reads both
            // through the validity-checking getters.
            this.Feature = feature;
            this.Component = component;

            this.AttachEventHandlers();
        }

        /// <summary>
        /// Gets the associated actions of this node.
        /// </summary>
        public override IEnumerable<IContextMenuCommand> Actions
        {
            get
            {
                // The command id string is fixed text, while the visible label comes from
                // resources.
                var result = new List<IContextMenuCommand> { new ContextMenuCommand(this.DeleteAction, "Stop Simulation Delete Data", Resources.HardwareTree_DeleteResultData, string.Empty) };
                return result;
            }
        }

        /// <summary>
        /// Gets a reference to the feature container -sim component.
        /// </summary>
        public ISimComponent Component
        {
            get
            {
                // The component is kept as the base VisualObject and reported as null once it is
                // no longer valid, so callers must handle null.
                if (this.VisualObject == null || !this.VisualObject.IsValid)
                {
                    return null;
                }

                return this.VisualObject as ISimComponent;
            }

            protected set
            {
                this.VisualObject = value;
            }
        }

        /// <summary>
        /// Gets a reference to the main stop simulation result feature.
        /// </summary>
        public IFeature Feature
        {
            get
            {
                // An invalid feature reads as null, so deleted or unloaded features hide their
                // node's child and handlers.
                if (this._feature == null || !this._feature.IsValid)
                {
                    return null;
                }

                return this._feature;
            }

            protected set
            {
                this._feature = value;
            }
        }

        /// <summary>
        /// Gets the name of this node.
        /// </summary>
        public override string Name
        {
            get
            {
                // When the component is invalid, the name is formatted with null, so its slot in
                // the resource format shows empty.
                return string.Format(Resources.HardwareTree_Component2, this.Component?.Name);
            }
        }

        /// <summary>
        /// Gets the order of the node in the same level. The order specifies the sort value in the tree.
        /// </summary>
        public override uint Order
        {
            get
            {
                // Fixed sort value for ordering among sibling nodes.
                return 10000;
            }
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// Attaches the event handlers.
        /// </summary>
        private void AttachEventHandlers()
        {
            // Add event handlers
            if (this.Feature != null)
            {
                // Removing before adding keeps a handler from being registered twice if this
                // method runs again on the same objects.
                this.Feature.ObjectInvalidated -= this.OnObjectInvalidation;
                this.Feature.ObjectInvalidated += this.OnObjectInvalidation;
                // Name changes of the feature are routed to the same handler so the tree label is
                // refreshed.
                INotifyPropertyChanged nameProperty = this.Feature.GetProperty("Name");
                if (nameProperty != null)
                {
                    nameProperty.PropertyChanged -= this.OnObjectInvalidation;
                    nameProperty.PropertyChanged += this.OnObjectInvalidation;
                }
            }

            // Component invalidation is watched too, since the node name comes from the component.
            if (this.Component != null)
            {
                this.Component.ObjectInvalidated -= this.OnObjectInvalidation;
                this.Component.ObjectInvalidated += this.OnObjectInvalidation;
            }
        }

        /// <summary>
        /// Detaches the event handlers.
        /// </summary>
        private void DetachEventHandlers()
        {
            // Remove event handlers
            if (this.Feature != null)
            {
                // If the feature has already become invalid, the getter returns null and these
                // handlers stay attached.
                this.Feature.ObjectInvalidated -= this.OnObjectInvalidation;
                INotifyPropertyChanged nameProperty = this.Feature.GetProperty("Name");
                if (nameProperty != null)
                {
                    nameProperty.PropertyChanged -= this.OnObjectInvalidation;
                }
            }

            if (this.Component != null)
            {
                this.Component.ObjectInvalidated -= this.OnObjectInvalidation;
            }
        }

        /// <summary>
        /// Called when [object invalidation].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnObjectInvalidation(object sender, EventArgs e)
        {
            // Handlers are removed on first change; the node does not watch again, since the tree
            // is expected to rebuild it after InvokeNodeChanged.
            this.DetachEventHandlers();
            this.InvokeNodeChanged(this, e.ToString());
        }

        /// <summary>
        /// Delete stop simulation feature.
        /// </summary>
        private void DeleteAction()
        {
            // The delegate runs synchronously on the calling thread's dispatcher; the feature is
            // deleted, the reference cleared and a render requested so the removed geometry
            // disappears from view.
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                this.Feature?.Delete();
                this.Feature = null;
                IoC.Get<IRenderService>().RequestRender();
            });
        }
    }
}
