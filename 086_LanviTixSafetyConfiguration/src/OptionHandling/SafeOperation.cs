/*
 * Safety option package for SafeOperation, carrying the version given at construction; its name is
 * derived from the fixed option type.
 */
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.OptionHandling;
using System;

namespace LanviTix.SafetyConfiguration.OptionHandling
{
    public sealed class SafeOperation : ISafetyOptionPackage
    {
        /// <summary>
        /// The version is stored as given, without checks; null is accepted.
        /// </summary>
        public SafeOperation(Version versionNumber)
        {
            Version = versionNumber;
        }

        public SafetyOptionType SafetyOptionType => SafetyOptionType.SafeOperation;

        public Version Version { get; }

        public string Name => SafetyOptionTypeConverter.ToName(SafetyOptionType);

        public void Dispose()
        {
        }
    }
}
