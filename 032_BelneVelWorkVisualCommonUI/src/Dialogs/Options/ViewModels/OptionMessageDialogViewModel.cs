using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows.Input;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.AtomsServices.OptionHandling.Enums;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Windows;
using BelneVel.WorkVisualCommonUI.Dialogs.Options.Commands;

namespace BelneVel.WorkVisualCommonUI.Dialogs.Options.ViewModels
{
  /// <summary>
  /// Shows information about the operations done by the <see cref="IOptionService"/> and possible errors.
  /// </summary>
  public class OptionMessageDialogViewModel : NotifyPropertyChanged
  {
    private bool shouldRestoreHistoryMessageBeShown;

    private bool? useHistory;

    public OptionMessageDialogViewModel()
    {
      this.OptionInstructionAdapters = new List<OptionAdapterBase>();
      // The command receives this view model, so it can act on the dialog's own adapter list.
      this.RefreshOptionInstructionAdaptersCommand = new RefreshOptionInstructionAdaptersCommand(this);
    }

    /// <summary>
    /// Gets or sets a value containing info about whether the install options scenario ran successfully.
    /// </summary>
    public string HeaderCaption { get; set; }

    /// <summary>
    /// Returns the Title suffixed with a dot if it doesn't already end with one.
    /// </summary>
    public string HeaderTitle => Title.EndsWith(".") ? Title : "{0}.".FormatInvariant(Title);

    /// <summary>
    /// Gets or sets a value indicating whether the dialog should be blocking (<see langword="true"/>) or non-blocking (<see langword="false"/>).
    /// </summary>
    public bool IsBlocking { get; set; }

    public IList<OptionAdapterBase> OptionInstructionAdapters { get; private set; }

    public ICommand RefreshOptionInstructionAdaptersCommand { get; private set; }

    public HistoryRestoreType RestoreHistoryType { get; set; }

    public bool ShouldRestoreHistoryMessageBeShown
    {
      get => this.shouldRestoreHistoryMessageBeShown;
      set
      {
        if (this.shouldRestoreHistoryMessageBeShown == value)
        {
          return;
        }

        this.shouldRestoreHistoryMessageBeShown = value;
        this.FirePropertyChanged(() => this.ShouldRestoreHistoryMessageBeShown);
      }
    }

    public string Title { get; set; }

    public bool? UseHistory
    {
      get => this.useHistory;
      set
      {
        // Because the setter returns early when the value is unchanged, no notification is raised
        // on a repeated assignment.
        if (this.useHistory == value)
        {
          return;
        }

        this.useHistory = value;
        this.FirePropertyChanged(() => this.UseHistory);
        // ShowRestore is derived from UseHistory, so it is notified here too.
        this.FirePropertyChanged(() => this.ShowRestore);
      }
    }

    /// <summary>
    /// True if modification history not exists.
    /// </summary>
    public bool IsUpdate { get; set; }

    /// <summary>
    /// Indicates if the restore options shoud be shown in the dialog
    /// </summary>
    public bool ShowRestore => (UseHistory.HasValue && UseHistory.Value) || IsUpdate;
  }
}
