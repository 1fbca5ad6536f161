/*
 * Configuration metadata: activation code, name, last change time and int version.
 */
using System;

namespace LanviTix.SafetyConfiguration.Contracts.SafetyConfigMetaData
{
    public interface ISafetyConfigMetaDataDto
    {
        uint ActivationCode { get; }

        string ConfigurationName { get; }

        DateTime LastModifiedTimeStamp { get; }

        int Version { get; }
    }
}
