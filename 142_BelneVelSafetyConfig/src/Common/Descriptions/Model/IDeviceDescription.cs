/*
 * Read-only view of one device description. It covers the device's identity (vendor, product,
 * revision), the paths of its description files, its CRC arrays and its parameter groups. It also
 * exposes signal and diagnostic packets, plus lookups for parameters and device type.
 */
namespace BelneVel.SafetyConfig.Common.Descriptions.Model
{
    using System;
    using System.Collections.ObjectModel;
    using BelneVel.CoreUtil.Attributes;
    using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories;

    /// <summary>
    /// Description of a device.
    /// </summary>
    public interface IDeviceDescription
    {
        ReadOnlyCollection<Bitstream> Bitstreams { get; }

        uint[] CrcArray { get; }

        string DevDescriptionPath { [ExcludeFromAutomaticTest] get; }

        string DevDescriptionResPath { [ExcludeFromAutomaticTest] get; }

        DeviceParamStruct DeviceStruct { get; }

        ReadOnlyCollection<SignalPacket> DiagnosticPackets { get; }

        bool IsLoaded { get; }

        bool IsSafeDevice { get; }

        uint LandaliaNumber { get; }

        ReadOnlyCollection<Group> ParamGroups { get; }

        PlausibilityCheck PlausibilityCheck { get; }

        uint ProductId { get; }

        uint[] ResDescriptionCrcArray { get; }

        uint Revision { get; }

        ReadOnlyCollection<SignalPacket> SignalPackets { get; }

        string Tag { get; }

        ReadOnlyCollection<Tag> Tags { get; }

        VendorClass Vendor { get; }

        /// <summary>
        /// Finds a parameter by id. The expectedType argument is marked CanBeNull, so callers may
        /// pass null when they do not constrain the type.
        /// </summary>
        IParameterInfo GetParameterById(string id, [CanBeNull] Type expectedType);

        /// <summary>
        /// Both ids are marked CanBeZero, so zero is an accepted value for either argument.
        /// </summary>
        bool IsDeviceType([CanBeZero] uint vendorId, [CanBeZero] uint productId);

        string ToString();
    }
}
