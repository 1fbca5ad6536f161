using System.Windows.Media;
using BelneVel.Atoms.Device;
using BelneVel.WorkVisualCommonUI.GraphLinks;
using Resources = BelneVel.CellConfiguration.Properties.Resources;

namespace BelneVel.CellConfiguration.ViewModel
{
    /// <summary>
    /// Wireviewmodel for Semaphore links
    /// </summary>
    public class SemaphoreWireViewModel : WireViewModel, ISemaphoreGraphLink
    {
        readonly ISemaphore semaphore;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="fromNode">from node</param>
        /// <param name="toNode">to node</param>
        /// <param name="type">type</param>
        public SemaphoreWireViewModel(SemaphoreNodeViewModel fromNode, DeviceControllerNodeViewModel toNode, WireType type) : base (fromNode, toNode, type)
        {
            // The constructor takes only a SemaphoreNodeViewModel as FromNode, which the cast in
            // IsMasterControllerWire relies on.
            semaphore = fromNode.Semaphore;
            // Keeps Stroke in step with master changes; removed in Dispose.
            semaphore.PropertyChanged += OnSemaphorePropertyChanged;
        }

        /// <summary>
        /// Information for ToolTips.
        /// </summary>         
        public override string InfoText
        {
            get { return GetSemaphoreToolTip();}
        }

        /// <summary>
        /// true if connection between semaphore and selected master controller
        /// </summary>
        public bool Master
        {
            get { return IsMasterControllerWire(); }
        }

        /// <summary>
        /// color of the Wire
        /// </summary>
        public override Brush Stroke
        {
            // The master wire is green and every other semaphore wire is orange, so the user can
            // tell the master among several wires from the same semaphore.
            get { return IsMasterControllerWire() ? Brushes.DarkSeaGreen : Brushes.DarkOrange; }
        }

        /// <summary>
        /// width and gap of dashes. dashes are used to show semaphore connections
        /// </summary>
        public override System.Windows.Media.DoubleCollection StrokeDashArray
        {
            get
            {
                // A new collection is created on each read. WPF treats the values as multiples of
                // the stroke thickness, so this is a dash of 5 and a gap of 2.
                return new System.Windows.Media.DoubleCollection() { 5, 2 };
            }
        }

        /// <summary>
        /// see <see cref="DependencyObjectViewModel.Dispose(bool)"/>
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                semaphore.PropertyChanged -= OnSemaphorePropertyChanged;
            }
            base.Dispose(disposing);
        }

        string GetSemaphoreToolTip()
        {
            System.Text.StringBuilder infoText = new System.Text.StringBuilder();

            infoText.AppendLine(WireTypePresentation);
            if (IsMasterControllerWire())
            {
                infoText.AppendLine(string.Format(Resources.WorkspaceMasterState, Resources.YesState));
            }
            else
            {
                infoText.AppendLine(string.Format(Resources.WorkspaceMasterState, Resources.NoState));
            }

            return infoText.ToString();
        }

        bool IsMasterControllerWire()
        {
            // object.Equals tolerates a null master. With no master set, no wire counts as master
            // unless ToNode also has no controller.
            return object.Equals(((SemaphoreNodeViewModel)FromNode).Semaphore.Master, ToNode.DeviceController);
        }

        /// <summary>
        /// some property of the semaphore has changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnSemaphorePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Master":
                    // Only the stroke is refreshed here; a master change recolours every wire of
                    // this semaphore.
                    RaisePropertyChanged("Stroke");
                    break;
            }
        }
    }
}
