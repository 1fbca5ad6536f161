/*
 * Represents one data source in the diagnostics view and keeps a dictionary of variable view
 * models built from the owner's Updater data points filed under this module's Path. Updater events
 * come in on another thread and are passed to the WPF dispatcher. Property changes go through
 * synchronously, with the worker then waiting on an AutoResetEvent. Value updates are queued at
 * ContextIdle priority and handed to the matching variables. The module color combines its
 * variables' colors. It is recomputed when any variable raises a Color change and each time the
 * dictionary is rebuilt.
 */
namespace BelneVel.Diagnostics
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Threading;
    using System.Windows;
    using System.Windows.Media;

    using BelneVel.Contracts.Monitoring;
    using BelneVel.Diagnostics.Configuration;

    [CLSCompliant(false)]
    public class ModuleDiagnosticsViewModel : DiagnosticsMonitor.DiagnosticsViewModelBase, DiagnosticsMonitor.IDataSourceDescription
    {
        /// <summary>
        /// Set by OnUpdateTaskPropertyChanged once it has run on the dispatcher;
        /// OnThreadSafeUpdateTaskPropertyChanged waits on it, which also resets it for the next
        /// event.
        /// </summary>
        private readonly AutoResetEvent propertyChangedFinished = new AutoResetEvent(false);
        /// <summary>
        /// Keyed by Path.Combine(dataPoint.Path, dataPoint.Name). UpdateVariables replaces the
        /// whole instance instead of changing it in place.
        /// </summary>
        private IDictionary<string, VariableDiagnosticsViewModel> variableDictionary = new Dictionary<string, VariableDiagnosticsViewModel>();
        private readonly object lockObject = new object();

        internal readonly UnitConverter Converter;
        internal readonly DataSourceDescription DataSource;
        internal readonly UnitSystems UnitSystem;

        /// <summary>
        /// Path, Converter and UnitSystem are set before UpdateVariables because the lookup uses
        /// Path and each VariableDiagnosticsViewModel constructor reads owner.Converter and
        /// owner.UnitSystem. The event subscriptions come last, after the variables exist.
        /// </summary>
        internal ModuleDiagnosticsViewModel(ControllerDiagnosticsViewModel owner, DataSourceDescription dataSource)
        {
            this.Color = Colors.Green;
            this.Owner = owner;
            this.DataSource = dataSource;
            // Used as the key into Owner.UpdateTask.DataPoints; for example, Path "a" and Name "b"
            // combine to "a\b" on Windows.
            this.Path = System.IO.Path.Combine(dataSource.Path, dataSource.Name);
            this.Group = dataSource.Group;
            this.Name = dataSource.Name;
            this.MinUpdateRate = dataSource.MinUpdateRate;
            this.Converter = owner.Converter;
            this.UnitSystem = owner.UnitSystem;

            this.UpdateVariables();
            this.InitializeCultureDependentStrings();

            this.PropertyChanged += owner.OnModulePropertyChanged;
            this.Owner.UpdateTask.PropertyChanged += this.OnThreadSafeUpdateTaskPropertyChanged;
            this.Owner.UpdateTask.ValuesUpdated += this.OnThreadSafeUpdaterValuesUpdated;
        }

        public string Group { get; private set; }

        public int MinUpdateRate { get; private set; }

        public string Name { get; private set; }

        public ControllerDiagnosticsViewModel Owner { get; private set; }

        public string Path { get; private set; }

        public IDictionary<string, VariableDiagnosticsViewModel> VariableDictionary
        {
            get
            {
                lock (this.lockObject)
                {
                    return this.variableDictionary;
                }
            }

            // Compares by reference, so only a different dictionary instance refreshes the display
            // strings and raises "Variables". That work happens outside the lock.
            private set
            {
                lock (this.lockObject)
                {
                    if (this.variableDictionary == value)
                    {
                        return;
                    }

                    this.variableDictionary = value;
                }

                this.InitializeCultureDependentStrings();
                this.FirePropertyChanged("Variables");
            }
        }

        /// <summary>
        /// Returns the live Values collection of whichever dictionary is current at the time of the
        /// call.
        /// </summary>
        public IEnumerable<VariableDiagnosticsViewModel> Variables
        {
            get
            {
                return this.VariableDictionary.Values;
            }
        }

        public override string ToString()
        {
            return this.DisplayName;
        }

        internal void InitializeCultureDependentStrings()
        {
            // For example, DisplayName "Axis" and Name "M1" give "Axis (M1)"; an empty DisplayName
            // gives just "M1". Description falls back to this result.
            this.DisplayName = string.IsNullOrEmpty(this.DataSource.DisplayName)
                ? this.DataSource.Name
                : this.DataSource.DisplayName + " (" + this.DataSource.Name + ")";
            this.Description = this.DataSource.Description ?? this.DisplayName;

            foreach (var variable in this.Variables)
            {
                variable.InitializeCultureDependentStrings();
            }
        }

        internal void OnVariablePropertyChanged(object theSender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Color")
            {
                this.ComputeColor();
            }
        }

        protected sealed override void InternalFirePropertyChanged(string propertyName)
        {
            base.InternalFirePropertyChanged(propertyName);
        }

        /// <summary>
        /// Red wins and ends the scan; otherwise any gold variable makes the module gold; otherwise
        /// it stays green. Colors other than gold and red are ignored, and an empty module is
        /// green.
        /// </summary>
        private void ComputeColor()
        {
            var color = Colors.Green;
            foreach (VariableDiagnosticsViewModel v in this.Variables)
            {
                if (Colors.Gold.Equals(v.Color))
                {
                    color = Colors.Gold;
                }

                if (Colors.Red.Equals(v.Color))
                {
                    color = Colors.Red;
                    break;
                }
            }

            this.Color = color;
        }

        /// <summary>
        /// Runs on the updater thread. Invoke blocks until the handler has run on the dispatcher,
        /// and WaitOne then consumes the Set made by that handler.
        /// </summary>
        private void OnThreadSafeUpdateTaskPropertyChanged(object theSender, PropertyChangedEventArgs e)
        {
            var action = new Action<object, PropertyChangedEventArgs>(this.OnUpdateTaskPropertyChanged);
            Application.Current.Dispatcher.Invoke(action, System.Windows.Threading.DispatcherPriority.Normal, theSender, e);

            this.propertyChangedFinished.WaitOne();
        }

        /// <summary>
        /// BeginInvoke does not block the updater thread; ContextIdle lets higher-priority
        /// dispatcher work run first.
        /// </summary>
        private void OnThreadSafeUpdaterValuesUpdated(
            object theSender, Updater.ValuesUpdatedEventArgs e)
        {
            var action = new Action<object, Updater.ValuesUpdatedEventArgs>(this.OnUpdaterValuesUpdated);
            Application.Current.Dispatcher.BeginInvoke(action, System.Windows.Threading.DispatcherPriority.ContextIdle, theSender, e);
        }

        private void OnUpdateTaskPropertyChanged(object theSender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DataPoints")
            {
                this.UpdateVariables();
            }

            this.propertyChangedFinished.Set();
        }

        /// <summary>
        /// The Updater raises one event with every value it read, so values whose FullName is not a
        /// key here are skipped.
        /// </summary>
        private void OnUpdaterValuesUpdated(object theSender, Updater.ValuesUpdatedEventArgs e)
        {
            foreach (var value in e.Values)
            {
                if (this.VariableDictionary.ContainsKey(value.Identifier.FullName))
                {
                    this.VariableDictionary[value.Identifier.FullName].Update(value.CurrentValue);
                }
            }
        }

        /// <summary>
        /// Builds a fresh dictionary each time. When DataPoints is null or has no entry for Path,
        /// the module ends up empty and green. Two data points with the same combined path would
        /// make Add throw.
        /// </summary>
        private void UpdateVariables()
        {
            var dictionary = new Dictionary<string, VariableDiagnosticsViewModel>();
            IDictionary<string, IList<DataPointDescription>> dataPoinDescriptions = this.Owner.UpdateTask.DataPoints;
            if (dataPoinDescriptions != null && dataPoinDescriptions.ContainsKey(this.Path))
            {
                foreach (DataPointDescription dataPoint in dataPoinDescriptions[this.Path])
                {
                    dictionary.Add(System.IO.Path.Combine(dataPoint.Path, dataPoint.Name), new VariableDiagnosticsViewModel(this, dataPoint));
                }
            }

            this.VariableDictionary = dictionary;
            this.ComputeColor();
        }
    }
}
