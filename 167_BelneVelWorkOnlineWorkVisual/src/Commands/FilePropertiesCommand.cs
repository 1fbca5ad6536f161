/*
 * Opens the Windows shell property sheet for the file selected in the repository tree by calling
 * ShellExecuteEx with the properties verb. The command is enabled only for an existing file node.
 * Execution passes that file's full path to the static helper.
 */
namespace BelneVel.WorkOnlineWorkVisual.Commands
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using Syritia.Components;
    using BelneVel.WorkOnline.ViewModel;

    public class FilePropertiesCommand : TreeNodeCommand
    {
        public const string CommandName = "Edit.Properties";

        // cbSize must be set to: Marshal.SizeOf(typeof(SHELLEXECUTEINFO))
        private const uint SEE_MASK_INVOKEIDLIST = 0x0000000C;

        private const int SW_SHOW = 5;

        /// <summary>
        /// Mirrors the native shell structure field for field; sequential layout and this exact
        /// field order are needed so the marshaller builds the block in the layout shell32 reads.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct SHELLEXECUTEINFO
        {
            public int cbSize;
            public uint fMask;
            public IntPtr hwnd;
            [MarshalAs(UnmanagedType.LPTStr)] public string lpVerb;
            [MarshalAs(UnmanagedType.LPTStr)] public string lpFile;
            [MarshalAs(UnmanagedType.LPTStr)] public string lpParameters;
            [MarshalAs(UnmanagedType.LPTStr)] public string lpDirectory;
            public int nShow;
            public IntPtr hInstApp;
            public IntPtr lpIDList;
            [MarshalAs(UnmanagedType.LPTStr)] public string lpClass;
            public IntPtr hkeyClass;
            public uint dwHotKey;
            public IntPtr hIcon;
            public IntPtr hProcess;
        }

        public FilePropertiesCommand(WorkOnlineWorkVisualComponent component) : base(component)
        {
            OriginalName = CommandName;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        private static extern bool ShellExecuteEx(ref SHELLEXECUTEINFO lpExecInfo);

        public static bool ShowFileProperties(string filename)
        {
            var info = new SHELLEXECUTEINFO();

            info.cbSize = Marshal.SizeOf(info);
            info.lpVerb = "properties";
            info.lpFile = filename;
            info.nShow = SW_SHOW;
            info.fMask = SEE_MASK_INVOKEIDLIST;
            // The result is the boolean returned by ShellExecuteEx; OnExecute ignores it.
            var success = ShellExecuteEx(ref info);

            return success;
        }

        protected override CommandStates GetCommandStateOverride(object context, object[] parameters)
        {
            var existingFileViewModel = RepositoryTree.SelectedNode as ExistingFileViewModel;
            // The property pattern is false for a null node, a node of another type, a null File
            // or a file whose Exists is false.
            if (existingFileViewModel is { File: { Exists: true } })
            {
                return CommandStates.Enabled;
            }

            return CommandStates.Disabled;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            // Casts without a type check, so it depends on the state check having found an
            // ExistingFileViewModel as the selected node.
            ShowFileProperties(((ExistingFileViewModel)RepositoryTree.SelectedNode).File.FullPath);
        }
    }
}
