/*
 * Drags a rectangle on an OxyPlot view and zooms every zoom-enabled axis to it. Started shows a
 * zero-size rectangle at the press point and the zoom cursor. Delta rebuilds the rectangle from
 * the press point and the current point, clamped to the plot area. Completed hides it and restores
 * the cursor. If both sides exceed 10 pixels, it zooms each axis, redraws and sends a zoom
 * message. The zoomRectangle field carries the rectangle from one call to the next.
 */
namespace Landalia.Trace.Ui.PlotViewEx {
    using System;
    using CommunityToolkit.Mvvm.Messaging;
    using CommunityToolkit.Mvvm.Messaging.Messages;
    using OxyPlot;
    using OxyPlot.Axes;

    /// <summary>
    /// Drag manipulator that zooms every zoomable axis to the dragged rectangle.
    /// </summary>
    public class MultipleAxesZoomRectangleManipulator : MouseManipulator {
        private OxyRect zoomRectangle;

        public MultipleAxesZoomRectangleManipulator(IPlotView plotView)
            : base(plotView) {
        }

        public override void Started(OxyMouseEventArgs e) {
            base.Started(e);
            zoomRectangle = new OxyRect(StartPosition.X, StartPosition.Y, 0, 0);
            PlotView.ShowZoomRectangle(zoomRectangle);
            PlotView.SetCursorType(CursorType.ZoomRectangle);
            e.Handled = true;
        }

        public override void Delta(OxyMouseEventArgs e) {
            base.Delta(e);
            // The rectangle is kept inside the plot area.
            OxyRect plotArea = PlotView.ActualModel.PlotArea;
            // Min and Max of the two positions let the drag go in any direction. For example, a
            // start X of 300 and a current X of 120 give a left edge of 120 and a right edge of
            // 300 before clamping.
            double x = Math.Min(Math.Max(Math.Min(StartPosition.X, e.Position.X), plotArea.Left), plotArea.Right);
            double y = Math.Min(Math.Max(Math.Min(StartPosition.Y, e.Position.Y), plotArea.Top), plotArea.Bottom);
            double right = Math.Min(Math.Max(Math.Max(StartPosition.X, e.Position.X), plotArea.Left), plotArea.Right);
            double bottom = Math.Min(Math.Max(Math.Max(StartPosition.Y, e.Position.Y), plotArea.Top), plotArea.Bottom);
            zoomRectangle = new OxyRect(x, y, right - x, bottom - y);
            PlotView.ShowZoomRectangle(zoomRectangle);
            e.Handled = true;
        }

        public override void Completed(OxyMouseEventArgs e) {
            base.Completed(e);
            PlotView.HideZoomRectangle();
            PlotView.SetCursorType(CursorType.Default);

            // A rectangle of a few pixels is taken as a click and zooms nothing.
            if (zoomRectangle.Width > 10 && zoomRectangle.Height > 10) {
                foreach (Axis axis in PlotView.ActualModel.Axes) {
                    if (!axis.IsZoomEnabled) {
                        continue;
                    }

                    // Horizontal axes take the left and right edges, the others the top and
                    // bottom. Each axis maps the screen values through its own transform, so axes
                    // with different ranges zoom to the same region.
                    if (axis.IsHorizontal()) {
                        axis.Zoom(axis.InverseTransform(zoomRectangle.Left), axis.InverseTransform(zoomRectangle.Right));
                    }
                    else {
                        axis.Zoom(axis.InverseTransform(zoomRectangle.Top), axis.InverseTransform(zoomRectangle.Bottom));
                    }
                }

                // False redraws with the axes' new ranges without updating the series data.
                PlotView.InvalidatePlot(false);
                // Tells listeners on the shared messenger that a zoom happened.
                MultipleAxesPlotCommands.Messenger.Send(new ValueChangedMessage<string>(MultipleAxesPlotCommands.OxyPlot_Zoom));
            }

            e.Handled = true;
        }
    }
}
