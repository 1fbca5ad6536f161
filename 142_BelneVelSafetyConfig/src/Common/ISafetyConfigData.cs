using System;
using BelneVel.SafetyConfig.Interfaces;

namespace BelneVel.SafetyConfig.Common
{
    /// <summary>
    /// The project data of one safety configuration: the general data (change log, activation
    /// code, CRC, dates) and the project specific names, all of them writable.
    /// </summary>
    public interface ISafetyConfigData : IGeneralProjectData, ISpecificProjectData
    {
        new DateTime LastModified { get; set; }

        new DateTime MachineDataLastModified { get; set; }

        new int Version { get; set; }

        new uint WorksheetCrc { get; set; }
    }
}
