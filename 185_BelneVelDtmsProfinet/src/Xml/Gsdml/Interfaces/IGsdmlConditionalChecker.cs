/*
 * Checker with one method that takes a sequence of device access points and returns nothing.
 */
using System.Collections.Generic;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    public interface IGsdmlConditionalChecker
    {
        void ExpectStartupModeAdvanced(IEnumerable<IDeviceAccessPointItem> dap);
    }
}
