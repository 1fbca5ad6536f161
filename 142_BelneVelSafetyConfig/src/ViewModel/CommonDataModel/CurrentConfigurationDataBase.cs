/*
 * Base for a read-only summary of the current safety configuration: configured space, tool and
 * axis counts, status keys and safety-interface data, all with protected setters. The main
 * constructor requires an initialized view model and subscribes the abstract UpdateData to its
 * ParameterValueChanged event. Derived types thus refresh the summary on every parameter change
 * and report it through OnPropertyChanged.
 */
namespace BelneVel.SafetyConfig.ViewModel.CommonDataModel
{
    using System;
    using System.ComponentModel;
    using BelneVel.Interfaces.Safety;
    using ViewModel.Interfaces;

    public abstract class CurrentConfigurationDataBase : INotifyPropertyChanged
    {
        protected readonly ISafetyConfigBaseVM viewModel;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Setters raise no notification themselves; derived types call OnPropertyChanged after
        /// changing a value.
        /// </summary>
        public virtual bool CartesianMonitoringEnabled { get; protected set; }

        public virtual string CartesianMonitoringStatusKey { get; protected set; }

        public virtual int ConfiguredAxesMonitored { get; protected set; }

        public virtual int ConfiguredAxisSpaces { get; protected set; }

        public virtual int ConfiguredMonitoringSpaces { get; protected set; }

        public virtual int ConfiguredProtectedSpaces { get; protected set; }

        public virtual int ConfiguredTools { get; protected set; }

        public virtual string MonitoringStatusKey { get; protected set; }

        public virtual bool SafeOperationEnabled { get; protected set; }

        public virtual ISafetyInterfaceData SafetyInterfaceData { get; protected set; }

        public virtual string SafetyInterfaceKey { get; protected set; }

        protected internal abstract void UpdateData(object sender, EventArgs args);

        protected CurrentConfigurationDataBase(ISafetyConfigBaseVM viewModel)
        {
            this.viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));

            if (!viewModel.IsDataInitialized)
            {
                throw new ArgumentException("Given viewModel has invalid state!");
            }

            this.viewModel.ParameterValueChanged += this.UpdateData;
        }

        /// <summary>
        /// Leaves viewModel null and subscribes nothing, so parameter changes do not trigger
        /// UpdateData.
        /// </summary>
        protected CurrentConfigurationDataBase()
        {

        }

        protected void OnPropertyChanged(string name)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
