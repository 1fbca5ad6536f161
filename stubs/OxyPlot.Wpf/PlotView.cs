// Stand-in for the WPF plot control of the OxyPlot library (its WPF package is not served here): only the members this code calls.
namespace OxyPlot.Wpf
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>Hosts a <see cref="PlotModel"/>; rendering is left to the real control.</summary>
    public class PlotView : Control, IPlotView
    {
        public static readonly DependencyProperty ModelProperty = DependencyProperty.Register(
            nameof(Model), typeof(PlotModel), typeof(PlotView), new PropertyMetadata(null, (d, e) => ((PlotView)d).OnModelChanged()));

        public static readonly DependencyProperty ControllerProperty = DependencyProperty.Register(
            nameof(Controller), typeof(IPlotController), typeof(PlotView), new PropertyMetadata(null));

        private PlotModel? actualModel;
        private IPlotController? defaultController;

        public PlotModel Model
        {
            get => (PlotModel)GetValue(ModelProperty);
            set => SetValue(ModelProperty, value);
        }

        public IPlotController Controller
        {
            get => (IPlotController)GetValue(ControllerProperty);
            set => SetValue(ControllerProperty, value);
        }

        public PlotModel ActualModel => actualModel!;

        public IPlotController ActualController => Controller ?? (defaultController ??= new PlotController());

        Model IView.ActualModel => ActualModel;

        IController IView.ActualController => ActualController;

        public OxyRect ClientArea => new OxyRect(0, 0, ActualWidth, ActualHeight);

        /// <summary>
        /// This method and the tracker, zoom-rectangle and cursor methods below do nothing in this
        /// stub, whereas OxyPlot's PlotView shows or hides those overlays and sets the mouse
        /// cursor.
        /// </summary>
        public void HideTracker() { }

        public void ShowTracker(TrackerHitResult trackerHitResult) { }

        public void HideZoomRectangle() { }

        public void ShowZoomRectangle(OxyRect rectangle) { }

        public void SetCursorType(CursorType cursorType) { }

        public void SetClipboardText(string text) => Clipboard.SetText(text);

        /// <summary>
        /// This stub only updates the attached model, whereas OxyPlot's PlotView also redraws the
        /// control afterwards.
        /// </summary>
        public void InvalidatePlot(bool updateData = true) => ((IPlotModel?)actualModel)?.Update(updateData);

        private void OnModelChanged()
        {
            ((IPlotModel?)actualModel)?.AttachPlotView(null);
            actualModel = Model;
            ((IPlotModel?)actualModel)?.AttachPlotView(this);
            InvalidatePlot();
        }
    }
}
