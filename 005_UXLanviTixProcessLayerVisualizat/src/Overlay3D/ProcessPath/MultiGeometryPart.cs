/*
 * Keeps a caller-supplied set of 3D models next to a manipulator part. Update stores the list and
 * rebuilds a separate visual that holds those models. The base-driven UpdateGeometry rebuilds the
 * same visual, but first announces the update through both an event and an observable. AttachTo
 * places the part and that extra visual under one parent, and Detach takes both out again. Dispose
 * releases only the subject behind the observable.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows;
using System.Windows.Media.Media3D;
using TelveVo.UX.Viewport;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProcessPath
{
    public class MultiGeometryPart : ManipulatorPart, IMultiGeometryPart, IDisposable
    {
        /// <summary>
        /// Content of _extraChildren; it is emptied and refilled from _geometryModel3Ds on every
        /// rebuild.
        /// </summary>
        protected readonly Model3DGroup _extraChildrenGroup;

        readonly ModelVisual3D _extraChildren;
        readonly List<GeometryModel3D> _geometryModel3Ds;
        readonly Subject<EventArgs> updateRequestedSubject;

        public MultiGeometryPart()
        {
            _geometryModel3Ds = new List<GeometryModel3D>();
            _extraChildren = new ModelVisual3D();
            _extraChildrenGroup = new Model3DGroup();
            _extraChildren.Content = _extraChildrenGroup;

            updateRequestedSubject = new Subject<EventArgs>();
        }

        public event EventHandler<EventArgs> UpdateRequested;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public IObservable<EventArgs> UpdateRequestedObservable => updateRequestedSubject.AsObservable();

        /// <summary>
        /// Copies the entries, so later edits to the caller's list are not seen until the next
        /// Update. It passes false, so no UpdateRequested notification is raised for a change the
        /// caller made itself.
        /// </summary>
        public void Update(IList<GeometryModel3D> geometryModel3Ds)
        {
            _geometryModel3Ds.Clear();
            _geometryModel3Ds.AddRange(geometryModel3Ds);

            UpdateGeometry(false);
        }

        public void AttachTo(ModelVisual3D parent)
        {
            if (parent is null)
                return;

            parent.Children.Add(this);
            parent.Children.Add(_extraChildren);
        }

        public void Detach()
        {
            ParentManipulator.Children.Remove(_extraChildren);
            ParentManipulator.Children.Remove(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                updateRequestedSubject.Dispose();
        }

        protected override void UpdateGeometry()
        {
            UpdateGeometry(true);
        }

        /// <summary>
        /// When internalUpdate is true, listeners hear of the request before the models are
        /// re-added. Copying Transform keeps the extra models moving together with the part.
        /// </summary>
        protected virtual void UpdateGeometry(bool internalUpdate)
        {
            if (internalUpdate)
            {
                UpdateRequested?.Invoke(this, EventArgs.Empty);
                updateRequestedSubject.OnNext(EventArgs.Empty);
            }

            Visibility = Visibility.Visible;
            _extraChildren.Transform = Transform;
            _extraChildrenGroup.Children.Clear();
            foreach (var model3D in _geometryModel3Ds)
            {
                _extraChildrenGroup.Children.Add(model3D);
            }
        }
    }
}
