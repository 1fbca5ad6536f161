/*
 * Resolves the bus address of each FDT signal on one bus instance, returning a dictionary from
 * signal to address.
 */
using System;
using System.Collections.Generic;
using BelneVel.SignalConnection.Common.KrcSpecific;

namespace BelneVel.SignalConnection.Common
{
    [CLSCompliant(false)]
    public interface IBusAddressProvider
    {
        IDictionary<IFdtSignal, IBusAddress> GetAddresses(
            IXmlGenerationService xmlGeneration,
            IBusInstance busInstance);
    }
}
