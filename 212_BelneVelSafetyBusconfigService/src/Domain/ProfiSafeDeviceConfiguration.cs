/*
 * Works out where a device's PROFIsafe input and output data sit and how long they are, from its
 * PROFIsafe mode and firmware version. The constructor first turns the firmware version into a
 * device revision. Unless the mode is NoProfiSafe, it then fills the four layout properties from
 * switch tables keyed by mode and revision. From firmware 8.7.0 on, the offsets come from a
 * separate table that ignores the revision. Revision and FirmwareVersion must both be assigned
 * before FillInputsAndOutputs runs, because the lookups read those properties.
 */
using System;

using BelneVel.SafetyBusconfigService.Infrastructure;

namespace BelneVel.SafetyBusconfigService.Domain
{
    internal class ProfiSafeDeviceConfiguration : IProfiSafeDeviceConfiguration
    {
        #region Constructors

        public ProfiSafeDeviceConfiguration(ProfiSafeMode profiSafeMode, Version firmwareVersion)
        {
            // The check has to come before GetRevision, which reads Major and Minor from the
            // version.
            if (firmwareVersion == null)
            {
                throw new ArgumentNullException(nameof(firmwareVersion));
            }

            ProfiSafeMode = profiSafeMode;
            Revision = GetRevision(firmwareVersion);
            FirmwareVersion = firmwareVersion;

            // With NoProfiSafe all four lengths and offsets keep their default of 0.
            if (ProfiSafeMode != ProfiSafeMode.NoProfiSafe)
            {
                FillInputsAndOutputs(ProfiSafeMode);
            }
        }

        /// <summary>
        /// Only a count of exactly 64 selects ProfiSafe24; any other count, such as 0 or 32, gives
        /// NoProfiSafe and a zero layout.
        /// </summary>
        public ProfiSafeDeviceConfiguration(int numberOfSafeIOs, Version firmwareVersion)
            : this(numberOfSafeIOs == 64
                     ? ProfiSafeMode.ProfiSafe24
                     : ProfiSafeMode.NoProfiSafe,
                   firmwareVersion)
        {
        }

        #endregion

        #region Public properties

        /// <summary>
        /// These four are set only through FillInputsAndOutputs during construction.
        /// </summary>
        public int InputLength { get; private set; }
        public int InputOffset { get; private set; }
        public int OutputLength { get; private set; }
        public int OutputOffset { get; private set; }

        public ProfiSafeMode ProfiSafeMode { get; }
        public int Revision { get; }
        public Version FirmwareVersion { get; }

        #endregion

        #region Private methods

        /// <summary>
        /// Used only for firmware 8.7.0 or newer: every PROFIsafe mode starts inputs at 0x07, and
        /// NoProfiSafe gives 0.
        /// </summary>
        private static int CalculateInputOffsetKss87(ProfiSafeMode profiSafeMode)
        {
            switch (profiSafeMode)
            {
                case ProfiSafeMode.ProfiSafe24:
                case ProfiSafeMode.ProfiSafe24IPara:
                case ProfiSafeMode.ProfiSafe261:
                case ProfiSafeMode.ProfiSafe261Ipara:
                    return 0x07;
                default:
                    return 0x00;
            }
        }

        /// <summary>
        /// Used only for firmware 8.7.0 or newer: the two ProfiSafe24 modes start outputs at 0x11A,
        /// and the two ProfiSafe261 modes start one byte later at 0x11B.
        /// </summary>
        private static int CalculateOutputOffsetKss87(ProfiSafeMode profiSafeMode)
        {
            switch (profiSafeMode)
            {
                case ProfiSafeMode.ProfiSafe24:
                    return 0x11A;
                case ProfiSafeMode.ProfiSafe24IPara:
                    return 0x11A;
                case ProfiSafeMode.ProfiSafe261:
                    return 0x11B;
                case ProfiSafeMode.ProfiSafe261Ipara:
                    return 0x11B;
                default:
                    return 0x00;
            }
        }

        /// <summary>
        /// Revisions 0 and 1 give 0x0F for every mode. Any other revision gives 0x0C for the
        /// ProfiSafe24 modes, 0x0D for the ProfiSafe261 modes, and 0 for anything else.
        /// </summary>
        private static int GetDataLen(ProfiSafeMode profiSafeMode,
                                      int revision)
        {
            switch (revision)
            {
                case 0:
                case 1:
                    return 0x0F;
                default:
                    switch (profiSafeMode)
                    {
                        case ProfiSafeMode.ProfiSafe24:
                        case ProfiSafeMode.ProfiSafe24IPara:
                            return 0x0C;
                        case ProfiSafeMode.ProfiSafe261:
                        case ProfiSafeMode.ProfiSafe261Ipara:
                            return 0x0D;
                        default:
                            break;
                    }
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Below firmware 8.7.0 the offset depends only on the revision: 0 gives 0x00, 1 gives
        /// 0x02, and any other revision gives 0x04 for every PROFIsafe mode.
        /// </summary>
        private static int GetInputOffset(ProfiSafeMode profiSafeMode, int revision, Version firmwareVersion)
        {
            // System.Version treats a missing component as lower than zero, so a two-part version
            // such as 8.7 compares below 8.7.0 and takes the revision path.
            if (firmwareVersion >= new Version("8.7.0"))
            {
                return CalculateInputOffsetKss87(profiSafeMode);
            }
            switch (revision)
            {
                case 0:
                    return 0x00;
                case 1:
                    return 0x02;
                default:
                    switch (profiSafeMode)
                    {
                        case ProfiSafeMode.ProfiSafe24:
                        case ProfiSafeMode.ProfiSafe24IPara:
                        case ProfiSafeMode.ProfiSafe261:
                        case ProfiSafeMode.ProfiSafe261Ipara:
                            return 0x04;
                        default:
                            break;
                    }
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Below firmware 8.7.0, revision 0 gives 0x10F and revision 1 gives 0x113. Any other
        /// revision gives 0x114 for the ProfiSafe24 modes and 0x115 for the ProfiSafe261 modes. For
        /// example, firmware 9.0.0 with ProfiSafe24 skips this table and gets 0x11A.
        /// </summary>
        private static int GetOutputOffset(ProfiSafeMode profiSafeMode, int revision, Version firmwareVersion)
        {
            if (firmwareVersion >= new Version("8.7.0"))
            {
                return CalculateOutputOffsetKss87(profiSafeMode);
            }
            switch (revision)
            {
                case 0:
                    return 0x10F;
                case 1:
                    return 0x113;
                default:
                    switch (profiSafeMode)
                    {
                        case ProfiSafeMode.ProfiSafe24:
                            return 0x114;
                        case ProfiSafeMode.ProfiSafe24IPara:
                            return 0x114;
                        case ProfiSafeMode.ProfiSafe261:
                            return 0x115;
                        case ProfiSafeMode.ProfiSafe261Ipara:
                            return 0x115;
                        default:
                            break;
                    }
                    break;
            }
            return 0;
        }

        private void FillInputsAndOutputs(ProfiSafeMode profiSafeMode)
        {
            // One GetDataLen result is used for both directions, so the input length always equals
            // the output length.
            InputLength = GetDataLen(profiSafeMode, Revision);
            InputOffset = GetInputOffset(profiSafeMode, Revision, FirmwareVersion);

            OutputLength = GetDataLen(profiSafeMode, Revision);
            OutputOffset = GetOutputOffset(profiSafeMode, Revision, FirmwareVersion);
        }

        /// <summary>
        /// Major versions below 8, and 8.0 to 8.4, map to ProfiNetDeviceRevisionLower85. Exactly
        /// 8.5 maps to ProfiNetDeviceRevisionFrom85. Everything else maps to
        /// ProfiNetDeviceRevisionFrom86: for example 8.5.3 gives From85, 7.9 gives Lower85, and 8.6
        /// or 10.0 give From86.
        /// </summary>
        private int GetRevision(Version firmwareVersion)
        {
            if (firmwareVersion.Major < 8)
            {
                return (int)SafetyBusconfigConstants.ProfiNetDeviceRevisionLower85;
            }
            if (firmwareVersion.Major == 8)
            {
                if (firmwareVersion.Minor <= 4)
                {
                    return (int)SafetyBusconfigConstants.ProfiNetDeviceRevisionLower85;
                }
                if (firmwareVersion.Minor <= 5)
                {
                    return (int)SafetyBusconfigConstants.ProfiNetDeviceRevisionFrom85;
                }
            }
            // Any major version above 8 reaches this line directly, whatever its minor number.
            return (int)SafetyBusconfigConstants.ProfiNetDeviceRevisionFrom86;
        }

        #endregion
    }
}
