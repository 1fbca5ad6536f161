/*
 * Opens a bundle for editing from the BundleSettings passed as the first command parameter. If an
 * editor with the same display name is already open, that editor is activated instead. Otherwise a
 * view model is built from container services, the manager window is opened, and the stored
 * instruction set is loaded from the settings' original file path and shown.
 */
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.Controls.MessageBox;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.Update.Core;
using BelneVel.Update.UiBase;
using BelneVel.UpdateManager.BundleManagement;
using BelneVel.UpdateManager.BundleManagement.Model;
using BelneVel.UpdateManager.BundleManagement.ViewModel;

namespace BelneVel.UpdateManager.Commands.BundleManager
{
    [UsedImplicitly]
    public class LoadBundleCommand : BundleCommand
    {
        public LoadBundleCommand([NotNull] ISyritiaComponentFramework componentFramework, IExtendedContainer container)
            : base(componentFramework, container)
        {
            OriginalName = "UpdateBundleManager.LoadBundle";
        }

        /// <summary>
        /// Invalid parameters hide the command rather than just disabling it.
        /// </summary>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            if (!IsValidParameter(parameters))
            {
                return CommandStates.Invisible;
            }

            return base.GetCommandState(context, parameters);
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            if (!IsValidParameter(parameters))
            {
                return;
            }

            var settings = (BundleSettings)parameters[0];

            // Activating the existing editor avoids a second editor with the same caption
            // reloading the same file.
            if (EditorFrameContainer.TryActivateEditor(settings.DisplayName))
            {
                return;
            }

            var bundleViewModel = new BundleManagerViewModel(
                Container.Resolve<IPackageProviderContainer>(),
                Container.Resolve<IOptionsOpener>(),
                Container.Resolve<IDispatcher>(),
                Container.Resolve<IBundlePersistence>(),
                Container.Resolve<ILandaliaMessageBoxLauncher>(),
                Container.Resolve<INameGeneratorContainer>(),
                settings,
                Container.Resolve<IBundleNameValidator>(),
                Container.Resolve<ITheApplication>());

            // The window opens before the file is read. If Load returns null, it stays open
            // without any loaded instructions.
            OpenBundleManager(bundleViewModel, settings);
            IUpdateInstructionSet instructionSet = Container.Resolve<IBundlePersistence>().Load(settings.OriginalFilePath);

            if (instructionSet != null)
            {
                bundleViewModel.Show(instructionSet);
                // Cleared after Show so that a freshly loaded bundle starts out unmodified.
                bundleViewModel.IsModified = false;
            }
        }
    }
}
