namespace Syritia.SignalConnection
{
  /// <summary>
  /// Kind of a signal provider, by which the connection tool treats its signals.
  /// </summary>
  public enum ProviderType
  {
    /// <summary>An adapter of another tool's signals.</summary>
    Adapter,

    /// <summary>A program that generates its signals (the soft PLC).</summary>
    GeneratingProgram,

    /// <summary>The inputs/outputs of the controller view.</summary>
    ControllerViewInput,

    /// <summary>Variables of the controller linked to signals.</summary>
    LinkVariables,

    /// <summary>In/out pins of function blocks of a function chart.</summary>
    CfcFbInout,
  }
}
