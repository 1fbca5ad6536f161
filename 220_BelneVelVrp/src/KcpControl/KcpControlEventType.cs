/*
 * Status codes for connection control. Connect, disconnect, set-active and set-passive each have
 * success, timeout, failure and already-in-that-state values, and connection-wide events follow
 * them. Every value is set explicitly, running from 0 to 28 with no gaps, so a code keeps its
 * number even if the entries are reordered.
 */
namespace BelneVel.Vrp.KcpControl
{
    public enum KcpControlEventType
    {
        ConnectSuccessful = 0,
        ConnectFailed = 1,
        ConnectTimeout = 2,
        ConnectTryAgain = 3,
        AlreadyConnected = 4,

        DisconnectSuccessful = 5,
        DisconnectTimeout = 6,
        DisconnectFailed = 7,
        DisconnectForced = 8,
        AlreadyDisconnected = 9,

        SetActiveSuccessful = 10,
        SetActiveTimeout = 11,
        SetActiveFailed = 12,
        SetActiveTryAgain = 13,
        AlreadyActive = 14,

        SetPassiveSuccessful = 15,
        SetPassiveTimeout = 16,
        SetPassiveFailed = 17,
        SetPassiveForced = 18,
        AlreadyPassive = 19,

        ConnectionWatchdogTimeout = 20,

        BadConnectionStart = 21,
        BadConnectionEnd = 22,

        Shutdown = 23,

        ActivePassiveNotSupported = 24,

        DisconnectByOther = 25,

        ConnectionTimeout = 26,
        ConnectionOtherEstablished = 27,
        ConnectionLost = 28,
    }
}
