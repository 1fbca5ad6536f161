/*
 * Turns position data from the runtime manager into display rows for a debug panel: one row each
 * for the Cartesian pose, axis values, active base and active tool, with the Cartesian row
 * previewed in the collapsed header. PositionModel holds one row and picks its icon from its type.
 * PositionDataViewModel reads the initial position from the runtime manager and then rebuilds the
 * rows on each PositionChanged event, moving to the dispatcher thread when needed. Debugger attach
 * and detach switch that subscription on and off, and Dispose removes it along with the debugger
 * handlers.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Contracts.RuntimeManager;
using BelneVel.CoreUtil.Windows;
using BelneVel.Debugging.Properties;
using BelneVel.OnlineServicesFacade;

namespace BelneVel.Debugging
{
    public class PositionModel
    {
        /// <summary>
        /// Each icon field is created on first access and then reused by that instance.
        /// </summary>
        private System.Windows.Media.Imaging.BitmapImage axesImage;
        private System.Windows.Media.Imaging.BitmapImage baseImage;
        private System.Windows.Media.Imaging.BitmapImage cartesianImage;
        private System.Windows.Media.Imaging.BitmapImage toolImage;

        public enum PositionType
        {
            Cartesian,
            ExternalAxes,
            Axes,
            Tool,
            Base
        }

        public System.Windows.Media.Imaging.BitmapImage AxesImage => axesImage ?? (axesImage = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/BelneVel.Debugging;component/Resources/TreeKinematicMachine.ico")));

        public System.Windows.Media.Imaging.BitmapImage BaseImage => baseImage ?? (baseImage = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/BelneVel.Debugging;component/Resources/Base.ico")));

        public System.Windows.Media.Imaging.BitmapImage CartesianImage => cartesianImage ?? (cartesianImage = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/BelneVel.Debugging;component/Resources/WindowGeometricView.ico")));

        public System.Windows.Media.ImageSource Image
        {
            get
            {
                // ExternalAxes has no case and yields no image, as does any unlisted value.
                switch (Type)
                {
                    case PositionType.Cartesian:
                        return CartesianImage;
                    case PositionType.Axes:
                        return AxesImage;
                    case PositionType.Tool:
                        return ToolImage;
                    case PositionType.Base:
                        return BaseImage;
                }
                return null;
            }
        }

        public string Text { get; set; }

        public System.Windows.Media.Imaging.BitmapImage ToolImage => toolImage ?? (toolImage = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/BelneVel.Debugging;component/Resources/Tool.ico")));

        public PositionType Type { get; set; }
    }

    public class PositionDataViewModel : DebugControlViewModel
    {
        private readonly IDispatcher dispatcher;
        private bool disposed;

        /// <summary>
        /// Only debugger is required; with a null runtime manager the rows stay empty and position
        /// events are never subscribed.
        /// </summary>
        public PositionDataViewModel([NotNull] IDebugger debugger, IRuntimeManagerFacade runtimeManager, IDispatcher dispatcher)
        {
            if (debugger == null)
                throw new ArgumentNullException(nameof(debugger));

            this.dispatcher = dispatcher;

            Debugger = debugger;
            RuntimeManager = runtimeManager;

            AttachEvents();

            // Positions must exist before ApplyPositionData, which clears and refills it.
            Positions = new ObservableCollection<PositionModel>();
            if (RuntimeManager != null)
            {
                ApplyPositionData(RuntimeManager.GetPosition());
                // Subscribed after the first read, so the initial rows come from GetPosition and
                // later ones from events.
                RuntimeManager.PositionChanged += OnPositionChanged;
            }
        }

        public IDebugger Debugger { get; private set; }

        public override HeaderModel Header
        {
            get
            {
                // When expanded, or when there is no Cartesian row, the header shows only the
                // title; otherwise it previews the Cartesian icon and text.
                if (IsExpanded)
                    return new HeaderModel { ShortText = Properties.Resources.CurrentPosition };

                if (Positions == null)
                    return new HeaderModel { ShortText = Properties.Resources.CurrentPosition };

                var cartesian = Positions.FirstOrDefault(p => p.Type == PositionModel.PositionType.Cartesian);
                if (cartesian == null)
                    return new HeaderModel { ShortText = Properties.Resources.CurrentPosition };

                return new HeaderModel
                {
                    ShortText = Properties.Resources.CurrentPosition,
                    Image = cartesian.Image,
                    Text = cartesian.Text
                };
            }
        }

        public ObservableCollection<PositionModel> Positions { get; private set; }

        /// <summary>
        /// Internal and set only in this class; Dispose sets it to null.
        /// </summary>
        internal IRuntimeManagerFacade RuntimeManager { get; private set; }

        /// <summary>
        /// Unsubscribes from position changes, drops the runtime manager and removes the debugger
        /// handlers.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed && disposing)
            {
                if (RuntimeManager != null)
                    RuntimeManager.PositionChanged -= OnPositionChanged;

                // With RuntimeManager null, later attach and detach callbacks skip the position
                // subscription.
                RuntimeManager = null;

                DetachEvents();
            }
            disposed = true;
        }

        /// <summary>
        /// Rebuilds all rows from one snapshot; the Cartesian and axes rows appear only when their
        /// data is non-null, while the base and tool rows are always added.
        /// </summary>
        private void ApplyPositionData(PositionInformation position)
        {
            Positions.Clear();

            // Each value is rounded to two places and then printed with two decimals, so 3.14159
            // becomes "3.14" and 12.3 becomes "12.30", with the decimal separator of the current
            // culture.
            var format = "0.00";
            if (position.CartesianPosition != null)
                Positions.Add(new PositionModel
                {
                    Type = PositionModel.PositionType.Cartesian,
                    Text = $"X {Math.Round(position.CartesianPosition.X, 2).ToString(format)}, Y {Math.Round(position.CartesianPosition.Y, 2).ToString(format)}, Z {Math.Round(position.CartesianPosition.Z, 2).ToString(format)}, A {Math.Round(position.CartesianPosition.A, 2).ToString(format)}, B {Math.Round(position.CartesianPosition.B, 2).ToString(format)}, C {Math.Round(position.CartesianPosition.C, 2).ToString(format)}"
                });
            if (position.AxesPositions != null)
                Positions.Add(new PositionModel
                {
                    Type = PositionModel.PositionType.Axes,
                    Text = $"A1 {Math.Round(position.AxesPositions.A1, 2).ToString(format)}, A2 {Math.Round(position.AxesPositions.A2, 2).ToString(format)}, A3 {Math.Round(position.AxesPositions.A3, 2).ToString(format)}, A4 {Math.Round(position.AxesPositions.A4, 2).ToString(format)}, A5 {Math.Round(position.AxesPositions.A5, 2).ToString(format)}, A6 {Math.Round(position.AxesPositions.A6, 2).ToString(format)}"
                });
            // An empty or null name is shown as <unnamed>; base index 2 with no name gives "#2
            // <unnamed>".
            Positions.Add(new PositionModel { Type = PositionModel.PositionType.Base, Text = $"#{position.ActiveBaseIndex} {(string.IsNullOrEmpty(position.ActiveBaseName) ? "<unnamed>" : position.ActiveBaseName)}" });
            Positions.Add(new PositionModel { Type = PositionModel.PositionType.Tool, Text = $"#{position.ActiveToolIndex} {(string.IsNullOrEmpty(position.ActiveToolName) ? "<unnamed>" : position.ActiveToolName)}" });

            // Only Header is notified here; the row list reports its own changes as an observable
            // collection.
            FirePropertyChanged(() => Header);
        }

        private void AttachEvents()
        {
            Debugger.Attached += OnDebuggerAttached;
            Debugger.Detached += OnDebuggerDetached;
        }

        private void DetachEvents()
        {
            Debugger.Attached -= OnDebuggerAttached;
            Debugger.Detached -= OnDebuggerDetached;
        }

        private void OnDebuggerAttached(object sender, EventArgs e)
        {
            // Any earlier handler is removed first, so only one handler applies each change.
            if (RuntimeManager != null)
            {
                RuntimeManager.PositionChanged -= OnPositionChanged;
                RuntimeManager.PositionChanged += OnPositionChanged;
            }
        }

        private void OnDebuggerDetached(object sender, EventArgs e)
        {
            if (RuntimeManager != null)
                RuntimeManager.PositionChanged -= OnPositionChanged;

            // Detaching empties the rows; they come back with the next position change after
            // reattaching, since attaching does not re-read the position.
            Positions.Clear();
        }

        private void OnPositionChanged(object sender, PositionChangedEventArgs e)
        {
            // On the dispatcher thread the rows are rebuilt at once; otherwise the rebuild is
            // queued with BeginInvoke and runs later, so the handler returns before the rows
            // change.
            if (dispatcher.CheckAccess())
            {
                ApplyPositionData(e.Position);
                return;
            }

            dispatcher.BeginInvoke(new Action<PositionInformation>(ApplyPositionData), e.Position);
        }
    }
}
