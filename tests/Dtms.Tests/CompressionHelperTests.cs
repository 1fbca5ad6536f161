using System;
using System.IO;
using BelneVel.Dtms.Base.Persistency;
using Xunit;

namespace Dtms.Tests
{
    /// <summary>
    /// A DTM's data folder is stored in and restored from the project as one stream (104 <see cref="CompressionHelper"/>).
    /// </summary>
    public class CompressionHelperTests
    {
        /// <summary>
        /// A folder with a subfolder comes back whole in an empty target folder.
        /// </summary>
        [Fact]
        public void AFolderWithASubfolderIsRestored()
        {
            string root = Path.Combine(Path.GetTempPath(), "CompressionHelper" + Guid.NewGuid().ToString("N"));
            string source = Path.Combine(root, "source");
            string target = Path.Combine(root, "target");
            Directory.CreateDirectory(Path.Combine(source, "sub"));
            File.WriteAllText(Path.Combine(source, "top.txt"), "top");
            File.WriteAllText(Path.Combine(source, "sub", "inner.txt"), "inner");
            try
            {
                var zipped = new MemoryStream();
                CompressionHelper.ZipDirectory(source, new BinaryWriter(zipped));

                CompressionHelper.UnzipDirectory(new MemoryStream(zipped.ToArray()), target);

                Assert.Equal("top", File.ReadAllText(Path.Combine(target, "top.txt")));
                Assert.Equal("inner", File.ReadAllText(Path.Combine(target, "sub", "inner.txt")));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
