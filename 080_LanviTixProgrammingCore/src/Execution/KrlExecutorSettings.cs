/*
 * Binds four boolean view flags both ways to executor properties named with a "Settings." prefix.
 * The constructor reads the starting values with defaults (programs view visible, the other three
 * off) and watches the executor through a PropertyMonitor. A local setter writes through to the
 * executor, then raises PropertyChanged and the flag's own event. An executor-side change is
 * matched by name and sent to that same setter. The isUpdating flag, held by UpdatingContext,
 * breaks the loop: a change applied from the executor is not written back, and executor
 * notifications caused by this object's own write are ignored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using LanviTix.ProgrammingCore.Properties;
using LanviTix.ProgrammingCore.Statements;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Execution
{
    internal class KrlExecutorSettings : IKrlRobotExecutorSettings, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Maps the full settings name, such as "Settings.IsKrlViewActive", to the setter lambda;
        /// the case-insensitive comparer lets a name that differs only in case still match.
        /// </summary>
        private readonly Dictionary<string, Action<object>> onPropertyChangedActions;
        private PropertyMonitor krlExecutorPropertyMonitor;
        private bool disposed;
        private bool isUpdating;
        private bool isProgramsViewVisible;
        private bool isExtendedProgramsViewActive;
        private bool isKrlViewActive;
        private bool isDataViewActive;

        public KrlExecutorSettings(KrlExecutor krlExecutor)
        {
            this.KrlExecutor = krlExecutor;
            this.krlExecutorPropertyMonitor = new PropertyMonitor(this.KrlExecutor);
            this.krlExecutorPropertyMonitor.PropertyChanged += OnKrlExecutorPropertyChanged;
            // The fields are loaded directly instead of through the setters, so construction
            // neither writes back to the executor nor raises events.
            this.isProgramsViewVisible = this.GetPropertyValue(nameof(IsProgramsViewVisible), true);
            this.isExtendedProgramsViewActive = this.GetPropertyValue(nameof(IsExtendedProgramsViewActive), false);
            this.isKrlViewActive = this.GetPropertyValue(nameof(IsKrlViewActive), false);
            this.isDataViewActive = this.GetPropertyValue(nameof(IsDataViewActive), false);
            this.onPropertyChangedActions = new Dictionary<string, Action<object>>(StringComparer.InvariantCultureIgnoreCase)
            {
                {
                    GetSettingsName(nameof(IKrlRobotExecutorSettings.IsProgramsViewVisible)),
                    o => { this.IsProgramsViewVisible = (bool)o; }
                },
                {
                    GetSettingsName(nameof(IKrlRobotExecutorSettings.IsExtendedProgramsViewActive)),
                    o => { this.IsExtendedProgramsViewActive = (bool)o; }
                },
                {
                    GetSettingsName(nameof(IKrlRobotExecutorSettings.IsKrlViewActive)),
                    o => { this.IsKrlViewActive = (bool)o; }
                },
                {
                    GetSettingsName(nameof(IKrlRobotExecutorSettings.IsDataViewActive)),
                    o => { this.IsDataViewActive = (bool)o; }
                }
            };
        }

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <inheritdoc />
        public event EventHandler IsProgramsViewVisibleChanged;

        /// <inheritdoc />
        public event EventHandler IsExtendedProgramsViewActiveChanged;

        /// <inheritdoc />
        public event EventHandler IsKrlViewActiveChanging;

        /// <inheritdoc />
        public event EventHandler IsKrlViewActiveChanged;

        /// <inheritdoc />
        public event EventHandler IsDataViewActiveChanging;

        /// <inheritdoc />
        public event EventHandler IsDataViewActiveChanged;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc />
        public bool IsProgramsViewVisible
        {
            get => this.isProgramsViewVisible;
            set
            {
                // An unchanged value returns early: nothing is persisted and no events fire, which
                // also ends any echo of a value that came from the executor.
                if (value == this.isProgramsViewVisible)
                {
                    return;
                }

                this.isProgramsViewVisible = value;
                // The order is store, persist, notify, so PropertyChanged handlers and the flag's
                // own event see the new value already in the field.
                SetPropertyValue(nameof(IsProgramsViewVisible), value);
                OnPropertyChanged(nameof(IsProgramsViewVisible));
                this.IsProgramsViewVisibleChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <inheritdoc />
        public bool IsExtendedProgramsViewActive
        {
            get => this.isExtendedProgramsViewActive;
            set
            {
                if (value == this.isExtendedProgramsViewActive)
                {
                    return;
                }

                this.isExtendedProgramsViewActive = value;
                SetPropertyValue(nameof(IsExtendedProgramsViewActive), value);
                OnPropertyChanged(nameof(IsExtendedProgramsViewActive));
                this.IsExtendedProgramsViewActiveChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <inheritdoc />
        public bool IsKrlViewActive
        {
            get => this.isKrlViewActive;
            set
            {
                if (value == this.isKrlViewActive)
                {
                    return;
                }

                // Unlike the two programs-view flags, the KRL and data view flags raise a Changing
                // event first, while the getter still returns the old value.
                this.IsKrlViewActiveChanging?.Invoke(this, EventArgs.Empty);
                this.isKrlViewActive = value;
                SetPropertyValue(nameof(IsKrlViewActive), value);
                OnPropertyChanged(nameof(IsKrlViewActive));
                this.IsKrlViewActiveChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <inheritdoc />
        public bool IsDataViewActive
        {
            get => this.isDataViewActive;
            set
            {
                if (value == this.isDataViewActive)
                {
                    return;
                }

                this.IsDataViewActiveChanging?.Invoke(this, EventArgs.Empty);
                this.isDataViewActive = value;
                SetPropertyValue(nameof(IsDataViewActive), value);
                OnPropertyChanged(nameof(IsDataViewActive));
                this.IsDataViewActiveChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public KrlExecutor KrlExecutor { get; }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void Dispose(bool disposing)
        {
            // The null check together with nulling the monitor makes a second Dispose harmless;
            // disposed is set even when disposing is false.
            if (!this.disposed && disposing && this.krlExecutorPropertyMonitor != null)
            {
                this.krlExecutorPropertyMonitor.PropertyChanged -= OnKrlExecutorPropertyChanged;
                this.krlExecutorPropertyMonitor.Dispose();
                this.krlExecutorPropertyMonitor = null;
            }

            this.disposed = true;
        }

        private static string GetSettingsName(string propertyName)
        {
            // For example, "IsDataViewActive" becomes "Settings.IsDataViewActive", the key used
            // both for executor storage and for the lookup map.
            return "Settings." + propertyName;
        }

        private void SetPropertyValue<T>(string propertyName, T value)
        {
            // Set while a change from the executor is being applied; writing that value back would
            // only repeat it, so the write is skipped.
            if (this.isUpdating)
            {
                return;
            }

            // Holding the context during the write makes OnKrlExecutorPropertyChanged ignore any
            // notification that this write raises while the flag is still set.
            using (new UpdatingContext(this))
            {
                this.KrlExecutor.SetPropertyValue(GetSettingsName(propertyName), value, false);
            }
        }

        private T GetPropertyValue<T>(string propertyName, T defaultValue)
        {
            return this.KrlExecutor.GetPropertyValue(GetSettingsName(propertyName), defaultValue);
        }

        private void OnKrlExecutorPropertyChanged(object sender, PropertyEventArgs e)
        {
            if (this.isUpdating)
            {
                return;
            }

            // Executor properties that are not in the map are ignored; the mapped lambdas cast the
            // value to bool, so these properties have to hold booleans.
            if (!(e.Property is null) && this.onPropertyChangedActions.TryGetValue(e.Property.Name, out var action))
            {
                using (new UpdatingContext(this))
                {
                    // Runs the matching setter under the context: the setter still updates the
                    // field and raises its events, but its SetPropertyValue returns early.
                    action.Invoke(e.Property.Value);
                }
            }
        }

        /// <summary>
        /// Scoped guard that sets owner.isUpdating when created and clears it when disposed.
        /// Nesting cannot happen, because both places that create one return early while the flag
        /// is already set, so a plain bool is enough.
        /// </summary>
        private sealed class UpdatingContext : IDisposable
        {
            private readonly KrlExecutorSettings owner;
            private bool disposed;

            public UpdatingContext(KrlExecutorSettings owner)
            {
                this.owner = owner;
                this.owner.isUpdating = true;
            }

            public void Dispose()
            {
                // Only the first Dispose clears the flag, so calling Dispose again cannot reset a
                // flag that a later context has set.
                if (!this.disposed)
                {
                    this.owner.isUpdating = false;
                }

                this.disposed = true;
            }
        }
    }
}
