/*
 * Reads trace recordings from disk. A text header file with global and channel blocks becomes a
 * TraceHeader, a binary data file of interleaved samples becomes rows of doubles wrapped in a
 * TraceDataSet, and a key-value result file becomes a TraceInfo with motion records. The binary
 * readers need a TraceHeader from readHeaderFile, since they take the channel count, the
 * per-channel scaling factors and the time channel's axis mode from it. When time is not marked
 * explicit, the binary file holds no time column, so column 0 is computed from the row index.
 * Instance methods report problems through LogMessageArrived; the static ones print to the
 * console.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Globalization;
using BelneVel.CoreUtil.Logging;
using BelneVel.WorkVisual.Trace.Analysis.util;
using ChannelHeader = Landalia.Trace.Core.FileReader.ChannelHeader;
using GlobalHeader = Landalia.Trace.Core.FileReader.GlobalHeader;

namespace BelneVel.WorkVisual.Trace.Analysis.TraceFileImporter
{

    /// <summary>
    /// The only instance state is the LogMessageArrived event, which the instance methods raise
    /// through log.
    /// </summary>
    public class Reader
    {
        public Reader()
        {

        }

        /**************************
         * Reader componets
         *************************/

        #region ReaderDelegates
        
        public event LoggingDelegate LogMessageArrived;
        #endregion


        /// <summary>
        /// reads r64 trace data file
        /// </summary>
        /// <param name="r64file">trace data file path</param>
        /// <param name="channelcount">channel count of the trace</param>
        /// <returns>matrix of data values</returns>
        public static List<Double[]> readDataFile(String r64file, Int32 channelCount)
        {
            List<Double[]> mydata;

            BinaryReader breader = new BinaryReader(new FileStream(r64file, FileMode.Open, FileAccess.Read));
            long size = breader.BaseStream.Length;
            // Each row holds one 8-byte double per channel: a 4000-byte file with 5 channels gives
            // 4000 / 40 = 100 rows, and a trailing partial row is never read. A channelCount of 0
            // throws DivideByZeroException.
            int rowCount = (int)(size / (8 * channelCount)); //sizeofdouble(=8) * channelcount
            // A remainder only prints a console warning; reading goes on with the whole rows.
            if (size % (8 * channelCount) != 0)
            {
                Console.WriteLine("Die Datei ist beschädigt oder unvollständig.");
            }
            mydata = new List<Double[]>(rowCount);
            // If the stream ends early, the rows completed so far are returned and the partly read
            // row is dropped, because a row is added only after all its values are read.
            try
            {
                for (int i = 0; i < rowCount; i++)
                {
                    double[] vals = new double[channelCount];
                    for (int j = 0; j < channelCount; j++)
                    {
                        // Values are read row by row and channel by channel, so the file must
                        // store the samples interleaved per row; BinaryReader reads them
                        // little-endian.
                        vals[j] = breader.ReadDouble();
                    }
                    mydata.Add(vals);
                }
            }
            catch (EndOfStreamException e)
            {
                Console.WriteLine("Error reading data: {0}.", e.GetType().Name);
            }
            breader.Close();
            
            return mydata;
        }

        /// <summary>
        /// reads a Int16 Trace Binary file
        /// </summary>
        /// <param name="i16file"></param>
        /// <returns></returns>
        public static TraceDataSet readDataFileI16(String i16file, TraceHeader th)
        {
            NumberFormatInfo ni = TraceNumberFormatInfo.Instance;
            bool timeExplicit = false;
            List<Double[]> mydata = new List<Double[]>();
            try
            {
                double explTimeScale = 1;


                // Looks for the channel named zeit in any case. Its timeAxis decides whether time
                // is stored in the file, and its scaling factor is the time step per row. Without
                // such a channel, time counts as implicit with a step of 1.
                foreach(ChannelHeader ch in th.chanHeaders){
                    if (ch.channelName.ToLower() == "zeit")
                    {
                        timeExplicit = (ch.timeAxis.ToUpper() == "EXPLIZIT");
                        explTimeScale = double.Parse(ch.scalingFactor, ni);
                        break;
                    }
                }

                // With implicit time the header lists one more channel than the file stores, so
                // the stored column count is one less: 4 header channels give 3 stored Int16
                // values per row. A single header channel leaves 0, and the division below then
                // throws, caught by the outer handler.
                int chanCount = th.chanHeaders.Count;
                //for binfile there is no explicit time-header.. so implicit calculation of time is done, decrease channels
                if (!timeExplicit) chanCount--;

                BinaryReader breader = new BinaryReader(new FileStream(i16file, FileMode.Open, FileAccess.Read));
                long size = breader.BaseStream.Length;
                // Rows are 2 bytes per stored channel: 3 stored channels and a 600-byte file give
                // 100 rows.
                int rowCount = (int)(size / (2 * chanCount)); //sizeofint16(=2) * channelcount
                if (size % (2 * chanCount) != 0)
                {
                    Console.WriteLine("Die Datei ist beschädigt oder unvollständig.");
                }


                // Output rows keep one slot per header channel. With implicit time, slot 0 is
                // reserved for the computed time, so 3 stored values become a row of 4.
                int valCount = chanCount;
                if(!timeExplicit) valCount = chanCount+1; //si-time has to be set additional



                try
                {
                    
                    for (int i = 0; i < rowCount; i++)
                    {
                        double[] vals = new double[valCount];

                        for (int j = 0; j < chanCount; j++)
                        {
                            int dataPos = j;
                            double scaleFactor = 1;
                            if (!timeExplicit)
                            {
                                // With implicit time, stored value j lands in slot j+1 and uses
                                // header channel j+1's factor, so the header's first channel is
                                // the one taken as time.
                                dataPos = j + 1;
                            }
                            // The factor is parsed from header text for every value. Text that
                            // does not parse throws, and the inner handler then ends reading with
                            // the rows collected so far.
                            scaleFactor = double.Parse(th.chanHeaders[dataPos].scalingFactor, ni);
                            vals[dataPos] = breader.ReadInt16() * scaleFactor;
                        }

                        // Implicit time is the row index times the time step: row 10 with a factor
                        // of 0.012 gives 0.12.
                        if (!timeExplicit) vals[0] = (i * explTimeScale);

                        mydata.Add(vals);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("Error reading data: {0}.", e.GetType().Name);
                }
                
                breader.Close();
            }
            catch (Exception e)
            {
                // Catches failures before the row loop, such as a missing data file or an
                // unparsable zeit factor; the result then holds no rows.
                Console.WriteLine("Error reading data: {0}.", e.GetType().Name);
            }


            // A data set is returned even after a failure; it then holds only the rows read before
            // that failure.
            return new TraceDataSet(mydata, th);
        }

        /// <summary>
        /// reads universal binary data files
        /// the data type of the trace file has to be specified
        /// </summary>
        /// <param name="binFile"></param>
        /// <param name="th"></param>
        /// <param name="dataType"></param>
        /// <returns></returns>
        public TraceDataSet readDataFileUniversal(String binFile, TraceHeader th, TraceDataTypes dataType)
        {
            bool timeExplicit = false;
            List<Double[]> mydata = new List<Double[]>();

            // The element size follows the data type: 2 bytes for INT16 and 8 bytes for REAL64 or
            // any other value.
            int dataSize = getSize(dataType);

            try
            {
                double explTimeScale = 1;
                // Fills the time step and the explicit flag from the zeit channel, as the inline
                // loop in readDataFileI16 does.
                timeFactor(th, ref explTimeScale, ref timeExplicit);

                int chanCount = th.chanHeaders.Count;
                //for binfile there is no explicit time-header.. so implicit calculation of time is done, decrease channels
                if (!timeExplicit) chanCount--;

                BinaryReader breader = new BinaryReader(new FileStream(binFile, FileMode.Open, FileAccess.Read));
                long size = breader.BaseStream.Length;
                // Same row arithmetic as readDataFileI16 with a variable element size: REAL64 with
                // 3 stored channels gives 24-byte rows.
                int rowCount = (int)(size / (dataSize * chanCount)); //sizeofdatatype * channelcount
                if (size % (dataSize * chanCount) != 0)
                {
                    // A size remainder is reported through the log event instead of the console;
                    // reading still continues.
                    log("Die Datei ist beschädigt oder unvollständig: "+binFile);
                }


                int valCount = chanCount;
                if (!timeExplicit) valCount = chanCount + 1; //si-time has to be set additional

                try
                {

                    for (int i = 0; i < rowCount; i++)
                    {
                        double[] vals = new double[valCount];

                        for (int j = 0; j < chanCount; j++)
                        {
                            int dataPos = j;
                            double scaleFactor = 1;
                            if (!timeExplicit)
                            {
                                dataPos = j + 1;
                            }
                            scaleFactor = double.Parse(th.chanHeaders[dataPos].scalingFactor, TraceNumberFormatInfo.Instance);
                            // Each value is read in the file's element type and then scaled into a
                            // double.
                            if (dataType == TraceDataTypes.INT16)
                            {
                                vals[dataPos] = breader.ReadInt16() * scaleFactor;
                            }
                            else if (dataType == TraceDataTypes.REAL64)
                            {
                                vals[dataPos] = breader.ReadDouble() * scaleFactor;
                            }
                        }

                        if (!timeExplicit) vals[0] = (i * explTimeScale);

                        mydata.Add(vals);
                    }
                }
                catch (Exception e)
                {
                    log("Error reading data: "+e.GetType().Name);
                }

                breader.Close();
            }
            catch (Exception e)
            {
                // As in readDataFileI16, a failure before the row loop yields a data set without
                // rows, and the failure is only logged.
                log("Error reading data: "+e.GetType().Name);
            }

            return new TraceDataSet(mydata, th);
        }

        /// <summary>
        /// Maps the element type to its width in bytes.
        /// </summary>
        private int getSize(TraceDataTypes t)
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
        /// Resets both outputs before searching, so a header without a zeit channel yields implicit
        /// time with a step of 1, whatever values the caller passed in.
        /// </summary>
        private void timeFactor(TraceHeader th, ref double fact, ref bool isExplicit)
        {
            fact = 1;
            isExplicit = false;
            foreach (ChannelHeader ch in th.chanHeaders)
            {
                if (ch.channelName.ToLower() == "zeit")
                {
                    isExplicit = (ch.timeAxis.ToUpper() == "EXPLIZIT");
                    fact = double.Parse(ch.scalingFactor, TraceNumberFormatInfo.Instance);
                    break;
                }
            }
        }


        /// <summary>
        /// reads the result file (*_PROG.TXT) of a trace: the recording's data and the motion
        /// infos of the program run while it was recorded.
        /// The file holds "KEY: value" lines (keys in any case): first TRACENAME, TRIGGERID,
        /// TRACEHELPER, ROBOTTYPE and BEGIN ("dd.MM.yyyy HH:mm:ss"), then one block per motion,
        /// each starting with a line "#MOTION": TIME and ENDTIME (ms from the start of the
        /// recording), POINT, MODULE, LINE, TYPE, FUNCTION, SIGNAL, IPOMODE, BLENDING,
        /// BLENDINGPARAMETER, POS, BASE, TOOL, LOAD, VEL and ACC (in the robot language's
        /// aggregate syntax). Numbers use '.' as decimal separator; unknown keys are skipped.
        /// </summary>
        /// <param name="resultFile">result file path</param>
        /// <returns>the trace info, or null when the file does not exist or cannot be read</returns>
        public TraceInfo readTraceInfo(String resultFile)
        {
            // A missing file is logged and gives null, the same result as a read or parse failure
            // further down.
            if (!File.Exists(resultFile))
            {
                log("Trace result file not found: " + resultFile);
                return null;
            }

            NumberFormatInfo ni = TraceNumberFormatInfo.Instance;
            FileInfo fi = new FileInfo(resultFile);
            TraceInfo info = new TraceInfo();
            info.MotionInfo = new List<TraceMotionInfo>();
            // The directory ends with a separator, so a file name can be appended to it directly.
            info.TraceDirectory = fi.DirectoryName + Path.DirectorySeparatorChar;
            // The name defaults to the file name minus the result ending, matched ignoring case,
            // or else minus its extension; a TRACENAME line later overrides it.
            info.TraceName = fi.Name.EndsWith(Constants.TraceResultEnding, StringComparison.OrdinalIgnoreCase)
                ? fi.Name.Substring(0, fi.Name.Length - Constants.TraceResultEnding.Length)
                : Path.GetFileNameWithoutExtension(fi.Name);

            // motion is the block being filled and raw collects its lines. Both stay null until
            // the first #MOTION line, and that null is what separates trace-level keys from motion
            // keys.
            TraceMotionInfo motion = null;
            StringBuilder raw = null;
            try
            {
                foreach (String line in File.ReadAllLines(resultFile, Encoding.GetEncoding(Constants.DatFileEncoding)))
                {
                    String text = line.Trim();
                    if (text.Length == 0) continue;

                    if (text.Equals("#MOTION", StringComparison.OrdinalIgnoreCase))
                    {
                        // Before a new block starts, the lines collected for the previous block
                        // are stored as its RawData; the last block is finished after the loop.
                        if (motion != null) motion.RawData = raw.ToString();
                        motion = new TraceMotionInfo();
                        raw = new StringBuilder();
                        // The block is added to the list at once, so it is kept even when no key
                        // line follows it.
                        info.MotionInfo.Add(motion);
                        continue;
                    }

                    // Only the first colon splits key from value, so "POINT: P1:A" gives key POINT
                    // and value "P1:A". Lines without a colon are skipped and never reach RawData.
                    int colon = text.IndexOf(':');
                    if (colon < 0) continue;
                    String key = text.Substring(0, colon).Trim().ToUpperInvariant();
                    String value = text.Substring(colon + 1).Trim();

                    if (motion == null)
                    {
                        switch (key)
                        {
                            case "TRACENAME": info.TraceName = value; break;
                            // A non-numeric trigger ID throws here, and the whole read then
                            // returns null.
                            case "TRIGGERID": info.TriggerID = int.Parse(value, ni); break;
                            case "TRACEHELPER": info.TraceHelperName = value; break;
                            case "ROBOTTYPE": info.RobotType = value; break;
                            case "BEGIN":
                                // Parsed with the invariant culture and this exact pattern; any
                                // other layout throws and the read returns null.
                                info.Begin = DateTime.ParseExact(value, "dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                                break;
                        }

                        continue;
                    }

                    // Every colon line inside a block goes into RawData, trimmed, even when its
                    // key is unknown.
                    raw.AppendLine(text);
                    switch (key)
                    {
                        case "TIME": motion.Time = double.Parse(value, ni); break;
                        // HasEndTime lets a block without ENDTIME be told apart from one whose end
                        // time is 0.
                        case "ENDTIME":
                            motion.EndTime = double.Parse(value, ni);
                            motion.HasEndTime = true;
                            break;
                        case "POINT": motion.PointName = value; break;
                        case "MODULE": motion.Module = value; break;
                        case "LINE": motion.Line = int.Parse(value, ni); break;
                        case "TYPE": motion.Type = value; break;
                        case "FUNCTION": motion.Function = value; break;
                        case "SIGNAL": motion.Signal = value; break;
                        case "IPOMODE": motion.IpoMode = value; break;
                        case "BLENDING": motion.Blending = value; break;
                        case "BLENDINGPARAMETER": motion.BlendingParameter = value; break;
                        // Aggregate values go to the PointExt, Point, Load and Axis parsers with
                        // the same number format; an exception from any of them ends the read with
                        // null.
                        case "POS": motion.PointCoordinates = PointExt.Parse(value, ni); break;
                        case "BASE": motion.Base = Point.Parse(value, ni); break;
                        case "TOOL": motion.Tool = Point.Parse(value, ni); break;
                        case "LOAD": motion.Load = Load.Parse(value, ni); break;
                        case "VEL": motion.Velocities = Axis.Parse(value, ni); break;
                        case "ACC": motion.Accelerations = Axis.Parse(value, ni); break;
                    }
                }
            }
            catch (Exception e)
            {
                // A failure drops everything read so far; only the exception's type name is
                // logged.
                log("Error reading trace result " + resultFile + ": " + e.GetType().Name);
                return null;
            }

            if (motion != null) motion.RawData = raw.ToString();
            return info;
        }

        /// <summary>
        /// Messages are dropped when nothing is subscribed to LogMessageArrived.
        /// </summary>
        private void log(String logMessage)
        {
            if (LogMessageArrived != null) LogMessageArrived.Invoke(logMessage);
        }

        /// <summary>
        /// reads the header file (dat) of a trace
        /// </summary>
        /// <param name="headerFile">header file path</param>
        /// <returns>global and channel headers of the trace</returns>
        public static TraceHeader readHeaderFile(String headerFile)
        {
            TraceHeader th = default(TraceHeader);
            String content = "";
            String[] lines;
            List<String> globalLines = new List<String>(10);
            List<String> channelLines = new List<String>();
            List<List<String>> channelBlocks = new List<List<String>>();

            FileInfo fi = new FileInfo(headerFile);
            // The trace name is the header file name without its extension.
            String traceName = fi.Name.Substring(0, fi.Name.Length - fi.Extension.Length);

            StreamReader sreader = new StreamReader(headerFile, Encoding.Default);
            content = sreader.ReadToEnd();
            sreader.Close();

            // Every \r is removed and each \n becomes \r\n, so files with \r\n or \n endings split
            // into the same lines, while lines ended only by \r stay joined.
            content = content.Replace("\r", String.Empty).Replace("\n", "\r\n");
            lines = Regex.Split(content, "\r\n");

            // Lines outside marker blocks are ignored, and markers must match exactly, in case and
            // without spaces. A block missing its end marker runs past the last line and throws
            // IndexOutOfRangeException to the caller.
            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].Equals("#BEGINGLOBALHEADER"))
                {
                    i++;
                    while (!lines[i].Equals("#ENDGLOBALHEADER"))
                    {
                        globalLines.Add(lines[i]);
                        i++;
                    }
                }

                // After a global block, i rests on its end marker, which cannot match here, so the
                // loop increment steps past it.
                if (lines[i].Equals("#BEGINCHANNELHEADER"))
                {
                    // A new list per block keeps each channel header's lines apart.
                    channelLines = new List<String>();
                    i++;
                    while (!lines[i].Equals("#ENDCHANNELHEADER"))
                    {
                        channelLines.Add(lines[i]);
                        i++;
                    }
                    channelBlocks.Add(channelLines);
                }
            }

            // Channel headers are kept in file order, and the binary readers map data columns to
            // channels by this index. Each header also gets the end time computed for the global
            // header.
            th.globHeader = parseGlobHeader(globalLines, traceName);
            th.chanHeaders = new List<ChannelHeader>();
            foreach (List<String> block in channelBlocks)
            {
                ChannelHeader ch = parseChanHeader(block);
                ch.GlobalEndTime = th.globHeader.EndTime;
                th.chanHeaders.Add(ch);
            }

            return th;
        }

        /// <summary>
        /// parses the lines of the global header
        /// </summary>
        /// <param name="globHdr"></param>
        /// <param name="traceName"></param>
        /// <returns></returns>
        private static GlobalHeader parseGlobHeader(List<String> globHdr, String traceName)
        {
            String[] parts = new String[2];
            TraceCmds cmd;
            String value;
            GlobalHeader gh = new GlobalHeader();
            gh.traceName = traceName;

            foreach (String line in globHdr)
            {
                // Each line is split on commas; parts[0] is the command and parts[1] the value. A
                // line without a comma throws IndexOutOfRangeException, which is not caught here.
                parts = line.Split(new char[] { ',' });
                // Enum.Parse accepts names or numeric codes, so "104" becomes date. A number that
                // is not a member still parses and reaches the default branch, while an unknown
                // name throws ArgumentException to readHeaderFile's caller.
                cmd = (TraceCmds)Enum.Parse(typeof(TraceCmds), parts[0]);
                value = parts[1];

                switch (cmd)
                {
                    case TraceCmds.uCmd_1:
                        gh.uCmd_1 = value;
                        break;
                    case TraceCmds.uCmd_101:
                        gh.uCmd_101 = value;
                        break;
                    case TraceCmds.uCmd_103:
                        gh.uCmd_103 = value;
                        break;
                    case TraceCmds.uCmd_110:
                        gh.uCmd_110 = value;
                        break;
                    case TraceCmds.uCmd_111:
                        gh.uCmd_111 = value;
                        break;
                    case TraceCmds.uCmd_112:
                        gh.uCmd_112 = value;
                        break;
                    case TraceCmds.comment:
                        // Comment lines are appended without a separator, so several lines form
                        // one continuous text.
                        gh.comment += value;
                        break;
                    case TraceCmds.date:
                        gh.date = value;
                        break;
                    case TraceCmds.time:
                        gh.time = value;
                        break;
                    case TraceCmds.time_nspart:
                        gh.time_nspart = value;
                        // EndTime is computed from this value and the header as filled so far;
                        // lines that come after it do not change EndTime.
                        gh.EndTime = TimeCalculationHelper.CalculateEndPointInMicroSeconds(value, gh);
                        break;
                    default:
                        Console.WriteLine("Unbekanntes Kommando im Header gefunden: cmd=" + cmd.ToString());
                        break;
                }
            }

            return gh;
        }

        /// <summary>
        /// parses the lines of one channel header
        /// </summary>
        /// <param name="chanHdr"></param>
        /// <returns></returns>
        private static ChannelHeader parseChanHeader(List<String> chanHdr)
        {
            String[] parts = new String[2];
            TraceCmds cmd = TraceCmds.uCmd_221;
            String value;
            ChannelHeader ch = new ChannelHeader();

            foreach (String line in chanHdr)
            {
                parts = line.Split(new char[] { ',' });
                // Unlike in the global header, an unparsable code here is logged and the line
                // skipped, so one bad line does not fail the whole header.
                try
                {
                    cmd = (TraceCmds)Enum.Parse(typeof(TraceCmds), parts[0]);
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError(ex);
                    continue;
                }
                value = parts[1];

                switch (cmd)
                {
                    case TraceCmds.uCmd_201:
                        ch.uCmd_201 = value;
                        break;
                    case TraceCmds.uCmd_221:
                        ch.uCmd_221 = value;
                        break;
                    case TraceCmds.uCmd_250:
                        ch.uCmd_250 = value;
                        break;
                    case TraceCmds.uCmd_251:
                        ch.uCmd_251 = value;
                        break;
                    case TraceCmds.channelName:
                        ch.channelName = value;
                        break;
                    case TraceCmds.unit:
                        // A °/s unit also adds U/min after it, so such channels carry two unit
                        // entries.
                        ch.unit.Add(value);
                        if (value.Equals("°/s"))
                        {
                            ch.unit.Add("U/min");
                        }
                        break;
                    case TraceCmds.timeAxis:
                        ch.timeAxis = value;
                        break;
                    case TraceCmds.binFileName:
                        ch.binFileName = value;
                        break;
                    case TraceCmds.writeOrientation:
                        ch.writeOrientation = value;
                        break;
                    case TraceCmds.dataType:
                        ch.dataType = value;
                        break;
                    case TraceCmds.noOfValues:
                        // Convert.ToInt32 uses the current culture and throws on non-numeric text,
                        // which reaches readHeaderFile's caller.
                        ch.noOfValues = Convert.ToInt32(value);
                        break;
                    case TraceCmds.startValue:
                        ch.startValue = value;
                        break;
                    case TraceCmds.scalingFactor:
                        // The scaling factor stays as text; the binary readers parse it with the
                        // trace number format for each value they read.
                        ch.scalingFactor = value;
                        break;
                    default:
                        Console.WriteLine("Unbekanntes Kommando im Channel gefunden: cmd=" + cmd.ToString());
                        break;
                }
            }

            return ch;
        }

        /// <summary>
        /// command codes of the trace header file
        /// </summary>
        private enum TraceCmds : byte
        {
            /// <summary>
            /// Member values are the numeric codes that header lines may use in place of the names;
            /// the byte base limits them to 0 through 255.
            /// </summary>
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
