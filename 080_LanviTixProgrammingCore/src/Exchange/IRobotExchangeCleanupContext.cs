/*
 * Extends the exchange context with a Success flag for the cleanup call.
 */
namespace LanviTix.ProgrammingCore.Exchange
{
    public interface IRobotExchangeCleanupContext : IRobotExchangeContext
    {
        bool Success { get; }
    }
}
