using System;

namespace BelneVel.Dtms.Common.Interfaces.EtherCat.ProcessDataObjects
{
    /// <summary>
    /// Assignment and SynchManagerType are read-only here, so implementers decide how they change.
    /// SyncManager may be null. SynchManagerType declares only Output 0x02 and Input 0x03, yet any
    /// byte value can be cast to it.
    /// </summary>
    public interface IProcessDataObject
    {
        /// <summary>
        ///  Defines the status of the PDO, whether it is enabled or not
        /// </summary>
        PdoAssignment Assignment { get; }

        /// <summary>
        /// Index of the PDO, defined by EtherCat.
        /// </summary>
        ushort Index { get; set; }

        /// <summary>
        /// Name of the PDO, displayed in the UI
        /// </summary>
        string Name { get; set; }
        
        /// <summary>
        /// SyncManager type and its value in byte.
        ///  0x02 process data Out
        ///  0x03 process data In
        ///  others - Not in use
        ///  
        /// </summary>
        SynchManagerType SynchManagerType { get; }

        /// <summary>
        /// SyncManager number, which defines the group of PDOs.
        /// </summary>
        byte? SyncManager { get; set; }
    };
}
