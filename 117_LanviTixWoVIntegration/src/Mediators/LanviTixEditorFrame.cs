using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Syritia.UIFramework.Implementation;
using Caliburn.Micro;
using Infragistics.Windows.DockManager;
using TelveVo.UX.Shared;

namespace LanviTix.WoVIntegration.Mediators
{
	/// <summary>
	/// Integrates a Caliburn.Micro control into the docking manager
	/// </summary>
	public class LanviTixEditorFrame : Syritia.StandardUI.StandardEditor
	{
		private readonly IDockAwareWindowManager windowManager;
		private WoVControlWrapperScreen editorWrapper;

		#region constructor/destructor

		/// <summary>
		/// Initializes a new instance of the <see cref="LanviTixEditorFrame"/> class.
		/// </summary>
		/// <param name="documentType">The document type.</param>
		/// <param name="editorControl">The editor control.</param>
		/// <param name="parent">The parent framework.</param>
		/// <param name="dockAwareWindowManager">The dock aware window manager.</param>
		public LanviTixEditorFrame(string documentType, System.Windows.Forms.Control editorControl, Framework parent, IDockAwareWindowManager dockAwareWindowManager) : base(documentType, editorControl, parent)
		{
			this.windowManager = dockAwareWindowManager;
		}

		#endregion constructor/destructor

		/// <summary>
		///     Forces a close, regardless of whether the framework will convert this action into a "user" request.
		/// </summary>
		public override void Close()
		{
			editorWrapper?.TryClose();
			base.Close();
		}

		/// <summary>
		///     Integrate Caliburn micro into the docking manager.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			// Without user interaction no wrapper is created, so editorWrapper stays null for this
			// frame.
			if (!ActionItems.WoVCommandInfoCaller.UserInteraction)
			{
				return;
			}

			// Dots are stripped from the document type to form the panel id, so "A.B" and "AB" map
			// to the same panel id.
			var panelId = this.DocumentType.Replace(".", string.Empty);
			this.editorWrapper = new WoVControlWrapperScreen(this.Control, this.Caption)
			{
				PanelId = panelId,
				SplitPaneId = "WOVEditors",
				TabGroupId = "WOVEditors.TabGroup",
				PaneOrientation = Orientation.Horizontal,
				PaneLocation = DesiredPaneLocation.FloatingOnTop,
			};
			// Deactivating the docked panel closes this editor frame, so the panel and the frame
			// go away together.
			this.editorWrapper.Deactivated += (sender, e) => Close();

			// Only the first floating editor panel gets its size capped; later panels are opened
			// without the size handler.
			bool hasEditorPaneOpen = this.windowManager.DockManager.GetPanes(PaneNavigationOrder.VisualOrder).Any(p =>
				p.PaneLocation == PaneLocation.Floating && p.DataContext is WoVControlWrapperScreen);
			if (!hasEditorPaneOpen)
			{
				this.editorWrapper.ViewAttached += this.OnViewAttached;
			}

			// The wrapper is shown through the dock-aware window manager rather than as a Windows
			// Forms window.
			this.windowManager.ShowDockPanels(new List<IDockableScreen> { this.editorWrapper });
		}

		/// <summary>
		/// Runs once: the handler unsubscribes itself, so a view that is attached again keeps its
		/// size.
		/// </summary>
		private void OnViewAttached(object sender, ViewAttachedEventArgs viewAttachedEventArgs)
		{
			if (sender is IViewAware viewAware)
			{
				viewAware.ViewAttached -= this.OnViewAttached;
			}

			if (viewAttachedEventArgs.View is FrameworkElement viewAsFrameworkElement)
			{
				// Caps the initial size, e.g. a 800x300 control gives a 500x300 view.
				viewAsFrameworkElement.Width = Math.Min(this.Control.Width, 500);
				viewAsFrameworkElement.Height = Math.Min(this.Control.Height, 400);
			}
		}
	}
}
