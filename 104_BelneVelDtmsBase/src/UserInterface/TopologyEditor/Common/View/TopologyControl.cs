using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Interfaces;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Infrastructure;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.View
{
    /// <summary>
    /// Base of the topology editor views (table and diagram): a WPF control hosted in a DTM tab page.
    /// A connection made or removed in the editor marks the view modified until it is applied.
    /// </summary>
    [CLSCompliant(false)]
    public abstract class TopologyControl : UserControl, IDtmControl, IOwnedByDtm
    {
        private IDtmBase owner;
        private bool modified;
        private ITopologyEditorViewModel subscribedTopologyEditor;

        public event EventHandler OnChanged;

        public event EventHandler OnIsValidChanged;

        public event EventHandler OnModifiedChanged;

        public string DtmName { protected get; set; }

        public string DtmToolTip { protected get; set; }

        public string DtmUnit { protected get; set; }

        public virtual bool IsValid => true;

        /// <summary>
        /// True from the first change in the editor until <see cref="Apply"/> has stored it.
        /// </summary>
        public bool Modified
        {
            get { return this.modified; }
            protected set
            {
                if (this.modified == value || (value && this.BlockModify))
                {
                    return;
                }

                this.modified = value;
                this.OnModifiedChanged?.Invoke(this, System.EventArgs.Empty);
                this.OnChanged?.Invoke(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// While true, changes in the editor do not mark it modified (e.g. while the view builds
        /// its diagram from the stored topology).
        /// </summary>
        public bool BlockModify { get; protected set; }

        /// <summary>
        /// The DTM whose topology is edited; setting it tells the view through <see cref="OnOwnerDtmChanged"/>.
        /// </summary>
        public IDtmBase Owner
        {
            get { return this.owner; }
            set
            {
                if (this.owner == value)
                {
                    return;
                }

                this.owner = value;
                this.OnOwnerDtmChanged(value);
            }
        }

        public bool Visible
        {
            get { return this.Visibility == Visibility.Visible; }
            set { this.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>
        /// Stores the editor's changes.
        /// </summary>
        public abstract void Apply();

        public void SetReference(object instance, PropertyInfo property)
        {
            // The editors take their data from the DataContext, not from a bound property.
        }

        public virtual void UpdateLocalizedStrings()
        {
        }

        protected virtual void OnOwnerDtmChanged(IDtmBase ownerDtm)
        {
        }

        protected void FireIsValidChanged()
        {
            this.OnIsValidChanged?.Invoke(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Marks the view modified whenever the editor connects or disconnects ports offline; the
        /// previous editor, if any, is let go.
        /// </summary>
        protected void SubscribeToTopologyEditorChanges(ITopologyEditorViewModel topologyEditor)
        {
            if (this.subscribedTopologyEditor?.OfflineConnectionsChangedNotifier != null)
            {
                this.subscribedTopologyEditor.OfflineConnectionsChangedNotifier.PortsConnected -= this.OnPortsConnectionChanged;
                this.subscribedTopologyEditor.OfflineConnectionsChangedNotifier.PortsDisconnected -= this.OnPortsConnectionChanged;
            }

            this.subscribedTopologyEditor = topologyEditor;

            if (topologyEditor?.OfflineConnectionsChangedNotifier != null)
            {
                topologyEditor.OfflineConnectionsChangedNotifier.PortsConnected += this.OnPortsConnectionChanged;
                topologyEditor.OfflineConnectionsChangedNotifier.PortsDisconnected += this.OnPortsConnectionChanged;
            }
        }

        private void OnPortsConnectionChanged(object sender, PortsConnectionChangedEventArgs eventArgs)
        {
            this.Modified = true;
        }
    }
}
