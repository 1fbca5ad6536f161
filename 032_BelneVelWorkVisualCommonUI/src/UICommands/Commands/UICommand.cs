using Syritia.ObjectStore;
using BelneVel.AtomsServices.Interfaces;

namespace BelneVel.WorkVisualCommonUI.UICommands.Commands
{
  /// <summary>
  ///   Extended ICommand interface from CommandService to help with undo and redo
  /// </summary>
  public abstract class UICommand : Syritia.ObjectStore.CommandBase
  {   

    #region fields
    
    /// <summary>
    /// The field starts empty and is filled on first use of CommandProvider, then reused.
    /// </summary>
    private ICommandProvider commandProvider;
    
    #endregion

    #region Constructors

    protected UICommand(IObjectStore objectStore)
      : base(objectStore)
    {
    }

    #endregion Constructors

    #region properties
    /// <summary>
    ///   Gets CommandProvider.
    /// </summary>
    public ICommandProvider CommandProvider => commandProvider ?? (commandProvider = ObjectStore.GetService<ICommandProvider>());

    /// <summary>
    ///   Gets the command name - usually used as the identifier for the command
    /// </summary>
    public override string CommandName => GetType().Name;

    #endregion
  }
}
