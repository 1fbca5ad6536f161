/*
 * Defines the plot's mouse and key commands and the messenger they report through. The static
 * constructor builds each command once. Wheel and click zooms create a one-shot zoom-step
 * manipulator and call its Started directly. Pan and rectangle-zoom commands hand a new
 * manipulator to the controller so it follows the drag, and reset commands only publish a message.
 * The manipulators send their pan and zoom notices on the same Messenger, as
 * ValueChangedMessage<string> values holding one of the constant names below.
 */
namespace Landalia.Trace.Ui.PlotViewEx {
    using CommunityToolkit.Mvvm.Messaging;
    using CommunityToolkit.Mvvm.Messaging.Messages;
    using OxyPlot;
    using OxyPlot.Axes;
    using OxyPlot.Series;

    public static class MultipleAxesPlotCommands {
        /// <summary>
        /// Each name is built with nameof, giving the class name, an underscore and the constant's
        /// own name, e.g. MultipleAxesPlotCommands_OxyPlot_Pan.
        /// </summary>
        internal const string OxyPlot_Pan = nameof(MultipleAxesPlotCommands) + "_" + nameof(OxyPlot_Pan);
        internal const string OxyPlot_Pan_X = nameof(MultipleAxesPlotCommands) + "_" + nameof(OxyPlot_Pan_X);
        internal const string OxyPlot_Zoom = nameof(MultipleAxesPlotCommands) + "_" + nameof(OxyPlot_Zoom);
        internal const string OxyPlot_Reset = nameof(MultipleAxesPlotCommands) + "_" + nameof(OxyPlot_Reset);

        /// <summary>
        /// Shared by all plots and settable, so it must be replaced before senders and recipients
        /// use it, or they end up on different instances. The default WeakReferenceMessenger holds
        /// recipients only weakly.
        /// </summary>
        public static IMessenger Messenger { get; set; } = new WeakReferenceMessenger();

        /// <summary>
        /// These properties are assigned only in the static constructor, so they hold values before
        /// any use.
        /// </summary>
        public static IViewCommand<OxyMouseWheelEventArgs> MultipleAxesZoomWheel { get; private set; }

        public static IViewCommand<OxyMouseWheelEventArgs> MultipleAxesZoomWheelFine { get; private set; }

        public static IViewCommand<OxyMouseEventArgs> MultipleAxesZoomInAt { get; private set; }

        public static IViewCommand<OxyMouseEventArgs> MultipleAxesZoomOutAt { get; private set; }

        public static IViewCommand<OxyMouseDownEventArgs> MultipleAxesPanAtCenter { get; private set; }

        public static IViewCommand<OxyMouseDownEventArgs> MultipleAxesPanAtAxes { get; private set; }

        public static IViewCommand<OxyMouseDownEventArgs> MultipleAxesZoomRectangle { get; private set; }

        public static IViewCommand<OxyKeyEventArgs> MultipleAxesReset { get; private set; }

        public static IViewCommand<OxyMouseDownEventArgs> MultipleAxesResetAt { get; private set; }

        static MultipleAxesPlotCommands() {
            // The wheel step is Delta × 0.001, so a notch of 120 gives Step 0.12, i.e. a zoom
            // factor of 1.12.
            MultipleAxesZoomWheel = new DelegatePlotCommand<OxyMouseWheelEventArgs>((view, _, args)
                                                                                        => HandleMultipleAxesZoomByWheel(view, args));

            // Same path with a tenth of the step, so a notch of 120 gives 0.012.
            MultipleAxesZoomWheelFine = new DelegatePlotCommand<OxyMouseWheelEventArgs>((view, _, args)
                                                                                            => HandleMultipleAxesZoomByWheel(view, args, .1));

            // Fixed steps of +0.05 in and -0.05 out give factors 1.05 and 0.95, before any Ctrl
            // adjustment.
            MultipleAxesZoomInAt = new DelegatePlotCommand<OxyMouseEventArgs>((view, _, args)
                                                                                  => HandleMultipleAxesZoomAt(view, args, .05));

            MultipleAxesZoomOutAt = new DelegatePlotCommand<OxyMouseEventArgs>((view, _, args)
                                                                                   => HandleMultipleAxesZoomAt(view, args, -.05));

            // Passing false pans every pan-enabled axis from the plot area. AddMouseManipulator
            // keeps the manipulator for the following Delta and Completed calls.
            MultipleAxesPanAtCenter = new DelegatePlotCommand<OxyMouseDownEventArgs>((view, controller, args)
                                                                                         => controller.AddMouseManipulator(view, new MultipleAxesPanManipulator(view, false), args));

            // Passing true pans only the single assigned axis and also updates the point
            // selection.
            MultipleAxesPanAtAxes = new DelegatePlotCommand<OxyMouseDownEventArgs>((view, controller, args)
                                                                                       => controller.AddMouseManipulator(view, new MultipleAxesPanManipulator(view, true), args));

            MultipleAxesZoomRectangle = new DelegatePlotCommand<OxyMouseDownEventArgs>((view, controller, args)
                                                                                           => controller.AddMouseManipulator(view, new MultipleAxesZoomRectangleManipulator(view), args));

            // The key and mouse variants share HandleReset; the view and controller arguments are
            // unused.
            MultipleAxesReset = new DelegatePlotCommand<OxyKeyEventArgs>((_, _, args) => HandleReset(args));

            MultipleAxesResetAt = new DelegatePlotCommand<OxyMouseDownEventArgs>((_, _, args) => HandleReset(args));
        }

        private static void HandleMultipleAxesZoomAt(IPlotView view, OxyMouseEventArgs args, double delta) {
            // Holding Ctrl triples the step inside CalculateZoomFactor.
            MultipleAxesZoomStepManipulator zoomStep = new MultipleAxesZoomStepManipulator(view) {
                                                                                                    Step        = delta,
                                                                                                    FineControl = args.IsControlDown
                                                                                                };
            // The manipulator is never registered with the controller, so this single Started call
            // performs the whole zoom.
            zoomStep.Started(args);
        }
        
        /// <summary>
        /// factor is 1.0 for the normal wheel and 0.1 for the fine variant.
        /// </summary>
        private static void HandleMultipleAxesZoomByWheel(IPlotView view, OxyMouseWheelEventArgs args, double factor = 1.0) {
            MultipleAxesZoomStepManipulator zoomStep = new MultipleAxesZoomStepManipulator(view) { 
                                                                                                    Step = args.Delta * 0.001 * factor, 
                                                                                                    FineControl = args.IsControlDown
                                                                                                };
            zoomStep.Started(args);
        }

        private static void HandleReset(OxyInputEventArgs args) {
            // Marks the input handled and leaves the actual reset to message recipients; nothing
            // here touches the axes.
            args.Handled = true;
            Messenger.Send(new ValueChangedMessage<string>(OxyPlot_Reset));
        }
    }
}
