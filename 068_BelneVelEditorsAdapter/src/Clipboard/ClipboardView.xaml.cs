using System.ComponentModel;
using BelneVel.Controls.DialogBase;
using BelneVel.Editors.Krl.Refactoring.CleanUp;

namespace BelneVel.EditorsAdapter.Clipboard
{
	/// <summary>
	/// Interaction logic for ClipboardView.xaml.
	/// </summary>
	public partial class ClipboardView : DialogBase
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ClipboardView"/> class.
		/// </summary>
		/// <param name="viewModel">The view model associated with this view.</param>
		public ClipboardView(ICloseRequest viewModel)
		{
			InitializeComponent();

			// The view model is the binding source for the list and the Paste command, so it must
			// be set before the dialog is shown.
			DataContext = viewModel;
			viewModel.CloseRequest += OnCloseRequested;
		}

		#endregion
			
		#region Methods

		void OnCloseRequested(object sender, CancelEventArgs e)
		{
			// A close request without cancel gives a true dialog result, a cancelled one false.
			DialogResult = !e.Cancel;
			Close();
		}

		#endregion
	}
}
