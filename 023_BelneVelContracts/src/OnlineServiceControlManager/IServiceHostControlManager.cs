namespace BelneVel.Contracts.OnlineServiceControlManager
{
  /// <summary>
  /// Manages online services.
  /// </summary>
  public interface IServiceHostControlManager
  {
    /// <summary>
    /// Start online services.
    /// </summary>
    void Start();

    /// <summary>
    /// Stop online services.
    /// </summary>
    void Stop();
  }
}
