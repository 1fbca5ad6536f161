/*
 * Covers path string extensions, natural sort order, encoding detection and INI editing that keeps
 * the file's layout. Expected paths are built with S, the platform separator, so the facts hold on
 * any platform.
 */
namespace CoreUtil.Tests
{
    using System.IO;
    using System.Linq;
    using System.Text;
    using BelneVel.CoreUtil.IniParser;
    using BelneVel.CoreUtil.IO;
    using BelneVel.CoreUtil.Misc;
    using Xunit;

    public class PathAndTextTests
    {
        private static readonly string S = Path.DirectorySeparatorChar.ToString();

        [Fact]
        public void NormalizePathUnifiesSeparatorsAndResolvesDots()
        {
            // Worked example: in a\b\..\.\c//d\, the '..' drops b and the '.' is removed. The
            // double slash and the trailing separator are folded, which gives a, c, d joined by S.
            Assert.Equal("a" + S + "c" + S + "d", @"a\b\..\.\c//d\".NormalizePath());
            // A leading double separator is kept so that UNC roots survive.
            Assert.Equal(S + S + "srv" + S + "share", @"\\srv\share\".NormalizePath());
            // A '..' cannot climb above a drive root, and the root keeps its separator. A leading
            // '..' with nothing before it stays in place.
            Assert.Equal("C:" + S, @"C:\x\..".NormalizePath());
            Assert.Equal(".." + S + "a", @"..\a".NormalizePath());
        }

        [Fact]
        public void RelativePathsAndChildTestCompareWholeSegmentsIgnoringCase()
        {
            // The base and target are compared without regard to case, and the remainder keeps the
            // target's own casing.
            Assert.Equal("Reg" + S + "x.reg", @"C:\Kop".GetRelativePath(@"c:\kop\Reg\x.reg"));
            Assert.Equal(".." + S + "b", @"C:\a".GetRelativePath(@"C:\b"));
            // Paths that differ only in case, separator and trailing separator give the empty
            // string.
            Assert.Equal(string.Empty, @"C:\a\".GetRelativePath("C:/A"));
            Assert.True(@"C:\Kop".IsChildOf(@"C:\KOP\file.txt"));
            Assert.False(@"C:\Kop".IsChildOf(@"C:\Kop"));
            // Segments are compared whole, so C:\Ko is not a parent of C:\Kop, and a path is never
            // its own child.
            Assert.False(@"C:\Ko".IsChildOf(@"C:\Kop\file.txt"));
            Assert.True(PathExtended.Equals(@"C:\A\b", "c:/a/B/"));
            Assert.Equal(DriveType.Network, @"\\server\share\dir".GetPathDriveType());
        }

        [Fact]
        public void LogicalComparerOrdersNumbersByValue()
        {
            // Digit runs compare by value: "a1x" sorts before "A2" because 1 < 2, and "a10" comes
            // after both because 10 > 2. A null sorts first, and case is ignored.
            var sorted = new[] { "a10", "b", "A2", "a02", null, "a1x", "a" }.OrderBy(s => s, StringLogicalComparer.Default).ToArray();
            Assert.Equal(new[] { null, "a", "a1x", "A2", "a02", "a10", "b" }, sorted);
        }

        [Fact]
        public void EncodingIsTakenFromBomThenFromUtf8BytesElseTheDefault()
        {
            using (var stream = new MemoryStream(Encoding.Unicode.GetPreamble().Concat(Encoding.Unicode.GetBytes("DEF x")).ToArray()))
            {
                stream.Position = 0;
                // GetEncoding reads the BOM and puts the stream position back to 0.
                Assert.Equal(Encoding.Unicode.WebName, EncodedStreamReader.GetEncoding(stream).WebName);
                Assert.Equal(0, stream.Position);
                Assert.Equal("DEF x", EncodedStreamReader.ReadAll(stream, out var encoding));
            }

            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes("Größe")))
            {
                // Without a BOM, bytes that decode as UTF-8 override the ASCII fallback, and the
                // returned encoding has no preamble.
                Assert.Equal("Größe", EncodedStreamReader.ReadAll(stream, Encoding.ASCII, out var encoding));
                Assert.Empty(encoding.GetPreamble());
                Assert.Equal(Encoding.UTF8.WebName, encoding.WebName);
            }

            var latin1 = Encoding.GetEncoding(28591);
            using (var stream = new MemoryStream(latin1.GetBytes("Gr\u00f6\u00dfe")))
            {
                // The Latin-1 bytes for ö and ß are not valid UTF-8, so the given fallback
                // instance itself is returned.
                Assert.Equal("Gr\u00f6\u00dfe", EncodedStreamReader.ReadAll(stream, latin1, out var encoding));
                Assert.Same(latin1, encoding);
            }
        }

        [Fact]
        public void IniElementsKeepCommentsAndFormattingWhenValuesChange()
        {
            var ini = IniFile.FromString("; head\n[Exec1]\n; note\n  Run = a.exe\n[Other]\nx=1\n");
            // A section's elements include its comment lines with their original indentation.
            // Section lookup ignores case, and a missing section gives null.
            Assert.Equal(new[] { "; note", "  Run = a.exe" }, ini.GetElementsOfSection("exec1").Select(e => e.Line));
            Assert.Null(ini.GetElementsOfSection("missing"));
            Assert.True(ini.ContainsSection("OTHER"));

            ini["Exec1"]["Run"] = "b.exe";
            ini["Exec1"]["New"] = "1";
            // A changed value is rewritten as Key=value without the old spacing, while comments
            // stay. A new key is appended at the end of its section, before the next header.
            Assert.Equal("; head\n[Exec1]\n; note\n  Run=b.exe\nNew=1\n[Other]\nx=1\n", ini.ToString().Replace("\r\n", "\n"));

            // EqualsString makes ',' the separator between key and value for both reading and
            // writing.
            var settings = new IniFileSettingsInstance { EqualsString = "," };
            var drivers = IniFile.FromStream(new IniFileReader(new MemoryStream(Encoding.ASCII.GetBytes("[AXIS_DRIVER]\nDrv1,Old\n")), settings));
            drivers["AXIS_DRIVER"]["Drv2"] = "Module";
            Assert.Equal("Old", drivers["AXIS_DRIVER"]["drv1"]);
            Assert.EndsWith("Drv2,Module", drivers.ToString().TrimEnd());
        }
    }
}
