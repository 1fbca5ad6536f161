/*
 * A pluggable part of a robot exchange: it has a Priority, can veto with a reason, and handles
 * Initialize, Exchange and Cleanup with their own context types.
 */
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Exchange
{
    public interface IRobotExchangeHandler
    {
        int Priority { get; }
        bool CanExchange(IRobot robotA, IRobot robotB, out string reason);
        void Initialize(IRobotExchangeInitializationContext initializationContext);
        void Exchange(IRobotExchangeContext context);
        void Cleanup(IRobotExchangeCleanupContext cleanupContext);
    }
}
