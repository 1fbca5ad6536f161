/*
 * Colour helpers and a marker setup for line series. The colour methods shift saturation in HSV
 * space while keeping hue and value, and they return the special Undefined and Automatic colours
 * unchanged.
 */
namespace Landalia.Trace.Ui.PlotViewEx {
    using System;
    using OxyPlot;
    using OxyPlot.Series;

    public static class PlotExtensions {
        public static OxyColor SaturateBy(this OxyColor color, double value) {
            if (color == OxyColors.Undefined || color == OxyColors.Automatic) {
                return color;
            }

            double[] hsv = color.ToHsv();

            // Saturation is capped at 1, so 0.7 raised by 0.5 gives 1.0.
            return OxyColor.FromHsv(hsv[0], Math.Min(hsv[1] + value, 1.0), hsv[2]);
        }

        public static OxyColor DesaturateBy(this OxyColor color, double value) {
            if (color == OxyColors.Undefined || color == OxyColors.Automatic) {
                return color;
            }

            double[] hsv = color.ToHsv();

            // Saturation is floored at 0, so 0.2 lowered by 0.5 gives 0.
            return OxyColor.FromHsv(hsv[0], Math.Max(hsv[1] - value, 0.0), hsv[2]);
        }

        /// <summary>
        /// Does nothing for null. Markers become borderless circles two units larger than the line,
        /// e.g. stroke 1.5 gives size 3.5, and automatic colours let them follow the series colour.
        /// </summary>
        public static void ComputeMarkerProperties(this LineSeries series) {
            if (series == null) {
                return;
            }

            series.MarkerStrokeThickness = 0;
            series.MarkerType            = MarkerType.Circle;
            series.MarkerFill            = OxyColors.Automatic;
            series.MarkerStroke          = OxyColors.Automatic;
            series.MarkerSize            = series.StrokeThickness + 2.0;

            // Selectable series also get an outlined anchor circle one unit larger (4.5 in that
            // example) and selected markers the same size as normal ones.
            if (series is ISelectableDataPointSeries selectableSeries) {
                selectableSeries.AnchorMarkerStrokeThickness   = 3.0;
                selectableSeries.AnchorMarkerSize              = series.MarkerSize + 1;
                selectableSeries.AnchorMarkerType              = MarkerType.Circle;
                selectableSeries.AnchorMarkerStroke            = OxyColors.Automatic;
                selectableSeries.SelectedMarkerStrokeThickness = 0;
                selectableSeries.SelectedMarkerSize            = series.MarkerSize;
                selectableSeries.SelectedMarkerType            = MarkerType.Circle;
                selectableSeries.SelectedMarkerFill            = OxyColors.Automatic;
                selectableSeries.SelectedMarkerStroke          = OxyColors.Automatic;
            }
        }
    }
}
