/*
 * Calls into the shell and user32 to get a path's shell icon index and icon handle. GetIconIndex
 * runs SHGetFileInfo under a lock and returns the index as a long. It hands the icon handle back,
 * and the caller must release it with DestroyIcon.
 */
using System;
using System.Runtime.InteropServices;

namespace BelneVel.BrisaLio.Controls
{
    internal class Win32
    {
        public const uint SHGFI_ICON = 0x000000100;

        private static readonly object lockObject = new object();

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool DestroyIcon(IntPtr handle);

        [DllImport("shell32.dll")]
        private static extern IntPtr SHGetFileInfo(string filePath,
                                                   uint fileAttributes,
                                                   ref SHFILEINFO psfi,
                                                   uint sizeFileInfo,
                                                   uint flags);

        public static long GetIconIndex(string path, ref IntPtr handle, IconTypes iconType)
        {
            // Synchronize SHGetFileInfo calls
            lock (lockObject)
            {
                var info = new SHFILEINFO();
                // The icon size flag comes from iconType and is combined with SHGFI_ICON so an
                // icon handle is returned.
                var flags = SHGFI_ICON | (uint)iconType;

                if (path.StartsWith("."))
                {
                    flags |= 0x00000010; //SHGFI_USEFILEATTRIBUTES
                }

                Win32.SHGetFileInfo(path, 0, ref info, (uint)Marshal.SizeOf(info), flags);
                // The handle now belongs to the caller.
                handle = info.hIcon;

                // iIcon is widened to long through IntPtr, the key type DrivesAndDirSelector maps
                // icons by.
                return new IntPtr(info.iIcon).ToInt64();
            }
        }
    }
}
