/*
 * Watches a single position frame and turns its property changes, transformation changes and
 * invalidation into one Changed event carrying PositionChangedEventArgs. It caches the last seen
 * transformations, so each transformation event can report the previous matrix as the old value.
 * On invalidation it first releases its own subscriptions, then announces the change.
 */
using System;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Programs.Observer
{
    public class PositionObserver : IDisposable
    {
        private readonly PropertyMonitor monitor;
        private bool disposed;
        /// <summary>
        /// Snapshots from construction or from the previous TransformationChanged; they are passed
        /// as OldValue, and the reference one is compared against to detect a reference change.
        /// </summary>
        private Matrix lastTransformationInReference;
        private Matrix lastTransformationInWorld;

        public PositionObserver(IPositionFrame positionFrame)
        {
            PositionFrame = positionFrame;
            lastTransformationInReference = PositionFrame.TransformationInReference;
            lastTransformationInWorld = PositionFrame.TransformationInWorld;
            monitor = new PropertyMonitor(positionFrame);
            monitor.PropertyChanged += OnPositionPropertyChanged;
            PositionFrame.ObjectInvalidated += OnPositionInvalidated;
            PositionFrame.TransformationChanged += OnTransformationChanged;
        }
        
        public event EventHandler<PositionChangedEventArgs> Changed;
        
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        public IPositionFrame PositionFrame { get; }
        
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed & disposing)
            {
                monitor.PropertyChanged -= OnPositionPropertyChanged;
                PositionFrame.ObjectInvalidated -= OnPositionInvalidated;
                PositionFrame.TransformationChanged -= OnTransformationChanged;
                monitor.Dispose();
            }
            disposed = true;
        }

        /// <summary>
        /// A reference change is reported only when the new matrix differs from the cached one
        /// beyond EqualsThreshold with 1e-08, while a world change is reported on every call. Both
        /// caches are refreshed afterwards, so the next event compares against this state.
        /// </summary>
        private void OnTransformationChanged(object sender, EventArgs e)
        {
            if (!PositionFrame.TransformationInReference.EqualsThreshold(lastTransformationInReference, 1e-08))
            {
                Changed?.Invoke(this,
                                new PositionChangedEventArgs(PositionFrame,
                                                             PositionChangeType.TransformationInReferenceChanged,
                                                             PropertyChangeType.ValueChanged, null,
                                                             lastTransformationInReference));
            }

            lastTransformationInReference = PositionFrame.TransformationInReference;
            Changed?.Invoke(this,
                            new PositionChangedEventArgs(PositionFrame,
                                                         PositionChangeType.TransformationInWorldChanged,
                                                         PropertyChangeType.ValueChanged, null, lastTransformationInWorld));

            lastTransformationInWorld = PositionFrame.TransformationInWorld;
        }

        /// <summary>
        /// Dispose detaches from the frame and the monitor but leaves Changed subscribers attached,
        /// so the Invalidated event still reaches them after disposal. ProgramObserver then
        /// unregisters this observer, and that second Dispose is a no-op.
        /// </summary>
        private void OnPositionInvalidated(object sender, EventArgs e)
        {
            Dispose();
            Changed?.Invoke(this,
                            new PositionChangedEventArgs(PositionFrame, PositionChangeType.Invalidated, PropertyChangeType.ValueChanged, null, null));
        }

        private void OnPositionPropertyChanged(object sender, PropertyEventArgs e)
        { 
            Changed?.Invoke(this, new PositionChangedEventArgs(PositionFrame, PositionChangeType.PropertyChanged, e.ChangeType, e.Property, e.OldValue));
        }
    }
}
