namespace BelneVel.Dtms.EtherCat
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;

    /// <summary>
    /// Comparisons of the EtherCAT parameters of a slave (the settings the master's configuration sets in each slave)
    /// and the sync manager lengths a slave's PDOs give.
    /// </summary>
    internal static class ParameterHelper
    {
        private const int BitsPerByte = 8;

        /// <summary>
        /// Both slaves follow the same port of the same device, or neither names one.
        /// </summary>
        internal static bool EqualsPreviousPort(EtherCAT first, EtherCAT second)
        {
            PreviousPort a = first?.EtherCATDeviceIdentity?.PreviousPort;
            PreviousPort b = second?.EtherCATDeviceIdentity?.PreviousPort;
            if (a == null || b == null)
            {
                return a == null && b == null;
            }

            return a.port == b.port && string.Equals(a.fdt_systemTag, b.fdt_systemTag, StringComparison.Ordinal);
        }

        /// <summary>
        /// Both slaves have the same station address.
        /// </summary>
        internal static bool EqualsAddress(EtherCAT first, EtherCAT second)
        {
            return string.Equals(first?.EtherCATDeviceIdentity?.fdt_busAddress, second?.EtherCATDeviceIdentity?.fdt_busAddress, StringComparison.Ordinal);
        }

        /// <summary>
        /// Both slaves have the same station alias.
        /// </summary>
        internal static bool EqualsAlias(EtherCAT first, EtherCAT second)
        {
            return (first?.EtherCATDeviceIdentity?.alias ?? 0) == (second?.EtherCATDeviceIdentity?.alias ?? 0);
        }

        /// <summary>
        /// Both slaves are, or both are not, the reference clock of the distributed clocks; a slave without
        /// distributed clock settings is none.
        /// </summary>
        internal static bool EqualsReferenceClock(EtherCAT first, EtherCAT second)
        {
            return (first?.DistributedClock?.referenceClock ?? false) == (second?.DistributedClock?.referenceClock ?? false);
        }

        /// <summary>
        /// Both slaves have the same FMMUs in the same order; no FMMUs equals an empty list.
        /// </summary>
        internal static bool EqualsFmmus(EtherCAT first, EtherCAT second)
        {
            return SequenceEquals(first?.Fmmu, second?.Fmmu, (a, b) => a.Equals(b));
        }

        /// <summary>
        /// The receive and transmit PDOs of both slaves lie at the same bit positions of the process image.
        /// </summary>
        internal static bool EqualsPdoBitPositions(EtherCAT first, EtherCAT second)
        {
            return SequenceEquals(first?.RxPdoList, second?.RxPdoList, SameBitPosition)
                && SequenceEquals(first?.TxPdoList, second?.TxPdoList, SameBitPosition);
        }

        /// <summary>
        /// Both slaves are, or both are not, disconnectable (may be missing on the bus).
        /// </summary>
        internal static bool EqualsDisconnectable(EtherCAT first, EtherCAT second)
        {
            return (first?.EtherCATDeviceIdentity?.disconnectable ?? false) == (second?.EtherCATDeviceIdentity?.disconnectable ?? false);
        }

        /// <summary>
        /// Sets the byte length of each process data sync manager to the PDOs assigned to it (receive PDOs to output
        /// sync managers, transmit PDOs to input sync managers), rounded up to whole bytes. A mailbox sync manager, or
        /// one without PDOs, keeps its default length from the slave's description.
        /// </summary>
        /// <param name="dtm">The slave's DTM.</param>
        /// <param name="syncManagers">The sync managers, in the order of their index.</param>
        /// <param name="rxPdos">The receive (output) PDOs.</param>
        /// <param name="txPdos">The transmit (input) PDOs.</param>
        internal static void ComputeLengths(GenericEtherCatDeviceDtm dtm, Sm[] syncManagers, Pdo[] rxPdos, Pdo[] txPdos)
        {
            if (syncManagers == null)
            {
                return;
            }

            for (int index = 0; index < syncManagers.Length; index++)
            {
                Sm syncManager = syncManagers[index];
                Pdo[] pdos = syncManager.smType == smType.Outputs ? rxPdos
                    : syncManager.smType == smType.Inputs ? txPdos
                    : null;
                List<Pdo> assigned = (pdos ?? new Pdo[0]).Where(pdo => pdo.smSpecified && pdo.sm == index).ToList();
                if (assigned.Count == 0)
                {
                    syncManager.fdt_byteLength = syncManager.defaultLengthSpecified ? syncManager.defaultLength : 0u;
                    continue;
                }

                long bits = assigned.Sum(pdo => pdo.fdt_bitLength);
                syncManager.fdt_byteLength = (uint)((bits + BitsPerByte - 1) / BitsPerByte);
            }
        }

        private static bool SameBitPosition(Pdo a, Pdo b)
        {
            return a.odIndex == b.odIndex
                && a.fdt_bitPositionSpecified == b.fdt_bitPositionSpecified
                && (!a.fdt_bitPositionSpecified || a.fdt_bitPosition == b.fdt_bitPosition);
        }

        private static bool SequenceEquals<T>(T[] first, T[] second, Func<T, T, bool> equals)
        {
            T[] a = first ?? new T[0];
            T[] b = second ?? new T[0];
            if (a.Length != b.Length)
            {
                return false;
            }

            for (int i = 0; i < a.Length; i++)
            {
                if (!equals(a[i], b[i]))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
