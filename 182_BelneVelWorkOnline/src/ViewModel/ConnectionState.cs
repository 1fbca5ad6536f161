/*
 * Connection states; Connected and Offline alias Available and NotAvailable, sharing their values.
 */
namespace BelneVel.WorkOnline.ViewModel
{
  #region public enum ConnectionState
  public enum ConnectionState
  {
    NoConnection,
    Available,
    NotAvailable,
    DebuggerAttached,
    Connected = Available,
    Offline = NotAvailable
  }
  #endregion
}
