using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace BelneVel.WorkVisual.Trace.Analysis.TraceFileImporter
{
    /// <summary>
    /// This class handles the read of a given list of trace files.
    /// It controls the single reading of the trace data with thread, so that the calling procedure
    /// still can react from raised events from the handler
    /// </summary>
    public class TraceFileHandler
    {
        #region attributes

        /// <summary>
        /// A load replaces this list rather than adding to it. Callers holding the earlier list
        /// keep the old data.
        /// </summary>
        private List<TraceDataSet> _LoadedTraces = new List<TraceDataSet>();
        public List<TraceDataSet> LoadedTraces
        {
            get { return _LoadedTraces; }
        }
       

        /// <summary>
        /// attribute loggingActive: are log messages passed on?
        /// </summary>
        private bool loggingActive = true;
        public bool LoggingActive
        {
            get { return loggingActive; }
            set { loggingActive = value; }
        }
        #endregion

        #region EventHandling

        public event LoggingDelegate LogMessageArrived;
        
        public event ProgressDelegate ProgressChanged;
        
        public event FinishedDelegate LoadingFinished;

        #endregion

        /// <summary>
        /// constructs a new TraceFileHandler
        /// </summary>
        public TraceFileHandler()
        {

        }

        /// <summary>
        /// returns the TraceDataset of the trace with the given name, so analysis from calling instance is possible
        /// after import
        /// </summary>
        /// <param name="traceName"></param>
        /// <returns></returns>
        public TraceDataSet GetTrace(String traceName)
        {
            TraceDataSet set = null;

            foreach (TraceDataSet tds in _LoadedTraces)
            {
                // Names are compared case-insensitively, and the first match wins. Returns null
                // when nothing matches.
                if (tds.TraceHeader.globHeader.traceName.ToLower() == traceName.ToLower())
                {
                    return tds;
                }
            }

            return set;
        }

        /// <summary>
        /// reads the given path (folder or single trace file)
        /// </summary>
        /// <param name="path"></param>
        public void Load(String path)
        {
            //path is a single trace file
            if (File.Exists(path))
            {
                // The null second element is the callback slot. The load runs on the calling
                // thread.
                read(new object[] { new FileInfo(path), null });
            }
            //path is a folder
            else if (Directory.Exists(path))
            {
                read(new object[] { new DirectoryInfo(path), null });
            }
            else
            {
                log("!!Error: Input folder / file does not exist.");
                fireFinishedEvent(false);
            }
        }

        /// <summary>
        /// reads the files in the given folder or the given file
        /// </summary>
        /// <param name="info"></param>
        private void read(Object Info)
        {
            // Info must be an object[] of {FileInfo or DirectoryInfo, LoadingCallback or null}.
            // Any other first element gives an empty list and a failed load.
            Object[] arrInfo = (Object[])Info;
            List<FileInfo> traceFiles = new List<FileInfo>();

            if (arrInfo[0] is DirectoryInfo)
            {

                traceFiles = getFiles((DirectoryInfo)arrInfo[0]);
            }
            else if (arrInfo[0] is FileInfo)
            {
                traceFiles.Add((FileInfo)arrInfo[0]);
            }

            LoadingCallback callback = (LoadingCallback)arrInfo[1];

            bool success = readFiles(traceFiles);

            if (callback != null) callback(success);
        }

        /// <summary>
        /// clears all loaded data
        /// </summary>
        public void Clear()
        {
            _LoadedTraces.Clear();
        }

        /// <summary>
        /// returns all trc files in the given DirectoryInfo
        /// search is not recursive
        /// </summary>
        /// <param name="dir"></param>
        /// <returns></returns>
        private List<FileInfo> getFiles(DirectoryInfo dir)
        {
            List<FileInfo> l = new List<FileInfo>();
            // On .NET Framework a three-letter extension pattern also matches longer extensions
            // that begin with it, for example ".trcx".
            FileInfo[] files = dir.GetFiles("*.trc");
            l.AddRange(files);
            return l;
        }

        /// <summary>
        /// this method handles the read of the given trace files into an array of TraceDataSet objects
        /// </summary>
        /// <param name="traceFiles"></param>
        /// <returns></returns>
        private bool readFiles(List<FileInfo> traceFiles)
        {

            log("Reading of trace files started...");
            

            List<TraceDataSet> loadedTraces = new List<TraceDataSet>();
            // Emptied at the start, so GetTrace finds nothing during a load or after an aborted
            // one.
            setLoadedTraces(loadedTraces);

            List<string> damagedFiles = new List<string>();

            List<FileInfo> dataFiles = new List<FileInfo>();
            foreach (FileInfo tf in traceFiles)
            {
                DirectoryInfo destDir = tf.Directory;
                String filename = tf.Name.Substring(0, tf.Name.Length - tf.Extension.Length);
                // Every .trc gets an entry, damaged ones too, so index i still matches
                // traceFiles[i]. Damaged entries are attempted below and counted as unloadable.
                dataFiles.Add(new FileInfo(destDir.FullName + @"\" + filename + ".dat"));

                if (!File.Exists(destDir.FullName + @"\" + filename + ".dat"))
                {
                    damagedFiles.Add(tf.Name);
                }
                else
                {
                    if (!File.Exists(destDir.FullName + @"\" + filename + ".i16") &&
                        !File.Exists(destDir.FullName + @"\" + filename + ".r64"))
                    {
                        damagedFiles.Add(tf.Name);
                    }
                }
            }


            if (damagedFiles.Count > 0)
            {

                String message = "!!Warning: I found some damaged trace files (could not find dat / i16 or r64 files):\n";
                foreach (string s in damagedFiles)
                {
                    message += s + "\n";
                }
                log(message);
            }

            // Also keeps the progress division below from dividing by zero.
            if (damagedFiles.Count == traceFiles.Count || traceFiles.Count == 0)
            {
                string message = "!!Error: No valid trace files found. Aborting.";
                log(message);
                fireFinishedEvent(false);
                return false;
            }

            List<TraceDataSet> loadedFiles = new List<TraceDataSet>();

            // Integer step: 3 files give 33 each and reach 99, and the final setProgress(100)
            // closes the gap. More than 100 files give a step of 0.
            int progressStep = 100 / dataFiles.Count;
            int progressLevel = 0;

            int unloadable = 0;

            for (int i = 0; i < dataFiles.Count; i++)
            {
                try
                {
                    // The level advances even when a file fails, so later files still report their
                    // share.
                    progressLevel += progressStep;
                    TraceHeader th = Reader.readHeaderFile(dataFiles[i].FullName);
                    TraceDataSet tds = readingGate(th, traceFiles[i]);
                    loadedFiles.Add(tds);
                    setProgress(progressLevel, traceFiles[i].Name);
                }
                catch
                {
                    unloadable++;
                    log("!!Error: Could not read " + traceFiles[i].Name);
                }

            }

            
            // The load succeeds if at least one file was read. Other failures are only logged.
            if (unloadable == traceFiles.Count)
            {
                log("!!Error: None of the input files could be read!");
                fireFinishedEvent(false);
                return false;
            }

            setLoadedTraces(loadedFiles);

            setProgress(100, "");
            log("Reading traces finished");

            fireFinishedEvent(true);

            return true;
        }

        private TraceDataSet readingGate(TraceHeader th, FileInfo trcFile)
        {
            TraceDataTypes dataType = TraceDataTypes.INT16;
            // Data type and bin file come from channel header 1, the second one, and serve for all
            // channels. A header with fewer than two channels throws here and counts as
            // unloadable. Example: " int16" parses as INT16.
            dataType = (TraceDataTypes)Enum.Parse(typeof(TraceDataTypes), th.chanHeaders[1].dataType.ToUpper().Trim());


            string binFile = trcFile.DirectoryName + @"\" + th.chanHeaders[1].binFileName;


            Reader rd = new Reader();
            // Read errors are not thrown. They go to this new Reader's event, which has no
            // subscriber here, so they do not reach LogMessageArrived.
            TraceDataSet tds = rd.readDataFileUniversal(binFile, th, dataType);
            
            return tds;
        }

        /// <summary>
        /// raises finished event
        /// </summary>
        /// <param name="success"></param>
        private void fireFinishedEvent(Boolean success)
        {
            if (LoadingFinished != null) LoadingFinished.Invoke(success);
        }

        /// <summary>
        /// sets loaded traces, intermittent info in multithreaded good method
        /// </summary>
        /// <param name="datas"></param>
        private void setLoadedTraces(List<TraceDataSet> datas)
        {
            // Only the reference swap is locked. The list contents are not guarded.
            lock (this)
            {
                _LoadedTraces = datas;
            }
        }

        /// <summary>
        /// calls the logmessagedelegate
        /// </summary>
        /// <param name="message"></param>
        private void log(String message)
        {
            // LoggingActive only silences messages. Progress and finished events still fire.
            if(loggingActive)
                if (LogMessageArrived != null)
                    LogMessageArrived.Invoke(message);
        }

        /// <summary>
        /// calls the progresschanged action
        /// </summary>
        /// <param name="progress"></param>
        /// <param name="message"></param>
        private void setProgress(int progress, string message)
        {
            if (ProgressChanged != null)
                ProgressChanged.Invoke(progress, message);
        }
    }
}
