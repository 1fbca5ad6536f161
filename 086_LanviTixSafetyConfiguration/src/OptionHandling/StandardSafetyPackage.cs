/*
 * Package used when no safety option is present: type None, version 0.0.0.
 */
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.OptionHandling;
using System;

namespace LanviTix.SafetyConfiguration.OptionHandling
{
    public sealed class StandardSafetyPackage : ISafetyOptionPackage
    {
        public SafetyOptionType SafetyOptionType => SafetyOptionType.None;

        /// <summary>
        /// A new Version instance is created on each read.
        /// </summary>
        public Version Version => new Version(0, 0, 0);

        public string Name => SafetyOptionTypeConverter.ToName(SafetyOptionType);

        public void Dispose() { }
    }
}
