/*
 * Deletes a path through the shell's SHFileOperation with the undo flag always set, so the item
 * goes to the recycle bin and is not removed permanently.
 */
using System;
using System.Runtime.InteropServices;

namespace BelneVel.WorkOnline.FileOperationsUtil
{
    public class RecycleBin
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct FileOperationStruct
        {
            public IntPtr WindowHandle;
            [MarshalAs(UnmanagedType.U4)]
            public uint OperationFunction;
            public string From;
            public string To;
            public DeleteOperationFlags DeleteOperation;
            [MarshalAs(UnmanagedType.Bool)]
            public bool AnyOperationsAborted;
            public IntPtr NameMappings;
            public string ProgressTitle;
        }

        [DllImport("shell32.dll", EntryPoint = "SHFileOperation", CharSet = CharSet.Auto)]
        static extern int ExecuteFileOperation(ref FileOperationStruct fileOp);

        public static void Delete(string path, DeleteOperationFlags flags = DeleteOperationFlags.FileTooBigWarning)
        {
            var fs = new FileOperationStruct();
            fs.OperationFunction = 3;
            // The shell reads From as a list of paths separated by NUL and ended by an extra NUL,
            // so two NULs are appended.
            fs.From = path + '\0' + '\0';
            // Caller flags are added to AllowUndo and cannot remove it.
            fs.DeleteOperation = DeleteOperationFlags.AllowUndo | flags;
            ExecuteFileOperation(ref fs);
        }
    }
}
