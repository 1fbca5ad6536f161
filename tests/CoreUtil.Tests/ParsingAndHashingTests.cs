/*
 * Checks the INI parser, the version range parser and the hash code builder. The INI fact reads
 * text with comments, looks up values without regard to case, edits them and writes the file back
 * and reads it again. The range theory tests one version against one range per row. The hash fact
 * checks that combined hashes depend on both the values and their order.
 */
namespace CoreUtil.Tests
{
    using System;
    using System.IO;
    using BelneVel.CoreUtil.Hashing;
    using BelneVel.CoreUtil.IniParser;
    using BelneVel.CoreUtil.Misc;
    using Xunit;

    public class ParsingAndHashingTests
    {
        [Fact]
        public void IniFileReadsSectionsKeysAndWritesBack()
        {
            // Lines starting with ';' or '#' are comments. Spaces around '=' are trimmed, but
            // spaces inside a value are kept.
            var ini = IniFile.FromString("; comment\n[Version]\nKrc = 8.6.7\n[Options]\nA=1\n# other\nb=two words\n");

            Assert.Equal(new[] { "Version", "Options" }, ini.GetSectionNames());
            Assert.Equal("8.6.7", ini["version"]["KRC"]);
            Assert.True(ini.TryGetValue("Options", "B", out var value));
            Assert.Equal("two words", value);
            Assert.False(ini.TryGetValue("Missing", "A", out _));
            // A missing key in an existing section gives null, while TryGetValue returns false for
            // a missing section.
            Assert.Null(ini["Options"]["C"]);

            ini["Options"]["A"] = "9";
            ini["Options"].DeleteKey("b");
            using (var stream = new MemoryStream())
            {
                var writer = new IniFileWriter(stream);
                ini.Save(writer);
                // Flush moves the writer's buffered text into the stream before it is rewound and
                // read again.
                writer.Flush();
                stream.Position = 0;
                var reread = IniFile.FromStream(new IniFileReader(stream));
                Assert.Equal(new[] { "A" }, reread["Options"].GetKeys());
                Assert.Equal("9", reread["Options"]["A"]);
            }
        }

        /// <summary>
        /// A square bracket includes its bound, a parenthesis excludes it, and a missing upper
        /// bound means no limit. Either ';' or ',' may separate the bounds, and "[1.0]" matches
        /// only 1.0, not 1.0.1. A bare version such as 8.6 matches 8.6.12 but not 8.7.
        /// </summary>
        [Theory]
        [InlineData("8.6.7", "[8.6;", true)]
        [InlineData("8.5.9", "[8.6;", false)]
        [InlineData("1.0", "[1.0;2.0)", true)]
        [InlineData("2.0", "[1.0,2.0)", false)]
        [InlineData("2.0", "(1.0;2.0]", true)]
        [InlineData("1.0", "(1.0;2.0]", false)]
        [InlineData("1.0", "[1.0]", true)]
        [InlineData("1.0.1", "[1.0]", false)]
        [InlineData("8.6.12", "8.6", true)]
        [InlineData("8.7", "8.6", false)]
        public void VersionRanges(string version, string range, bool expected)
        {
            Assert.Equal(expected, new VersionRangeParser().IsInRange(version, range));
        }

        [Fact]
        public void InvalidVersionRangesAreRejected()
        {
            var parser = new VersionRangeParser();
            // A single version with mismatched brackets is rejected, and so is a version that is
            // not numeric.
            Assert.Throws<FormatException>(() => parser.ParseRange("(1.0]"));
            Assert.Throws<FormatException>(() => parser.IsInRange("x.y", "[1.0;"));
            Assert.Equal(">= 8.6", parser.ParseRange("[8.6;").ToUserfriendlyString());
        }

        [Fact]
        public void HashCodeBuilderDependsOnValuesAndOrder()
        {
            var ab = (int)HashCodeBuilder.With(HashCodeBuilder.With(HashCode.Init, "a"), 2);
            Assert.Equal(ab, (int)HashCodeBuilder.With(HashCodeBuilder.With(HashCode.Init, "a"), 2));
            Assert.NotEqual(ab, (int)HashCodeBuilder.With(HashCodeBuilder.With(HashCode.Init, 2), "a"));
            Assert.Equal((int)HashCodeBuilder.WithMany(HashCode.Init, new byte[] { 1, 2 }), (int)HashCodeBuilder.WithMany(HashCode.Init, new byte[] { 1, 2 }));
            Assert.NotEqual((int)HashCodeBuilder.WithMany(HashCode.Init, new byte[] { 1, 2 }), (int)HashCodeBuilder.WithMany(HashCode.Init, new byte[] { 2, 1 }));
            // A null string and a null byte array give the same hash.
            Assert.Equal((int)HashCodeBuilder.With<string>(HashCode.Init, null), (int)HashCodeBuilder.WithMany<byte>(HashCode.Init, null));
        }
    }
}
