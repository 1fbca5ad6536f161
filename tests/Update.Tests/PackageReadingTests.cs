/*
 * Builds packages of each kind in a temporary folder per test instance and reads them back through
 * the package providers. The kinds are a zip with meta data, a Windows Installer database, setup
 * and script folders described by version.ini, and a folder tree to search. The installer database
 * is built by hand with OpenMcdf as a compound file whose streams hold a string pool, string data
 * and a Property table. The last tests cover the INI parser and the version and range types.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using BelneVel.Update.Core.Packages;
using BelneVel.Update.PackageUtils;
using BelneVel.Update.PackageUtils.Parsing;
using OpenMcdf;
using Xunit;

namespace Update.Tests
{
    public class PackageReadingTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "update-pkg-" + Guid.NewGuid().ToString("N"));

        public PackageReadingTests() => Directory.CreateDirectory(root);

        public void Dispose() => Directory.Delete(root, true);

        [Fact]
        public void KopPackage_ReadsNameAndVersionFromMetaData()
        {
            var kop = Path.Combine(root, "Gripper.kop");
            using (var zip = ZipFile.Open(kop, ZipArchiveMode.Create))
            using (var writer = new StreamWriter(zip.CreateEntry("MetaData.xml").Open()))
            {
                // The version parts come from separate elements and are joined with dots.
                writer.Write("<MetaData><Name>GripperTech</Name><Version><Major>3</Major><Minor>1</Minor><Build>2</Build><Revision>7</Revision></Version></MetaData>");
            }

            var package = new KopPackageProvider().GetPackage(kop);

            Assert.Equal("GripperTech", package.PackageName);
            Assert.Equal("3.1.2.7", package.PackageVersion);
            // A package of this kind is typed option and needs no creation step.
            Assert.Equal("option", package.PackageType);
            Assert.False(package.CreationRequired);
            // A path that doesn't exist gives null instead of throwing.
            Assert.Null(new KopPackageProvider().GetPackage(Path.Combine(root, "missing.kop")));
        }

        /// <summary>
        /// An installer found by the package providers is named after the product and versioned as its Property table
        /// says (MsiUtils, reading through the installer library's stand-in), and MsiUtils gives its product code.
        /// </summary>
        [Fact]
        public void MsiPackage_TakesNameVersionAndProductCodeFromThePropertyTable()
        {
            var msi = Path.Combine(root, "Gripper.msi");
            // Six strings with names and values alternating, so with ids from 1 the names get 1,
            // 3, 5 and the values 2, 4, 6.
            var texts = new[] { "ProductName", "Gripper Tools", "ProductCode", "{6F1C2A5E-8D3B-4C7A-9E21-3B5D7F9A1C42}", "ProductVersion", "2.4.1" };
            using (var storage = RootStorage.Create(msi))
            {
                // The pool starts with one 32-bit value, then holds two 16-bit values per string:
                // its byte length and 1.
                var pool = new BinaryWriter(new MemoryStream());
                // The string bytes follow one another with no separator, and the lengths in the
                // pool mark where each one ends.
                var data = new MemoryStream();
                pool.Write(1252);
                foreach (var bytes in texts.Select(Encoding.ASCII.GetBytes))
                {
                    pool.Write((ushort)bytes.Length);
                    pool.Write((ushort)1);
                    data.Write(bytes, 0, bytes.Length);
                }

                // Property table, column by column: the string ids of the names (1, 3, 5), then of the values.
                var table = new BinaryWriter(new MemoryStream());
                foreach (var id in new ushort[] { 1, 3, 5, 2, 4, 6 }) table.Write(id);

                // Each stream is stored under its table name encoded by MsiName.
                Write(storage, MsiName("_StringPool"), pool);
                Write(storage, MsiName("_StringData"), new BinaryWriter(data));
                Write(storage, MsiName("Property"), table);
            }

            // PackageProviders.All is asked as a whole, and the provider that accepts the file
            // reads it.
            var package = PackageProviders.All.GetPackage(msi);

            Assert.Equal(("Gripper Tools", "2.4.1", "msi"), (package.PackageName, package.PackageVersion, package.PackageType));
            // The product code is read from the same Property table.
            Assert.Equal("{6F1C2A5E-8D3B-4C7A-9E21-3B5D7F9A1C42}", MsiUtils.GetPackageInfo(msi).ProductCode);
        }

        [Fact]
        public void KssSetupFolderAndZip_AreReadFromVersionIni_AndFolderIsPackedOnCreate()
        {
            // The folder holds setup.exe and a version.ini whose first line is a comment that the
            // parser passes over.
            var setup = Directory.CreateDirectory(Path.Combine(root, "KSS")).FullName;
            File.WriteAllText(Path.Combine(setup, "setup.exe"), "x");
            File.WriteAllText(Path.Combine(setup, "version.ini"), "; setup\n[Version]\nName=KR C\nVersion=8.7.1\nBuild=25\n");

            var fromFolder = new KssPackageProvider().GetPackage(setup);
            // The name is the folder's, not the INI's Name. The version is Version with Build as a
            // fourth part, so 8.7.1 and 25 give 8.7.1.25.
            Assert.Equal(("KSS", "8.7.1.25", "kss"), (fromFolder.PackageName, fromFolder.PackageVersion, fromFolder.PackageType));
            // A folder still has to be packed before use, while the zip it produces needs no
            // creation step.
            Assert.True(fromFolder.CreationRequired);

            var output = Directory.CreateDirectory(Path.Combine(root, "out")).FullName;
            var zipPath = fromFolder.Create(output);
            // The archive is named after the package name plus the version, with a .zip extension.
            Assert.Equal("KSS8.7.1.25.zip", Path.GetFileName(zipPath));

            var fromZip = new KssPackageProvider().GetPackage(zipPath);
            // The zip read back gives the same version as the folder.
            Assert.Equal("8.7.1.25", fromZip.PackageVersion);
            Assert.False(fromZip.CreationRequired);
        }

        [Fact]
        public void BrokenVersionIni_IsRejectedByEveryProvider()
        {
            var setup = Directory.CreateDirectory(Path.Combine(root, "Broken")).FullName;
            File.WriteAllText(Path.Combine(setup, "setup.exe"), "x");
            // The section header has no closing bracket.
            File.WriteAllText(Path.Combine(setup, "version.ini"), "[Version\nName=KR C\nVersion=8.7.1\n");

            // IniFile throws on it, while the setup provider and the combined providers both
            // return null instead of throwing.
            Assert.Throws<FormatException>(() => IniFile.FromString(File.ReadAllText(Path.Combine(setup, "version.ini"))));
            Assert.Null(new KssPackageProvider().GetPackage(setup));
            Assert.Null(PackageProviders.All.GetPackage(setup));
        }

        [Fact]
        public void ScriptAndTechFolders_UseTheirVersionIniOrTheFolderName()
        {
            var script = Directory.CreateDirectory(Path.Combine(root, "Cleanup")).FullName;
            File.WriteAllText(Path.Combine(script, "RUN.BAT"), "echo");
            // RUN.BAT marks a script folder. Without a version.ini the name is the folder's and
            // the version is 0.0.
            var unnamed = PackageProviders.All.GetPackage(script);
            Assert.Equal(("Cleanup", "0.0", "script"), (unnamed.PackageName, unnamed.PackageVersion, unnamed.PackageType));

            File.WriteAllText(Path.Combine(script, "version.ini"), "[Version]\nName=CleanupTool\nVersion=2.0.1\nBuild=4\n");
            // Once version.ini exists, its Name is used, and Version plus Build give the version.
            var named = PackageProviders.All.GetPackage(script);
            Assert.Equal(("CleanupTool", "2.0.1.4"), (named.PackageName, named.PackageVersion));

            var tech = Directory.CreateDirectory(Path.Combine(root, "Tech")).FullName;
            File.WriteAllText(Path.Combine(tech, "setup.exe"), "x");
            // An Option key makes an option package named by that key, and a two-part version
            // stays two parts.
            File.WriteAllText(Path.Combine(tech, "version.ini"), "[Version]\nOption=ArcTech\nVersion=4.2\n");
            var techPackage = PackageProviders.All.GetPackage(tech);
            Assert.Equal(("ArcTech", "4.2", "option"), (techPackage.PackageName, techPackage.PackageVersion, techPackage.PackageType));
        }

        [Fact]
        public void ScriptFolder_WithAnUnreadableVersion_KeepsTheFolderIdentity()
        {
            var script = Directory.CreateDirectory(Path.Combine(root, "Cleanup")).FullName;
            File.WriteAllText(Path.Combine(script, "RUN.BAT"), "echo");
            // A one-part version can't be parsed (Parse rejects "1" below), so the provider falls
            // back to the folder's name and 0.0, ignoring the INI's Name too.
            File.WriteAllText(Path.Combine(script, "version.ini"), "[Version]\nName=CleanupTool\nVersion=1\n");

            var package = new ScriptPackageProvider().GetPackage(script);

            Assert.Equal(("Cleanup", "0.0", "script"), (package.PackageName, package.PackageVersion, package.PackageType));
        }

        [Fact]
        public void PackageProviders_FindPackagesInADirectoryTree_WithoutDescendingIntoPackages()
        {
            var tree = Directory.CreateDirectory(Path.Combine(root, "tree")).FullName;
            var script = Directory.CreateDirectory(Path.Combine(tree, "Script")).FullName;
            // RUN.CMD also marks a script folder. The nested folder with its own RUN.CMD lies
            // inside a package, and the text file alone is no package.
            File.WriteAllText(Path.Combine(script, "RUN.CMD"), "echo");
            Directory.CreateDirectory(Path.Combine(script, "Nested"));
            File.WriteAllText(Path.Combine(script, "Nested", "RUN.CMD"), "echo");
            File.WriteAllText(Path.Combine(tree, "notes.txt"), "no package");

            var packages = PackageProviders.All.GetPackages(tree).ToList();

            // Exactly one package is found: the search does not descend into a folder already
            // taken as a package.
            Assert.Equal(new[] { "Script" }, packages.Select(p => p.PackageName));
        }

        /// <summary>
        /// MemoryStream.WriteTo copies the writer's whole buffer from the start, whatever the
        /// stream's position, into a new stream of the compound file.
        /// </summary>
        private static void Write(RootStorage storage, string name, BinaryWriter content)
        {
            using (var stream = storage.CreateStream(name))
                ((MemoryStream)content.BaseStream).WriteTo(stream);
        }

        /// <summary>A table's stream name as msi.dll writes it: 0x4840, then characters packed two to one.</summary>
        private static string MsiName(string table)
        {
            // The 64 symbols fit six bits each. A pair becomes one character: 0x3800 plus the
            // first index plus the second index shifted left by 6. A lone last character becomes
            // 0x4800 plus its index. So "Property" gives four characters after the prefix, and
            // "_StringPool" gives five pairs plus one lone character.
            const string alphabet = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz._";
            var name = new StringBuilder("\u4840");
            for (var i = 0; i < table.Length; i += 2)
                name.Append(i + 1 < table.Length
                    ? (char)(0x3800 + alphabet.IndexOf(table[i]) + (alphabet.IndexOf(table[i + 1]) << 6))
                    : (char)(0x4800 + alphabet.IndexOf(table[i])));
            return name.ToString();
        }

        [Fact]
        public void VersionIniParser_RecognisesOptionsAndSystemSoftwareNames()
        {
            // An Option key gives type Option with that name, and a three-part version parses into
            // three parts.
            var option = IniFile.FromString("[Version]\nOption=Palletizing\nVersion=1.2.3\n").GetVersionInformation();
            Assert.Equal((VersionType.Option, "Palletizing"), (option.Type, option.Name));
            Assert.Equal(new PackageVersion(1, 2, 3), option.Version);

            // Section and key names match regardless of case and the quotes around values are
            // removed; this name is recognised as system software under a shorter name.
            var vss = IniFile.FromString("[version]\nname=\"VKR C\"\nversion=8.3\n").GetVersionInformation();
            Assert.Equal((VersionType.SystemSoftware, "VSS"), (vss.Type, vss.Name));

            // Without a Version section the type is Unknown.
            var unknown = IniFile.FromString("[Other]\nName=KR C\n").GetVersionInformation();
            Assert.Equal(VersionType.Unknown, unknown.Type);
            // A non-numeric Build makes TryGetVersion throw rather than return false.
            Assert.Throws<FormatException>(() => IniFile.FromString("[Version]\nVersion=8.7\nBuild=x\n").TryGetVersion(out _));
        }

        [Fact]
        public void PackageVersion_ParsesWhatItWrites_AndRangesCompare()
        {
            // Two or four parts, a prerelease after a dash, text after a space, a # suffix and +
            // metadata all come back unchanged from ToString.
            foreach (var text in new[] { "1.2", "1.2.3.4", "1.2.3-beta", "1.2.3 HF1", "1.2.3-rc.1 #5", "2.0.0+abc" })
                Assert.Equal(text, PackageVersion.Parse(text).ToString());
            Assert.False(PackageVersion.TryParse("one.two", out _));
            // A single part is not a version.
            Assert.Throws<FormatException>(() => PackageVersion.Parse("1"));

            // A square bracket includes its bound and a round one excludes it, so 1.0 is in the
            // range and 2.0 is not.
            Assert.True(PackageVersionRange.TryParse("[1.0,2.0)", out var range));
            Assert.True(range.IsInRange(PackageVersion.Parse("1.0")));
            Assert.False(range.IsInRange(PackageVersion.Parse("2.0")));
            // A version compared with range text is greater when it lies above the whole range and
            // less when it lies below it.
            Assert.True(PackageVersion.Parse("2.1") > "[1.0,2.0)");
            Assert.True(PackageVersion.Parse("0.9") < "[1.0,2.0)");
            // A range with neither bound does not parse.
            Assert.False(PackageVersionRange.TryParse("[,]", out _));
        }
    }
}
