/*
 * Declares the kernel32 directory-search calls used by FastDirectory: open a search for a pattern,
 * move to the next entry, and close the handle when done.
 */
using System.Runtime.InteropServices;

namespace BelneVel.WorkOnline.FileOperationsUtil
{
    public class Win32Natives
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern System.IntPtr FindFirstFileW(string lpFileName, out WIN32_FIND_DATAW lpFindFileData);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern bool FindNextFile(System.IntPtr hFindFile, out WIN32_FIND_DATAW lpFindFileData);

        [DllImport("kernel32.dll")]
        public static extern bool FindClose(System.IntPtr hFindFile);
    }
}
