/*
 * General data of a safety project. For most changing values there is a matching event whose
 * argument type is that value's type.
 */
namespace BelneVel.SafetyConfig.Interfaces
{
    using System;
    using BelneVel.SafetyConfig.Common;

    /// <summary>
    /// General data of a safety project.
    /// </summary>
    public interface IGeneralProjectData
    {
        /// <summary>
        /// Each event's argument type matches the property it is named after. For example,
        /// ActivationCode and WorksheetCrc use uint, and Version uses int.
        /// </summary>
        event EventHandler<EventArgs<uint>> ActivationCodeChanged;

        event EventHandler<EventArgs<DateTime>> LastModifiedChanged;

        event EventHandler<EventArgs<DateTime>> MachineDataLastModifiedChanged;

        event EventHandler<EventArgs<string>> ProjectNameChanged;

        event EventHandler<EventArgs<int>> VersionChanged;

        event EventHandler<EventArgs<uint>> WorksheetCrcChanged;

        uint ActivationCode { get; set; }

        ProtocolBuffer ChangeLog { get; set; }

        uint DevDescrRevision { get; set; }

        /// <summary>
        /// LastModified, MachineDataLastModified, Version and WorksheetCrc are read-only here. The
        /// dates and the CRC each also come as a Formatted string.
        /// </summary>
        DateTime LastModified { get; }

        string LastModifiedFormatted { get; }

        DateTime MachineDataLastModified { get; }

        string MachineDataLastModifiedFormatted { get; }

        string ProjectName { get; set; }

        int Version { get; }

        uint WorksheetCrc { get; }

        string WorksheetCrcFormatted { get; }
    }
}
