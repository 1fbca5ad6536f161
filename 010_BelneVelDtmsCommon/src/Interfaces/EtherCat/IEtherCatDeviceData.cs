using System.Collections.Generic;

namespace BelneVel.Dtms.Common.Interfaces.EtherCat
{
    /// <summary>
    /// A reading of a slave's EtherCAT configuration (settings, modules, PDOs, init commands).
    /// </summary>
    public interface IEtherCatDeviceData
    {
        /// <summary>The parts of the configuration that differ from the other reading.</summary>
        IList<EChangeFlag> Compare(IEtherCatDeviceData ecatCatDeviceData);
    }
}
