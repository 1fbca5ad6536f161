/*
 * Defines the numeric error codes for the online services facade, grouped into lookup failures and
 * communication or security failures.
 */
namespace BelneVel.OnlineServicesFacade.Implementation
{
  public enum ErrorCode
  {
    /// <summary>
    /// Zero makes Unknown the default for an uninitialized ErrorCode; values 3 to 98 are
    /// unassigned.
    /// </summary>
    Unknown                     = 0,
    EndpointNotFound            = 1,
    ServiceNotFound             = 2,
    GeneralCommunicationError   = 99,
    ClientSiteTimeOut           = 100,
    KeepAliveTimeOut            = 101,
    ControllerNotReachable      = 102,
    InvalidChecksum             = 103,
    InvalidCredentials          = 104,
    NoCredentialsAvailable      = 105,
    SecurityValidation          = 106,
    SecurityValidationClockSkew = 107,
    InvalidSignatureToken       = 108,
    InvalidSecurityToken        = 109
  }
}
