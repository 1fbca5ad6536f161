namespace BelneVel.KrcOnline.SystemInfo.Dialogs
{
	using System.Windows;
	using System.Windows.Interop;

	using BelneVel.KrcOnline.ViewModel;
	using BelneVel.AFApplicationCore;
	using Syritia.UIFramework;

	public class DialogBase : Window, IView
	{
		protected void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// Centres the dialog over the rectangle captured from the owner form when the dialog
			// was created.
			this.Left = (this.OwnerRect.Width - this.ActualWidth) / 2 + this.OwnerRect.Left;
			this.Top = (this.OwnerRect.Height - this.ActualHeight) / 2 + this.OwnerRect.Top;
		}

		public Rect OwnerRect { get; set; }

		/// <summary>
		/// Main UI Parent might be a <see cref="System.Windows.Forms.Form"/> instance, cast it to <see cref="System.Windows.Forms.Form"/> if possible and get the top level owner
		/// </summary>
		/// <param name="uiFramework2">IUIFramework2 instance</param>
		/// <returns>Returns top level UI parent form</returns>
		private static System.Windows.Forms.Form GetMainUIParent(IUIFramework2 uiFramework2)
		{
			// Uses the owner of the UI parent form when it has one, so the dialog centres on the
			// top-level window.
			return ((System.Windows.Forms.Form)uiFramework2.UIParent).Owner ?? (System.Windows.Forms.Form)uiFramework2.UIParent;
		}

		public static T CreateDialog<T>(IViewModel model, IUIFramework2 uiFramework) where T : DialogBase, new()
		{
			var mainWindow = GetMainUIParent(uiFramework);
			var setup = new T
			{
				OwnerRect = new Rect(mainWindow.Left, mainWindow.Top, mainWindow.Width, mainWindow.Height),
				Model = model
			};

			// Sets the Win32 owner so the WPF dialog stays above the Windows Forms main window.
			new WindowInteropHelper(setup).Owner = TheApplication.MainUIParent.Handle;

			return setup;
		}

		public IViewModel Model
		{
			get => this.DataContext as IViewModel;

			set
			{
				if (this.DataContext == value)
				{
					return;
				}

				this.DataContext = value;
				// Links the model back to this window; SelectPath relies on View being this
				// window.
				this.Model.View = this;
			}
		}
	}
}
