/*
 * Declares the Shell function AssocQueryString together with its flag and string-kind enums, which
 * let callers ask what a file association maps to, such as the executable registered for an
 * extension.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace BelneVel.Vrp.Base
{
    public static class Win32API
    {
        [Flags]
        public enum AssocF
        {
            Init_NoRemapCLSID = 0x1,
            Init_ByExeName = 0x2,
            /// <summary>
            /// This value shares bit 0x2 with Init_ByExeName, so the two names are interchangeable.
            /// </summary>
            Open_ByExeName = 0x2,
            Init_DefaultToStar = 0x4,
            Init_DefaultToFolder = 0x8,
            NoUserSettings = 0x10,
            NoTruncate = 0x20,
            Verify = 0x40,
            RemapRunDll = 0x80,
            NoFixUps = 0x100,
            IgnoreBaseClass = 0x200
        }

        // https://msdn.microsoft.com/en-us/library/windows/desktop/ms648445(v=vs.85).aspx
        public enum AssocStr
        {
            /// <summary>
            /// The values count up from 1, so Executable is 2 and FriendlyDocName is 3.
            /// </summary>
            Command = 1,
            Executable,
            FriendlyDocName,
            FriendlyAppName,
            NoOpen,
            ShellNewValue,
            DDECommand,
            DDEIfExec,
            DDEApplication,
            DDETopic,
        }

        /// <summary>
        /// pcchOut carries the buffer size in characters into the call and the needed or written
        /// length out of it; the UInt32 result is an HRESULT where 0 means success.
        /// </summary>
        [DllImport("Shlwapi.dll", CharSet = CharSet.Auto, SetLastError=true)]
        public static extern UInt32 AssocQueryString(
            Win32API.AssocF flags,
            Win32API.AssocStr str,
            String pszAssoc,
            String pszExtra,
            [Out] StringBuilder pszOut,
            [In, Out] ref UInt32 pcchOut);
    }
}
