/*
 * Decodes a submodule state word into flags and enums. The bytes are spread into a bit list with
 * the most significant bit first, so bits[0] is bit 15 of a 2-byte value and bits[15] is bit 0.
 * FormatIndicator is bit 15, IdentInfo bits 14 to 11 and ApplicationRelationInfo bits 10 to 7.
 * Fault, MaintenanceDemanded, MaintenanceRequired and Advice are bits 6 to 3, and AddInfo is bits
 * 2 to 0. The array needs at least two bytes, and only the first 16 bits are used.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    [PublicAPI]
    public class SubmoduleState
    {
        public SubmoduleState(byte[] submoduleState)
        {
            IList<bool> bits = GetBits(submoduleState);

            // For example, bytes 0x80, 0x00 give FormatIndicator true with IdentInfo OK,
            // ApplicationRelationInfo Own and AddInfo None.
            FormatIndicator = bits[0];
            IdentInfo = GetIdentInfo(bits[1], bits[2], bits[3], bits[4]);
            ApplicationRelationInfo = GetApplicationRelationInfo(bits[5], bits[6], bits[7], bits[8]);
            Fault = bits[9];
            MaintenanceDemanded = bits[10];
            MaintenanceRequired = bits[11];
            Advice = bits[12];
            AddInfo = GetAdditionalInfo(bits[13], bits[14], bits[15]);
        }

        [PublicAPI]
        public AddInfo AddInfo { get; set; }

        [PublicAPI]
        public bool Advice { get; }

        [PublicAPI]
        public ARInfo ApplicationRelationInfo { get; }

        [PublicAPI]
        public bool Fault { get; }

        [PublicAPI]
        public bool FormatIndicator { get; }

        [PublicAPI]
        public IdentInfo IdentInfo { get; }

        [PublicAPI]
        public bool MaintenanceDemanded { get; }

        [PublicAPI]
        public bool MaintenanceRequired { get; }

        private static AddInfo GetAdditionalInfo(bool first, bool second, bool third)
        {
            // Only the pattern 001 maps to TakeoverIsNotAllowed; every other pattern, including
            // ones with higher bits set, gives None.
            if (!first && !second && !third)
            {
                return AddInfo.None;
            }
            if (!first && !second && third)
            {
                return AddInfo.TakeoverIsNotAllowed;
            }

            return AddInfo.None;
        }

        private static ARInfo GetApplicationRelationInfo(bool first, bool second, bool third, bool fourth)
        {
            // The first argument is the most significant bit. Patterns 0000 to 0011 and 0100 map
            // to the five named states, and all others give Reserved.
            if (!first && !second && !third && !fourth)
            {
                return ARInfo.Own;
            }
            if (!first && !second && !third && fourth)
            {
                return ARInfo.ApplicationReadyPending;
            }
            if (!first && !second && third && !fourth)
            {
                return ARInfo.SuperordinatedLocked;
            }
            if (!first && !second && third && fourth)
            {
                return ARInfo.LockedByIOController;
            }
            if (!first && second && !third && !fourth)
            {
                return ARInfo.LockedByIOSupervisor;
            }

            return ARInfo.Reserved;
        }

        private static IEnumerable<bool> GetBits(byte b)
        {
            for (int i = 0; i < 8; i++)
            {
                // Tests the top bit and then doubles the byte to shift the next bit up; the
                // overflow drops the bit just read.
                yield return (b & 0x80) != 0;
                b *= 2;
            }
        }

        private static IList<bool> GetBits(byte[] bytes)
        {
            // The per-byte bit sequences are appended in array order, so the first byte supplies
            // bits[0] to bits[7].
            var result = new List<bool>();
            foreach (var b in bytes)
            {
                result.AddRange(GetBits(b));
            }

            return result;
        }

        private static IdentInfo GetIdentInfo(bool first, bool second, bool third, bool fourth)
        {
            // The first argument is the most significant bit. The patterns 0000, 0001, 0010 and
            // 0011 give OK, Substitute, Wrong and NoSubmodule, and any pattern with either upper
            // bit set gives Reserved.
            if (!first && !second && !third && !fourth)
            {
                return IdentInfo.OK;
            }
            if (!first && !second && !third && fourth)
            {
                return IdentInfo.Substitute;
            }
            if (!first && !second && third && !fourth)
            {
                return IdentInfo.Wrong;
            }
            if (!first && !second && third && fourth)
            {
                return IdentInfo.NoSubmodule;
            }

            return IdentInfo.Reserved;
        }
    }
}
