/*
 * Declares read-only facts about a KOP file: display name, name, file name, full file name,
 * version, metadata, and two dependency collections, one general and one for option dependencies.
 */
using System;
using System.Collections.ObjectModel;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.Common.OptionPackage.Contracts
{
    /// <summary>
    ///     Mockable representation of a <see cref="BelneVel.Common.OptionPackage.KopFileInfo" />
    /// </summary>
    public interface IKopFileInfo
    {
        ReadOnlyCollection<Dependency> Dependencies { get; }

        ReadOnlyCollection<Dependency> OptionDependencies { get; }

        string DisplayName { get; }

        string FileName { get; }

        OptionData Metadata { get; }

        string Name { get; }

        string FullFileName { get; }

        Version Version { get; }
    }
}
