using Syritia.Components;
using BelneVel.Common.ApplicationServices.MainWindow;
using System.Windows;
using System;


namespace BelneVel.Common.ApplicationServices.Base.Implementation
{
	/// <summary>
	/// Provides an abstract base for all components that need a reference to the main window
	/// as a parent for dialog boxes or world space UI.
	/// </summary>
	public abstract class MainWindowRelatedComponent : SyritiaComponent
	{
		/// <summary>
		/// Set when startup is completing and cleared on termination. MainWindow throws outside
		/// that span.
		/// </summary>
		private IMainWindow mainFrameWindow;


		/// <summary>
		/// Creates a new instance of the MainWindowRelatedComponent class.
		/// </summary>
		public MainWindowRelatedComponent()
		{
		}


		/// <summary>
		/// Inherited. Subscribes to the startup and termination events of the component framework.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();

			// Initialize only subscribes. The window is taken from Application.Current when
			// startup is completing.
			ComponentFramework.StartupCompleting += new EventHandler( OnComponentFrameworkStartupCompleting );
			ComponentFramework.Terminated += new EventHandler( OnComponentFrameworkTerminated );
		}


		/// <summary>
		/// Gets the main window of the application.
		/// </summary>
		public IMainWindow MainWindow
		{
			get
			{
				if ( mainFrameWindow == null ) throw new InvalidOperationException( "Component is not initialized yet." );
				return mainFrameWindow;
			}
		}


		/// <summary>
		/// Called when the location of the main window changed.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		protected abstract void OnMainWindowLocationChanged( object sender, EventArgs e );


		/// <summary>
		/// Called when the component framework is completing its startup.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		protected virtual void OnComponentFrameworkStartupCompleting( object sender, EventArgs e )
		{
			Application app = Application.Current;
			Window mainWnd = app == null ? null : app.MainWindow;
			// Application.Current is null when the process has no WPF Application, and MainWindow
			// may still be unset.
			if ( mainWnd == null ) throw new InvalidOperationException( "Cannot access main window." );

			mainFrameWindow = mainWnd as IMainWindow;
			// The later casts to Window require the main window to be a WPF Window that also
			// implements IMainWindow.
			if ( mainFrameWindow == null ) throw new InvalidOperationException( "Main window does not implement IMainWindow" );

			( (Window)mainFrameWindow ).LocationChanged += new EventHandler( OnMainWindowLocationChanged );
		}


		/// <summary>
		/// Called when the component framework is passing control into the terminating state.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		protected virtual void OnComponentFrameworkTerminated( object sender, EventArgs e )
		{
			// Removing with a new delegate works because delegate equality compares target and
			// method, not the instance.
			if ( mainFrameWindow != null )
			{
				( (Window)mainFrameWindow ).LocationChanged -= new EventHandler( OnMainWindowLocationChanged );
				mainFrameWindow = null;
			}
		}

	}
}
