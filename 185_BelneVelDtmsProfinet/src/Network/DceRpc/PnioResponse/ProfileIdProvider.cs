/*
 * Turns a 16-bit PROFINET profile ID into a display string. It looks the ID up in a fixed table of
 * ID ranges mapped to profile names and appends the four-digit hex value.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.PnioResponse
{
    using System.Collections.Generic;

    using JetBrains.Annotations;
    
    using BelneVel.Dtms.Profinet.Xml.Gsdml.Data;

    /// <summary>
    /// Stores lists of ProfiNet profiles.
    /// </summary>
    public static class ProfileIdProvider
    {
        /// <summary>
        /// Prepended to the hex form in every returned string.
        /// </summary>
        private const string HexPrefix = "0x"; 
        /// <summary>
        /// The ranges do not overlap, so at most one can match. There are gaps, such as 0x4000 to
        /// 0x45FF, and IDs that fall in them have no name.
        /// </summary>
        private static readonly Dictionary<Range<ushort>, string> Profiles =
            new Dictionary<Range<ushort>, string>
                {
                    { CreateRange(0x0000, 0x0000), "Non-Profile Device" },
                    { CreateRange(0x0001, 0x39FF), "PROFIBUS: reserved for Device IDs; PROFINET: reserved for Profile IDs" },
                    { CreateRange(0x3A00, 0x3AFF), "PROFIdrive" },
                    { CreateRange(0x3B00, 0x3BFF), "Robot and Numeric Controls" },
                    { CreateRange(0x3C00, 0x3CFF), "Display & Panel Devices" },
                    { CreateRange(0x3D00, 0x3DFF), "Encoder" },
                    { CreateRange(0x3E00, 0x3EFF), "Optical Safety Devices" },
                    { CreateRange(0x3F00, 0x3FFF), "Fluid Power / Hydraulics" },
                    { CreateRange(0x4600, 0x46ff), "Fieldbus Integration (API)" },
                    { CreateRange(0x4900, 0x49ff), "Water Treatment" },
                    { CreateRange(0x4B00, 0x4Bff), "Train Applications" },
                    { CreateRange(0x4C00, 0x4Cff), "Remote I/O for Factory Automation" },
                    { CreateRange(0x4E00, 0x4Eff), "IO-Link Master" },
                    { CreateRange(0x5A00, 0x5Aff), "SEMI Devices" },
                    { CreateRange(0x5B00, 0x5Bff), "Identification Systems" },
                    { CreateRange(0x5C00, 0x5Cff), "Weighing & Dosage Devices" },
                    { CreateRange(0x5D00, 0x5Dff), "Intelligent Pumps" },
                    { CreateRange(0x5E00, 0x5Eff), "Low Voltage Switchgear" },
                    { CreateRange(0x5F00, 0x5Fff), "Remote I/O for Process Automation" },
                    { CreateRange(0x6200, 0x62ff), "Laboratory Devices" },
                    { CreateRange(0x9700, 0x97ff), "PA Devices (for Process Control) only PA Profile Version 3.02, not V 4.0" },
                    { CreateRange(0xF600, 0xF6ff), "Generic Device" },
                    { CreateRange(0xf700, 0xffff), "PROFIBUS: reserved for Device IDs; PROFINET: reserved for Profile IDs" }
                };

        /// <summary>
        /// Scans the table and returns the first range that contains the ID, as the name followed
        /// by the upper-case hex in parentheses. For example, 0x3A10 gives "PROFIdrive (0x3A10)".
        /// An ID that matches no range gives only the hex, such as "0x4000".
        /// </summary>
        public static string GetProfileName(ushort id)
        {
            foreach(var item in Profiles)
            {
                if (item.Key.IsInRange(id))
                {
                    return $"{item.Value} ({HexPrefix}{id:X4})";
                }
            }

            return $"{HexPrefix}{id:X4}";
        }

        private static Range<ushort> CreateRange(ushort min, ushort max)
        {
            return new Range<ushort>(min, max);
        }
    }
}
