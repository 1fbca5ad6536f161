/*
 * Prepares the read-only texts, sorted error list and log-file command for a dialog that reports
 * the results of option file manipulations or file updates. The constructor chooses the title,
 * caption format and footer link text from the ManipulationType, then fills in the caption with
 * the option's identifier and version. All properties are set only in the constructor and raise no
 * change notifications.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

using Syritia.Components;

using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Windows.Input;

using UIResources = BelneVel.WorkVisualCommonUI.Properties.Resources;

namespace BelneVel.WorkVisualCommonUI.Dialogs.Options.ViewModels
{
    public class FileManipulationsMessagesDialogViewModel
    {
        public FileManipulationsMessagesDialogViewModel(ManipulationType manipulationType, IOptionDescription optionDescription, IEnumerable<FileManipulationError> errors, string logFilePath, FileManipulationActionType? actionType = null)
        {
            // actionType is only required for FileManipulations, where it selects the install or
            // uninstall caption. For FileUpdate it is ignored.
            if (manipulationType == ManipulationType.FileManipulations && !actionType.HasValue)
            {
                throw new ArgumentNullException("actionType");
            }
            
            string headerCaptionResource;
            switch (manipulationType)
            {
                case ManipulationType.FileManipulations:
                    HeaderTitle = UIResources.FileManipulationsMessagesDialogHeaderTitle;
                    headerCaptionResource = (actionType.Value == FileManipulationActionType.Install)
                        ? UIResources.FileManipulationsMessagesDialogInstallHeaderCaption
                        : UIResources.FileManipulationsMessagesDialogUninstallHeaderCaption;
                    LogFileHyperLink = UIResources.FileManipulationsMessagesDialogFooterLink;
                    break;
                case ManipulationType.FileUpdate:
                    HeaderTitle = UIResources.FileUpdateMessagesDialogHeaderTitle;
                    headerCaptionResource = UIResources.FileUpdateMessagesDialogUpdateHeaderCaption;
                    LogFileHyperLink = UIResources.FileUpdateMessagesDialogFooterLink;
                    break;
                default:
                    throw new InvalidEnumArgumentException("manipulationType", (int) manipulationType, typeof (ManipulationType));
            }

            // Errors are listed in ascending Severity order. OrderBy is stable, so errors with
            // equal severity keep their input order.
            IOrderedEnumerable<FileManipulationError> sortedMessageDetails = errors.OrderBy(x => x.Severity);
            MessageDetails = new ObservableCollection<FileManipulationError>(sortedMessageDetails);
            // The caption resource receives the identifier as {0} and the normalized minimum
            // version cut to three components as {1}, for example "1.2.3".
            HeaderCaption = String.Format(headerCaptionResource, optionDescription.Identifier, optionDescription.MinVersion.NormalizeVersion().ToString(3));
            LogFilePath = logFilePath;

            // CanExecute checks the file on disk at each query, so the link is enabled only while
            // the log file exists and is non-empty. Execute opens the file through Process.Start
            // with its associated program.
            OpenLogFileCommand = new RelayCommand(x => System.Diagnostics.Process.Start(LogFilePath), x => HasLogFileEntries(logFilePath));
        }

        private static bool HasLogFileEntries(string logFilePath)
        {
            if (!System.IO.File.Exists(logFilePath))
            {
                return false;
            }

            // A file that exists but is empty counts as having no entries.
            return new System.IO.FileInfo(logFilePath).Length > 0;
        }

        public string HeaderCaption { get; private set; }

        public string HeaderTitle { get; private set; }

        public string LogFileHyperLink { get; private set; }

        public string LogFilePath { get; private set; }

        public ObservableCollection<FileManipulationError> MessageDetails { get; private set; }

        public ICommand OpenLogFileCommand { get; private set; }
    }
}
