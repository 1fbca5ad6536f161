/*
 * Opens a new bundle in the bundle manager. The command is offered only for a single
 * IBundleSettings argument while the administration workspace is active. Execution builds a
 * BundleManagerViewModel from container services around those settings, opens it through the base
 * class and marks it modified.
 */
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.Controls.MessageBox;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.Update.UiBase;
using BelneVel.UpdateManager.BundleManagement;
using BelneVel.UpdateManager.BundleManagement.Model;
using BelneVel.UpdateManager.BundleManagement.ViewModel;
namespace BelneVel.UpdateManager.Commands.BundleManager
{
	[UsedImplicitly]
	public class CreateBundleCommand : BundleCommand
	{
		public CreateBundleCommand([NotNull] ISyritiaComponentFramework componentFramework, [NotNull] IExtendedContainer container) : base(componentFramework, container)
		{
			base.OriginalName = "UpdateBundleManager.CreateBundle";
		}

		public override Syritia.Components.CommandStates GetCommandState(object context, params object[] parameters)
		{
			// Parameter validity is checked first. Only after it passes does the base workspace
			// check choose between Available and None.
			return base.IsValidParameter(parameters) ? base.GetCommandState(context, parameters) : Syritia.Components.CommandStates.None;
		}

		protected override void OnExecute(object context, params object[] parameters)
		{
			if (base.IsValidParameter(parameters))
			{
				// The validity check accepts any IBundleSettings, but this cast needs the concrete
				// BundleSettings. Any other implementation throws InvalidCastException.
				BundleSettings settings = (BundleSettings)parameters[0];
				BundleManagerViewModel viewModel = new BundleManagerViewModel(this.Container.Resolve<IPackageProviderContainer>(), this.Container.Resolve<IOptionsOpener>(), this.Container.Resolve<IDispatcher>(), this.Container.Resolve<IBundlePersistence>(), this.Container.Resolve<ILandaliaMessageBoxLauncher>(), this.Container.Resolve<INameGeneratorContainer>(), settings, this.Container.Resolve<IBundleNameValidator>(), this.Container.Resolve<ITheApplication>());
				base.OpenBundleManager(viewModel, settings);
				// The flag is set after the editor has opened, so a freshly created bundle starts
				// out in the modified state.
				viewModel.IsModified = true;
			}
		}
	}
}
