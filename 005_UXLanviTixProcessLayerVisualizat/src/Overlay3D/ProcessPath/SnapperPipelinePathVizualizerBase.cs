/*
 * Keeps one path-snapper geometry part filled with the 3D models a derived class builds for a path
 * and its focused segments. Visualize stores the path and focus, clears the shared GeometryModel3D
 * list, lets UpdateVisualization refill it and hands the list to the part. Part update requests
 * redraw either directly, when UpdateWhenCameraChanged is set, or through a throttled stream on
 * the UI thread. A teach-action abort or Dispose clears the part, unhooks both update sources and
 * removes the part from the manipulator.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Windows.Media.Media3D;
using Caliburn.Micro;
using Landalia.Logging;
using TelveVo.UX.PathSnapper;
using IMultiGeometryPart = TelveVo.UX.PathSnapper.IMultiGeometryPart;
using IMultiGeometryManipulator = TelveVo.UX.PathSnapper.IMultiGeometryManipulator;
using UX.LanviTix.ProcessLayer.Shared;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProcessPath
{
    public abstract partial class SnapperPipelinePathVizualizerBase : IPathVisualizer, IHandle<RequestActionAbortMessage>
    {
        private static readonly ILogger log = LoggerFactory.GetLogger<SnapperPipelinePathVizualizerBase>();

        /// <summary>
        /// Created once in the constructor; every geometry update and the final removal go through
        /// this same part.
        /// </summary>
        protected readonly IMultiGeometryPart _part;
        private readonly IDisposable _updateRequestedObservable;
        private readonly IEventAggregator _eventAggregator = IoC.Get<IEventAggregator>();

        private bool _disposed;

        private IMultiGeometryManipulator _pathSnapperManipulator;

        protected SnapperPipelinePathVizualizerBase()
        {
            // Off by default, so the plain UpdateRequested event does nothing until a caller opts
            // in; the throttled stream below still redraws.
            UpdateWhenCameraChanged = false;

            // Registers this instance for RequestActionAbortMessage, which Handle processes.
            _eventAggregator?.Subscribe(this);

            _part = PathSnapperManipulator.CreatePart();
            _part.UpdateRequested += PartUpdateRequested;

            // Requests are dropped while no path or filtered focus segment is set, and Rx Throttle
            // lets one through only after 250 ms with no newer request, so a burst leads to a
            // single redraw.
            _updateRequestedObservable = _part.UpdateRequestedObservable?
                .Where(e => Path != null && FilteredFocusedSegment != null)
                .Throttle(TimeSpan.FromMilliseconds(250))
                .Subscribe(e =>
                {
                    Execute.OnUIThreadAsync(async () =>
                    {
                        // Checked again on the UI thread because the path or focus may have
                        // changed during the throttle delay.
                        if (Path == null || FilteredFocusedSegment == null)
                        {
                            return;
                        }

                        var focus =
                            new SnapperFocus(null)
                            {
                                FilteredFocusedSegment = FilteredFocusedSegment,
                                OriginalFocusedSegment = OriginalFocusedSegment
                            };
                        Visualize(Path, focus);
                    });
                });

            // The derived visualizer casts this list to List<GeometryModel3D> when adding models,
            // so it must stay a List.
            GeometryModel3D = new List<GeometryModel3D>();
        }

        public void Handle(RequestActionAbortMessage message)
        {
            // Only an abort requested by the teach action tears this visualizer down; other aborts
            // are ignored.
            if (message?.RequestedBy == Shared.Constants.TeachActionId)
            {
                _eventAggregator?.Unsubscribe(this);
                Dispose();
            }
        }

        /// <summary>
        /// Gets the geometry model3 ds.
        /// </summary>
        /// <value>The geometry model3 ds.</value>
        public IList<GeometryModel3D> GeometryModel3D { get; }

        /// <summary>
        /// Gets the multi geometry manipulator.
        /// </summary>
        /// <value>The multi geometry manipulator.</value>
        public IMultiGeometryManipulator PathSnapperManipulator
        {
            get
            {
                // Resolved from the IoC container on first use and cached, so CreatePart in the
                // constructor and RemovePart in Dispose use the same manipulator.
                _pathSnapperManipulator = _pathSnapperManipulator ?? IoC.Get<IMultiGeometryManipulator>();
                return _pathSnapperManipulator;
            }
        }

        /// <summary>
        /// Gets the filtered focus segment
        /// </summary>
        protected ISnapperSegment FilteredFocusedSegment { get; private set; }

        /// <summary>
        /// Gets the original focus segment
        /// </summary>
        protected ISnapperSegment OriginalFocusedSegment { get; private set; }

        /// <summary>
        /// Specifies whether the segment geometry should be updated when the camera has changed.
        /// </summary>
        public bool UpdateWhenCameraChanged { get; set; }

        /// <summary>
        /// Gets the path which is visualized.
        /// </summary>
        protected virtual ISnapperPath Path { get; private set; }

        /// <summary>
        /// Resets this visualization.
        /// </summary>
        public virtual void Reset()
        {
            Reset(true);
        }

        /// <summary>
        /// Visualizes the specified segments.
        /// </summary>
        /// <param name="path">The Path.</param>
        /// <param name="snapperFocus">The snapper focus which includes focused segments if any</param>
        public void Visualize(ISnapperPath path, ISnapperFocus snapperFocus)
        {
            if (path == null || snapperFocus == null)
            {
                // A null path or focus is only logged; the call still goes on and stores the null
                // values.
                log.Debug($"Something went wrong? " +
                          $"Path: {Path}, " +
                          $"snapperFocus: {snapperFocus}, " +
                          $"snapperFocus.OriginalFocusedSegment: {snapperFocus?.OriginalFocusedSegment}, " +
                          $"snapperFocus.FilteredFocusedSegment: {snapperFocus?.FilteredFocusedSegment}, " +
                          $"Dispoded state: {_disposed}");
            }

            // Clears the list without pushing it to the part, so the part keeps its old models
            // until the rebuilt list is handed over below.
            Reset(updateVisualization:false);

            OriginalFocusedSegment = snapperFocus?.OriginalFocusedSegment;
            FilteredFocusedSegment = snapperFocus?.FilteredFocusedSegment;
            Path = path;

            // If UpdateVisualization throws a SystemException, the error is logged and the partly
            // filled list is not passed to the part.
            try
            {
                UpdateVisualization();
            }
            catch (SystemException ex)
            {
                log.Error("Error occurred when calling updating visualizer: ", ex);
                return;
            }

            _part.Update(GeometryModel3D);
        }

        /// <summary>
        /// Updates the visualization.
        /// </summary>
        protected abstract void UpdateVisualization();

        /// <summary>
        /// Resets the visualization.
        /// </summary>
        /// <param name="updateVisualization"></param>
        private void Reset(bool updateVisualization)
        {
            GeometryModel3D.Clear();

            if (updateVisualization)
            {
                _part.Update(GeometryModel3D);
            }
        }

        /// <summary>
        /// PartUpdate event
        /// </summary>
        private void PartUpdateRequested(object sender, EventArgs e)
        {
            // When enabled, the current path and focus are redrawn at once, with no throttling.
            if (UpdateWhenCameraChanged)
            {
                var lFocus = new SnapperFocus(null)
                {
                    FilteredFocusedSegment = FilteredFocusedSegment,
                    OriginalFocusedSegment = OriginalFocusedSegment
                };
                Visualize(Path, lFocus);
            }
        }

        /// <summary>
        /// Dispose pattern
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            // Reset() calls Reset(true), which pushes an empty list so the part's models disappear
            // before the part is removed.
            Reset();

            // Unhooking, ending the subscription, removing the part and setting the disposed flag
            // only happen when called through Dispose().
            if (disposing)
            {
                _part.UpdateRequested -= PartUpdateRequested;
                _updateRequestedObservable?.Dispose();
                PathSnapperManipulator.RemovePart(_part);

                _disposed = true;
            }
        }

        /// <seealso cref="IDisposable"/>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
