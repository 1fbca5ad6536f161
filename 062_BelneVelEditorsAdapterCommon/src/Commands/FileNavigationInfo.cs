/*
 * Pairs a file path with a NavigationInfo describing where to go inside that file. Both properties
 * are settable, and the constructor checks neither for null.
 */
using BelneVel.Editors.Common.Contracts;

namespace BelneVel.EditorsAdapter.Common.Commands
{
    public class FileNavigationInfo
    {
        public NavigationInfo NavigationInfo { get; set; }

        public FileNavigationInfo(string filePath, NavigationInfo navigationInfo)
        {
            FilePath = filePath;
            NavigationInfo = navigationInfo;
        }

        public string FilePath { get; set; }
    }
}
