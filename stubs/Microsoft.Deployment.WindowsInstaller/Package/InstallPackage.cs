// Stand-in for WiX DTF Microsoft.Deployment.WindowsInstaller (not served as a package, wraps the native msi.dll): only the members this code calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using OpenMcdf;

namespace Microsoft.Deployment.WindowsInstaller.Package
{
    /// <summary>
    /// Opens the file like DTF, read-only: the .msi is an OLE compound file (read with OpenMcdf)
    /// whose tables are streams with encoded names, their strings kept in the string pool
    /// (_StringPool/_StringData). The summary information and the Property table are read from it;
    /// a missing file, a file that is no compound file or one without a Property table is refused.
    /// </summary>
    public class InstallPackage : IDisposable
    {
        public InstallPackage(string packagePath, DatabaseOpenMode openMode)
        {
            if (!File.Exists(packagePath))
                throw new FileNotFoundException("The installer package was not found.", packagePath);

            try
            {
                using (var root = RootStorage.OpenRead(packagePath))
                {
                    SummaryInfo = ReadSummaryInfo(root);
                    Property = new PropertyTable(ReadPropertyTable(root, packagePath));
                }
            }
            catch (FileFormatException ex)
            {
                throw new InstallerException($"The file '{packagePath}' is not a valid installer package: {ex.Message}");
            }
        }

        public SummaryInfo SummaryInfo { get; }

        public PropertyTable Property { get; }

        public void Dispose()
        {
        }

        /// <summary>
        /// The stream name msi.dll gives a table (or, without the table mark, a stream): each pair of
        /// characters from [0-9A-Za-z._] is packed into one character from 0x3800, a single one
        /// into 0x4800 + its code; tables start with 0x4840.
        /// </summary>
        internal static string EncodeStreamName(string name, bool table)
        {
            var encoded = new StringBuilder(table ? "\u4840" : string.Empty);
            for (var i = 0; i < name.Length; i++)
            {
                var first = MimeCode(name[i]);
                var second = i + 1 < name.Length ? MimeCode(name[i + 1]) : -1;
                if (first < 0)
                    encoded.Append(name[i]);
                else if (second < 0)
                    encoded.Append((char)(0x4800 + first));
                else
                {
                    encoded.Append((char)(0x3800 + first + (second << 6)));
                    i++;
                }
            }

            return encoded.ToString();
        }

        private static int MimeCode(char c)
        {
            if (c >= '0' && c <= '9') return c - '0';
            if (c >= 'A' && c <= 'Z') return c - 'A' + 10;
            if (c >= 'a' && c <= 'z') return c - 'a' + 36;
            if (c == '.') return 62;
            return c == '_' ? 63 : -1;
        }

        private static byte[] ReadStream(Storage storage, string name)
        {
            if (!storage.TryOpenStream(name, out var stream))
                return null;
            using (stream)
            using (var copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                return copy.ToArray();
            }
        }

        private static Dictionary<string, string> ReadPropertyTable(Storage root, string packagePath)
        {
            var pool = ReadStream(root, EncodeStreamName("_StringPool", true));
            var data = ReadStream(root, EncodeStreamName("_StringData", true));
            var table = ReadStream(root, EncodeStreamName("Property", true));
            if (pool == null || data == null || table == null || pool.Length < 4)
                throw new InstallerException($"The installer package '{packagePath}' has no Property table.");

            // The pool starts with the code page (bit 31: string ids take 3 bytes), then one
            // (length, reference count) pair of 16-bit words per string id from 1 on; a string of
            // 64k or more takes two pairs: zero, then the low and high words of its length.
            var codepage = BitConverter.ToInt32(pool, 0);
            var idSize = (codepage & 0x80000000) != 0 ? 3 : 2;
            var encoding = (codepage & 0x7FFFFFFF) == 0 ? Encoding.Default : Encoding.GetEncoding(codepage & 0x7FFFFFFF);
            var strings = new Dictionary<int, string>();
            Func<int, int> word = index => BitConverter.ToUInt16(pool, index * 2);
            int offset = 0, id = 1, count = pool.Length / 4;
            for (var i = 1; i < count; id++)
            {
                int length;
                if (word(i * 2) == 0 && word(i * 2 + 1) == 0) { i++; continue; }
                if (word(i * 2) == 0) { length = (word(i * 2 + 3) << 16) + word(i * 2 + 2); i += 2; }
                else { length = word(i * 2); i++; }
                if (offset + length > data.Length)
                    throw new InstallerException($"The string pool of '{packagePath}' is damaged.");
                strings[id] = encoding.GetString(data, offset, length);
                offset += length;
            }

            // Tables are stored column by column: all Property names, then all values.
            var rows = table.Length / (2 * idSize);
            var properties = new Dictionary<string, string>();
            for (var row = 0; row < rows; row++)
            {
                strings.TryGetValue(ReadId(table, row * idSize, idSize), out var name);
                strings.TryGetValue(ReadId(table, (rows + row) * idSize, idSize), out var value);
                if (name != null)
                    properties[name] = value ?? string.Empty;
            }

            return properties;
        }

        private static int ReadId(byte[] table, int offset, int size) =>
            table[offset] | (table[offset + 1] << 8) | (size == 3 ? table[offset + 2] << 16 : 0);

        /// <summary>
        /// Reads Title (2) and Author (4) from the "\u0005SummaryInformation" property set; strings are
        /// in the code page property (1).
        /// </summary>
        private static SummaryInfo ReadSummaryInfo(Storage root)
        {
            var info = new SummaryInfo();
            var set = ReadStream(root, "\u0005SummaryInformation");
            if (set == null || set.Length < 48)
                return info;

            var section = BitConverter.ToInt32(set, 44);
            var count = BitConverter.ToInt32(set, section + 4);
            var values = new Dictionary<int, int>();
            for (var i = 0; i < count; i++)
                values[BitConverter.ToInt32(set, section + 8 + i * 8)] = section + BitConverter.ToInt32(set, section + 12 + i * 8);

            var encoding = values.TryGetValue(1, out var cp) && BitConverter.ToInt32(set, cp) == 2
                ? Encoding.GetEncoding(BitConverter.ToUInt16(set, cp + 4))
                : Encoding.Default;
            string Text(int pid) => values.TryGetValue(pid, out var at) && BitConverter.ToInt32(set, at) == 30
                ? encoding.GetString(set, at + 8, BitConverter.ToInt32(set, at + 4)).TrimEnd('\0')
                : null;
            info.Title = Text(2);
            info.Author = Text(4);
            return info;
        }

        public class PropertyTable
        {
            private readonly Dictionary<string, string> values;

            internal PropertyTable(Dictionary<string, string> values)
            {
                this.values = values;
            }

            public string this[string name] => values.TryGetValue(name, out var value) ? value : null;
        }
    }
}
