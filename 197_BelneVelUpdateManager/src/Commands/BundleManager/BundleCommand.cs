/*
 * Base class for bundle-manager commands. It resolves shared services from the container and
 * creates a "Bundle" name generator whose reserved names come from the open editor frames and from
 * bundle persistence. Subclasses check their arguments with IsValidParameter and then call
 * OpenBundleManager, which registers the editor frame and wires the name and caption events.
 * OnFrameClosed undoes that registration and unsubscribes the handlers. OnWorkspaceLoaded hides
 * open bundle frames in the programming workspace and shows them again in administration.
 * Framework services are looked up lazily and cached in fields.
 */
using System;
using System.Collections.Generic;
using Syritia.Components;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.Controls.MessageBox;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.Update.UiBase;
using BelneVel.UpdateManager.BundleManagement;
using BelneVel.UpdateManager.BundleManagement.Model;
using BelneVel.UpdateManager.BundleManagement.View;
using BelneVel.UpdateManager.BundleManagement.ViewModel;
using BelneVel.UpdateManager.Utils;
namespace BelneVel.UpdateManager.Commands.BundleManager
{
	public abstract class BundleCommand : Syritia.Components.Command
	{
		protected BundleCommand([NotNull] ISyritiaComponentFramework componentFramework, [NotNull] IExtendedContainer container)
		{
			if (componentFramework == null)
			{
				throw new ArgumentNullException("componentFramework");
			}
			if (container == null)
			{
				throw new ArgumentNullException("container");
			}
			this.componentFramework = componentFramework;
			this.Container = container;
			this.openedBundleProvider = container.Resolve<IOpenedBundleProvider>();
			this.EditorFrameContainer = container.Resolve<IEditorFrameContainer>();
			IBundlePersistence bundlePersistence = container.Resolve<IBundlePersistence>();
			INameGeneratorContainer nameGeneratorContainer = container.Resolve<INameGeneratorContainer>();
			// Both providers tell the generator which names are already taken, so a generated
			// bundle name avoids names held by open editors and by persisted bundles.
			List<IReservedNameProvider> reservedNameProvider = new List<IReservedNameProvider>
			{
				this.EditorFrameContainer,
				bundlePersistence
			};
			INameGenerator bundleNameGenerator;
			nameGeneratorContainer.TryCreateNameGenerator("Bundle", reservedNameProvider, out bundleNameGenerator);
			this.BundleNameGenerator = bundleNameGenerator;
		}

		protected ISyritiaCommandManager SyritiaCommandManager
		{
			get
			{
				ISyritiaCommandManager result;
				// The first non-null lookup is cached. A null result from GetService leaves the
				// field null, so the lookup is repeated on the next access.
				if ((result = this.syritiaCommandManager) == null)
				{
					result = (this.syritiaCommandManager = (this.componentFramework.GetService(typeof(ISyritiaCommandManager)) as ISyritiaCommandManager));
				}
				return result;
			}
		}

		protected INameGenerator BundleNameGenerator { get; }

		protected IExtendedContainer Container { get; }

		protected IEditorFrameContainer EditorFrameContainer { get; }

		private IOpenedBundleProvider OpenedBundleProvider
		{
			get
			{
				return this.openedBundleProvider;
			}
		}

		private IUIFramework2 UiFramework
		{
			get
			{
				IUIFramework2 result;
				if ((result = this.uiFramework) == null)
				{
					result = (this.uiFramework = (this.componentFramework.GetService(typeof(IUIFramework2)) as IUIFramework2));
				}
				return result;
			}
		}

		private IWorkspaceManagement WorkspaceManagement
		{
			get
			{
				IWorkspaceManagement result;
				if ((result = this.workspaceManagement) == null)
				{
					result = (this.workspaceManagement = (this.componentFramework.GetService(typeof(IWorkspaceManagement)) as IWorkspaceManagement));
				}
				return result;
			}
		}

		public override Syritia.Components.CommandStates GetCommandState(object context, params object[] parameters)
		{
			IWorkspaceManagement workspaceManagement = this.WorkspaceManagement;
			// A missing workspace service or active workspace makes the left side null, which
			// gives None. Only an exact "WorkspaceAdministration" system name gives Available.
			return workspaceManagement?.ActiveWorkspace?.SystemName != "WorkspaceAdministration" ? Syritia.Components.CommandStates.None : Syritia.Components.CommandStates.Available;
		}

		protected bool IsValidParameter(object[] parameters)
		{
			// Requires exactly one argument, and it must be an IBundleSettings. A null array, zero
			// arguments or two arguments all give false.
			bool hasWrongParameterCount = parameters == null || parameters.Length != 1;
			return !hasWrongParameterCount && parameters[0] is IBundleSettings;
		}

		protected void OpenBundleManager(BundleManagerViewModel viewModel, IBundleSettings settings)
		{
			BundleManagerView bundleManager = new BundleManagerView(viewModel);
			IEditorFrame2 editorFrame = this.UiFramework.OpenEditorWindow(".updateBundle", bundleManager);
			editorFrame.IconName = "UpdateBundleEditor";
			editorFrame.Caption = settings.DisplayName;
			editorFrame.Closed += this.OnFrameClosed;
			// One handler is added per opened frame and removed per closed frame in OnFrameClosed,
			// so each open bundle editor holds exactly one subscription.
			this.WorkspaceManagement.WorkspaceLoaded += this.OnWorkspaceLoaded;
			editorFrame.EndInit();
			this.EditorFrameContainer.Add(editorFrame);
			// Reserve pairs the frame with the view model's settings. Release in OnFrameClosed
			// drops that pair again.
			this.OpenedBundleProvider.Reserve(editorFrame, viewModel.Settings);
			// Returns to the generator the name carried by the changing event. The caption is
			// updated separately through DisplayNameChanged.
			settings.DisplayNameChanging += delegate(object s, NameEventArgs e)
			{
				this.BundleNameGenerator.Release(e.Name);
			};
			settings.DisplayNameChanged += delegate(object s, NameEventArgs e)
			{
				editorFrame.Caption = e.Name;
			};
		}

		private void OnFrameClosed(object sender, EventArgs e)
		{
			IEditorFrame2 editorFrame = sender as IEditorFrame2;
			if (editorFrame != null)
			{
				this.OpenedBundleProvider.Release(editorFrame);
				// The caption tracks the latest display name through the DisplayNameChanged
				// handler, so the name released here is the bundle's current name.
				this.BundleNameGenerator.Release(editorFrame.Caption);
				editorFrame.Closed -= this.OnFrameClosed;
				this.WorkspaceManagement.WorkspaceLoaded -= this.OnWorkspaceLoaded;
				this.EditorFrameContainer.Remove(editorFrame);
			}
		}

		[SonarSuppression("S1309", "S1172")]
		private void OnWorkspaceLoaded(object sender, WorkspaceEventArgs e)
		{
			// Loading administration shows hidden bundle frames, and loading programming hides
			// visible ones. Any other workspace leaves visibility unchanged.
			if ("WorkspaceAdministration".Equals(e.Workspace.SystemName, StringComparison.OrdinalIgnoreCase) && this.EditorFrameContainer.IsAnyHidden())
			{
				this.EditorFrameContainer.SetVisibility(true);
			}
			else
			{
				if ("WorkspaceProgramming".Equals(e.Workspace.SystemName, StringComparison.OrdinalIgnoreCase) && this.EditorFrameContainer.IsAnyVisible())
				{
					this.EditorFrameContainer.SetVisibility(false);
				}
			}
		}

		protected const string DocumentType = ".updateBundle";

		private readonly ISyritiaComponentFramework componentFramework;

		private readonly IOpenedBundleProvider openedBundleProvider;

		private ISyritiaCommandManager syritiaCommandManager;

		private IUIFramework2 uiFramework;

		private IWorkspaceManagement workspaceManagement;
	}
}
