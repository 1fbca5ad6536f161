namespace BelneVel.WorkVisualCommonUI.Dialogs.Options.ViewModels
{
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Linq;

  /// <summary>
  /// View model of the dialog listing the option packages recovered from earlier program
  /// versions, grouped by version, and the folder they were copied to.
  /// </summary>
  public class RecoverOptionsDialogViewModel
  {
    public RecoverOptionsDialogViewModel(IEnumerable<RecoverOptionsWorkVisualVersionAdapter> workVisualVersions, string recoveredOptionsFolder, string recoveredOptionsFolderName)
    {
      this.WorkVisualVersions = new ObservableCollection<RecoverOptionsWorkVisualVersionAdapter>(workVisualVersions ?? Enumerable.Empty<RecoverOptionsWorkVisualVersionAdapter>());
      this.RecoveredOptionsFolder = recoveredOptionsFolder;
      this.RecoveredOptionsFolderName = recoveredOptionsFolderName;
    }

    /// <summary>
    /// Gets the earlier versions with the options recovered from each.
    /// </summary>
    public ObservableCollection<RecoverOptionsWorkVisualVersionAdapter> WorkVisualVersions { get; }

    /// <summary>
    /// Gets the number of recovered options.
    /// </summary>
    public int OptionCount => this.WorkVisualVersions.Sum(version => version.OptionCount);

    /// <summary>
    /// Gets the full path of the folder the options were copied to.
    /// </summary>
    public string RecoveredOptionsFolder { get; }

    /// <summary>
    /// Gets the name of that folder.
    /// </summary>
    public string RecoveredOptionsFolderName { get; }
  }
}
