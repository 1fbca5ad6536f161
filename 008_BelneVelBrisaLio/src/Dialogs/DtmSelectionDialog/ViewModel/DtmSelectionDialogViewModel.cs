/*
 * Wraps each offered device driver in a DtmProxyViewModel and closes the dialog in one of two
 * ways. A driver's DtmSelected event stores that driver as the selection and requests close at
 * once, while OK requests close only when a driver is selected. Close is always requested with
 * Cancel false, so the owner reads the choice from SelectedDtmProxyViewModel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Syritia.Fdt.Container;
using BelneVel.Controls.OkCancelDialogBase;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.BrisaLio.Properties;

namespace BelneVel.BrisaLio.Dialogs.DtmSelectionDialog.ViewModel
{
    /// <summary>
    /// Lists the device drivers to choose from; OK (or choosing a driver) closes the dialog with the selected one.
    /// </summary>
    public class DtmSelectionDialogViewModel : NotifyPropertyChanged, IOkCancelViewModel
    {
        private DtmProxyViewModel selectedDtmProxyViewModel;

        /// <summary>
        /// Offers the drivers installed for the container.
        /// </summary>
        public DtmSelectionDialogViewModel(ISyritiaFdtContainer fdtContainer, IProjectNode projectNode)
            : this(fdtContainer.DtmCatalog.DtmTypes)
        {
        }

        public DtmSelectionDialogViewModel(IEnumerable<IDtmProxy> devices)
        {
            // ToList creates the wrappers once, so the handlers below are attached to the same
            // objects that the list exposes; devices is enumerated only here.
            DtmProxyViewModels = devices.Select(d => new DtmProxyViewModel(d)).ToList();
            foreach (DtmProxyViewModel dtmProxyViewModel in DtmProxyViewModels)
            {
                dtmProxyViewModel.DtmSelected += (s, e) =>
                {
                    // The sender is cast back to the wrapper, so the event must be raised with the
                    // wrapper as sender.
                    SelectedDtmProxyViewModel = (DtmProxyViewModel)s;
                    RequestClose?.Invoke(this, new CancelEventArgs(false));
                };
            }

            OkCommand = new RelayCommand(() => RequestClose?.Invoke(this, new CancelEventArgs(false)), () => SelectedDtmProxyViewModel != null);
        }

        public event EventHandler<CancelEventArgs> RequestClose;

        public string Header => Resources.DtmSelectionWindowHeader;

        public ICommand OkCommand { get; }

        public IList<DtmProxyViewModel> DtmProxyViewModels { get; }

        public DtmProxyViewModel SelectedDtmProxyViewModel
        {
            get { return selectedDtmProxyViewModel; }
            set
            {
                selectedDtmProxyViewModel = value;
                FirePropertyChanged();
            }
        }
    }
}
