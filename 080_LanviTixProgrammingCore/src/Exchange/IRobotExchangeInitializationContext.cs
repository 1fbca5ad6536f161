/*
 * Adds the list of exchange handlers, typed as a modifiable IList.
 */
using System.Collections.Generic;

namespace LanviTix.ProgrammingCore.Exchange
{
    public interface IRobotExchangeInitializationContext : IRobotExchangeContext
    {
        IList<IRobotExchangeHandler> ExchangeHandlers { get; }
    }
}
