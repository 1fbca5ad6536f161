namespace BelneVel.Contracts.OnlineServiceControlManager
{
  using System.Security.Cryptography.X509Certificates;

  /// <summary>
  /// This interface is used inside the services to set security settings.
  /// </summary>
  public interface IServiceSecurityConfiguration
  {
    /// <summary>
    /// Used to get the certificate for securing the message transfer
    /// </summary>
    X509Certificate2 Certificate { get; set; }
  }
}
