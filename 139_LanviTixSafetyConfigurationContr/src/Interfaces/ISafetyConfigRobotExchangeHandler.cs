/*
 * Robot exchange handler that also raises RobotExchanged with RobotExchangedEventArgs.
 */
using System;
using LanviTix.ProgrammingCore.Exchange;

namespace LanviTix.SafetyConfiguration.Contracts.Interfaces
{
    public interface ISafetyConfigRobotExchangeHandler : IRobotExchangeHandler
    {
        event EventHandler<RobotExchangedEventArgs> RobotExchanged;
    }
}
