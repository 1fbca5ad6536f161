/*
 * Writes small trace recordings and result files into a temp folder that belongs to one test
 * instance, then reads them back through the analysis classes. The tests cover channel headers,
 * binary channel data, channel statistics, motion infos, curve fitting, and the files that export
 * and rename pick. WriteRecording writes one .dat header with three channels that all name the
 * same .r64 file of six doubles. The import test follows those doubles through the header scaling
 * factors into the data sets and their statistics.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BelneVel.WorkVisual.Trace.Analysis.ImportExport;
using BelneVel.WorkVisual.Trace.Analysis.TraceFileImporter;
using BelneVel.WorkVisual.Trace.Analysis.util;
using BelneVel.WorkVisual.Trace.Analysis.util.DataSets;
using BelneVel.WorkVisual.Trace.Analysis.ViewModel.Contracts;
using Xunit;

namespace Trace.Tests
{
    /// <summary>
    /// Trace analysis (016) offline: a recording's channels, its data read through the analysis
    /// reader onto the trace core's headers and data sets, and the motion infos of its result file.
    /// </summary>
    public class TraceAnalysisTests : IDisposable
    {
        /// <summary>
        /// The Guid gives each test instance its own folder; the constructor creates it and Dispose
        /// deletes it with its contents.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "trace-analysis-" + Guid.NewGuid().ToString("N"));

        public TraceAnalysisTests() => Directory.CreateDirectory(dir);

        public void Dispose() => Directory.Delete(dir, true);

        // Recording "run1", module "KRCIpo": implicit time (4 ms, 3 values) and two REAL64 channels.
        private string WriteRecording()
        {
            var sb = new StringBuilder("#BEGINGLOBALHEADER\n1,TRACE\n104,24.12.2021\n105,10:30:00\n106,2500000\n#ENDGLOBALHEADER\n");
            // Each tuple holds a channel's name, unit and factor: time steps of 0.004, A1 scaled
            // by 0.5, A2 by 2.
            foreach (var (name, unit, factor) in new[] { ("Zeit", "s", "0.004"), ("A1", "°/s", "0.5"), ("A2", "mm", "2") })
            {
                // Every channel is implicit, REAL64, with 3 values, and every one names the same
                // bin file.
                sb.Append("#BEGINCHANNELHEADER\n200," + name + "\n202," + unit + "\n210,IMPLIZIT\n211,run1_KRCIpo.r64\n214,REAL64\n220,3\n241," + factor + "\n#ENDCHANNELHEADER\n");
            }

            var dat = Path.Combine(dir, "run1_KRCIpo.dat");
            File.WriteAllText(dat, sb.ToString(), Encoding.Default);
            using (var w = new BinaryWriter(File.Create(Path.Combine(dir, "run1_KRCIpo.r64"))))
            {
                // The doubles are stored sample by sample, A1 then A2: A1 gets 2, -4, 6 and A2
                // gets 1, 2, 3. The time channel stores nothing.
                foreach (var v in new[] { 2.0, 1.0, -4.0, 2.0, 6.0, 3.0 })
                {
                    w.Write(v);
                }
            }

            return dat;
        }

        [Fact]
        public void RecordingIsImportedThroughTheTraceCoreHeadersAndDataSets()
        {
            var dat = WriteRecording();

            // The channel list of the files tab: every channel but time, with trace, module and start.
            var headers = new FullChannelHeaderRefresher().BuildFullChannelHeadersFromFile(new[] { dat }, new[] { "run1" }, TraceNumberFormatInfo.Instance);
            // The time channel "Zeit" is not listed; each header shows the trace and module name,
            // then the channel name.
            Assert.Equal(new[] { "run1_KRCIpo: A1", "run1_KRCIpo: A2" }, headers.Select(h => h.ToString()));
            // The start times are in microseconds (Ticks / 10). The expected start lies 12000
            // before the end: 3 samples of 4 ms.
            var end = new DateTime(2021, 12, 24, 10, 30, 0).Ticks / 10 + 2500;
            Assert.Equal(end - 12000, headers[0].ChannelStartTime);
            Assert.Equal(new[] { "°/s", "U/min" }, headers[0].Unit);

            // The data, as the handler reads a recording: type and bin file from the header.
            var th = Reader.readHeaderFile(dat);
            Assert.Equal("run1_KRCIpo", th.globHeader.traceName);
            // Any channel's bin file name would do here, because all three channels share the same
            // file.
            var data = new Reader().readDataFileUniversal(Path.Combine(dir, th.chanHeaders[1].binFileName), th, TraceDataTypes.REAL64);
            // Traced: time is index × 0.004, A1 is 0.5 × (2, -4, 6), and A2 is 2 × (1, 2, 3).
            Assert.Equal(new[] { 0.0, 0.004, 0.008 }, data[0]);
            Assert.Equal(new[] { 1.0, -2.0, 3.0 }, data[1]);
            Assert.Equal(new[] { 2.0, 4.0, 6.0 }, data[2]);
            Assert.Same(th.chanHeaders[2], data[2].ChannelHeader);

            // The oscilloscope's channel: a time step of 4 ms, RMS and maximum of the visible values.
            var channel = new FullChannelDataSet(data[1]) { scaleFactor = 0.004 };
            // The range 0 to 8 covers all three values: sqrt((1 + 4 + 9) / 3) = sqrt(14/3).
            Assert.Equal(Math.Sqrt(14.0 / 3), channel.CalculateRootMeanSquare(0, 8), 5);
            Assert.Equal(1.0, channel.GetMaximumVisibleValue(0, 4));
            // An end past the last sample is accepted; the range holds -2 and 3, so the minimum is
            // -2.
            Assert.Equal(-2.0, channel.GetMinimumVisibleValue(4, 100));
            // The header keeps its text factor "0.5" whatever scaleFactor the data set is given.
            Assert.Equal("0.5", channel.ChannelHeader.ScalingFactor);
        }

        [Fact]
        public void ResultFileGivesTheMotionInfosOfTheRecording()
        {
            var file = Path.Combine(dir, "run1" + Constants.TraceResultEnding);
            File.WriteAllLines(file, new[]
            {
                "TRACENAME: run1", "TRIGGERID: 7", "TRACEHELPER: TRACE_MOTION", "ROBOTTYPE: KR 16", "BEGIN: 24.12.2021 10:30:00",
                "#MOTION", "TIME: 4.5", "POINT: P1", "MODULE: demo", "LINE: 12", "TYPE: PTP",
                "POS: {x 1.5, y -2, z 300, a 0, b 90, c 0, s 6, t 27}", "VEL: {a1 10, a2 20, e1 5}",
                "#MOTION", "TIME: 8", "ENDTIME: 12.25", "POINT: P2", "TYPE: LIN",
            });

            // Each "#MOTION" line starts a new motion info, and the key lines after it fill that
            // entry.
            var info = new Reader().readTraceInfo(file);

            Assert.Equal(7, info.TriggerID);
            Assert.Equal(new DateTime(2021, 12, 24, 10, 30, 0), info.Begin);
            Assert.Equal(new[] { "P1", "P2" }, info.MotionInfo.Select(m => m.PointName));
            var first = info.MotionInfo[0];
            Assert.Equal(4.5, first.Time);
            // The first motion has no ENDTIME line, so HasEndTime stays false.
            Assert.False(first.HasEndTime);
            Assert.Equal(27, first.PointCoordinates.T);
            Assert.Equal(new[] { 10.0, 20.0 }, first.Velocities.A);
            Assert.True(info.MotionInfo[1].HasEndTime);
            Assert.Equal(12.25, info.MotionInfo[1].EndTime);

            // A result file that does not exist gives null rather than an exception.
            Assert.Null(new Reader().readTraceInfo(Path.Combine(dir, "missing" + Constants.TraceResultEnding)));
        }

        [Fact]
        public void PolynomialCurveFollowsTheRecordingOverTime()
        {
            var recording = new ChannelDataSet(new Landalia.Trace.Core.FileReader.ChannelHeader { ScalingFactor = "0.004" });
            recording.AddRange(Enumerable.Range(0, 100).Select(k => 2.0 * k));
            var curve = new List<double>(new double[100]);

            MathFuncHelper.Polynomial2MathFunc(new FullChannelDataSet(recording), curve, 1, 5);

            // Rounding to 6 decimals removes floating-point noise: the fitted curve must reproduce
            // the line exactly.
            Assert.Equal(recording.ToArray(), curve.Select(v => Math.Round(v, 6)).ToArray());
        }

        [Fact]
        public void ExportOfATraceLeavesOutTheFilesOfATraceWhoseNameStartsWithIt()
        {
            // "run10" begins with the text "run1", which is the case being checked.
            foreach (var name in new[] { "run1_prog.txt", "run1_KRCIpo.dat", "run10_prog.txt", "run10_KRCIpo.dat" })
            {
                File.WriteAllText(Path.Combine(dir, name), string.Empty);
            }

            var files = new TraceResultsImportExport().GetPathsOfFilesToCopy(Path.Combine(dir, "run1_prog.txt"), Constants.TraceResultEnding);

            // Only run1's files are chosen for export; run10's files share the prefix but are not
            // included.
            Assert.Equal(new[] { "run1_KRCIpo.dat", "run1_prog.txt" }, files.Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
        }

        [Fact]
        public void RenamingATraceLeavesTheFilesOfATraceWhoseNameStartsWithIt()
        {
            foreach (var name in new[] { "run1_KRCIpo.r64", "run10_KRCIpo.r64" })
            {
                File.WriteAllText(Path.Combine(dir, name), string.Empty);
            }

            // Only run1's file is renamed, to run2_KRCIpo.r64; run10's file keeps its name.
            new TraceTab().Rename(dir, "run1", "run2");

            Assert.Equal(new[] { "run10_KRCIpo.r64", "run2_KRCIpo.r64" }, Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
        }

        // A tab of the trace analysis, for the renaming its tabs share.
        private class TraceTab : ChildViewModel
        {
            public TraceTab() : base("TraceTab")
            {
            }

            /// <summary>
            /// Makes the base class's protected RenameLocalTraceFiles callable from the test.
            /// </summary>
            public void Rename(string directory, string sourceName, string destName) => RenameLocalTraceFiles(directory, sourceName, destName);
        }
    }
}
