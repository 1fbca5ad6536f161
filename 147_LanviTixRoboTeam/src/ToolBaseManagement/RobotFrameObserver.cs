using System;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.RoboTeam;
using TelveVo.Create3D;

namespace LanviTix.RoboTeam.ToolBaseManagement
{
    /// <summary>
    /// Observes changes in a robot frame.
    /// </summary>
    internal class RobotFrameObserver : IDisposable
    {
        private readonly PropertyMonitor propertyMonitor;

        private bool disposed;

        public RobotFrameObserver(IRobotFrame robotFrame)
        {
            // The frame is exposed as given; nothing here checks it for null, so a null frame
            // fails on the next line.
            RobotFrame = robotFrame;
            RobotFrame.TransformationChanged += OnTransformationChanged;
            propertyMonitor = new PropertyMonitor(RobotFrame);
            propertyMonitor.PropertyChanged += OnPropertyChanged;
        }

        /// <summary>
        /// Occurs when the observed robot frame or one of its properties is changed.
        /// </summary>
        public event EventHandler<RobotFrameChangedEventArgs> Changed;

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gets the robot frame.
        /// </summary>
        public IRobotFrame RobotFrame { get; }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <see langword="true"/> to release both managed and unmanaged resources;
        /// <see langword="false"/> to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Unsubscribing only once keeps a second Dispose call from touching the monitor after
            // it was disposed.
            if (!disposed && disposing)
            {
                RobotFrame.TransformationChanged -= OnTransformationChanged;
                propertyMonitor.PropertyChanged -= OnPropertyChanged;
                propertyMonitor.Dispose();
            }

            // Set even when disposing is false, so a later Dispose(true) releases nothing.
            disposed = true;
        }

        private void OnPropertyChanged(object sender, PropertyEventArgs e)
        {
            Changed?.Invoke(this, new RobotFrameChangedEventArgs(
                RobotFrame,
                RobotFrameChangeType.PropertyChanged,
                e.Property,
                e.ChangeType,
                e.OldValue));
        }

        private void OnTransformationChanged(object sender, EventArgs e)
        {
            // A transformation change carries no property, old value or change kind of its own, so
            // those slots are null and the kind is reported as Updated.
            Changed?.Invoke(this, new RobotFrameChangedEventArgs(
                RobotFrame,
                RobotFrameChangeType.TransformationChanged,
                null,
                PropertyChangeType.Updated,
                null));
        }
    }
}
