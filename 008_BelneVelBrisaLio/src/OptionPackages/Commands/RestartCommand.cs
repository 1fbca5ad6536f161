/*
 * Shuts the application down for a restart in three steps. It disposes the loaded option catalog
 * of every installed option in every profile, closes the profile manager view if it is closable,
 * then asks the extension manager to close the application.
 */
using System;
using System.Linq;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.BrisaLio.OptionPackages.ViewModels;

namespace BelneVel.BrisaLio.OptionPackages.Commands
{
    public class RestartCommand : ParameterlessCommandBase
    {
        private readonly IExtensionManager extensionManager;
        private readonly ProfileManagerViewModel profileManagerViewModel;

        public RestartCommand(ProfileManagerViewModel profileManagerViewModel, IExtensionManager extensionManager)
        {
            this.profileManagerViewModel = profileManagerViewModel;
            this.extensionManager = extensionManager;
        }

        public override void Execute()
        {
            var view = profileManagerViewModel.View as BelneVel.Common.WorkVisual.IClosableView;
            // A null catalog passes the cast and is skipped by ?.; a non-null catalog that does
            // not implement IDisposable makes the cast throw.
            foreach (var option in profileManagerViewModel.Profiles.SelectMany(profile => profile.InstalledOptions))
            {
                ((IDisposable)option.LoadedOptionCatalog)?.Dispose();
            }

            if (view != null)
            {
                view.Close();
            }

            // When profile management is hidden, null is passed instead of the open project.
            extensionManager.CloseApplication(true, profileManagerViewModel.HideProfileManagement ? null : profileManagerViewModel.OpenProject);
        }
    }
}
