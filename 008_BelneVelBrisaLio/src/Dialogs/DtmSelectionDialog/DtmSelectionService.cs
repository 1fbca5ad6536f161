/*
 * Opens a modal WPF dialog where the user picks one DTM, either from what an FDT container offers
 * for a project node or from a given device list, and returns a clone of the pick.
 */
using BelneVel.AFApplicationCore;
using BelneVel.BrisaLio.Dialogs.DtmSelectionDialog.View;
using BelneVel.BrisaLio.Dialogs.DtmSelectionDialog.ViewModel;
using System.Collections.Generic;
using Syritia.Fdt.Mediator;
using Syritia.Fdt.Container;

namespace BelneVel.BrisaLio.Dialogs.DtmSelectionDialog
{
	public class DtmSelectionService : IDtmSelectionService
	{
		public IDtmProxy SelectDtm(ISyritiaFdtContainer fdtContainer, IProjectNode projectNode)
		{
			DtmSelectionDialogViewModel selectDtmViewModel = new DtmSelectionDialogViewModel(fdtContainer, projectNode);
			return OpenDialog(selectDtmViewModel);
		}

		public IDtmProxy SelectDtm(IEnumerable<IDtmProxy> devices)
		{
			DtmSelectionDialogViewModel selectDtmViewModel = new DtmSelectionDialogViewModel(devices);
			return OpenDialog(selectDtmViewModel);
		}

		private static IDtmProxy OpenDialog(DtmSelectionDialogViewModel selectDtmViewModel)
		{
			DtmSelectionDialogView view = new DtmSelectionDialogView(selectDtmViewModel);
			bool? selectResult = TheApplication.ShowWpfDialog(view);
			// Null or false both count as not confirmed, so cancelling or closing the window
			// returns null.
			if (selectResult != true)
			{
				return null;
			}

			// The caller gets the object made by Clone, not the proxy held by the view model; if
			// that object is not an IDtmProxy, the cast yields null.
			return selectDtmViewModel.SelectedDtmProxyViewModel.DtmProxy.Clone() as IDtmProxy;
		}
	}
}
