/*
 * Shows a warning message box naming targets that were not added. Each target appears as its
 * server name followed by its address in parentheses, or as the address alone when it has no
 * server name. The collection overload returns silently when the collection is empty. With exactly
 * one entry it hands off to the single-target overload. Otherwise it builds one bulleted message
 * under the shared header.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JetBrains.Annotations;
using Syritia.UIFramework.Dialogs;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Update.ClientUtils.RolloutManagement;

namespace BelneVel.UpdateManager.Utils
{
    [UsedImplicitly]
    public class AddControllerErrorDialog : IAddControllerErrorDialog
    {
        private readonly IMessageBox messageBox;

        public AddControllerErrorDialog([NotNull] IMessageBox messageBox)
        {
            this.messageBox = messageBox ?? throw new ArgumentNullException(nameof(messageBox));
        }

        /// <summary>
        /// A null collection throws; an empty one shows nothing at all.
        /// </summary>
        public void ShowError(ICollection<TargetConnectionInfo> notAdded)
        {
            if (notAdded == null)
            {
                throw new ArgumentNullException(nameof(notAdded));
            }

            if (!notAdded.Any())
            {
                return;
            }

            if (notAdded.Count == 1)
            {
                ShowError(notAdded.First());
            }
            else
            {
                // The message starts with the header text and a blank line, followed by one " - "
                // line per target, so three targets produce three bullet lines.
                StringBuilder warning = new StringBuilder(CommonResources.Controllers_NotAdded_Because_AlreadyHere + Environment.NewLine + Environment.NewLine);
                notAdded.ForEach(x => warning.AppendLine(" - " + ComputeDisplayText(x)));

                messageBox.Show(warning.ToString(), CommonResources.TargetsNotAddedHeader, MessageBoxButton.Ok, MessageBoxImage.Warning);
            }
        }

        public void ShowError(TargetConnectionInfo notAdded)
        {
            if (notAdded == null)
            {
                throw new ArgumentNullException(nameof(notAdded));
            }

            messageBox.Show(string.Format(CommonResources.SingleTargetNotAddedWarning, ComputeDisplayText(notAdded)), CommonResources.TargetsNotAddedHeader,
                            MessageBoxButton.Ok, MessageBoxImage.Warning);
        }

        /// <summary>
        /// Example: server name A with address B gives "A (B)"; a null or empty server name gives
        /// just "B".
        /// </summary>
        private static string ComputeDisplayText(TargetConnectionInfo connectionInfo)
        {
            if (!string.IsNullOrEmpty(connectionInfo.ServerName))
            {
                return connectionInfo.ServerName + " (" + connectionInfo.Address + ")";
            }

            return connectionInfo.Address;
        }
    }
}
