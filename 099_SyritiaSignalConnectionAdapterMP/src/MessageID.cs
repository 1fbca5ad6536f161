/*
 * Identifiers for messages that reset, clear or invalidate variables, or that report changed
 * signals.
 */
namespace Syritia.SignalConnection.Adapter.MP
{
    public enum MessageID
    {
        Reset,

        Clear,

        InvalidateVariables,

        InvalidateVariablesWithoutNotification,

        SignalsChanged
    }
}
