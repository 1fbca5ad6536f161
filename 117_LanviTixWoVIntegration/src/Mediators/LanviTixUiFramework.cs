using System;
using System.Windows.Forms;
using Syritia.StandardUI;
using Syritia.UIFramework;
using Syritia.UIFramework.Implementation;
using TelveVo.UX.Shared;
using Caliburn.Micro;
using EditorFrame = Syritia.UIFramework.Implementation.EditorFrame;

namespace LanviTix.WoVIntegration.Mediators
{
	/// <summary>
	/// Special implementation to allow the replacement of the editor frame.
	/// </summary>
	public class LanviTixUiFramework : StandardUIFramework
	{
		private IDockAwareWindowManager dockAwareWindowManager;
		private IWorkspaceManagement workspaceManager;

		/// <summary>
		/// Exposes the base framework's main form through a static method on this type.
		/// </summary>
		public static Form GetMainForm()
		{
			return StandardUIFramework.GetMainForm();
		}

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
			this.dockAwareWindowManager = IoC.Get<IDockAwareWindowManager>();
		}

		/// <summary>
		/// Provides an instance of the service with the given type or null if that service can not be provided.
		/// </summary>
		/// <param name="serviceType">Type of the requested service.</param>
		/// <returns>
		/// Instance of the requested service or null.
		/// </returns>
		protected override object InternalGetService(Type serviceType)
		{
			if (serviceType == typeof(IWorkspaceManagement))
			{
				// Created lazily once and cached; the base implementation is wrapped so events and
				// workspace lists still come from it.
				return this.workspaceManager ?? (this.workspaceManager = new LanviTixWorkspaceManagement(
							base.InternalGetService(typeof(IWorkspaceManagement)) as IWorkspaceManagement,
							"WorkspaceProgramming",
							CommonResourceService.GetString("WorkspaceConfiguration")));
			}

			return base.InternalGetService(serviceType);
		}

		protected override EditorFrame InternalOpenEditor(string systemName, Control editorControl)
		{
			// The editor control is parented in a hidden form until the dock panel takes it out of
			// its parent when building its view.
			var container = new Form();
			container.Controls.Add(editorControl);
			editorControl.Dock = DockStyle.Fill;
			// Every editor opens in a LanviTixEditorFrame, so it is hosted in a dock panel
			// instead of a framework window.
			EditorFrame editorFrame = new LanviTixEditorFrame(systemName, editorControl, this, this.dockAwareWindowManager);
			this.Editors.Add(editorFrame);
			return editorFrame;
		}
	}
}
