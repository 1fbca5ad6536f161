// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using EcEniEngine;

namespace EcCore
{
    public partial class EcSlaveCfgCoe
    {
        private readonly List<InitCmd> initCmds = new List<InitCmd>();

        /// <summary>The init commands of the slave.</summary>
        public IList<InitCmd> InitCmds => this.initCmds.AsReadOnly();

        /// <summary>The objects of the slave's object dictionary (from its ESI device).</summary>
        public List<OdEntry> OdEntries { get; } = new List<OdEntry>();

        /// <summary>True for init commands the engine generates itself (PDO assignment/mapping 0x1C1x/0x16xx/0x1Axx): they are not the user's.</summary>
        public bool IsGeneratedOnlyInitCmd(InitCmd initCmd)
        {
            return initCmd.Generated;
        }

        /// <summary>Replaces the user's init commands (generated ones stay).</summary>
        public void WriteInitCmds(IEnumerable<InitCmd> cmds, bool notify)
        {
            this.initCmds.RemoveAll(c => !c.Generated);
            this.initCmds.AddRange(cmds.Where(c => !this.initCmds.Contains(c)));
        }

        /// <summary>Adds an init command.</summary>
        public void AddInitCmd(InitCmd initCmd)
        {
            this.initCmds.Add(initCmd);
        }

        /// <summary>Removes an init command.</summary>
        public void RemoveInitCmd(InitCmd initCmd)
        {
            this.initCmds.Remove(initCmd);
        }

        /// <summary>Takes the changes of an init command (it is kept by reference); adds it when it is not there yet.</summary>
        public void EditInitCmd(InitCmd initCmd)
        {
            if (!this.initCmds.Contains(initCmd))
            {
                this.initCmds.Add(initCmd);
            }
        }

        public partial class OdEntry
        {
            /// <summary>The object index.</summary>
            public uint Index { get; set; }

            /// <summary>The object's name.</summary>
            public string Name { get; set; }

            /// <summary>The sub-indices (sub index 0 first).</summary>
            public List<OdSubEntry> SubEntries { get; } = new List<OdSubEntry>();
        }

        public partial class OdSubEntry
        {
            /// <summary>The object the sub-index belongs to.</summary>
            public OdEntry Parent { get; set; }

            /// <summary>The sub-index.</summary>
            public uint SubIndex { get; set; }

            /// <summary>The name of the sub-index.</summary>
            public string Name { get; set; }

            /// <summary>The data type name (BOOL, USINT, UINT, UDINT, SINT, INT, DINT, REAL, STRING ...).</summary>
            public string TypeAsString { get; set; }

            /// <summary>The default value, typed after <see cref="TypeAsString"/>.</summary>
            public object Value { get; set; }

            /// <summary>The value as text.</summary>
            public string ValueAsString => this.ValueToString(this.Value);

            /// <summary>The access and mapping flags of the sub-index.</summary>
            public List<EcEniSlaveCoe.ECoeOdFlags> Flags { get; } = new List<EcEniSlaveCoe.ECoeOdFlags>();

            /// <summary>The named values of an enumerated type; null when it has none.</summary>
            public Dictionary<string, object> EnumValues { get; set; }

            /// <summary>A value as text (invariant culture).</summary>
            public string ValueToString(object value)
            {
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            }

            /// <summary>A value as its little-endian bytes in hex ("01 00").</summary>
            public string ValueToByteArrayString(object value)
            {
                return EcTypeConverter.ConvertByteArrayToString(this.ToBytes(value));
            }

            /// <summary>The value of hex bytes as <see cref="ValueToByteArrayString"/> writes them.</summary>
            public object ByteArrayStringToValue(string text)
            {
                var bytes = text.ConvertStringToByteArray();
                var buffer = new byte[8];
                Array.Copy(bytes, buffer, Math.Min(bytes.Length, 8));
                switch (this.Value)
                {
                    case bool _: return buffer[0] != 0;
                    case byte _: return buffer[0];
                    case sbyte _: return (sbyte)buffer[0];
                    case ushort _: return BitConverter.ToUInt16(buffer, 0);
                    case short _: return BitConverter.ToInt16(buffer, 0);
                    case uint _: return BitConverter.ToUInt32(buffer, 0);
                    case int _: return BitConverter.ToInt32(buffer, 0);
                    case float _: return BitConverter.ToSingle(buffer, 0);
                    case ulong _: return BitConverter.ToUInt64(buffer, 0);
                    case long _: return BitConverter.ToInt64(buffer, 0);
                    case string _: return System.Text.Encoding.ASCII.GetString(bytes);
                    default: return bytes;
                }
            }

            private byte[] ToBytes(object value)
            {
                var current = this.Value ?? value;
                switch (current)
                {
                    case bool _: return new[] { Convert.ToBoolean(value, CultureInfo.InvariantCulture) ? (byte)1 : (byte)0 };
                    case byte _: return new[] { Convert.ToByte(value, CultureInfo.InvariantCulture) };
                    case sbyte _: return new[] { (byte)Convert.ToSByte(value, CultureInfo.InvariantCulture) };
                    case ushort _: return BitConverter.GetBytes(Convert.ToUInt16(value, CultureInfo.InvariantCulture));
                    case short _: return BitConverter.GetBytes(Convert.ToInt16(value, CultureInfo.InvariantCulture));
                    case uint _: return BitConverter.GetBytes(Convert.ToUInt32(value, CultureInfo.InvariantCulture));
                    case int _: return BitConverter.GetBytes(Convert.ToInt32(value, CultureInfo.InvariantCulture));
                    case float _: return BitConverter.GetBytes(Convert.ToSingle(value, CultureInfo.InvariantCulture));
                    case ulong _: return BitConverter.GetBytes(Convert.ToUInt64(value, CultureInfo.InvariantCulture));
                    case long _: return BitConverter.GetBytes(Convert.ToInt64(value, CultureInfo.InvariantCulture));
                    case byte[] bytes: return value as byte[] ?? bytes;
                    default: return System.Text.Encoding.ASCII.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty);
                }
            }
        }

        public partial class InitCmd
        {
            /// <summary>The object index written.</summary>
            public uint Index { get; set; }

            /// <summary>The sub-index written.</summary>
            public uint SubIndex { get; set; }

            /// <summary>The data written.</summary>
            public byte[] Data { get; set; } = new byte[0];

            /// <summary>The comment shown for the command.</summary>
            public string Comment { get; set; }

            /// <summary>True when the user may not change the command.</summary>
            public bool Fixed { get; set; }

            /// <summary>True when the whole object is written at once.</summary>
            public bool CompleteAccess { get; set; }

            /// <summary>The transitions the command runs at.</summary>
            public List<EcSlaveCfgInitCmd.ETransition> Transition { get; set; } = new List<EcSlaveCfgInitCmd.ETransition>();

            /// <summary>True when the engine generated the command.</summary>
            public bool Generated { get; set; }
        }
    }

    /// <summary>Hex byte strings as the engine writes them.</summary>
    public static class EcStringExtensions
    {
        /// <summary>The bytes of a hex string ("01 0A", "010A" or "0x010A").</summary>
        public static byte[] ConvertStringToByteArray(this string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return new byte[0];
            }

            var hex = new string(text.Replace("0x", string.Empty).Where(Uri.IsHexDigit).ToArray());
            if (hex.Length % 2 == 1)
            {
                hex = "0" + hex;
            }

            var result = new byte[hex.Length / 2];
            for (var i = 0; i < result.Length; i++)
            {
                result[i] = byte.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }

            return result;
        }
    }
}
