namespace Syritia.SignalConnection
{
  /// <summary>
  /// Service of a signal provider that gives its signals their addresses; a provider offers it through its
  /// <see cref="System.IServiceProvider"/>.
  /// </summary>
  public interface IAddressService
  {
  }
}
