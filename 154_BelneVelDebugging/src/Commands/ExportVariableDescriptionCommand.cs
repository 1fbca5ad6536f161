/*
 * Exports the watch window's current variable descriptions to an INI file the user picks. The
 * command is visible only for a WatchWindow whose view model has a current variable service.
 * Execution asks for a target file, collects the descriptions and writes them through
 * ConfigMonIniPersistence. Any write failure is logged and reported to the user.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.AFApplicationCore;
using BelneVel.Controls.MessageBox;
using BelneVel.CoreUtil.Logging;
using BelneVel.Debugging.Properties;
using BelneVel.Debugging.Watch;
using MessageBox = System.Windows.MessageBox;

namespace BelneVel.Debugging.Commands
{
    public class ExportVariableDescriptionCommand : Command
    {
        private IOutputWindow traceLogger;

        public ExportVariableDescriptionCommand()
        {
            OriginalName = "BelneVel.ExportVariableDescription";
        }

        /// <summary>
        /// Created on first access from the shared "BelneVel.Debugging" output window and cached in
        /// the field afterwards.
        /// </summary>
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
            SaveFileDialog browser = new SaveFileDialog()
            {
                Filter = string.Format("{0} (*.ini)|*.ini", Properties.Resources.IniFiles),
                DefaultExt = "ini"
            };
            // Cancelling the dialog ends the command before any descriptions are collected or any
            // file is touched.
            if (browser.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // The direct cast assumes GetCommandState already confirmed a WatchWindow. This call
            // sits outside the try, so its exceptions are not caught by this command.
            var variableDescriptions = ((WatchWindow)context).GetCurrentVariableDescriptions();

            try
            {
                // File.Create truncates, so an existing file is fully replaced by the export.
                var persistence = new ConfigMonIniPersistence(() => File.Create(browser.FileName), () => File.Create(browser.FileName));
                persistence.Write(variableDescriptions);
            }
            catch (Exception ex)
            {
                // Logs the chosen path first, then the full exception text, before showing the
                // error box.
                TraceLogger.Error(string.Format("Error while writing the file {0}", browser.FileName));
                TraceLogger.Error(ex.ToString());
                ShowMessageBox(Properties.Resources.ImportVariableDescriptionError, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Wraps the text, buttons and icon in a message box view model and shows it through the
        /// application's WPF dialog host with a fixed caption.
        /// </summary>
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
