/*
 * Safety option package for SafeSingleBrake, holding the version supplied at construction; its
 * name comes from the fixed option type.
 */
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.OptionHandling;
using System;

namespace LanviTix.SafetyConfiguration.OptionHandling
{
    public sealed class SafeSingleBrake : ISafetyOptionPackage
    {
        /// <summary>
        /// The version is stored as given, without checks; null is accepted.
        /// </summary>
        public SafeSingleBrake(Version versionNumber)
        {
            Version = versionNumber;
        }

        public SafetyOptionType SafetyOptionType => SafetyOptionType.SafeSingleBrake;

        public Version Version { get; }

        public string Name => SafetyOptionTypeConverter.ToName(SafetyOptionType);

        public void Dispose()
        {
        }
    }
}
