/*
 * A WPF plot view that adds point selection on top of the OxyPlot view. A ContentControl is
 * inserted into the template's canvas to draw a selection rectangle, and the Select overloads turn
 * modifier keys into calls on a PlotModelEx. When the Model property changes, the outgoing
 * PlotModelEx is detached from the view and the incoming one attached. The constructor replaces
 * the default controller's bindings with multi-axis pan and zoom commands. The rectangle methods
 * do nothing until OnApplyTemplate has found a canvas, and the Select methods do nothing unless
 * the model is a PlotModelEx.
 */
namespace Landalia.Trace.Ui.PlotViewEx
{
    using System.Linq;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using OxyPlot;
    using OxyPlot.Axes;
    using OxyPlot.Wpf;

    /// <summary>
    /// https://github.com/oxyplot/oxyplot/blob/develop/Source/OxyPlot.Wpf/PlotView.cs
    /// </summary>
    public class PlotViewEx : PlotView
    {
        /// <summary>
        /// Template given to the selection ContentControl each time the rectangle is shown; it is
        /// registered with no default value, so it stays null unless a style or caller sets it.
        /// </summary>
        public static readonly DependencyProperty SelectionRectangleTemplateProperty = DependencyProperty.Register(
            nameof(SelectionRectangleTemplate),
            typeof(ControlTemplate),
            typeof(PlotViewEx),
            new PropertyMetadata());

        public ControlTemplate SelectionRectangleTemplate
        {
            get => (ControlTemplate)GetValue(SelectionRectangleTemplateProperty);
            set => SetValue(SelectionRectangleTemplateProperty, value);
        }

        /// <summary>
        /// Required to allow user to drag multiple axes at the same time on first attempt.
        /// <see cref="protected override IPlotController CreateDefaultController()"/> is evaluated before derived parameterless constructor.
        /// </summary>
        private readonly IPlotController DefaultController;
        /// <summary>
        /// Points WPF at a style keyed by PlotViewEx rather than the base PlotView style, so the
        /// PART_Grid and canvas that OnApplyTemplate looks for come from that style.
        /// </summary>
        static PlotViewEx()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PlotViewEx), new FrameworkPropertyMetadata(typeof(PlotViewEx)));
        }

        public PlotViewEx()
        {
            // avoid default InputBindings when custom Controller is specified
            // happens when PlotView.ActualController returns Controller:
            // https://github.com/oxyplot/oxyplot/blob/v2.1.2/Source/OxyPlot.Wpf/PlotView.cs#L287-L291
            // after PlotView.SetController is used in constructor:
            // https://github.com/oxyplot/oxyplot/blob/v2.1.2/Source/OxyPlot.Wpf/PlotViewBase.cs#L696-L709
            if (Controller != null)
            {
                // Setting the flag makes OnPropertyChanged return at once, base call included, so
                // the temporary Controller swap below causes no property-change processing.
                _suppressPropertyChanged = true;
                IPlotController controller = Controller;
                Controller = null; // reset SetController effect
                // With Controller null, ActualController yields the default controller, which is
                // captured so its bindings can be replaced even when a custom Controller is set.
                DefaultController = ActualController; // access and save default controller
                Controller = controller; // restore PlotViewBase.SetController property state
                _suppressPropertyChanged = false;
            }
            else
            {
                DefaultController = ActualController;
            }
            // The bindings go on the default controller only; a custom Controller keeps its own
            // bindings.
            SetInputBindings(DefaultController);
        }

        /// <summary>
        /// Clearing _selectionControl first means that if the template lacks the grid or canvas,
        /// Show/HideSelectionRectangle are no-ops instead of using a control from an earlier
        /// template.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            Canvas? templateCanvas = null;
            _selectionControl = null;

            if (GetTemplateChild("PART_Grid") is not Grid grid)
            {
                // error: PART_Grid is either missing or it's not a Grid instance
                return;
            }

            // The scan runs from the last child backwards, so the Canvas chosen is the last one in
            // the grid's child order.
            for (int i = grid.Children.Count - 1; i >= 0; i--)
            {
                if (grid.Children[i] is Canvas canvas && templateCanvas == null)
                {
                    // save to use for intrusive rendering
                    templateCanvas = canvas;
                    break;
                }
            }

            if (templateCanvas == null)
            {
                // error: not found
                return;
            }

            // intrusive code ahead
            _selectionControl = new ContentControl
            {
                Focusable = false
            };
            // The control is added to the template's own canvas and is not focusable, so it does
            // not take keyboard focus from the plot.
            templateCanvas.Children.Add(_selectionControl);
        }
        /// <summary>
        /// Serializes the detach and attach notifications sent to PlotModelEx instances.
        /// </summary>
        private readonly object ModelLock = new object();
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            if (_suppressPropertyChanged)
            {
                return;
            }

            // ActualModel is read before and after the base call, which runs the property's change
            // handling. The first lock therefore sees the outgoing model and the second sees the
            // incoming one, so a model is never attached before the previous one is detached.
            if (e.Property == ModelProperty)
            {
                lock (ModelLock)
                {
                    if (ActualModel is PlotModelEx oldModel)
                    {
                        oldModel.OnPlotViewDetached(this);
                    }
                }
                base.OnPropertyChanged(e);
                lock (ModelLock)
                {
                    if (ActualModel is PlotModelEx newModel)
                    {
                        newModel.OnPlotViewAttached(this);
                    }
                }
            }
            else
            {
                base.OnPropertyChanged(e);
            }
        }

        /// <summary>
        /// Slightly modified copies from:
        /// https://github.com/oxyplot/oxyplot/blob/v2.1.2/Source/OxyPlot.Wpf/PlotView.cs#L960-L993
        /// </summary>
        private ContentControl? _selectionControl;
        /// <summary>
        /// Set only inside the constructor around the Controller swap; it is false at all other
        /// times.
        /// </summary>
        private readonly bool _suppressPropertyChanged;

        /// <summary>
        /// The rectangle is in screen coordinates. Its left and top become canvas offsets and its
        /// width and height size the control. The template is reassigned on every call, so a
        /// changed SelectionRectangleTemplate takes effect on the next show.
        /// </summary>
        public void ShowSelectionRectangle(OxyRect rectangle)
        {
            if (_selectionControl is null)
            {
                return;
            }

            _selectionControl.Width = rectangle.Width;
            _selectionControl.Height = rectangle.Height;
            Canvas.SetLeft(_selectionControl, rectangle.Left);
            Canvas.SetTop(_selectionControl, rectangle.Top);
            _selectionControl.Template = SelectionRectangleTemplate;
            _selectionControl.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Collapses the control rather than removing it, so later shows reuse the same instance.
        /// </summary>
        public void HideSelectionRectangle()
        {
            if (_selectionControl is null)
            {
                return;
            }

            _selectionControl.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Out-of-range indices, a null series or a non-PlotModelEx model make this a silent no-op.
        /// ActualModel is captured once and passed on, as the private overload's remarks require.
        /// </summary>
        public void Select(OxyModifierKeys modifier, ISelectableDataPointSeries? series, int index)
        {
            if (index < 0 || series is null || index >= series.ComputedPointsCount)
            {
                return;
            }

            if (ActualModel is not PlotModelEx actualModel)
            {
                return;
            }
            Select(modifier, series, index, actualModel);
        }

        public void Select(OxyModifierKeys modifier, DataPoint topLeft, DataPoint bottomRight)
        {
            if (ActualModel is not PlotModelEx actualModel)
            {
                return;
            }
            Select(modifier, topLeft, bottomRight, actualModel);
        }

        /// <summary>
        /// Handles a click that hit no point. Only exactly Control or exactly Shift counts as
        /// additive; Control+Shift together takes the non-additive LastOrNone path. A null
        /// dictionary is passed because no points are added.
        /// </summary>
        public void Select(OxyModifierKeys modifier)
        {
            if (ActualModel is not PlotModelEx actualModel)
            {
                return;
            }

            bool isAdditive = modifier == OxyModifierKeys.Control || modifier == OxyModifierKeys.Shift;
            PlotModelEx.AnchorType anchorType = isAdditive ? PlotModelEx.AnchorType.First : PlotModelEx.AnchorType.LastOrNone;
            bool dontRetoggle = isAdditive;
            actualModel.Select(null, anchorType, dontRetoggle, false, true);
        }

        /// <summary>
        /// Binds a gesture to the specified <see cref="IViewCommand"/>.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <param name="inputGesture">The input gesture.</param>
        /// <param name="command">The view command.</param>
        public static void BindGesture(IController controller, OxyInputGesture inputGesture, IViewCommand command)
        {
            // Only ControllerBase bindings can be edited; other IController types are left
            // unchanged. A binding with an equal gesture is removed first, so each gesture has at
            // most one command, and a null command just unbinds it.
            if (controller is ControllerBase controllerBase)
            {
                var existingBinding = controllerBase.InputCommandBindings.FirstOrDefault(x => x.Gesture.Equals(inputGesture));
                if (existingBinding != null)
                {
                    controllerBase.InputCommandBindings.Remove(existingBinding);
                }

                if (command != null)
                {
                    controllerBase.InputCommandBindings.Add(new InputCommandBinding(inputGesture, command));
                }
            }
        }
        /// <summary>
        /// UnbindAll clears every existing binding first, so the controller ends with exactly this
        /// set: middle press pans, left press with no modifier pans at axes, middle double-click
        /// resets, the wheel zooms (finer with Control), touch pans, zooms and tracks, and a shake
        /// resets.
        /// </summary>
        public static void SetInputBindings(IController controller)
        {
            if (controller is null)
            {
                return;
            }
            controller.UnbindAll();
            controller.BindMouseDown(OxyMouseButton.Middle, MultipleAxesPlotCommands.MultipleAxesPanAtCenter);
            controller.BindMouseDown(OxyMouseButton.Left, OxyModifierKeys.None, MultipleAxesPlotCommands.MultipleAxesPanAtAxes);
            // The 2 is the click count, so this is a middle double-click, kept apart from the
            // single middle press bound above.
            controller.BindMouseDown(OxyMouseButton.Middle, OxyModifierKeys.None, 2, MultipleAxesPlotCommands.MultipleAxesResetAt);
            controller.BindMouseWheel(MultipleAxesPlotCommands.MultipleAxesZoomWheel);
            controller.BindMouseWheel(OxyModifierKeys.Control, MultipleAxesPlotCommands.MultipleAxesZoomWheelFine);
            controller.BindTouchDown(PlotCommands.PanZoomByTouch);
            controller.BindTouchDown(PlotCommands.SnapTrackTouch);
            BindGesture(controller, new OxyShakeGesture(), PlotCommands.Reset);
        }

        /// <summary>
        /// Selects a point taking into account modifier keys.
        /// </summary>
        /// <param name="modifier">Modifier keys.</param>
        /// <param name="series">Series to select point on.</param>
        /// <param name="index">Point index.</param>
        /// <param name="actualModel">Plot model to select point on.</param>
        /// <remarks>
        /// The <paramref name="actualModel"/> parameter is required instead of using
        /// <see cref="PlotViewBase.ActualModel"/> to prevent race conditions.
        /// </remarks>
        private void Select(OxyModifierKeys modifier, ISelectableDataPointSeries series, int index, PlotModelEx actualModel)
        {
            // The clicked index is placed in the list first and kept last. Control toggles this
            // one point. Any other modifier, or none, replaces the selection with it.
            var addedPoints = new List<int> { index };
            var addedPointsDict = new Dictionary<ISelectableDataPointSeries, IList<int>> { { series, addedPoints } };
            switch (modifier)
            {
                case OxyModifierKeys.Control:
                    actualModel.Select(addedPointsDict, PlotModelEx.AnchorType.Last, true, true);
                    break;
                case OxyModifierKeys.Shift:
                    // A range is filled only when the anchor lies on the same series and is set.
                    // Otherwise Shift selects just the clicked point.
                    if (Equals(actualModel.AnchorPointSeries, series) && actualModel.AnchorPointIndex != -1)
                    {
                        int computedPointsCount = series.ComputedPointsCount;
                        // select in ascending direction (e.g. 2 to 8)
                        for (int i = actualModel.AnchorPointIndex; i < index && i < computedPointsCount; i++)
                        {
                            // Inserting at Count - 1 keeps the clicked index last. For anchor 2
                            // and click 5, i runs 2, 3, 4, giving [2, 3, 4, 5].
                            addedPoints.Insert(addedPoints.Count - 1, i);
                        }

                        // select in descending direction (e.g. 8 to 2)
                        for (int i = actualModel.AnchorPointIndex; i > index && i < computedPointsCount; i--)
                        {
                            // For anchor 8 and click 5, i runs 8, 7, 6, giving [8, 7, 6, 5]. If
                            // the anchor is not below ComputedPointsCount, the first test fails
                            // and nothing is added.
                            addedPoints.Insert(addedPoints.Count - 1, i);
                        }
                    }
                    actualModel.Select(addedPointsDict, PlotModelEx.AnchorType.First, false, false, true);
                    break;
                default:
                    actualModel.Select(addedPointsDict, PlotModelEx.AnchorType.LastOrNone, false);
                    break;
            }
        }

        /// <summary>
        /// Selects points in the specified rectangle taking into account modifier keys.
        /// </summary>
        /// <param name="modifier">Modifier keys.</param>
        /// <param name="topLeft">Top left corner of selection rectangle.</param>
        /// <param name="bottomRight">Bottom right corner of selection rectangle.</param>
        /// <param name="actualModel">Plot model to select point on.</param>
        /// <remarks>
        /// The <paramref name="actualModel"/> parameter is required instead of using
        /// <see cref="PlotViewBase.ActualModel"/> to prevent race conditions.
        /// </remarks>
        private void Select(OxyModifierKeys modifier, DataPoint topLeft, DataPoint bottomRight, PlotModelEx actualModel)
        {
            // Corners are in data coordinates, where topLeft has the larger Y. A point passes when
            // its X is between topLeft.X and bottomRight.X and its Y is between bottomRight.Y and
            // topLeft.Y. For corners (1, 10) and (4, 2), the point (3, 5) passes. Series with no
            // matching points are left out, so the dictionary can be empty.
            var addedPoints = new Dictionary<ISelectableDataPointSeries, IList<int>>();

            // select points in rectangle
            foreach (var series in actualModel.Series.OfType<ISelectableDataPointSeries>())
            {
                int pointIndex = 0;
                var indices = new List<int>();
                foreach (var dataPoint in series.ComputedPoints)
                {
                    if ((dataPoint.X >= topLeft.X &&
                         dataPoint.Y <= topLeft.Y &&
                         dataPoint.X <= bottomRight.X &&
                         dataPoint.Y >= bottomRight.Y))
                    {
                        indices.Add(pointIndex);
                    }

                    pointIndex++;
                }

                if (indices.Count > 0)
                {
                    addedPoints.Add(series, indices);
                }
            }

            // update selection depending on modifier key
            if (modifier == OxyModifierKeys.Control)
            {
                // Control and Shift both anchor at the first point. They differ only in the last
                // flag passed to the model, and any other modifier uses FirstOrNone.
                actualModel.Select(addedPoints, PlotModelEx.AnchorType.First, true, true);
            }
            else if (modifier == OxyModifierKeys.Shift)
            {
                actualModel.Select(addedPoints, PlotModelEx.AnchorType.First, true, false);
            }
            else
            {
                actualModel.Select(addedPoints, PlotModelEx.AnchorType.FirstOrNone);
            }
        }
    }
}
