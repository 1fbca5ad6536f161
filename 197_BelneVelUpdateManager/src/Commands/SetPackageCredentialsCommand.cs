/*
 * Lets the user edit the basic-authentication credentials used to download packages for the
 * current rollout. OnExecute copies the rollout's download credentials and adds an empty
 * credential for each package folder in the instruction file that has none yet. It shows the list
 * in a dialog and, on confirmation, replaces the rollout's credentials with the entries that have
 * a user name. The folders come from ReadInstructionFile, GetValidDirectories and
 * TryAddDownloadUrl, which parse each package download URL and keep its folder part. The command
 * is only enabled in the rollout manager, for scatter-job instruction files provisioned from a
 * file server.
 */
using System;
using Syritia.Components;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.Update.ClientUtils;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.Update.Core;
using BelneVel.Update.Core.Credentials;
using BelneVel.UpdateManager.BundleManagement;
using BelneVel.UpdateManager.BundleManagement.Model;
using BelneVel.UpdateManager.RolloutManagement.View;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;
using BelneVel.UpdateManager.Utils;
using System.Collections.Generic;
using System.Linq;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.UpdateManager.RolloutManagement;

namespace BelneVel.UpdateManager.Commands
{
    internal class SetPackageCredentialsCommand : RolloutCommand
    {
        private readonly IFile fileHandler;
        private readonly ICommandMediator mediator;
        private readonly ITheApplication theApplication;

        public SetPackageCredentialsCommand([NotNull] IUIFramework2 uiFramework, [NotNull] ICommandMediator mediator,
            [NotNull] IFile fileHandler, [NotNull] ITheApplication theApplication)
            : base(uiFramework)
        {
            this.mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            this.fileHandler = fileHandler ?? throw new ArgumentNullException(nameof(fileHandler));
            this.theApplication = theApplication ?? throw new ArgumentNullException(nameof(theApplication));

            OriginalName = "UpdateManager.SetPackageCredentials";
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            var rollout = mediator.GetRollout();
            // All three must hold: the rollout manager view, an instruction file name ending in
            // the scatter job extension, and file-server package provisioning.
            if (mediator.IsRolloutManager() && rollout.InstructionFile.EndsWith(BundleFileExtension.ScatterJobExtension)
                && rollout.Settings.PackageProvisioningMethod == PackageProvisionMethod.FileServer)
                return CommandStates.Executable;

            return CommandStates.Disabled;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            var rollout = mediator.GetRollout();
            // Because the credentials are copied into a new list, the merge below adds to this
            // list, not to the rollout's own collection. The rollout only changes when the dialog
            // is accepted.
            var currentCredentials = new List<ICredential>(rollout.Settings.DownloadCredentials);
            var bundleCredentials = ReadCredentialsFromBundle(rollout.InstructionFile);
            var updatedCredentials = UpdateCredentials(currentCredentials, bundleCredentials);

            var dialogViewModel = new PackageCredentialDialogViewModel(updatedCredentials, rollout);
            var dialog = new PackageCredentialDialog(dialogViewModel);

            // ShowDialog returns a nullable bool, so only an explicit true saves; false or null
            // leaves the credentials unchanged.
            if (theApplication.ShowDialog(dialog) == true)
            {
                rollout.Settings.DownloadCredentials = GetFilledCredentialsFromDialog(dialogViewModel);
            }
        }

        /// <summary>
        /// Resolving "." against the URL gives the folder that contains it, and forward slashes
        /// then become backslashes. For example, a URL whose path ends in /pkgs/a/setup.exe gives
        /// one ending in /pkgs/a/ before the slashes are replaced.
        /// </summary>
        private static string GetDownloadFolder(Uri downloadUri) => new Uri(downloadUri, ".").OriginalString.Replace("/", "\\");

        private static IEnumerable<ICredential> GetFilledCredentialsFromDialog(
            PackageCredentialDialogViewModel dialogViewModel)
        {
            var newCredentials = new List<ICredential>();

            // Entries with a blank user name are dropped, so clearing a user name in the dialog
            // removes that credential. A null password is stored as an empty string.
            newCredentials.AddRange(dialogViewModel.CredentialViewModels.Where(x => !string.IsNullOrWhiteSpace(x.Options.UserName))
                .Select(x => new Credential(AuthenticationTypes.BasicAuthentication, x.DownloadUrl, x.Options.UserName ?? "", x.Options.Password ?? "")));

            return newCredentials;
        }

        private static IList<ICredential> UpdateCredentials(IList<ICredential> currentCredentials, IList<ICredential> bundleCredentials)
        {
            foreach (var bundleCredential in bundleCredentials)
            {
                // A bundle credential is only added when no current credential has an equal
                // BaseUrl, so credentials the user already filled in win over the empty bundle
                // ones.
                if (!currentCredentials.Any(c => c.BaseUrl.Equals(bundleCredential.BaseUrl)))
                {
                    currentCredentials.Add(bundleCredential);
                }
            }

            return currentCredentials;
        }

        private IEnumerable<string> GetValidDirectories(IUpdateInstructionSet updateInstructionSet)
        {
            var directories = new List<string>();

            // Instructions without a package, or with a blank download URL, are skipped before any
            // parsing.
            updateInstructionSet.Instructions
                .Where(i => !string.IsNullOrWhiteSpace(i.Package?.DownloadUrl))
                .ForEach(instruction =>
                {
                    TryAddDownloadUrl(instruction.Package.DownloadUrl, directories);
                });

            return directories;
        }

        private bool IsJson(string data)
        {
            data = data.Trim();

            // Only the first and last non-whitespace characters are checked. For example, "  [1,2]
            // " counts as JSON, and anything else is loaded as XML.
            return (data.StartsWith("{") && data.EndsWith("}")) || (data.StartsWith("[") && data.EndsWith("]"));
        }

        private List<ICredential> ReadCredentialsFromBundle(string bundleFilePath)
        {
            var updateInstructionSet = ReadInstructionFile(bundleFilePath);

            var credentials = new List<ICredential>();
            if (updateInstructionSet != null)
            {
                // Each folder becomes a basic-authentication credential with an empty user name
                // and password for the user to fill in.
                credentials.AddRange(GetValidDirectories(updateInstructionSet)
                    .Select(baseUrl => new Credential(AuthenticationTypes.BasicAuthentication, baseUrl, string.Empty, string.Empty)));
            }

            return credentials;
        }

        private IUpdateInstructionSet ReadInstructionFile(string bundleFilePath)
        {
            // The text is read only to detect the format; the chosen loader then gets the file
            // path, not this text.
            var xmlContent = fileHandler.ReadAllText(bundleFilePath);

            if (!IsJson(xmlContent))
            {
                return UpdateInstructionSet.LoadFromXml(bundleFilePath);
            }

            return UpdateInstructionSet.LoadFromJson(bundleFilePath);
        }

        private void TryAddDownloadUrl(string downloadUrl, IList<string> directories)
        {
            try
            {
                var uri = new Uri(downloadUrl);
                if (ValidateDownloadUrl(uri))
                {
                    var folder = GetDownloadFolder(uri);
                    // Removes the trailing backslash left by GetDownloadFolder, so the duplicate
                    // check compares every folder in the same form.
                    folder = folder.TrimEnd('\\');
                    // Each folder is listed once, even when several packages share it.
                    if (!directories.Contains(folder))
                    {
                        directories.Add(folder);
                    }
                }
            }catch (UriFormatException)
            {
                // A URL that cannot be parsed is skipped without a message instead of failing the
                // whole command.
                return;
            }
        }

        private bool ValidateDownloadUrl(Uri downloadUri)
        {
            // Needs a path beyond the root whose last segment contains a dot. A path
            // /pkgs/setup.exe gives segments "/", "pkgs/" and "setup.exe" and passes; /pkgs/ ends
            // in "pkgs/" and fails; a bare host has only "/" and fails.
            return downloadUri.Segments.Length > 1 && downloadUri.Segments[downloadUri.Segments.Length - 1].Contains(".");
        }
    }
}
