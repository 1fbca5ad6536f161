/*
 * Gives controller clients the motion execution's current joint positions and re-raises its
 * PositionChanged event with this object as sender and empty arguments. It subscribes in the
 * constructor and unsubscribes on Dispose, after which no events are forwarded.
 */
using BelneVel.KrlController.Core;
using BelneVel.KrlInterpreter.MotionExecution;

using System;

namespace BelneVel.KrlController
{
    internal sealed class PositionData : IPositionData, IDisposable
    {
        private readonly IMotionExecution motionExecution;
        private bool disposed;

        public PositionData(IMotionExecution motionExecution)
        {
            this.motionExecution = motionExecution ?? throw new ArgumentNullException(nameof(motionExecution));
            this.motionExecution.PositionChanged += OnPositionChanged;
        }

        public event EventHandler PositionChanged;

        #region IDisposable-Implementierung

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion IDisposable-Implementierung

        public JointValues GetCurrentJointValues() => GetJointValues(motionExecution.GetCurrentJointPositions());

        /// <summary>
        /// Copies the six robot axes and six external axes into a new JointValues; a null position
        /// throws ArgumentNullException.
        /// </summary>
        private static JointValues GetJointValues(IE6Axis position)
        {
            if (position == null)
                throw new ArgumentNullException(nameof(position));

            return new JointValues
            {
                A1 = position.A1,
                A2 = position.A2,
                A3 = position.A3,
                A4 = position.A4,
                A5 = position.A5,
                A6 = position.A6,
                E1 = position.E1,
                E2 = position.E2,
                E3 = position.E3,
                E4 = position.E4,
                E5 = position.E5,
                E6 = position.E6
            };
        }

        /// <summary>
        /// Unsubscribes only on the first call with disposing true; a later call finds disposed
        /// already set and unsubscribes nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    motionExecution.PositionChanged -= OnPositionChanged;
                }
            }
            disposed = true;
        }

        private void OnPositionChanged(object sender, PositionChangedEventArgs args)
            => PositionChanged?.Invoke(this, EventArgs.Empty);
    }
}
