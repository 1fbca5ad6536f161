using System.IO;
using BelneVel.BrisaLio.Controls;
using Xunit;

namespace Shell.Tests
{
    public class DrivesAndDirSelectorTests
    {
        /// <summary>
        /// With a drive (root) selected, setting a folder on that drive selects the folder, as the file browser
        /// navigates into a folder (here the temp folder's top folder, e.g. "/tmp").
        /// </summary>
        [Fact]
        public void FolderOnTheSelectedDriveIsSelected()
        {
            string root = Path.GetPathRoot(Path.GetTempPath());
            string folder = Path.Combine(root, Path.GetTempPath().Substring(root.Length).Split(Path.DirectorySeparatorChar)[0]);
            using (var selector = new DrivesAndDirSelector())
            {
                selector.SelectedPath = root;
                Assert.Equal(root, selector.SelectedPath);

                selector.SelectedPath = folder;

                Assert.Equal(folder, selector.SelectedPath);
            }
        }
    }
}
