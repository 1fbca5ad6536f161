/*
 * Hosts a WPF control on a tab, limited by its Function attribute to the online state, that shows
 * the device's signals through a view model. InitializeFields creates the tab and the control.
 * AttachToDtm hands the DTM to the control, which builds a DevIOIOViewModel from it and sets it as
 * the data context. DetachFromDtm disposes the control, which in turn disposes the view model,
 * dropping its client event handlers and its signals. The control meets the IDtmControl contract
 * with fixed answers: it never reports a change, it is always valid and Apply does nothing.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using BelneVel.Dtms.Base;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Interfaces;
using BelneVel.Dtms.Base.UserInterface;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.Kdml;
using BelneVel.Dtms.DevIO.UserInterface.DevIOView;

namespace BelneVel.Dtms.DevIO.UserInterface.DevIOView
{
    [ToolboxItem(false)]
    [ComVisible(true)]
    [Guid("6CF20994-78D2-4990-92AE-270FEB3C8048")]
    [Function("DeviceDtm_DevIOIOView", States = DtmStates.Online)]
    public class DevIOIOView : DtmUserInterfaceBase
    {
        private IDtmTabPage ioViewPage;
        private DevIOIOViewControl devIoioViewControl;

        protected override void AttachToDtm(IDtmBase dtm)
        {
            // The property argument is null because the control's SetReference only uses the
            // instance, which must be an IDeviceDtmBase or its cast throws.
            devIoioViewControl.SetReference(dtm, null);
        }

        protected override void DetachFromDtm()
        {
            // Disposing the control disposes its view model, which unsubscribes from the client
            // events and disposes every signal.
            devIoioViewControl.Dispose();
        }

        protected override void InitializeFields()
        {
            ioViewPage = CreateTab("UI_IOView");
            devIoioViewControl = ioViewPage.Create<DevIOIOViewControl>("DevIOIOViewControl", System.Windows.Forms.DockStyle.Fill);
        }
    }
}

namespace BelneVel.Dtms.DevIO.UserInterface.DevIOView
{
    /// <summary>
    /// Interaction logic for DevIOIOViewControl.xaml
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public partial class DevIOIOViewControl : UserControl, IDtmControl, IOwnedByDtm, System.IDisposable
    {
        public DevIOIOViewControl()
        {
            InitializeComponent();
        }

        #region IDtmControl Members

        public bool Modified
        {
            get { return false; }
        }

        public event System.EventHandler OnModifiedChanged;

        public bool IsValid
        {
            get { return true; }
        }

        public event System.EventHandler OnIsValidChanged;

        public void Apply()
        {
        }

        private DevIOIOViewModel viewModel;

        public void SetReference(object instance, System.Reflection.PropertyInfo property)
        {
            // The cast requires an IDeviceDtmBase, and setting DataContext lets the control's data
            // bindings resolve against the new view model's lists and widths.
            viewModel = new DevIOIOViewModel((IDeviceDtmBase)instance);
            DataContext = viewModel;
        }

        public event System.EventHandler OnChanged;

        public void UpdateLocalizedStrings()
        {
        }

        public string DtmName
        {
            set {}
        }

        public string DtmToolTip
        {
            set {}
        }

        public string DtmUnit
        {
            set {}
        }

        public BelneVel.Dtms.Base.Base.IDtmBase Owner { get; set; }

        public bool Visible
        {
            // Only Visible counts as shown, so both Collapsed and Hidden read as false.
            get { return Visibility == Visibility.Visible; }

            set
            {
                if (value)
                {
                    Visibility = Visibility.Visible;
                }
                else
                {
                    // Collapsed also removes the control from layout, unlike Hidden.
                    Visibility = Visibility.Collapsed;
                }
            }
        }

        #endregion

        public void Dispose()
        {
            viewModel.Dispose();
        }

        /// <summary>
        /// Walks up the visual tree from the element that raised the event and selects the first
        /// enclosing ListViewItem, so an event from a control inside a row selects that row.
        /// </summary>
        private void SelectListViewItem(object sender, RoutedEventArgs e)
        {
            // UIElement has Focus() method, but does not have Parent property, hence test for FrameworkElement
            FrameworkElement element = sender as FrameworkElement;
            if (element == null) return;

            DependencyObject parent = System.Windows.Media.VisualTreeHelper.GetParent(element);
            if (parent == null) return;

            // Find the ListViewItem within the visual tree of the FrameworkElement that has the focus
            // Traverse the tree until the root visual element
            while (!(parent is ListViewItem))
            {
                parent = System.Windows.Media.VisualTreeHelper.GetParent(parent);
                // Reaching the root without finding a ListViewItem ends quietly and leaves the
                // selection unchanged.
                if (parent == null) return;
            }

            (parent as ListViewItem).IsSelected = true;
        }
    }
}
