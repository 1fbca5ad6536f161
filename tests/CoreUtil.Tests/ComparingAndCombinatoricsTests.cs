/*
 * Pins down utility behaviour with small literal inputs and expected results. XML documents
 * compare strictly by default and more loosely under XOptions, where an AttributComparer subclass
 * can overrule single attributes. Text is compared word by word or line by line under case, blank
 * and comment rules. The collection and checksum helpers are checked for order, capacity, counts
 * and block splitting, including empty and zero-size cases.
 */
namespace CoreUtil.Tests
{
    using System.Linq;
    using System.Xml.Linq;
    using BelneVel.CoreUtil.Collections.Combinatorics;
    using BelneVel.CoreUtil.Collections.Generic;
    using BelneVel.CoreUtil.FileComparing;
    using BelneVel.CoreUtil.FileComparing.Comparers;
    using BelneVel.CoreUtil.FileComparing.DifferenceBuilder;
    using BelneVel.CoreUtil.Misc;
    using Xunit;

    public class ComparingAndCombinatoricsTests
    {
        /// <summary>
        /// Any attribute whose left-hand name is "tag" counts as equal whatever its values. Every
        /// other attribute goes to the base comparison.
        /// </summary>
        private class IgnoreTagComparer : AttributComparer
        {
            public IgnoreTagComparer(XOptions options) : base(options)
            {
            }

            public override bool CompareAttribute(XAttribute left, XAttribute right)
            {
                return left.Name == "tag" || base.CompareAttribute(left, right);
            }
        }

        [Fact]
        public void XmlComparerHonoursOptions()
        {
            const string Text = "<?xml version=\"1.0\"?><R><!--c--><A x=\"1\" y=\"2\" tag=\"a\"/><B>t</B></R>";
            var one = XDocument.Parse(Text);
            var reordered = XDocument.Parse("<R><B>t</B><A y=\"2\" tag=\"b\" x=\"1\"/></R>");

            Assert.True(new XmlComparer().Compare(one, XDocument.Parse(Text)));
            // With default options the comparer is strict: reordered children, a changed attribute
            // value and an extra child each make the documents unequal.
            Assert.False(new XmlComparer().Compare(one, reordered));
            Assert.False(new XmlComparer().Compare(XDocument.Parse("<R a=\"1\"/>"), XDocument.Parse("<R a=\"2\"/>")));
            Assert.False(new XmlComparer().Compare(XDocument.Parse("<R><A/><A/></R>"), XDocument.Parse("<R><A/></R>")));

            var options = new XOptions { IgnoreComments = true, IgnoreAttributeOrder = true, IgnoreElementOrder = true, IgnoreDeclaration = true };
            // These options allow comment, declaration and order differences, but the tag values
            // "a" and "b" still differ. Equality only comes once the custom comparer is added.
            Assert.False(new XmlComparer(options).Compare(one, reordered));
            // The comparer is given the same options object, so it sees the flags set above.
            options.AttributeComparer = new IgnoreTagComparer(options);
            Assert.True(new XmlComparer(options).Compare(one, reordered));
            // Even with the custom comparer, the text "t" against "u" in B is still a difference.
            Assert.False(new XmlComparer(options).Compare(one, XDocument.Parse("<R><B>u</B><A y=\"2\" tag=\"b\" x=\"1\"/></R>")));
        }

        [Fact]
        public void WordDifferMarksChangedWordsWithOffsets()
        {
            // Only P1 changes to P2. Joining NewPieces rebuilds the whole new line, separators
            // included. The inserted word "P2" starts at offset 4, after "PTP ", and ends at 6, so
            // EndOffset is exclusive.
            var result = new WordDiffer().CreateDifferences("PTP P1 Vel=100 %", "PTP P2 Vel=100 %", false, WordDiffer.WordSeparators);

            Assert.Equal("PTP P2 Vel=100 %", string.Concat(result.NewPieces.Select(p => p.Word.Text)));
            var inserted = result.NewPieces.Single(p => p.Type != DifferenceChangeType.None);
            Assert.Equal(DifferenceChangeType.Insert, inserted.Type);
            Assert.Equal(("P2", 4, 6), (inserted.Word.Text, inserted.Word.Offset, inserted.Word.EndOffset));
            Assert.Equal("P1", result.OldPieces.Single(p => p.Type == DifferenceChangeType.Delete).Word.Text);

            // With the flag true, "x, y" and "x,y " show no change. With false, the same pair
            // yields an insert, so the flag decides whether blank differences count.
            Assert.All(new WordDiffer().CreateDifferences("x, y", "x,y ", true, new[] { ',' }).NewPieces, p => Assert.Equal(DifferenceChangeType.None, p.Type));
            Assert.Contains(new WordDiffer().CreateDifferences("x, y", "x,y ", false, new[] { ',' }).NewPieces, p => p.Type == DifferenceChangeType.Insert);
        }

        [Fact]
        public void KrlDatFileDiffIgnoresCaseBlanksAndOptionallyComments()
        {
            // The source has a double blank and an empty line. Case, runs of blanks and empty
            // lines are ignored by default, but quoted text keeps its case. Comment text after ';'
            // counts unless IgnoreComments is set. A ';' inside quotes does not start a comment,
            // so "x;y" still differs from "x". With IgnoreCase false, "Count" against "count" is a
            // difference.
            var source = new[] { "DECL INT  Count=1", "", "DECL CHAR N[3]=\"ab\" ; old" };
            Assert.True(KrlDatFileDiff.AreEqual(source, new[] { "decl int count=1", "DECL CHAR N[3]=\"ab\" ; old" }, null));
            Assert.False(KrlDatFileDiff.AreEqual(source, new[] { "decl int count=1", "DECL CHAR N[3]=\"AB\" ; old" }, null));
            Assert.False(KrlDatFileDiff.AreEqual(source, new[] { "DECL INT Count=1", "DECL CHAR N[3]=\"ab\" ; new" }, null));
            Assert.True(KrlDatFileDiff.AreEqual(source, new[] { "DECL INT Count=1", "DECL CHAR N[3]=\"ab\"" }, new KrlDatOptions { IgnoreComments = true }));
            Assert.False(KrlDatFileDiff.AreEqual(new[] { "A=\"x;y\"" }, new[] { "A=\"x\"" }, new KrlDatOptions { IgnoreComments = true }));
            Assert.False(KrlDatFileDiff.AreEqual(source, new[] { "DECL INT  count=1", "", "DECL CHAR N[3]=\"ab\" ; old" }, new KrlDatOptions { IgnoreCase = false }));
        }

        [Fact]
        public void RingBufferKeepsNewestItemsOldestFirst()
        {
            var buffer = new RingBuffer<int>(3);
            Assert.Empty(buffer.GetAll());
            for (var i = 1; i <= 5; i++)
            {
                buffer.Add(i);
            }

            // Five adds into capacity 3 keep 3, 4 and 5, oldest first. CurrentActionIndex counts
            // every add, 5, not just the items kept.
            Assert.Equal(new[] { 3, 4, 5 }, buffer.GetAll());
            Assert.Equal(5u, buffer.CurrentActionIndex);

            // Capacity 0 accepts Add without error and keeps nothing.
            var none = new RingBuffer<string>(0);
            none.Add("x");
            Assert.Empty(none.GetAll());
        }

        [Fact]
        public void CombinationsAndVariationsWithAndWithoutRepetition()
        {
            var abc = new[] { "a", "b", "c" };
            // Concatenates the items of each list into one word and joins the words with spaces;
            // ["a","b"] gives "ab".
            string Join(System.Collections.Generic.IEnumerable<System.Collections.Generic.IList<string>> lists) => string.Join(" ", lists.Select(l => string.Concat(l)));

            // Two of three without repetition gives 3 lists in position order. With repetition the
            // count is (3+2-1 choose 2) = 6. Four of three without repetition gives no lists and
            // Count 0.
            var plain = new Combinations<string>(abc, 2, false);
            Assert.Equal("ab ac bc", Join(plain));
            Assert.Equal(3, plain.Count);
            var repeated = new Combinations<string>(abc, 2, true);
            Assert.Equal("aa ab ac bb bc cc", Join(repeated));
            Assert.Equal(6, repeated.Count);
            Assert.Empty(new Combinations<string>(abc, 4, false));
            Assert.Equal(0, new Combinations<string>(abc, 4, false).Count);

            // Variations are ordered, so two of three gives 3·2 = 6 without repetition and 3² = 9
            // with repetition. The first three-of-three variation keeps the input order.
            Assert.Equal("ab ac ba bc ca cb", Join(new Variations<string>(abc, 2, false)));
            Assert.Equal(9, new Variations<string>(abc, 2, true).Count());
            Assert.Equal("abc", Join(new Variations<string>(abc, 3, false).Take(1)));
        }

        [Fact]
        public void Crc32ArrayGivesOneCrcPerBlock()
        {
            // One short string gives exactly one value, and NewCrc32 empties the list again.
            var crc = new Crc32Array();
            crc.CalcCrc32("123456789");
            Assert.Equal(new[] { 0xCBF43926u }, crc.GetCrc32());

            crc.NewCrc32();
            Assert.Empty(crc.GetCrc32());

            // BlockSize+1 bytes give two values. The second equals the value for a lone "1", so
            // each block starts a fresh checksum rather than continuing the previous one.
            var data = Enumerable.Repeat((byte)'1', Crc32Array.BlockSize + 1).ToArray();
            crc.CalcCrc32(data, (uint)data.Length);
            var single = new Crc32Array();
            single.CalcCrc32("1");
            Assert.Equal(2, crc.GetCrc32().Length);
            Assert.Equal(single.GetCrc32()[0], crc.GetCrc32()[1]);
        }

        [Fact]
        public void KrcTypeParserMatchesPatternLists()
        {
            var parser = new KrcTypeParser();
            // '*' matches any rest, a space included, and a lowercase pattern matches an uppercase
            // type. '?' matches the single trailing character here, and an empty pattern list
            // accepts any type.
            Assert.True(parser.IsInRange("KRC4 compact", "KRC2;krc4*"));
            Assert.False(parser.IsInRange("KRC5", "KRC2, KRC4*"));
            Assert.True(parser.IsInRange("KRC5", "KRC?"));
            Assert.True(parser.IsInRange("KRC5", ""));
        }
    }
}
