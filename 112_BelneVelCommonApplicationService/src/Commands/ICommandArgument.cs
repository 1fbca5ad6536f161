namespace BelneVel.Common.ApplicationServices.Commands {
  /// <summary>
  /// Type-safe access to command argument information for use by dynamic instances (e.g. from menu files)
  /// </summary>
  public interface ICommandArgument {
    string Name
    {
      get;
    }

    /// <summary>
    /// Lets dynamic callers test a value's type before building the command call.
    /// </summary>
    System.Type ValueType
    {
      get;
    }

    bool IsRequired
    {
      get;
    }
  }
}
