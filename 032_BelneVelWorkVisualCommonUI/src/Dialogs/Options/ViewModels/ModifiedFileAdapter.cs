using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.AtomsServices.OptionHandling.Contracts.ModifiedFiles;

namespace BelneVel.WorkVisualCommonUI.Dialogs.Options.ViewModels
{
  /// <summary>
  /// One file an option operation changes, as listed in the option message dialog. A file with history
  /// available can be restored from it instead of being added, overwritten or manipulated.
  /// </summary>
  public class ModifiedFileAdapter
  {
    private readonly ModifiedFile modifiedFile;

    public ModifiedFileAdapter(ModifiedFile modifiedFile)
    {
      this.modifiedFile = modifiedFile;
    }

    public string Path => this.modifiedFile.Path;

    public ModificationType ModificationType => this.modifiedFile.ModificationType;

    public ExecutionTarget ExecutionTarget => this.modifiedFile.ExecutionTarget;

    public bool IsHistoryAvailable => this.modifiedFile.IsHistoryAvailable;

    public bool UseHistory => this.modifiedFile.UseHistory;

    public bool IsRestoreAddPossible => this.IsHistoryAvailable && this.ModificationType == ModificationType.Add;

    public bool IsRestoreOverwritePossible => this.IsHistoryAvailable && this.ModificationType == ModificationType.Overwrite;

    public bool IsRestoreManipulatePossible => this.IsHistoryAvailable && this.ModificationType == ModificationType.Manipulate;

    public bool IsRestoreRemove => this.IsHistoryAvailable && this.ModificationType == ModificationType.Remove;
  }
}
