using System;
using System.Collections.Generic;
using System.Linq;

using Syritia.Components;

using BelneVel.AFApplicationCore;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.OptionHandling.CommandBehavior;
using BelneVel.AtomsServices.OptionHandling.FileManipulations;
using BelneVel.WorkVisualCommonUI.Dialogs.Options.ViewModels;
using BelneVel.WorkVisualCommonUI.Dialogs.Options.Views;

namespace BelneVel.WorkVisualCommonUI.Dialogs.Options.Behavior
{
  /// <summary>
  /// Implementation of the IOptionCommandBehavior for the OptionCommand class which is used in the ReplaceOptionsDialog
  /// and displays all warnings and errors (of the FileManipulationErrors) occurred in the FileManipulationsMessagesDialog.
  /// </summary>
  public class OptionCommandDialogBehavior : IOptionCommandBehavior
  {
    /// <summary>
    /// Saves the type of the executed action
    /// </summary>
    private readonly FileManipulationActionType manipulationActionType;

    /// <summary>
    /// Initializes a new instance of the <see cref="OptionCommandDialogBehavior"/> class.
    /// </summary>
    /// <param name="actionType">The executed action type</param>
    public OptionCommandDialogBehavior(FileManipulationActionType actionType)
    {
      // Stored here and handed to the dialog view model when errors are reported.
      this.manipulationActionType = actionType;
    }

    /// <summary>
    /// Handles the occurred FileManipulationErrors both by Logging them and displaying all warning and error messages
    /// in the FileManipulationMessagesDialog which allows collapsing/expanding them as well as exporting them to the clipboard of the OS.
    /// </summary>
    /// <param name="optionDescription">The option description of the ReplaceOptionsDialog or Hmishell: the object for all the option sources and current item settings</param>
    /// <param name="errors">All warnings and errors occurred during the file manipulation</param>
    /// <param name="manipulationLogFilePath">The file path to the log file about the occurred warnings and errors</param>
    /// <param name="actionType">The type of the executed action</param>
    public void FileManipulationErrorsOccurred(IOptionDescription optionDescription, ICollection<FileManipulationError> errors, string manipulationLogFilePath, FileManipulationActionType actionType)
    {
      // Information entries are dropped, so only warnings and errors are logged and shown. The
      // list is built once so that the logger and the dialog get the same entries.
      var manipulationErrors = errors.Where(x => !x.Severity.Equals(MessageSeverity.Information)).ToList();
      FileManipulationLogger.LogMessages(manipulationErrors, optionDescription, actionType);
      var messageInDialog = new FileManipulationsMessagesDialog(new FileManipulationsMessagesDialogViewModel(ManipulationType.FileManipulations, optionDescription, manipulationErrors, manipulationLogFilePath, this.manipulationActionType));
      // Logging runs before the dialog is shown, so the messages reach the log however the dialog
      // is closed.
      TheApplication.ShowWpfDialog(messageInDialog);
    }
  }
}
