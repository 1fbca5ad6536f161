/*
 * Performs one zoom step for a wheel turn or click, with a guard against zooming vertical axes out
 * too far. Started turns Step into a factor. Inside the plot area it zooms every axis around the
 * data value under the pointer. Outside, it zooms the assigned X axis at the pointer and the
 * assigned Y axis at 0. When zooming out, each tested left or right axis is compared with the data
 * extent of the series on its side; once any exceeds eight times that extent, vertical axes stop
 * while horizontal ones continue. A zoom message and a tooltip refresh follow.
 */
namespace Landalia.Trace.Ui.PlotViewEx {
    using System;
    using System.Linq;
    using Core.Extensions;
    using Core.Model;
    using CommunityToolkit.Mvvm.Messaging;
    using CommunityToolkit.Mvvm.Messaging.Messages;
    using OxyPlot;
    using OxyPlot.Axes;
    using OxyPlot.Series;

    public class MultipleAxesZoomStepManipulator : MouseManipulator {
        /// <summary>
        /// Multiple of the series' dominant extreme (max or min, whichever has the larger
        /// magnitude) that a vertical axis may reach before zooming out stops.
        /// </summary>
        private const double ZoomOutRatioLimit = 8.0;

        public MultipleAxesZoomStepManipulator(IPlotView plotView)
            : base(plotView) {
        }

        /// <summary>
        /// When set, Step is tripled.
        /// </summary>
        public bool FineControl { get; set; }

        /// <summary>
        /// Positive values zoom in and negative values zoom out; the step becomes the factor 1 +
        /// Step.
        /// </summary>
        public double Step { get; set; }

        public override void Started(OxyMouseEventArgs e) {
            // Horizontal axes read the pointer's X and vertical ones its Y, so InverseTransform
            // gets the coordinate along the axis's own direction.
            double GetScreenPositionByAxisType(Axis axis) {
                return axis.IsHorizontal() ? e.Position.X : e.Position.Y;
            }

            // The base call assigns XAxis and YAxis from the pointer, which the outside-plot
            // branch and the limit checks rely on.
            base.Started(e);

            // With no zoom-enabled axis there is no zoom and no message, and the event stays
            // unhandled.
            if (!IsZoomEnabled()) {
                return;
            }

            double zoomFactor = CalculateZoomFactor();
            bool isScrolledInPlotArea = PlotView.ActualModel.PlotArea.Contains(e.Position);
            // Checked once before any axis changes, so every vertical axis in this step gets the
            // same decision.
            bool isYAxesZoomOutLimitReached = IsYAxesZoomOutLimitReached(isScrolledInPlotArea);

            if (isScrolledInPlotArea) {
                // ein Graph im Plot-Fenster wurde vergrößert oder verkleinert.
                foreach (var axis in PlotView.ActualModel.Axes) {
                    // Horizontal axes always zoom, while a reached limit blocks all vertical axes
                    // together, not just the one over the limit.
                    if (axis.IsHorizontal() || !isYAxesZoomOutLimitReached) {
                        double screenPosition = GetScreenPositionByAxisType(axis);
                        double position = axis.InverseTransform(screenPosition);
                        ZoomAxisAt(axis, zoomFactor, position);
                    }
                }
            }
            else {
                // eine Achse außerhalb des Plot-Bereichs wurde heraus- bzw. reingezoomt
                ZoomAxisAt(XAxis, zoomFactor, XAxis?.InverseTransform(e.Position.X));

                if (!isYAxesZoomOutLimitReached) {
                    // die y Achse wird bei 0 gezoomt.
                    ZoomAxisAt(YAxis, zoomFactor, 0.0);
                }
            }

            SendZoomMessage(isScrolledInPlotArea);

            if (PlotView.ActualModel is PlotModelEx plotModel) {
                plotModel.UpdateTooltip();
            }

            e.Handled = true;
        }

        private void SendZoomMessage(bool isScrolledInPlotArea) {
            // wenn der Mausrad im Plot Bereich gerollt wird, soll ein Nachricht gesendet werden.
            // wird das Mausrad auserhalb des Plot Bereichs gerollt, soll das dann wieder im Plot Bereich reingezoomt werden,
            // wird auch ein Nachricht gesendet.
            if (isScrolledInPlotArea || XAxis == null) {
                // Outside the plot area, a message is sent only when no X axis was assigned, i.e.
                // for a pure Y-axis zoom.
                MultipleAxesPlotCommands.Messenger.Send(new ValueChangedMessage<string>(MultipleAxesPlotCommands.OxyPlot_Zoom));
            }
        }

        private bool IsYAxesZoomOutLimitReached(bool isScrolledInPlotArea) {
            // A Step of 0 counts as zooming out and still runs the check.
            if (Step > 0) {
                // Hereinzoomen
                return false;
            }

            // Horizontal axes never match in IsYAxisLimitReached, so only left and right axes can
            // trigger the limit.
            return PlotView.ActualModel.Axes.Any(axis => IsYAxisLimitReached(axis, isScrolledInPlotArea));
        }

        private bool IsYAxisLimitReached(Axis axis, bool isScrolledInPlotArea) {
            // The extents are recomputed from all line series for every axis tested.
            GetMinMaxOfBothVerticalAxes(out double primaryMax, out double primaryMin, out double secondaryMax, out double secondaryMin);

            if (axis.Position == AxisPosition.Left) {
                // Inside the plot area every left axis is tested; outside, only the assigned Y
                // axis.
                if (isScrolledInPlotArea || axis == YAxis) {
                    if (IsMaxOrMinOfAxisLimitReached(axis, primaryMax, primaryMin)) {
                        return true;
                    }
                }
            }
            else if (axis.Position == AxisPosition.Right) {
                if (isScrolledInPlotArea || axis == YAxis) {
                    if (IsMaxOrMinOfAxisLimitReached(axis, secondaryMax, secondaryMin)) {
                        return true;
                    }
                }
            }

            return false;
        }

        private bool IsMaxOrMinOfAxisLimitReached(Axis axis, double max, double min) {
            // The extreme with the larger magnitude decides. With max 10 and min -2, zooming stops
            // once ActualMaximum exceeds 80; with min -10 and max 2, it stops once ActualMinimum
            // falls below -80.
            if (Math.Abs(max) > Math.Abs(min)) {
                if (axis.ActualMaximum > max * ZoomOutRatioLimit) {
                    // es wird nur herausgezoomt, nicht hereingezoomt.
                    return true;
                }
            }
            else {
                // die Werten im Plot negativ sind.
                if (min <= max && axis.ActualMinimum < min * ZoomOutRatioLimit) {
                    // es wird nur herausgezoomt, nicht hereingezoomt.
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Starts from the opposite extremes so the first series sets the values. A side without
        /// series keeps them, which gives equal magnitudes and fails min &lt;= max, so that side
        /// never limits.
        /// </summary>
        private void GetMinMaxOfBothVerticalAxes(out double primaryMax, out double primaryMin, out double secondaryMax, out double secondaryMin) {
            primaryMax   = double.MinValue;
            primaryMin   = double.MaxValue;
            secondaryMax = double.MinValue;
            secondaryMin = double.MaxValue;

            foreach (var lineSeries in PlotView.ActualModel.Series.OfType<LineSeries>()) {
                // Series tagged with a Channel on the primary axis feed the left extents; every
                // other series, tagged or not, feeds the right ones.
                if (lineSeries.Tag is Channel channel &&
                    channel.Visualization.YAxis == ChannelVisualization.YAxisKind.Primary) {
                    primaryMax = Math.Max(primaryMax, lineSeries.MaxY);
                    primaryMin = Math.Min(primaryMin, lineSeries.MinY);
                }
                else {
                    secondaryMax = Math.Max(secondaryMax, lineSeries.MaxY);
                    secondaryMin = Math.Min(secondaryMin, lineSeries.MinY);
                }
            }
        }

        private bool IsZoomEnabled() {
            return PlotView.ActualModel.Axes.OfType<Axis>().Any(axis => axis.IsZoomEnabled);
        }

        /// <summary>
        /// The factor is 1 + Step, with Step tripled under FineControl and the result floored at
        /// 0.1. Step -0.05 gives 0.95, or 0.85 with Ctrl, and a wheel Step of -1.2 gives -0.2,
        /// which is raised to 0.1.
        /// </summary>
        private double CalculateZoomFactor() {
            double zoomFactor = Step;

            if (FineControl) {
                zoomFactor *= 3.0;
            }

            zoomFactor = 1.0 + zoomFactor;
            // The floor keeps the factor positive, so ZoomAt never receives zero or a negative
            // value.
            zoomFactor = Math.Max(zoomFactor, 0.1);

            return zoomFactor;
        }

        private void ZoomAxisAt(Axis axis, double factor, double? position) {
            if (axis is {IsZoomEnabled: true}) {
                // This read is reached only for a non-null, zoom-enabled axis; a null XAxis comes
                // with a null position and is skipped by the pattern above.
                axis.ZoomAt(factor, position!.Value);
            }
        }
    }
}
