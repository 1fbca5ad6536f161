using System.Collections.Generic;
using BelneVel.Dtms.Common.Interfaces.EtherCat.DistributedClock;
using BelneVel.Dtms.Common.Interfaces.EtherCat.GeneralSettings;
using BelneVel.Dtms.Common.Interfaces.EtherCat.Modules;
using BelneVel.Dtms.Common.Interfaces.EtherCat.ProcessDataObjects;

namespace BelneVel.Dtms.Common.Interfaces.EtherCat
{
    /// <summary>
    /// The EtherCAT configuration of a slave DTM as the merge and the signal export read it.
    /// </summary>
    public interface IEtherCatDeviceConfig
    {
        /// <summary>Whether the slave is the controller maker's own device.</summary>
        bool IsLandaliaDevice { get; }

        /// <summary>Reads the slave's EtherCAT configuration.</summary>
        IEtherCatDeviceData ReadEtherCatData();

        /// <summary>Writes the parts of the configuration that differ.</summary>
        bool WriteEtherCatData(IEtherCatDeviceData data, bool checkUserData = false, bool updateCtkConfig = false);

        /// <summary>The parameters of the assigned modules.</summary>
        IList<IModuleParameter> GetModuleParameters();

        /// <summary>The modules assigned to the slots.</summary>
        IList<ISlotModulePair> GetSlotModulePairs();

        /// <summary>Whether the slave is the primary side of an EL6692 bridge.</summary>
        bool IsEL6692Primary();

        /// <summary>Whether the slave is the secondary side of an EL6692 bridge.</summary>
        bool IsEL6692Secondary();

        /// <summary>Whether the slave is the primary side of an EL6695 bridge.</summary>
        bool IsEL6695Primary();

        /// <summary>Whether the slave is the secondary side of an EL6695 bridge.</summary>
        bool IsEL6695Secondary();

        /// <summary>The slave's general settings (identity and the checks made on it).</summary>
        IEtherCatGeneralSettings GetGeneralSettings();

        /// <summary>The slave's distributed clock settings.</summary>
        IDistributedClock GetDistributedClock();

        /// <summary>The slave's process data objects.</summary>
        IList<IProcessDataObject> GetProcessDataObjects();
    }
}
