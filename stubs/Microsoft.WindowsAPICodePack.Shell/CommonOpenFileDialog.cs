// Stand-in for Windows API Code Pack shell dialogs (not served here; the Windows shell dialog does not exist under Mono): only the members this code calls.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    /// <summary>
    /// The shell's open file/folder dialog. There is no shell dialog here, so it closes as cancelled
    /// and no file is chosen.
    /// </summary>
    public class CommonOpenFileDialog
    {
        private readonly List<string> fileNames = new List<string>();

        public bool IsFolderPicker { get; set; }

        public bool Multiselect { get; set; }

        public Collection<CommonFileDialogFilter> Filters { get; } = new Collection<CommonFileDialogFilter>();

        public string FileName => fileNames.Count > 0 ? fileNames[0] : null;

        public IEnumerable<string> FileNames => fileNames;

        public CommonFileDialogResult ShowDialog() => CommonFileDialogResult.Cancel;
    }
}
