/*
 * An option package with its type, version and name; being IDisposable, it can be released with a
 * using block.
 */
using System;
using LanviTix.SafetyConfiguration.Contracts.Enums;

namespace LanviTix.SafetyConfiguration.Contracts.Interfaces
{
    public interface ISafetyOptionPackage : IDisposable
    {
        SafetyOptionType SafetyOptionType { get; }

        Version Version { get; }

        string Name { get; }
    }
}
