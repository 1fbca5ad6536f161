/*
 * Code-behind for an OK/Cancel dialog that lists DTMs in a grid. Once loaded, it puts keyboard
 * focus into the display-name column's filter box, and on close it saves the application settings.
 */
using BelneVel.Controls.Helpers;
using BelneVel.Controls.OkCancelDialogBase;
using BelneVel.BrisaLio.Properties;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace BelneVel.BrisaLio.Dialogs.DtmSelectionDialog.View
{
	/// <summary>
	/// Interaction logic for DtmSelectionDialogView.xaml
	/// </summary>
	public partial class DtmSelectionDialogView : OkCancelDialogBase
	{
		private TextBox displayNameFilterTextBox;

		public DtmSelectionDialogView(IOkCancelViewModel selectionDialogViewModel) : base(selectionDialogViewModel)
		{
			InitializeComponent();

			Loaded += OnLoaded;
		}

		protected override void OnClosed(System.EventArgs e)
		{
			base.OnClosed(e);
			Settings.Default.Save();
		}

		/// <summary>
		/// Walks down three levels: the grid header for displayNameColumn, then the
		/// PART_GridViewColumnFilter control in that header's template, then PART_TextBoxFilter in
		/// that control's template. If any level is not found, it returns without moving focus.
		/// </summary>
		private void FocusDisplayNameFilterTextBox()
		{
			var columnHeader = VisualHelper.GetVisualChildCollection<DataGridColumnHeader>(dtmList)
					.FirstOrDefault(h => Equals(h.Column, displayNameColumn));
			if (columnHeader == null)
			{
				return;
			}

			var filterControl = columnHeader.Template.FindName("PART_GridViewColumnFilter", columnHeader) as BelneVel.Controls.FilterDataGrid.ColumnFilterControl;
			if (filterControl == null)
			{
				return;
			}

			displayNameFilterTextBox = filterControl.Template.FindName("PART_TextBoxFilter", filterControl) as TextBox;
			if (displayNameFilterTextBox != null)
			{
				displayNameFilterTextBox.Focus();
			}
		}

		/// <summary>
		/// The header templates searched below exist only once the visual tree has been built, so
		/// the search runs on Loaded rather than in the constructor.
		/// </summary>
		private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
		{
			FocusDisplayNameFilterTextBox();
		}
	}
}
