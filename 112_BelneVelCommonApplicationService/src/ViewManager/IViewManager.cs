/*
 * Declares how views are opened, closed and toggled by their system name. Query methods tell
 * whether a view is known or open, or can be opened, closed or toggled. Lookups lead from a view
 * name to its DisplaySource, LogicalDisplay and commands. Events carry DisplayEventArgs for
 * display changes and ViewConnectionChangedEventArgs for views connecting or disconnecting.
 */
namespace BelneVel.Common.ApplicationServices.ViewManager
{
	using System;
	using System.Collections.Generic;
	using BelneVel.Common.ApplicationServices.Commands;
	using BelneVel.Common.LogicalDisplays;
	using BelneVel.Common.ViewModel;

	/// <summary>
	/// Opens, closes and looks up the configured views and their displays.
	/// </summary>
	public interface IViewManager
	{
		event EventHandler<DisplayEventArgs> DisplayEmpty;

		event EventHandler<DisplayEventArgs> DisplaySelected;

		event EventHandler<DisplayEventArgs> DisplaySelecting;

		event EventHandler<ViewConnectionChangedEventArgs> ViewConnected;

		event EventHandler<ViewConnectionChangedEventArgs> ViewDisconnecting;

		/// <summary>
		/// A DisplaySource with a null or empty ProviderViewName names a display of this provider,
		/// and its FullName is then the bare display ID.
		/// </summary>
		ILogicalDisplayProvider MainDisplayProvider { get; set; }

		IEnumerable<IViewConfiguration> ViewConfigurations { get; }

		bool IsViewKnown(string viewSystemName);

		void OpenView(string viewSystemName);

		void OpenView(string viewSystemName, object connectionArgument);

		void OpenView(string viewSystemName, object connectionArgument, object displayParameters);

		void CloseView(string viewSystemName);

		void ForceCloseView(string viewSystemName);

		void ToggleView(string viewSystemName);

		void ToggleView(string viewSystemName, object connectionArgument);

		bool IsViewOpen(string viewSystemName);

		IView GetOpenView(string viewSystemName);

		bool CanOpenView(string viewSystemName);

		bool CanCloseView(string viewSystemName);

		bool CanToggleView(string viewSystemName);

		void CloseAllViews(bool forceDisconnect);

		/// <summary>
		/// The returned DisplaySource gives a FullName that stays unique across providers: provider
		/// view "Panel" with display "Main" gives "Panel.Main".
		/// </summary>
		DisplaySource GetDisplayForView(string viewSystemName);

		LogicalDisplay GetDisplay(DisplaySource source);

		LogicalDisplay GetOpenDisplay(string viewSystemName);

		IView GetViewOnDisplay(DisplaySource source);

		string GetNameOfView(IView view);

		string[] GetAssociatedViewNames(string viewModelName);

		DisplayMapping[] GetDisplayMappings(string category);

		CommandCall[] GetAllViewCommands(string viewSystemName);

		CommandCall GetViewCommand(string viewSystemName, string commandSystemName);

		IViewConfiguration GetViewConfiguration(string viewSystemName);
	}
}
