/*
 * Adapts a controller connector to IPositionData: the constructor subscribes to the connector's
 * position events and re-raises each one as a plain PositionChanged from this object, while
 * GetCurrentJointValues reads the connector's joint values on demand. Dispose detaches the
 * handler; until then the connector holds a reference to this object.
 */
using System;
using System.Linq;
using LanviTix.ProgrammingCore.Online;
using BelneVel.KrlController.Core;

namespace LanviTix.Programming.Online.KrlController
{
    internal sealed class OnlinePositionData : IPositionData
    {
        private readonly IControllerConnector controllerConnector;
        private bool disposed;

        public OnlinePositionData(IControllerConnector controllerConnector)
        {
            this.controllerConnector = controllerConnector ??
                                       throw new ArgumentNullException(nameof(controllerConnector));
            this.controllerConnector.PositionChanged += OnPositionChanged;
        }

        ~OnlinePositionData()
        {
            this.Dispose(false);
        }

        public event EventHandler? PositionChanged;

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public JointValues GetCurrentJointValues()
        {
            var jointValues = this.controllerConnector.JointValues;
            // A null or empty joint list yields a default JointValues instead of calling the
            // converter.
            if (jointValues != null && jointValues.Any())
            {
                return KrlControllerConverters.ToAxesValues(this.controllerConnector.JointValues);
            }
            return new JointValues();
        }

        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                // Unsubscribing only happens on the disposing path; the finalizer reaches here
                // with false and just sets the flag.
                if (disposing)
                {
                    this.controllerConnector.PositionChanged -= OnPositionChanged;
                }
            }
            this.disposed = true;
        }

        private void OnPositionChanged(object sender, OnlineRobotPositionChangedEventArgs args)
        {
            this.RaisePositionChanged();
        }

        private void RaisePositionChanged()
        {
            this.PositionChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
