namespace Syritia.SignalConnection
{
  /// <summary>
  /// A signal of a fieldbus device.
  /// </summary>
  public interface IFieldbusSignal : IIOSignal
  {
    SignalAddress Address { get; }

    string DeviceName { get; }
  }
}
