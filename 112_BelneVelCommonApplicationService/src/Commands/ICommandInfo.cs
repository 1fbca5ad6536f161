using Syritia.Components;

namespace BelneVel.Common.ApplicationServices.Commands {
  /// <summary>
  /// A command known to the command manager, with its declared arguments.
  /// </summary>
  public interface ICommandInfo {
    string SystemName {
      get;
    }

    /// <summary>
    /// The declared arguments in order of appearance; null when the command declares none.
    /// </summary>
    ICommandArgument[] Arguments {
      get;
    }

    CommandStates GetCommandState(object context, params object[] parameters);

    void Execute(object context, params object[] parameters);

    /// <summary>
    /// Gets the state for a validated call; not enabled if the call requires a right the user does not have.
    /// </summary>
    CommandStates GetCommandStateForCall(CommandCall call, object context);

    void ExecuteCall(CommandCall call, object context);
  }
}
