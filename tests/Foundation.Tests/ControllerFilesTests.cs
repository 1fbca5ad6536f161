/*
 * Tests the controller file provider against an in-memory zip archive. The archive holds index.xml
 * plus entries named by version folders. Both provider sources get the same archive bytes, and
 * each factory call returns a new MemoryStream, so every open reads from position zero. The tests
 * look files up by a controller path and version and list directories built from the paths in the
 * index.
 */
using System.IO;
using System.IO.Compression;
using System.Text;
using Landalia.ControllerFiles;
using Xunit;

namespace Foundation.Tests
{
    public class ControllerFilesTests
    {
        private const string Index =
            "<index><map>" +
            "<m i='0' f='a.src'/><m i='1' f='INTERNAT/KRCSETUP/KRC/ROBOTER/KRC/R1/a.src'/><m i='2' f='v1/a.src'/><m i='3' f='v2/a.src'/>" +
            "<m i='4' f='$config.dat'/><m i='5' f='INTERNAT/KRCSETUP/KRC/ROBOTER/KRC/R1/System/$config.dat'/><m i='6' f='v1/$config.dat'/>" +
            "</map><files>" +
            "<f i='0' n='0' r='1' a='2'/><f i='1' n='0' r='1' a='3'/><f i='2' n='4' r='5' a='6'/>" +
            "</files><versions><version v='8.3.0.0'>0;2</version><version v='8.5.0.0'>1;2</version></versions></index>";

        private static byte[] BuildArchive()
        {
            using (MemoryStream memory = new MemoryStream())
            {
                // leaveOpen true keeps the memory stream usable after the zip is disposed; the zip
                // must be disposed first so its directory is written before ToArray.
                using (ZipArchive zip = new ZipArchive(memory, ZipArchiveMode.Create, true))
                {
                    Add(zip, "index.xml", Index);
                    Add(zip, "v1/a.src", "DEF a() ; 8.3");
                    Add(zip, "v2/a.src", "DEF a() ; 8.5");
                    Add(zip, "v1/$config.dat", "DEFDAT $CONFIG");
                }
                return memory.ToArray();
            }
        }

        private static void Add(ZipArchive zip, string name, string text)
        {
            // Disposing the writer closes the entry stream before the next entry is created.
            using (StreamWriter writer = new StreamWriter(zip.CreateEntry(name).Open(), Encoding.UTF8))
            {
                writer.Write(text);
            }
        }

        [Fact]
        public void GetFile_ReadsTheFileOfTheNewestVersionNotAboveTheAskedOne()
        {
            byte[] archive = BuildArchive();
            IDefaultFileProvider provider = new FileProviderBuilder()
                .WithKssFiles(() => new MemoryStream(archive))
                .WithVssFiles(() => new MemoryStream(archive))
                .Done();

            IControllerFile old = provider.GetFile("KRC:/R1/a.src", "KRC4", "8.3");
            IControllerFile current = provider.GetFile("KRC:/R1/a.src", "KRC4", "8.6.1");
            IControllerFile config = provider.GetFile("KRC:/R1/System/$config.dat", "KRC4", "8.5.2");

            Assert.Equal("DEF a() ; 8.3", old.ReadAllText());
            Assert.Equal("DEF a() ; 8.5", current.ReadAllText());
            // FullName is the KRC: path asked for.
            Assert.Equal("KRC:/R1/a.src", current.FullName);
            Assert.Equal("DEFDAT $CONFIG", config.ReadAllText());
            Assert.Null(provider.GetFile("KRC:/R1/missing.src", "KRC4", "8.5"));
            // Both an unknown name and a version below every listed one give null rather than
            // throwing.
            Assert.Null(provider.GetFile("KRC:/R1/a.src", "KRC4", "8.2"));
        }

        [Fact]
        public void GetDirectory_ListsTheFilesAndSubDirectories()
        {
            byte[] archive = BuildArchive();
            IDefaultFileProvider provider = new FileProviderBuilder()
                .WithKssFiles(() => new MemoryStream(archive))
                .WithVssFiles(() => new MemoryStream(archive))
                .Done();

            // R1 holds a.src directly, and System comes from the $config.dat path one level below.
            IControllerDirectory directory = provider.GetDirectory("KRC:/R1", "KRC4", "8.5");

            Assert.Equal("KRC:/R1", directory.FullName);
            Assert.Contains(directory.Files, f => f.Name == "a.src");
            Assert.Contains(directory.Directories, d => d.Name == "System");
        }

        [Fact]
        public void GetDirectory_ListsASubDirectoryThatHoldsOnlyFurtherSubDirectories()
        {
            byte[] archive;
            using (MemoryStream memory = new MemoryStream())
            {
                using (ZipArchive zip = new ZipArchive(memory, ZipArchiveMode.Create, true))
                {
                    // The only file sits two levels below R1, so Program contains Sub and no
                    // files.
                    Add(zip, "index.xml", "<index><map><m i='0' f='b.src'/><m i='1' f='INTERNAT/KRCSETUP/KRC/ROBOTER/KRC/R1/Program/Sub/b.src'/>" +
                        "<m i='2' f='v1/b.src'/></map><files><f i='0' n='0' r='1' a='2'/></files><versions><version v='8.5.0.0'>0</version></versions></index>");
                    Add(zip, "v1/b.src", "DEF b()");
                }
                archive = memory.ToArray();
            }
            IDefaultFileProvider provider = new FileProviderBuilder()
                .WithKssFiles(() => new MemoryStream(archive))
                .WithVssFiles(() => new MemoryStream(archive))
                .Done();

            // Single fails unless Program is R1's only subdirectory.
            IControllerDirectory program = Assert.Single(provider.GetDirectory("KRC:/R1", "KRC4", "8.5").Directories);

            Assert.Equal("Program", program.Name);
            Assert.Equal("Sub", Assert.Single(program.Directories).Name);
        }
    }
}
