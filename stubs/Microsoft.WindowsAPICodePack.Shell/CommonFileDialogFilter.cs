// Stand-in for Windows API Code Pack shell dialogs (not served here; the Windows shell dialog does not exist under Mono): only the members this code calls.
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    /// <summary>A file type filter: a display name and a comma separated list of extensions.</summary>
    public class CommonFileDialogFilter
    {
        public CommonFileDialogFilter(string displayName, string extensionList)
        {
            DisplayName = displayName;
            Extensions = new Collection<string>(extensionList
                .Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(e => e.Trim().TrimStart('*').TrimStart('.'))
                .ToList());
        }

        public string DisplayName { get; }

        public Collection<string> Extensions { get; }
    }
}
