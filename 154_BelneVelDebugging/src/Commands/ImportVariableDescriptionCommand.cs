/*
 * Replaces the current watch list with variable descriptions read from a user-chosen INI file.
 * Visibility uses the same WatchWindow and current variable service check as the export command.
 * On execute, the service is cleared without saving, the descriptions read through
 * ConfigMonIniPersistence are added, and every group filter is selected. Any failure inside the
 * try block is logged and shown to the user.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.AFApplicationCore;
using BelneVel.Controls.MessageBox;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.Debugging.Properties;
using BelneVel.Debugging.Watch;
using MessageBox = System.Windows.MessageBox;

namespace BelneVel.Debugging.Commands
{
    public class ImportVariableDescriptionCommand : Command
    {
        private IOutputWindow traceLogger;

        public ImportVariableDescriptionCommand()
        {
            OriginalName = "BelneVel.ImportVariableDescription";
        }

        public IOutputWindow TraceLogger
        {
            get
            {
                return traceLogger ?? (traceLogger = OutputWindow.GetInstance("BelneVel.Debugging"));
            }
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            WatchWindow window = context as WatchWindow;

            if (window == null)
            {
                return CommandStates.Invisible;
            }

            if (window.ViewModel.CurrentVariableServiceViewModel == null)
            {
                return CommandStates.Invisible;
            }

            return CommandStates.Enabled;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            // A safe cast, so a context that is not a WatchWindow makes the command return without
            // showing a dialog.
            WatchWindow window = context as WatchWindow;

            if (window == null)
            {
                return;
            }

            OpenFileDialog r = new OpenFileDialog()
            {
                Filter = string.Format("{0} (*.ini)|*.ini", Properties.Resources.IniFiles)
            };

            try
            {
                if (r.ShowDialog() == DialogResult.OK)
                {
                    string path = r.FileName;
                    // Both stream factories open the existing file with FileMode.Open, which
                    // throws if the file no longer exists when a stream is requested.
                    var persistence = new ConfigMonIniPersistence(() => new FileStream(path, FileMode.Open, FileAccess.Read), () => new FileStream(path, FileMode.Open, FileAccess.Write));
                    IVariableService service = window.ViewModel.CurrentVariableServiceViewModel.VariableService;
                    // The clear runs before persistence.Read() is evaluated as the next call's
                    // argument, so a read error leaves the watch list empty. Passing false keeps
                    // the clear itself from being persisted.
                    service.ClearVariables(false);
                    service.AddVariableRange(persistence.Read());
                    // Marks every group filter as selected once the imported variables are added.
                    window.ViewModel.CurrentVariableServiceViewModel.GroupFilter.ForEach(f => f.IsSelected = true);
                }
            }
            catch (Exception ex)
            {
                // Logs the selected path and the full exception, then shows the error box.
                TraceLogger.Error(string.Format("Error while reading the file {0}", r.FileName));
                TraceLogger.Error(ex.ToString());
                ShowMessageBox(Properties.Resources.ImportVariableDescriptionError, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private static void ShowMessageBox(string text, MessageBoxButton buttons, MessageBoxImage icon)
        {
            LandaliaMessageBoxViewModel viewModel = new LandaliaMessageBoxViewModel(text, "WorkVisual", buttons, icon);
            TheApplication.ShowWpfDialog(new LandaliaMessageBoxDialog
            {
                DataContext = viewModel,
            });
        }
    }
}
