/*
 * Opens a Remote Desktop session for the single selected repository. If the repository's root
 * folder holds a .rdp file, mstsc opens that file. Otherwise, an option offered only while Ctrl
 * and Shift are both held, it stores credentials for the address of the active KrcConnectionTarget
 * with cmdkey and then connects mstsc to that address.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Syritia.Components;
using BelneVel.WorkOnline.Connections;
using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnlineWorkVisual.Commands
{
    public class RemoteDesktopCommand : TreeNodeCommand
    {
        public RemoteDesktopCommand(WorkOnlineWorkVisualComponent component) : base(component)
        {
            OriginalName = "BelneVel.RemoteDesktopCommand";
        }

        /// <summary>
        /// Checks run in this order: the command is hidden unless exactly one repository is
        /// selected, and visible when a .rdp file exists. Otherwise it is visible only when Ctrl
        /// and Shift are held together and the active connection target is a KrcConnectionTarget.
        /// </summary>
        protected override CommandStates GetCommandStateOverride(object context, object[] parameters)
        {
            var selectedFileRepository = GetSingleSelectedFileRepository(context);
            if (selectedFileRepository == null)
            {
                return CommandStates.Hidden;
            }

            // Is an RDP profile existing? Or do the Modifier keys helps?
            var rdpFile = GetRdpFile(selectedFileRepository);

            if ((rdpFile != null) && rdpFile.Exists)
            {
                return CommandStates.Visible;
            }

            // Both modifiers must be down; Ctrl alone or Shift alone hides the command.
            if ((Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control ||
                (Keyboard.Modifiers & ModifierKeys.Shift) != ModifierKeys.Shift)
            {
                return CommandStates.Hidden;
            }

            var connectionManager = (IConnectionManager) selectedFileRepository.GetService(typeof (IConnectionManager));
            if (connectionManager?.GetActiveConnectionTarget() is KrcConnectionTarget)
            {
                return CommandStates.Visible;
            }
            return CommandStates.Hidden;
        }

        /// <summary>
        /// Execution does not check the modifier keys again; without a .rdp file it goes straight
        /// to the active connection target.
        /// </summary>
        protected override void OnExecute(object context, params object[] parameters)
        {
            var fileRepository = GetSingleSelectedFileRepository(context);
            if (fileRepository != null)
            {
                var rdpFile = GetRdpFile(fileRepository);
                if (rdpFile != null && rdpFile.Exists)
                {
                    // The path is quoted so that a repository folder containing spaces reaches
                    // mstsc as one argument.
                    Process.Start("mstsc.exe", $"\"{rdpFile.FullName}\"");
                }
                else
                {
                    var connectionManager =
                            (IConnectionManager) fileRepository.GetService(typeof (IConnectionManager));
                    var selectedRepositoryConectionTarget =
                            connectionManager.GetActiveConnectionTarget() as KrcConnectionTarget;

                    if (selectedRepositoryConectionTarget != null)
                    {
                        StartRemoteDesktop(selectedRepositoryConectionTarget);
                    }
                }
            }
        }

        /// <summary>
        /// Searches only the top level of RootPath and returns the first *.rdp match, or null when
        /// there is none.
        /// </summary>
        private static FileInfo GetRdpFile(IFileRepository repository)
        {
            var repositoryDi = new DirectoryInfo(repository.RootPath);
            var rdpFile = repositoryDi.GetFiles("*.rdp").FirstOrDefault();
            return rdpFile;
        }

        /// <summary>
        /// Returns without starting anything when there is no base address, or when
        /// Uri.CheckHostName does not accept it as an IPv4, IPv6 or DNS name. Otherwise cmdkey
        /// stores generic credentials under TERMSRV/address, and mstsc then connects with /v:.
        /// </summary>
        private static void StartRemoteDesktop(KrcConnectionTarget activeConnectionTarget)
        {
            // Is a connection target existing?
            var ip = activeConnectionTarget?.DeviceInfo?.BaseAddress;

            if (ip == null)
            {
                return;
            }

            if (Uri.CheckHostName(ip) == UriHostNameType.Unknown)
            {
                return;
            }

            var args = new ProcessStartInfo
            {
                FileName = Environment.ExpandEnvironmentVariables(@"%SystemRoot%\system32\cmdkey.exe"),
                Arguments = $"/generic:TERMSRV/{ip} /user:USER_PLACEHOLDER /pass:PASSWORD_PLACEHOLDER"
            };
            var process = new Process { StartInfo = args };
            process.Start();
            Process.Start("mstsc.exe", "/v:" + ip);
        }

        /// <summary>
        /// Returns a repository only when the selection resolves to exactly one; zero or several
        /// give null, which hides the command and makes OnExecute do nothing.
        /// </summary>
        private IFileRepository GetSingleSelectedFileRepository(object context)
        {
            var selectedFileRepositories = GetFileRepositoryFromSelectedItems(context).ToArray();
            return selectedFileRepositories.Length == 1 ? selectedFileRepositories[0] : null;

        }
    }
}
