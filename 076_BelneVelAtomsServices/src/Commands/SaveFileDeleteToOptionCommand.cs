/*
 * Stores a list of file path deletes on an option description by passing both to
 * FilePathDeletesAccessor when the command runs.
 */
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.FileDelete;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Data;
using System.Collections.Generic;

namespace BelneVel.AtomsServices.Commands
{
  /// <summary>
  /// Command to save the file delete of a specific option..
  /// </summary>
  public class SaveFileDeleteToOptionCommand : CommandBase, ISaveFileDeleteToOptionCommand
  {
    /// <summary>
    /// These fields are set only through Execute and stay null on a run that does not go through
    /// that overload.
    /// </summary>
    private IList<DependencyFileInfoContainer<string>> filePathDeletes;
    private IOptionDescription optionDescription;

    public SaveFileDeleteToOptionCommand(IObjectStore objectStore)
      : base(objectStore)
    {
    }

    public void Execute(IOptionDescription optionDescription, IList<DependencyFileInfoContainer<string>> filePathDeletes)
    {
      this.filePathDeletes = filePathDeletes;
      this.optionDescription = optionDescription;
      this.Execute();
    }

    public override string CommandName
    {
      get { return "BelneVel.SaveFileDeleteToOptionCommand"; }
    }

    protected override void DoExecute()
    {
      // No null checks happen here; the arguments go to the accessor exactly as Execute received
      // them.
      FilePathDeletesAccessor.CreateFilePathDeletes(this.optionDescription, this.filePathDeletes);
    }
  }
}
