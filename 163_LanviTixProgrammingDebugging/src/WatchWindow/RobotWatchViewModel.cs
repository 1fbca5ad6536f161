/*
 * Wraps one robot component and its variable monitoring for the watch window. The constructor
 * rejects null arguments and starts a PropertyMonitor on the component. Whenever the component's
 * property named "Name" changes value, the monitor's event is turned into a PropertyChanged
 * notification for Name. Dispose detaches and releases that monitor, so the owner must dispose
 * each instance when the robot goes away.
 */
using System;
using System.ComponentModel;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Debugging.VariableMonitoring;
using TelveVo.Create3D;

namespace LanviTix.Programming.Debugging.WatchWindow
{
    /// <summary>
    /// Represents a robot with debugging variables for the WatchWindowViewModel
    /// </summary>
    public class RobotWatchViewModel : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Created in the constructor and owned by this instance. Its handler is removed and the
        /// monitor disposed in Dispose(bool).
        /// </summary>
        readonly PropertyMonitor robotPropertyMonitor;

        bool disposed;

        ICollectionView variables;

        public RobotWatchViewModel(ISimComponent robotComponent, IVariableMonitoring variableMonitoring)
        {
            RobotComponent = robotComponent ?? throw new ArgumentNullException("robotComponent");
            VariableMonitoring = variableMonitoring ?? throw new ArgumentNullException("variableMonitoring");

            robotPropertyMonitor = new PropertyMonitor(robotComponent);
            robotPropertyMonitor.PropertyChanged += OnRobotPropertyChanged;
        }

        /// <summary>
        /// Collection of variables for the robot prog
        /// </summary>
        public ICollectionView Variables
        {
            get => variables;
            private set
            {
                // Skipping equal values avoids raising a notification when nothing changed.
                if (Equals(value, variables))
                {
                    return;
                }
                variables = value;
                OnPropertyChanged(nameof(Variables));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Name of robot
        /// </summary>
        public string Name => RobotComponent.Name;

        /// <summary>
        /// The robot component
        /// </summary>
        public ISimComponent RobotComponent { get; }

        public IVariableMonitoring VariableMonitoring { get; }

        protected virtual void Dispose(bool disposing)
        {
            // The monitor is released only on an explicit dispose that has not happened before.
            // The flag is set in every case, so later calls do nothing.
            if (!disposed & disposing)
            {
                robotPropertyMonitor.PropertyChanged -= OnRobotPropertyChanged;
                robotPropertyMonitor.Dispose();
            }
            disposed = true;
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        void OnRobotPropertyChanged(object sender, PropertyEventArgs e)
        {
            // Only value changes of the property named "Name" pass this check. Other change types,
            // other properties and a null property are ignored.
            if (e.ChangeType == PropertyChangeType.Value && ((INamed)e.Property)?.Name == "Name")
            {
                OnPropertyChanged(nameof(Name));
            }
        }
    }
}
