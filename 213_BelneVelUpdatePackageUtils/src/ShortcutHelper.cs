/*
 * Reads a shell link file as raw bytes and walks it by offsets. It checks the header size field,
 * skips the optional target ID list, then follows the LinkInfo block to a NUL-terminated local
 * path.
 */
using System;
using System.IO;
using System.Text;

namespace BelneVel.Update.PackageUtils
{
    /// <summary>
    /// Reads the target of a Windows shell link (.lnk) from its LinkInfo local base path.
    /// Returns null when the link carries no local target.
    /// </summary>
    internal static class ShortcutHelper
    {
        private const int HeaderSize = 0x4C;
        private const int HasLinkTargetIdList = 0x1;
        private const int HasLinkInfo = 0x2;

        public static string ResolveShortcut(string shortcutPath)
        {
            var data = File.ReadAllBytes(shortcutPath);
            if (data.Length < HeaderSize || BitConverter.ToInt32(data, 0) != HeaderSize)
                return null;

            var flags = BitConverter.ToInt32(data, 0x14);
            var position = HeaderSize;
            if ((flags & HasLinkTargetIdList) != 0)
                position += 2 + BitConverter.ToUInt16(data, position);
            // Requires enough bytes for the LinkInfo fields read below.
            if ((flags & HasLinkInfo) == 0 || position + 0x1C > data.Length)
                return null;

            var linkInfoFlags = BitConverter.ToInt32(data, position + 8);
            if ((linkInfoFlags & 0x1) == 0)
                return null;

            // The path offset is relative to the start of LinkInfo. The path ends at the first
            // zero byte or at the end of the data.
            var start = position + BitConverter.ToInt32(data, position + 0x10);
            var end = start;
            while (end < data.Length && data[end] != 0) end++;
            return Encoding.Default.GetString(data, start, end - start);
        }
    }
}
