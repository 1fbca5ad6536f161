/*
 * Dialog bound to the catalog exchange view model; it refuses to close while that view model
 * reports CancelEnabled as false.
 */
using System.ComponentModel;
using BelneVel.Controls.DialogBase;
using BelneVel.BrisaLio.CatalogExchange.ViewModels;

namespace BelneVel.BrisaLio.CatalogExchange.View
{
    public partial class CatalogExchangeManagementDialog : DialogBase
    {
        public CatalogExchangeManagementDialog(CatalogExchangeViewModel viewModel)
        {
            DataContext = viewModel;
            InitializeComponent();
        }

	    private void CatalogUpdateManagementDialog_OnClosing(object sender, CancelEventArgs e)
	    {
			var viewModel = DataContext as CatalogExchangeViewModel;

		    // When DataContext is not a CatalogExchangeViewModel, closing is always allowed.
		    if (viewModel != null && viewModel.CancelEnabled == false)
		    {
			    e.Cancel = true;
		    }
		}
    }
}
