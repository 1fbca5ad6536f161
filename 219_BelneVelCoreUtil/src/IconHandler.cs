/*
 * Looks up the icon the Windows shell shows for a file extension, in small or large size, and
 * keeps each result in the shared ShellIcons.Icons dictionary under a key made of the extension
 * plus the size. IconFromExtension normalizes the extension and checks the dictionary under its
 * lock. On a miss it asks FromShell, which calls SHGetFileInfo through P/Invoke and copies the
 * returned icon before destroying the native handle. When the shell is unavailable or returns
 * nothing, a resized copy of the system application icon is stored instead, so the lookup is not
 * repeated.
 */
namespace BelneVel.CoreUtil
{
    using System;
    using System.Drawing;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The icons the shell associates with file types.
    /// </summary>
    public static class IconHandler
    {
        /// <summary>
        /// Flags and attribute passed to SHGetFileInfo; the use-file-attributes flag lets the shell
        /// answer from the extension alone, without a real file.
        /// </summary>
        private const uint FileAttributeNormal = 0x80;

        private const uint ShgfiIcon = 0x100;

        private const uint ShgfiLargeIcon = 0x0;

        private const uint ShgfiSmallIcon = 0x1;

        private const uint ShgfiUseFileAttributes = 0x10;

        /// <summary>
        /// The icon the shell shows for files of <paramref name="extension"/> (e.g. ".src"); where
        /// there is no Windows shell, the generic application icon. Icons asked for once are kept in
        /// <see cref="ShellIcons"/>.
        /// </summary>
        public static Icon IconFromExtension(string extension, IconSize size)
        {
            if (string.IsNullOrEmpty(extension))
            {
                extension = ".";
            }
            else if (!extension.StartsWith(".", StringComparison.Ordinal))
            {
                extension = "." + extension;
            }

            // The key keeps the two sizes apart: "src" asked for small becomes ".src|S", and an
            // empty extension becomes ".|S".
            string key = extension + (size == IconSize.Small ? "|S" : "|L");
            lock (ShellIcons.Icons)
            {
                Icon icon;
                if (ShellIcons.Icons.TryGetValue(key, out icon))
                {
                    return icon;
                }

                // Every outcome, the fallback included, is stored while the lock is held, so each
                // key reaches the shell at most once.
                icon = FromShell(extension, size) ?? Sized(SystemIcons.Application, size);
                ShellIcons.Icons[key] = icon;
                return icon;
            }
        }

        private static Icon FromShell(string extension, IconSize size)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                return null;
            }

            var info = new ShFileInfo();
            uint flags = ShgfiIcon | ShgfiUseFileAttributes | (size == IconSize.Small ? ShgfiSmallIcon : ShgfiLargeIcon);
            try
            {
                if (SHGetFileInfo("file" + extension, FileAttributeNormal, ref info, (uint)Marshal.SizeOf(info), flags) == IntPtr.Zero || info.IconHandle == IntPtr.Zero)
                {
                    return null;
                }
            }
            catch (DllNotFoundException)
            {
                return null;
            }

            // Icon.FromHandle does not own the handle, so a clone is kept and the native icon is
            // destroyed right after.
            var icon = (Icon)Icon.FromHandle(info.IconHandle).Clone();
            DestroyIcon(info.IconHandle);
            return icon;
        }

        private static Icon Sized(Icon icon, IconSize size)
        {
            return size == IconSize.Small ? new Icon(icon, 16, 16) : new Icon(icon, 32, 32);
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr SHGetFileInfo(string path, uint fileAttributes, ref ShFileInfo info, uint infoSize, uint flags);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr handle);

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct ShFileInfo
        {
            public IntPtr IconHandle;

            public int IconIndex;

            public uint Attributes;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string DisplayName;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string TypeName;
        }
    }
}
