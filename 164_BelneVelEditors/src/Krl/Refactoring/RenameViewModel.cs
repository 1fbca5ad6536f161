using System.Windows.Input;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Editors.Properties;

namespace BelneVel.Editors.Krl.Refactoring
{
  using Resources = BelneVel.Editors.Properties.Resources;
  /// <summary>
  /// The view model for the rename element dialog
  /// </summary>
  public class RenameViewModel : NotifyPropertyChanged
  {
    private string newName;
    private string oldName;

    /// <summary>
    /// The option starts checked.
    /// </summary>
    private bool openInvolvedFiles = true;
    private ICommand renameCommand;
    private string title;

    public RenameViewModel(string title, string oldName, string newName)
    {
      this.newName = newName;
      this.title = title;
      this.oldName = oldName;
    }

    /// <summary>
    /// Gets the message for the renaming.
    /// </summary>
    public string ItemHeader
    {
      get { return Resources.NewName; }
    }

    /// <summary>
    /// Gets the reason why the item cannot be renamed.
    /// </summary>
    public string CanNotRenameReason
    {
      get
      {
        // Null when no action is set, so the message TextBlock collapses.
        return RenamingAction == null ? null : RenamingAction.CanNotRenameReason;
      }
    }

    /// <summary>
    /// Gets or sets the name of the source var.
    /// </summary>
    /// <value>The name of the source var.</value>
    public string NewName
    {
      get
      {
        return newName;
      }
      set
      {
        if (newName == value)
        {
          return;
        }
        newName = value;
        FirePropertyChanged(() => NewName);
      }
    }

    /// <summary>
    /// Gets or sets the name of the old var.
    /// </summary>
    /// <value>The name of the old var.</value>
    public string OldName
    {
      get
      {
        return oldName;
      }
      set
      {
        if (oldName == value)
        {
          return;
        }
        oldName = value;
        FirePropertyChanged(() => OldName);
      }
    }

    /// <summary>
    /// Executes the renaming.
    /// </summary>
    /// <value>The rename command.</value>
    public ICommand RenameCommand
    {
      get
      {
        // Created once and then reused, so every binding shares the same command instance.
        return renameCommand ?? (renameCommand = new RelayCommand(Rename, CanRename));
      }
    }

    /// <summary>
    /// Gets or sets the renaming action.
    /// </summary>
    /// <value>The renaming action.</value>
    public RenamingAction RenamingAction { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether open involved files.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if [open involved files]; otherwise, <c>false</c>.
    /// </value>
    public bool OpenInvolvedFiles
    {
      get
      {
        return openInvolvedFiles;
      }
      set
      {
        if (openInvolvedFiles == value)
        {
          return;
        }
        openInvolvedFiles = value;
        FirePropertyChanged(() => OpenInvolvedFiles);
      }
    }

    /// <summary>
    /// Gets the open file info text.
    /// </summary>
    public string OpenInvolvedFilesText
    {
      get { return Resources.OpenInvolvedFiles; }
    }

    /// <summary>
    /// Gets the result, to retrieve if the rename should be executed.
    /// </summary>
    public bool? Result { get; set; }

    /// <summary>
    /// Gets or sets the title.
    /// </summary>
    /// <value>The title.</value>
    public string Title
    {
      get
      {
        return title;
      }
      set
      {
        if (title == value)
        {
          return;
        }
        title = value;
        FirePropertyChanged(() => Title);
      }
    }

    /// <summary>
    /// Gets the window title.
    /// </summary>
    /// <value>
    /// The window title.
    /// </value>
    public string WindowTitle
    {
      get { return Resources.RenameWindowTitle; }
    }

    /// <summary>
    /// Gets or sets the view.
    /// </summary>
    /// <value>The view.</value>
    public IRenamerView View { get; set; }

    /// <summary>
    /// Runs each time the command's enabled state is queried. With no RenamingAction the command
    /// stays disabled and no reason is shown.
    /// </summary>
    private bool CanRename(object obj)
    {
      if (RenamingAction == null)
      {
        return false;
      }
      var canexecute = RenamingAction.CanRename(OldName, NewName);
      // The reason is set as a side effect of RenamingAction.CanRename, so it must be raised after
      // that call for the red message to show the current result.
      FirePropertyChanged(() => CanNotRenameReason);
      return canexecute;
    }

    /// <summary>
    /// Only collects the changes; files are edited later, when RenamingAction.Execute runs. Result
    /// stays null when no action is set. The view still closes, and OnClosing copies Result into
    /// DialogResult.
    /// </summary>
    private void Rename(object obj)
    {
      if (RenamingAction != null)
      {
        Result = RenamingAction.PrepareRename(OldName, NewName);
      }

      if (View != null)
      {
        View.Close();
      }
    }
  }
}
