/*
 * Saves a set of either-option dependencies onto an option description. Execute stores both values
 * and runs the command, and DoExecute passes them to EitherOptionDependencyAccessor.
 */
using System.Collections.Generic;
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.EitherOptionDependency;
using BelneVel.AtomsServices.OptionHandling.EitherOptionDependencies;

namespace BelneVel.AtomsServices.Commands
{
  /// <summary>
  /// Command to save the either option dependency to a specific option.
  /// </summary>
  public class SetEitherOptionDependencyToOptionCommand : CommandBase, ISetEitherOptionDependencyToOptionCommand
  {
    public SetEitherOptionDependencyToOptionCommand(IObjectStore objectStore)
      : base(objectStore)
    {
    }

    /// <summary>
    /// Both properties are public and settable, so they can also be assigned directly before a
    /// plain Execute call.
    /// </summary>
    public IEnumerable<EitherOptionDependency> EitherOptionDependencies { get; set; }
    public IOptionDescription OptionDescription { get; set; }

    public void Execute(IEnumerable<EitherOptionDependency> eitherOptionDependencies, IOptionDescription optionDescription)
    {
      this.EitherOptionDependencies = eitherOptionDependencies;
      this.OptionDescription = optionDescription;
      this.Execute();
    }

    public override string CommandName
    {
      get { return "BelneVel.SetEitherOptionDependencyToOptionCommand"; }
    }

    protected override void DoExecute()
    {
      // No null checks happen here; the accessor receives the properties unchanged, in the order
      // dependencies first and then description.
      EitherOptionDependencyAccessor.SetEitherOptionDependencies(this.EitherOptionDependencies, this.OptionDescription);
    }
  }
}
