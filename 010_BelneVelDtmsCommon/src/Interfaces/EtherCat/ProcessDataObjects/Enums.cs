using System;

namespace BelneVel.Dtms.Common.Interfaces.EtherCat.ProcessDataObjects
{
    /// <summary>
    /// PDO Assignment.
    /// </summary>
    public enum PdoAssignment
    {
        /// <summary>Default setting of not specified PDOs</summary>
        Enabled,
        /// <summary>Not selected PDOs in the UI.</summary>
        Disabled,
        /// <summary>A PDO assigned to a sync manager.</summary>
        Fixed,
        /// <summary>A PDO that may be assigned to a sync manager but is not.</summary>
        Mappable
    };

    /// <summary>
    /// Sync Manager Type is added into the EsiConfigParameters documents, as a Type of ProcessDataObjects
    /// </summary>
    public enum SynchManagerType : byte
    {
        /// <summary>Process Data Stream Output/ Read only</summary>
        Output = 0x02,
        /// <summary>Process Data Stream Input / Write Only</summary>
        Input = 0x03
    }
}
