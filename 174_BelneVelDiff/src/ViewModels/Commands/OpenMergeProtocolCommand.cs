/*
 * Opens the merge protocol file of a MergeControlViewModel with the shell's default program, and
 * writes the protocol first if the file is not there yet. Any failure inside the try is logged and
 * shown in an error message box instead of being thrown. Only a parameter of the wrong type
 * throws.
 */
using System;
using System.Diagnostics;
using System.IO;
using BelneVel.AFApplicationCore;
using BelneVel.CoreUtil.Logging;
using BelneVel.Diff.Components;
using BelneVel.Diff.Properties;
using BelneVel.Diff.ViewModels;

namespace BelneVel.Diff.ViewModels.Commands
{
    public class OpenMergeProtocolCommand : CommandBase
    {
        #region Overrides of CommandBase

        public override void Execute(object parameter)
        {
            var mergeControlViewModel = parameter as MergeControlViewModel;
            if(mergeControlViewModel == null)
                throw new InvalidOperationException("given parameter is not the merge control view model.");

            try
            {
                var filePath = Path.Combine(mergeControlViewModel.MergeProtocolDirectory, mergeControlViewModel.MergeProtocolFileName);

                // When the file is missing, the protocol is saved from MergeResult into
                // MergeProtocolDirectory, and the file SaveProtocol returns is opened.
                if (!File.Exists(filePath))
                {
                    var mergeProtocolWriter = new MergeProtocolWriter();
                    Process.Start(mergeProtocolWriter.SaveProtocol(mergeControlViewModel.MergeResult, mergeControlViewModel.MergeProtocolDirectory).FullName);
                }

                if(File.Exists(filePath))
                    Process.Start(filePath);
            }
            catch (Exception e)
            {
                DebugLogger.WriteError(e);
                LandaliaMessageBox.Show(Resources.OpenMergeProtocolCommandFailed + Environment.NewLine + e.Message, TheApplication.ProductName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        #endregion
    }
}
