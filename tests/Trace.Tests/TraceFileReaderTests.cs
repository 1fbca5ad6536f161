/*
 * Exercises the trace core's file reader on header and binary data files written to a temporary
 * folder per test instance. It covers header parsing, 16-bit data with implicit or explicit time,
 * 64-bit rows, data that doesn't match its header, and malformed headers. WriteHeader produces the
 * header text and WriteData the binary file. The reader always parses the header first and is then
 * given that header together with the data path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Landalia.Trace.Core.FileReader;
using Xunit;

namespace Trace.Tests
{
    public class TraceFileReaderTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "trace-tests-" + Guid.NewGuid().ToString("N"));

        public TraceFileReaderTests() => Directory.CreateDirectory(dir);

        public void Dispose() => Directory.Delete(dir, true);

        // Writes a header file: global block, then one block per channel given as (name, unit, timeAxis, factor).
        private string WriteHeader(string traceName, params (string Name, string Unit, string TimeAxis, string Factor)[] channels)
        {
            var sb = new StringBuilder();
            // The two 102 lines end up as the comment "first second", and 106 carries 2500.
            sb.Append("#BEGINGLOBALHEADER\n1,TRACE\n102,first \n102,second\n104,24.12.2021\n105,10:30:00\n106,2500\n#ENDGLOBALHEADER\n");
            foreach (var c in channels)
            {
                // Every channel block also holds an unknown code 999 and a non-numeric code.
                // Channel blocks skip both, while the global block rejects such a line, as the
                // last test shows.
                sb.Append("#BEGINCHANNELHEADER\n200," + c.Name + "\n202," + c.Unit + "\n210," + c.TimeAxis +
                          "\n211," + traceName + "\n999,skipped\nfoo,skipped\n241," + c.Factor + "\n#ENDCHANNELHEADER\n");
            }
            var path = Path.Combine(dir, traceName + ".dat");
            File.WriteAllText(path, sb.ToString(), Encoding.Default);
            return path;
        }

        private string WriteData(string fileName, Action<BinaryWriter> write)
        {
            var path = Path.Combine(dir, fileName);
            using (var w = new BinaryWriter(File.Create(path)))
            {
                write(w);
            }
            return path;
        }

        [Fact]
        public void I16TraceWithImplicitTimeGivesScaledChannelsAndMadeUpTimes()
        {
            var th = Reader.ReadHeaderFile(WriteHeader("run1",
                ("Zeit", "s", "IMPLIZIT", "0.004"), ("A1", "°/s", "", "0.5"), ("A2", "mm", "", "0.1")));
            var i16 = WriteData("run1.i16", w =>
            {
                foreach (short v in new short[] { 10, 100, -20, 200, 30, 300 })
                {
                    w.Write(v);
                }
                w.Write((byte)7); // trailing byte that fills no row
            });

            // Two stored channels of 2 bytes make 4-byte rows, so 13 bytes give three full rows
            // and the extra byte is dropped.
            var data = Reader.ReadDataFileI16(i16, th);

            Assert.Equal("run1", th.GlobalHeader.TraceName);
            Assert.Equal("first second", th.GlobalHeader.Comment);
            // End time in microseconds: the 106 value 2500 adds 2 after integer division by 1000,
            // and every channel header carries the same end time.
            var expectedEnd = new DateTime(2021, 12, 24, 10, 30, 0).Ticks / 10 + 2;
            Assert.Equal(expectedEnd, th.GlobalHeader.EndTime);
            Assert.All(th.ChannelHeaders, h => Assert.Equal(expectedEnd, h.GlobalEndTime));

            Assert.Equal(new[] { "Zeit", "A1", "A2" }, data.Select(c => c.ChannelHeader.ChannelName));
            Assert.Equal(new[] { "°/s", "U/min" }, data[1].ChannelHeader.Unit);
            Assert.Equal(new[] { "mm" }, data[2].ChannelHeader.Unit);
            // Implicit time is the row index × 0.004. A1 is 10, -20, 30 × 0.5. A2 is 100, 200, 300
            // × 0.1, rounded because 0.1 has no exact binary value.
            Assert.Equal(new[] { 0.0, 0.004, 0.008 }, data[0]);
            Assert.Equal(new[] { 5.0, -10.0, 15.0 }, data[1]);
            Assert.Equal(new[] { 10.0, 20.0, 30.0 }, data[2].Select(v => Math.Round(v, 9)));
            Assert.Equal(0.5, data[1].ScaleFactor);
        }

        [Fact]
        public void I16TraceWithExplicitTimeReadsAndScalesTheStoredTimeColumn()
        {
            // Here the time channel comes second and is stored, so each row holds two shorts; the
            // lower-case axis text is still recognised as explicit.
            var th = Reader.ReadHeaderFile(WriteHeader("run2", ("A1", "mm", "", "2"), ("zeit", "s", "explizit", "0.5")));
            var i16 = WriteData("run2.i16", w =>
            {
                foreach (short v in new short[] { 1, 0, 2, 1, 3, 2 })
                {
                    w.Write(v);
                }
            });

            var data = Reader.ReadDataFileI16(i16, th);

            Assert.Equal(2, data.Count);
            // Rows (1, 0), (2, 1) and (3, 2) give A1 × 2 and the stored time × 0.5, in header
            // order.
            Assert.Equal(new[] { 2.0, 4.0, 6.0 }, data[0]);
            Assert.Equal(new[] { 0.0, 0.5, 1.0 }, data[1]);
        }

        [Fact]
        public void R64TraceGivesRawRowsAsChannels()
        {
            var th = Reader.ReadHeaderFile(WriteHeader("run3", ("Zeit", "s", "EXPLIZIT", "1"), ("TCP X", "mm", "", "1")));
            var r64 = WriteData("run3.r64", w =>
            {
                foreach (var v in new[] { 0.0, 12.5, 0.004, -3.25 })
                {
                    w.Write(v);
                }
                w.Write(99.0); // half a row
            });

            // ReadDataFile gets only the channel count and returns raw rows, which TraceDataSet
            // turns into one data set per header channel. The fifth double is half a row and is
            // dropped, leaving two rows, and factors of 1 leave the stored doubles unchanged.
            var data = new TraceDataSet(Reader.ReadDataFile(r64, th.ChannelHeaders.Count), th);

            Assert.Equal(2, data.Matrix.Count);
            Assert.Equal(new[] { "Zeit", "TCP X" }, data.Select(c => c.ChannelHeader.ChannelName));
            Assert.Equal(new[] { 0.0, 0.004 }, data[0]);
            Assert.Equal(new[] { 12.5, -3.25 }, data[1]);
            // 500 values × 0.004 s is 2 s, returned as 2,000,000 microseconds, taken from the
            // channel named ZEIT.
            Assert.Equal(2 * 1000000L, TimeCalculationHelper.CalculateTimeRangeFromIntervalWithRate(
                new TraceHeader { ChannelHeaders = new List<ChannelHeader> { new ChannelHeader { ChannelName = "ZEIT", NoOfValues = 500, ScalingFactor = "0.004" } } },
                Constants.NumberFormat));
        }

        [Fact]
        public void I16DataThatDoesNotMatchItsHeaderGivesAnEmptyDataSet()
        {
            // Twelve zero bytes, used with each of the three headers below.
            var i16 = WriteData("run4.i16", w => w.Write(new byte[12]));

            // Header names no stored channel: the row size is zero.
            var onlyTime = Reader.ReadHeaderFile(WriteHeader("run4", ("Zeit", "s", "", "0.1")));
            Assert.Empty(Reader.ReadDataFileI16(i16, onlyTime));

            // A stored channel without scaling factor fails on the first value.
            var noFactor = Reader.ReadHeaderFile(WriteHeader("run5", ("Zeit", "s", "", "0.1"), ("A1", "mm", "", "")));
            // The failure gives an empty data set with an empty matrix instead of an exception.
            var empty = Reader.ReadDataFileI16(i16, noFactor);
            Assert.Empty(empty);
            Assert.Empty(empty.Matrix);

            // Header whose data file is not there.
            var th = Reader.ReadHeaderFile(WriteHeader("run6", ("Zeit", "s", "", "0.1"), ("A1", "mm", "", "1")));
            // A missing data file likewise gives an empty set rather than throwing.
            Assert.Empty(Reader.ReadDataFileI16(Path.Combine(dir, "run6.i16"), th));
        }

        [Fact]
        public void MalformedHeaderFilesThrow()
        {
            var unknownGlobal = Path.Combine(dir, "bad1.dat");
            File.WriteAllText(unknownGlobal, "#BEGINGLOBALHEADER\nnot-a-code,x\n#ENDGLOBALHEADER\n");
            // In the global block a non-numeric code throws ArgumentException, and a block with no
            // end marker throws IndexOutOfRangeException.
            Assert.Throws<ArgumentException>(() => Reader.ReadHeaderFile(unknownGlobal));

            var unterminated = Path.Combine(dir, "bad2.dat");
            File.WriteAllText(unterminated, "#BEGINGLOBALHEADER\n1,x\n");
            Assert.Throws<IndexOutOfRangeException>(() => Reader.ReadHeaderFile(unterminated));
        }
    }
}
