using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using Syritia.Components;
using Caliburn.Micro;
using TelveVo.UX.Shared;

namespace LanviTix.WoVIntegration.Mediators
{
	/// <summary>
	/// Loads a custom control into the dock able screen
	/// </summary>
	/// <seealso cref="TelveVo.UX.Shared.DockableScreen" />
	public class WoVControlWrapperScreen : DockableScreen, IViewAware
	{
		/// <summary>
		/// The wrapped control.
		/// </summary>
		private readonly object control;

		/// <summary>
		/// Will be called when visibility of control is changed.
		/// </summary>
		private readonly Action<bool> visibilityChangedCallback;

		public WoVControlWrapperScreen(object control, string captionKey) : this(control, captionKey, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="WoVControlWrapperScreen"/> class.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <param name="captionKey">The caption key.</param>
		/// <param name="visibilityChangedCallback">Called when the visibility changes.</param>
		public WoVControlWrapperScreen(object control, string captionKey, Action<bool> visibilityChangedCallback)
		{
			this.control = control;
			this.visibilityChangedCallback = visibilityChangedCallback;
			var commonResourceService = Utils.GetAfService<ICommonResourceService2>();
			this.DisplayName = commonResourceService?.GetString(captionKey);
		}

		/// <summary>
		///     Defines a relation between the current instance and a View.
		///     Actual Instance depends on the control given.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <returns>The View associated with the object.</returns>
		/// <remarks>
		///     A DockAwareWindowsFormsHost has to be returned.
		/// </remarks>
		object IViewAware.GetView(object context)
		{
			// WPF elements are used directly as the view.
			if (this.control is UIElement uiElement)
			{
				return uiElement;
			}
			
			// The child is detached from its ElementHost, because a WPF element can have only one
			// parent.
			if (this.control is System.Windows.Forms.Integration.ElementHost elementHost)
			{
				UIElement child = elementHost.Child;
				elementHost.Child = null;
				return child;
			}

			if (this.control is System.Windows.Forms.Control wfControl)
			{
				// The control is taken out of its current parent before it is placed in the
				// Windows Forms host.
				wfControl.Parent?.Controls.Remove(wfControl);

				return new DockAwareWindowsFormsHost(
					formsControl: wfControl,
					backBrush: Application.Current.TryFindResource(SystemColors.ControlBrushKey) as System.Windows.Media.SolidColorBrush,
					foreBrush: Application.Current.TryFindResource(SystemColors.ControlTextBrushKey) as System.Windows.Media.SolidColorBrush,
					windowManager: IoC.Get<IRibbonViewModel>(),
					dockManager: IoC.Get<IDockAwareWindowManager>());
			}

			// Any other control type yields no view.
			return null;
		}

		/// <summary>
		///     Notifies subscribers of the property change.
		/// </summary>
		/// <param name="propertyName"></param>
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		public override void NotifyOfPropertyChange(string propertyName = "")
		{
			base.NotifyOfPropertyChange(propertyName);

			// IsVisible may be true before the WoVControlWrapperScreen is actually shown,
			// this.IsInitialized fixes this behavior.
			if (this.visibilityChangedCallback == null || !this.IsInitialized)
			{
				return;
			}

			if (propertyName == nameof(this.IsVisible))
			{
				this.visibilityChangedCallback?.Invoke(this.IsVisible);
			}
		}
	}
}
