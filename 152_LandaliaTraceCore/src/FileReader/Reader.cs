/*
 * Reads trace recordings made of a text header file and a binary data file. ReadHeaderFile splits
 * the header into a global block and channel blocks, and parses each 'code,value' line into a
 * GlobalHeader and one ChannelHeader per channel. The data readers take that TraceHeader, find the
 * time channel, and read the binary file row by row, one value per channel, multiplying each raw
 * value by its channel's scaling factor. When time is not explicit, column 0 of each row is
 * computed from the row index. Errors in the data readers are swallowed, and the result holds
 * whatever complete rows were read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Landalia.Trace.Core.FileReader
{

    public class Reader
    {
        /// <summary>
        /// Reads channelCount unscaled 8-byte doubles per row. The row count is the file length
        /// divided by 8 * channelCount, truncated, so trailing bytes are ignored: 1000 bytes with 3
        /// channels gives 1000 / 24 = 41 rows and 16 unread bytes. channelCount must be positive,
        /// because zero makes the division throw.
        /// </summary>
        public static List<double[]> ReadDataFile(string r64file, int channelCount)
        {
            List<double[]> dataMatrix;

            var inFile = new BinaryReader(new FileStream(r64file, FileMode.Open, FileAccess.Read));
            var len = inFile.BaseStream.Length;
            var rowCount = (int) (len/(8*channelCount));
            dataMatrix = new List<double[]>(rowCount);

            // If the stream ends early, the rows completed so far are returned.
            try
            {
                for (var r = 0; r < rowCount; r++)
                {
                    var row = new double[channelCount];
                    for (var c = 0; c < channelCount; c++)
                    {
                        row[c] = inFile.ReadDouble();
                    }
                    dataMatrix.Add(row);
                }
            }
            catch (EndOfStreamException)
            {
            }
            inFile.Close();
            return dataMatrix;
        }

        /// <summary>
        /// Reads one 2-byte integer per stored channel and scales each by its channel's factor. Any
        /// exception, from opening the file to parsing a factor, is swallowed, and the result holds
        /// the rows finished before it, possibly none.
        /// </summary>
        public static TraceDataSet ReadDataFileI16(string i16file, TraceHeader traceHeader)
        {
            var timeIsExplicit = false;
            var dataMatrix = new List<double[]>();
            try
            {
                var scalingFactTime = 1.0;
                var thChanHdrTime = GetTimeChannelHeader(traceHeader);
                if (thChanHdrTime != null)
                {
                    // Time counts as stored in the file only when the time channel's TimeAxis,
                    // upper-cased, equals "EXPLIZIT".
                    timeIsExplicit = thChanHdrTime.TimeAxis.ToUpper(CultureInfo.InvariantCulture) == "EXPLIZIT";
                    scalingFactTime = double.Parse(thChanHdrTime.ScalingFactor, Constants.NumberFormat);
                }
                var channelCount = traceHeader.ChannelHeaders.Count;
                // Otherwise the file carries no time values, so one value fewer is read per row;
                // this also happens when no time channel exists.
                if (!timeIsExplicit)
                {
                    channelCount--;
                }

                var inFile = new BinaryReader(new FileStream(i16file, FileMode.Open, FileAccess.Read));
                var len = inFile.BaseStream.Length;
                // Example: 1200 bytes with 4 channel headers and implicit time gives 3 stored
                // channels and 1200 / 6 = 200 rows.
                var rowCount = (int) (len/(2*channelCount));
                var colDim = channelCount;
                // The extra column 0 receives the computed time.
                if (!timeIsExplicit)
                {
                    colDim = channelCount + 1;
                }

                TryToFillDataMatrixForTraceDataSet(traceHeader, rowCount, colDim, channelCount, timeIsExplicit, inFile, scalingFactTime, dataMatrix);
                inFile.Close();
            }
            catch (Exception)
            {
            }

            return new TraceDataSet(dataMatrix, traceHeader);
        }

        private static void TryToFillDataMatrixForTraceDataSet(TraceHeader th, int rowCount, int colDim, int channelCount, bool timeIsExplicit, BinaryReader inFile, double scalingFactTime, List<double[]> dataMatrix)
        {
            try
            {
                for (var r = 0; r < rowCount; r++)
                {
                    var row = new double[colDim];
                    // A row is added only after all its values are read, so a failure mid-row
                    // drops that row and keeps the earlier ones.
                    CreateRow(th, channelCount, timeIsExplicit, inFile, scalingFactTime, row, r);
                    dataMatrix.Add(row);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The header index and the column index are the same. With implicit time, stored value c
        /// goes to column c + 1 and uses ChannelHeaders[c + 1], so the headers after index 0 must
        /// follow the order of values in the file.
        /// </summary>
        private static void CreateRow(TraceHeader th, int channelCount, bool timeIsExplicit, BinaryReader inFile, double scalingFactTime, double[] row, int r)
        {
            for (var c = 0; c < channelCount; c++)
            {
                var i = c;
                if (!timeIsExplicit)
                {
                    i = c + 1;
                }
                // The factor is parsed again for every value; a raw 1200 with factor 0.01 yields
                // 12.0.
                var fac = double.Parse(th.ChannelHeaders[i].ScalingFactor, Constants.NumberFormat);
                row[i] = inFile.ReadInt16() * fac;
            }
            if (!timeIsExplicit)
            {
                // Time is the row index times the time factor: row 5 with factor 0.001 gives
                // 0.005.
                row[0] = r * scalingFactTime;
            }
        }

        /// <summary>
        /// Uses the same row layout and time handling as ReadDataFileI16, but the value width and
        /// read method follow dataType.
        /// </summary>
        public TraceDataSet ReadDataFileUniversal(string binFile, TraceHeader traceHeader,
            TraceDataTypes dataType)
        {
            var timeIsExplicit = false;
            var dataMatrix = new List<double[]>();
            var size = GetSize(dataType);
            try
            {
                var scalingFactTime = 1.0;
                TimeFactor(traceHeader, ref scalingFactTime, ref timeIsExplicit);
                var channelCount = traceHeader.ChannelHeaders.Count;
                if (!timeIsExplicit)
                {
                    channelCount--;
                }

                var inFile = new BinaryReader(new FileStream(binFile, FileMode.Open, FileAccess.Read));
                var len = inFile.BaseStream.Length;
                var rowCount = (int) (len/(size*channelCount));
                var colDim = channelCount;
                if (!timeIsExplicit)
                {
                    colDim = channelCount + 1;
                }

                // The inner catch lets the file still be closed after a read failure; the outer
                // one covers opening the file and parsing the time factor.
                try
                {
                    AddRowToDataMatrix(traceHeader, dataType, rowCount, colDim, channelCount, timeIsExplicit, inFile, scalingFactTime, dataMatrix);
                }
                catch (Exception)
                {
                }
                inFile.Close();
            }
            catch (Exception)
            {
            }
            return new TraceDataSet(dataMatrix, traceHeader);
        }

        /// <summary>
        /// An exception here reaches the caller's catch, so the current partial row is never added.
        /// </summary>
        private static void AddRowToDataMatrix(TraceHeader traceHeader, TraceDataTypes dataType, int rowCount, int colDim, int channelCount, bool timeIsExplicit, BinaryReader inFile, double scalingFactTime, List<double[]> dataMatrix)
        {
            for (var r = 0; r < rowCount; r++)
            {
                var row = new double[colDim];
                for (var c = 0; c < channelCount; c++)
                {
                    AddPointToRow(traceHeader, dataType, timeIsExplicit, inFile, c, row);
                }
                if (!timeIsExplicit)
                {
                    row[0] = r * scalingFactTime;
                }
                dataMatrix.Add(row);
            }
        }

        private static void AddPointToRow(TraceHeader traceHeader, TraceDataTypes dataType, bool timeIsExplicit, BinaryReader inFile, int c, double[] row)
        {
            var i = c;
            if (!timeIsExplicit)
            {
                i = c + 1;
            }
            var fac = double.Parse(traceHeader.ChannelHeaders[i].ScalingFactor, Constants.NumberFormat);
            // Any other data type leaves the column at its default of 0.
            if (dataType == TraceDataTypes.INT16)
            {
                row[i] = inFile.ReadInt16() * fac;
            }
            else if (dataType == TraceDataTypes.REAL64)
            {
                row[i] = inFile.ReadDouble() * fac;
            }
        }

        /// <summary>
        /// Returns the bytes per stored value; unknown types are treated as 8-byte values.
        /// </summary>
        private int GetSize(TraceDataTypes t)
        {
            switch (t)
            {
                case TraceDataTypes.INT16:
                    return 2;
                case TraceDataTypes.REAL64:
                    return 8;
                default:
                    return 8;
            }
        }

        /// <summary>
        /// Resets both outputs before looking up the time channel, so without one the result is
        /// factor 1.0 and implicit time.
        /// </summary>
        private void TimeFactor(TraceHeader th, ref double fact, ref bool isExplicit)
        {
            fact = 1.0;
            isExplicit = false;
            var thChanHdrTime = GetTimeChannelHeader(th);
            if (thChanHdrTime != null)
            {
                isExplicit = thChanHdrTime.TimeAxis.ToUpper(CultureInfo.InvariantCulture) == "EXPLIZIT";
                fact = double.Parse(thChanHdrTime.ScalingFactor, Constants.NumberFormat);
            }
        }

        /// <summary>
        /// Compares each channel name, lower-cased, with "zeit" and returns the first match, or
        /// null when none matches.
        /// </summary>
        private static ChannelHeader GetTimeChannelHeader(TraceHeader traceHeader)
        {
            return traceHeader.ChannelHeaders.FirstOrDefault(c => c.ChannelName.ToLower(CultureInfo.InvariantCulture) == "zeit");
        }

        /// <summary>
        /// Reads the whole header file, normalises line endings and collects the lines between each
        /// begin and end marker. Each begin marker needs its end marker, or the inner loop indexes
        /// past the last line and throws. Markers must match whole lines exactly.
        /// </summary>
        public static TraceHeader ReadHeaderFile(string headerFile)
        {
            TraceHeader th = new TraceHeader();
            var globHdr = new List<string>(10);
            var chanHdrs = new List<List<string>>();

            var fiHeader = new FileInfo(headerFile);
            // The trace name is the file name without its extension.
            var traceName = fiHeader.Name.Substring(0, fiHeader.Name.Length - fiHeader.Extension.Length);
            var sr = new StreamReader(headerFile, Encoding.Default);
            var sdr = sr.ReadToEnd();
            sr.Close();
            // Stellt einheitliche Newline Zeichen sicher.
            sdr = sdr.Replace("\r", string.Empty).Replace("\n", "\r\n");
            // After the replacement, "\r\n" and a lone "\n" both end a line, while a lone "\r" is
            // dropped.
            var fileLines = Regex.Split(sdr, "\r\n");
            for (var i = 0; i < fileLines.Length; i++)
            {
                if (fileLines[i].Equals("#BEGINGLOBALHEADER"))
                {
                    i++;
                    for (; !fileLines[i].Equals("#ENDGLOBALHEADER"); i++)
                    {
                        globHdr.Add(fileLines[i]);
                    }
                }
                // This check also runs after a global block, but i is then on the end marker,
                // which cannot match.
                if (fileLines[i].Equals("#BEGINCHANNELHEADER"))
                {
                    var chanHdr = new List<string>();
                    i++;
                    for (; !fileLines[i].Equals("#ENDCHANNELHEADER"); i++)
                    {
                        chanHdr.Add(fileLines[i]);
                    }
                    chanHdrs.Add(chanHdr);
                }
            }
            th.GlobalHeader = ParseGlobalHeader(globHdr, traceName);
            th.ChannelHeaders = new List<ChannelHeader>();
            foreach (var header in chanHdrs)
            {
                var chanHdr = ParseChannelHeader(header);
                // Each channel header gets the global end time, which is known only after the
                // global block is parsed.
                chanHdr.GlobalEndTime = th.GlobalHeader.EndTime;
                th.ChannelHeaders.Add(chanHdr);
            }

            return th;
        }

        /// <summary>
        /// Splits each line at commas. The first field picks the field to set, by member name or
        /// number, and only the second field is kept, so any text after a further comma is lost. A
        /// first field that Enum.Parse rejects, or a line without a comma, throws out of
        /// ReadHeaderFile.
        /// </summary>
        private static GlobalHeader ParseGlobalHeader(List<string> globHdr, string traceName)
        {
            string[] strs;
            TraceCmds traceCmd;
            string hdrContent;

            var th = new GlobalHeader {TraceName = traceName};
            foreach (var hdrLine in globHdr)
            {
                strs = hdrLine.Split(',');
                traceCmd = (TraceCmds) System.Enum.Parse(typeof (TraceCmds), strs[0]);
                hdrContent = strs[1];
                switch (traceCmd)
                {
                    case TraceCmds.uCmd_1:
                        th.UCmd1 = hdrContent;
                        break;
                    case TraceCmds.uCmd_101:
                        th.UCmd101 = hdrContent;
                        break;
                    case TraceCmds.comment:
                        // Appended, so several comment lines are joined with no separator.
                        th.Comment += hdrContent;
                        break;
                    case TraceCmds.uCmd_103:
                        th.UCmd103 = hdrContent;
                        break;
                    case TraceCmds.date:
                        th.Date = hdrContent;
                        break;
                    case TraceCmds.time:
                        th.Time = hdrContent;
                        break;
                    case TraceCmds.time_nspart:
                        th.TimeNspart = hdrContent;
                        // The end time is computed when this line is reached, from its content and
                        // the header as filled so far.
                        th.EndTime = TimeCalculationHelper.CalculateEndPointInMicroSeconds(hdrContent, th);
                        break;
                    case TraceCmds.uCmd_110:
                        th.UCmd110 = hdrContent;
                        break;
                    case TraceCmds.uCmd_111:
                        th.UCmd111 = hdrContent;
                        break;
                    case TraceCmds.uCmd_112:
                        th.UCmd112 = hdrContent;
                        break;
                }
            }
            return th;
        }

        /// <summary>
        /// Unlike the global parser, this skips lines whose code Enum.Parse rejects; a line without
        /// a comma still throws.
        /// </summary>
        private static ChannelHeader ParseChannelHeader(List<string> chanHdr)
        {
            string[] strs = new string[2];
            TraceCmds traceCmd = TraceCmds.uCmd_221;
            string hdrContent;

            var ch = new ChannelHeader();
            foreach (var hdrLine in chanHdr)
            {
                strs = hdrLine.Split(',');
                try
                {
                    traceCmd = (TraceCmds) System.Enum.Parse(typeof (TraceCmds), strs[0]);
                }
                catch (Exception)
                {
                    continue;
                }
                hdrContent = strs[1];
                switch (traceCmd)
                {
                    case TraceCmds.uCmd_201:
                        ch.UCmd201 = hdrContent;
                        break;
                    case TraceCmds.uCmd_221:
                        ch.UCmd221 = hdrContent;
                        break;
                    case TraceCmds.uCmd_250:
                        ch.UCmd250 = hdrContent;
                        break;
                    case TraceCmds.uCmd_251:
                        ch.UCmd251 = hdrContent;
                        break;
                    case TraceCmds.channelName:
                        ch.ChannelName = hdrContent;
                        break;
                    case TraceCmds.unit:
                        ch.Unit.Add(hdrContent);
                        // A degrees-per-second unit gets a second entry, the rounds-per-minute
                        // unit, so Unit then holds two strings.
                        if (hdrContent.Equals(Constants.DegreePerSecondUnit))
                        {
                            ch.Unit.Add(Constants.RoundsPerMinuteUnit);
                        }
                        break;
                    case TraceCmds.timeAxis:
                        ch.TimeAxis = hdrContent;
                        break;
                    case TraceCmds.binFileName:
                        ch.BinFileName = hdrContent;
                        break;
                    case TraceCmds.writeOrientation:
                        ch.WriteOrientation = hdrContent;
                        break;
                    case TraceCmds.dataType:
                        ch.DataType = hdrContent;
                        break;
                    case TraceCmds.noOfValues:
                        // Non-integer text throws here and is not caught.
                        ch.NoOfValues = Convert.ToInt32(hdrContent);
                        break;
                    case TraceCmds.startValue:
                        ch.StartValue = hdrContent;
                        break;
                    case TraceCmds.scalingFactor:
                        ch.ScalingFactor = hdrContent;
                        break;
                }
            }
            return ch;
        }

        public enum TraceDataTypes
        {
            INT16,
            REAL64
        }

        /// <summary>
        /// The values are the numeric codes that begin header lines. The global parser handles
        /// codes 1 to 112 and the channel parser handles 200 to 251; a code that belongs to the
        /// other block is ignored.
        /// </summary>
        private enum TraceCmds : byte
        {
            uCmd_1 = 1,
            uCmd_101 = 101,
            comment = 102,
            uCmd_103 = 103,
            date = 104,
            time = 105,
            time_nspart = 106,
            uCmd_110 = 110,
            uCmd_111 = 111,
            uCmd_112 = 112,

            channelName = 200,
            uCmd_201 = 201,
            uCmd_250 = 250,
            uCmd_251 = 251,
            unit = 202,
            timeAxis = 210,
            binFileName = 211,
            writeOrientation = 213,
            dataType = 214,
            noOfValues = 220,
            uCmd_221 = 221,
            startValue = 240,
            scalingFactor = 241,
        }
    }
}
