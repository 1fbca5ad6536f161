/*
 * Lists the IO configurations that belong to one resource as variables of a node in the project
 * tree. Loading is lazy: the constructor and Refresh only set a flag. The first read of Variables
 * or Signals after that rebuilds the list from the owner project's IO configuration, then clears
 * the flag so later reads reuse the list.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Nodes
{
    using System.Collections.Generic;

    using global::BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.DataProvider;

    internal class MpSegmentsNode : MpNodeBase
    {
        #region Constants
        private const string iconName = "MultiprogIoConfiguration";
        #endregion

        #region Fields
        private readonly string resourceName;

        /// <summary>
        /// Set by Refresh and cleared by RefreshVariables; while it is false, reads skip the
        /// rebuild.
        /// </summary>
        private bool refreshVariablesRequired;
        #endregion

        #region Construction
        /// <summary>
        /// Refresh is called from the constructor, which is why it is sealed: an override in a
        /// subclass would run before that subclass had been constructed.
        /// </summary>
        public MpSegmentsNode(MpNodeBase parent, string resourceName, string logicalName) : base(parent.Owner, parent, logicalName)
        {
            this.resourceName = resourceName;
            this.Refresh();
        }

        #endregion

        #region MpNodeBase implementation
        public override string DisplayName
        {
            get
            {
                return ResourceService.GetString("MPAdapter.MultiprogProject.IoGroupsNodeName");
            }
        }

        public override string IconName
        {
            get
            {
                return iconName;
            }
        }
        public override bool SupportVariables
        {
            get
            {
                // Reports true even when no configuration matches this resource.
                return true;
            }
        }

        public override IList<Common.IMpVariable> Variables
        {
            get
            {
                // The pending refresh must run before the base value is read, or a stale list
                // would be returned.
                this.RefreshVariables();
                return base.Variables;
            }
        }
        public override IList<Syritia.SignalConnection.IIOSignal> Signals
        {
            get
            {
                this.RefreshVariables();
                return base.Signals;
            }
        }
        public sealed override void Refresh()
        {
            this.refreshVariablesRequired = true;
        }

        /// <inheritdoc />
        public override void CancelLoading()
        {
        }

        #endregion
        #region Members
        private void RefreshVariables()
        {
            if (!this.refreshVariablesRequired)
            {
                return;
            }

            // When the project has no IO configuration, nothing is committed and the flag is still
            // cleared, so the earlier list stays until the next Refresh.
            var ioConfigurations = this.Owner.Project.IOConfiguration;
            if (ioConfigurations != null)
            {
                var variables = new List<Common.IMpVariable>();
                foreach (var configuration in ioConfigurations.InputConfigurations)
                {
                    // Only configurations whose ResourceName equals this node's resource are
                    // taken: inputs first, then outputs, each named LogicalName\GroupName.
                    if (this.resourceName == configuration.ResourceName)
                    {
                        AddVariable(variables, new MpSegmentVariable(this, this.LogicalName + "\\" + configuration.GroupName, configuration, Syritia.SignalConnection.IOType.Input));
                    }
                }

                foreach (var configuration in ioConfigurations.OutputConfigurations)
                {
                    if (this.resourceName == configuration.ResourceName)
                    {
                        AddVariable(variables, new MpSegmentVariable(this, this.LogicalName + "\\" + configuration.GroupName, configuration, Syritia.SignalConnection.IOType.Output));
                    }
                }

                // The collected list is passed to the base class in one call, after both
                // directions have been scanned.
                this.CommitVariables(variables);
            }

            this.refreshVariablesRequired = false;
        }
        
        #endregion
    }
}
