using TelveVo.Create3D;

namespace LanviTix.StoppingDistance.CellDiagramIntegration
{
    using System;
    using System.ComponentModel;

    using LanviTix.CellDiagram.Implementation;
    using LanviTix.CellDiagram.Interfaces;
    using LanviTix.CellDiagram.Interfaces.Nodes;
    using LanviTix.CellDiagram.Tree;
    using LanviTix.StoppingDistance.Properties;

    /// <summary>
    /// StopSimulationFeatureResultsNode implementation for the cell diagram tree.
    /// </summary>
    public class StopSimulationFeatureResultsNode : NodeBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StopSimulationFeatureResultsNode"/> class.
        /// </summary>
        /// <param name="feature">The stop simulation result feature.</param>
        public StopSimulationFeatureResultsNode(IFeature feature)
        {
            // Only the feature is set here; Component is never assigned in this class, so the
            // handler methods depend on NodeBase's Component value.
            this.Feature = feature;

            this.AttachEventHandlers();
        }

        /// <summary>
        /// Gets a value indicating whether this node is read only.
        /// </summary>
        public override bool IsReadOnly => true;

        /// <summary>
        /// Gets a value indicating whether this node is completely read only.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [read only]; otherwise, <c>false</c>.
        /// </value>
        public override bool IsCompletelyReadonly => true;

        /// <summary>
        /// Gets the feature property that is represented with this node.
        /// </summary>
        public IFeature Feature { get; protected set; }

        /// <summary>
        /// Gets the display name of the node that is shown in the structures name column.
        /// </summary>
        public override string Name => string.Format(Resources.HardwareTree_Feature2, this.Feature.Name);

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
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
                // Remove-then-add keeps one subscription per event even after repeated attach
                // calls.
                this.Feature.ObjectInvalidated -= this.OnObjectInvalidation;
                this.Feature.ObjectInvalidated += this.OnObjectInvalidation;
                INotifyPropertyChanged nameProperty = this.Feature.GetProperty("Name");
                if (nameProperty != null)
                {
                    nameProperty.PropertyChanged -= this.OnObjectInvalidation;
                    nameProperty.PropertyChanged += this.OnObjectInvalidation;
                }
            }

            // Unlike the feature, the component is subscribed without a null check.
            this.Component.ObjectInvalidated -= this.OnObjectInvalidation;
            this.Component.ObjectInvalidated += this.OnObjectInvalidation;
        }

        /// <summary>
        /// Detaches the event handlers.
        /// </summary>
        private void DetachEventHandlers()
        {
            // Remove event handlers
            if (this.Feature != null)
            {
                this.Feature.ObjectInvalidated -= this.OnObjectInvalidation;
                INotifyPropertyChanged nameProperty = this.Feature.GetProperty("Name");
                if (nameProperty != null)
                {
                    nameProperty.PropertyChanged -= this.OnObjectInvalidation;
                }
            }

            // Called from the invalidation handler, so it must run without throwing while the
            // objects are being invalidated.
            this.Component.ObjectInvalidated -= this.OnObjectInvalidation;
        }

        /// <summary>
        /// Called when [object invalidation].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnObjectInvalidation(object sender, EventArgs e)
        {
            // Unsubscribes on the first event, so each node reports at most one change before the
            // tree replaces it.
            this.DetachEventHandlers();
            this.InvokeNodeChanged(this, e.ToString());
        }
    }
}
