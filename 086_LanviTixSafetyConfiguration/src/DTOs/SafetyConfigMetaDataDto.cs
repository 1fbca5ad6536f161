/*
 * An immutable class that holds the project name, activation code, last-modified time and version,
 * which DtoExtensions fills from IProjectMetaData.
 */
using LanviTix.SafetyConfiguration.Contracts.SafetyConfigMetaData;
using System;

namespace LanviTix.SafetyConfiguration.DTOs
{
    public class SafetyConfigMetaDataDto : ISafetyConfigMetaDataDto
    {
        public SafetyConfigMetaDataDto(string configurationName, uint activationCode, DateTime lastModified, int version)
        {
            ConfigurationName = configurationName;
            ActivationCode = activationCode;
            // The timestamp is stored as given, with its DateTimeKind unchanged.
            LastModifiedTimeStamp = lastModified;
            Version = version;
        }

        public uint ActivationCode { get; }

        public string ConfigurationName { get; }

        public System.DateTime LastModifiedTimeStamp { get; }

        public int Version { get; }
    }
}
