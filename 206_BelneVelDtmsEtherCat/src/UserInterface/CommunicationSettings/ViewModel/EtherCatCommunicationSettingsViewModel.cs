namespace BelneVel.Dtms.EtherCat.UserInterface.CommunicationSettings.ViewModel
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using BelneVel.Dtms.Base.Base;
    using BelneVel.Dtms.Common.Interfaces.EtherCat;
    using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces;

    /// <summary>
    /// View model of the master settings tab of the EtherCat master: the clock master flag and, for
    /// an extension bus master, the stack options (bus cycle time, restart mode after an error,
    /// topology change delay). Edits are kept here until <see cref="Apply"/> writes them to the DTM.
    /// </summary>
    public class EtherCatCommunicationSettingsViewModel : INotifyPropertyChanged
    {
        private readonly IEtherCatCommunicationDtm communicationDtm;

        private readonly ExtensionBusStackOptions stackOptions;

        private bool isClockMaster;

        private bool modified;

        /// <summary>
        /// Initializes a view model for a master without stack options.
        /// </summary>
        /// <param name="dtm">The EtherCat master DTM.</param>
        public EtherCatCommunicationSettingsViewModel(IDtmBase dtm)
            : this(dtm, null)
        {
        }

        /// <summary>
        /// Initializes a view model for an extension bus master with its stack options.
        /// </summary>
        /// <param name="dtm">The EtherCat master DTM.</param>
        /// <param name="stackOptions">The stack options read from the DTM; null when it has none.</param>
        public EtherCatCommunicationSettingsViewModel(IDtmBase dtm, ExtensionBusStackOptions stackOptions)
        {
            this.communicationDtm = (IEtherCatCommunicationDtm)dtm;
            this.stackOptions = stackOptions;
            this.isClockMaster = this.communicationDtm.IsClockMaster;
        }

        /// <summary>
        /// Raised when an applied setting changes what the topology shows.
        /// </summary>
        public event EventHandler ETopologyChanged;

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets whether the stack options are shown (extension bus masters only).
        /// </summary>
        public bool HasStackOptions => this.stackOptions != null;

        /// <summary>
        /// Gets or sets whether the master is the clock master of the bus.
        /// </summary>
        public bool IsClockMaster
        {
            get => this.isClockMaster;
            set => this.Set(ref this.isClockMaster, value);
        }

        /// <summary>
        /// Gets or sets the bus cycle time in milliseconds.
        /// </summary>
        public ushort BusCycleTime
        {
            get => this.stackOptions?.BusCycleTime ?? 0;
            set
            {
                if (this.stackOptions != null && this.stackOptions.BusCycleTime != value)
                {
                    this.stackOptions.BusCycleTime = value;
                    this.Changed();
                }
            }
        }

        /// <summary>
        /// Gets or sets the restart mode after a bus error.
        /// </summary>
        public ECatRestartMode RestartMode
        {
            get => this.stackOptions?.RestartMode ?? ECatRestartMode.Safe;
            set
            {
                if (this.stackOptions != null && this.stackOptions.RestartMode != value)
                {
                    this.stackOptions.RestartMode = value;
                    this.Changed();
                }
            }
        }

        /// <summary>
        /// Gets or sets the delay in milliseconds before a topology change is taken over.
        /// </summary>
        public ushort TopologyRefreshTime
        {
            get => this.stackOptions?.TopologyRefreshTime ?? 0;
            set
            {
                if (this.stackOptions != null && this.stackOptions.TopologyRefreshTime != value)
                {
                    this.stackOptions.TopologyRefreshTime = value;
                    this.Changed();
                }
            }
        }

        /// <summary>
        /// Gets whether there are edits not yet applied.
        /// </summary>
        public bool Modified
        {
            get => this.modified;
            private set => this.Set(ref this.modified, value);
        }

        /// <summary>
        /// Writes the edits to the DTM. A changed clock master changes the distributed clock shown
        /// in the topology, so the topology is refreshed then.
        /// </summary>
        public void Apply()
        {
            if (!this.Modified)
            {
                return;
            }

            var clockMasterChanged = this.communicationDtm.IsClockMaster != this.isClockMaster;
            this.communicationDtm.IsClockMaster = this.isClockMaster;
            if (this.stackOptions != null && this.communicationDtm is EtherCatCommunicationDtm etherCatDtm)
            {
                etherCatDtm.Save(this.stackOptions);
            }

            this.Modified = false;
            if (clockMasterChanged)
            {
                this.ETopologyChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(field, value))
            {
                return;
            }

            field = value;
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            if (propertyName != nameof(this.Modified))
            {
                this.Modified = true;
            }
        }

        private void Changed([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            this.Modified = true;
        }
    }
}
