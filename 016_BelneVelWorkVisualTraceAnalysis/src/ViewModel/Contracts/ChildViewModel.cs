using BelneVel.Common.ViewModel;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace BelneVel.WorkVisual.Trace.Analysis.ViewModel.Contracts
{
    /// <summary>
    /// This is the base class for all viewModel.
    /// </summary>
    public abstract class ChildViewModel : ViewModelBase
    {
        public TraceAnalysisViewModel Parent;

        private bool isActive;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChildViewModel" /> class.
        /// </summary>
        /// <param name="moduleName">Name of the module.</param>
        protected ChildViewModel(string moduleName)
            : base(moduleName)
        {
        }
        /// <summary>
        ///     Initializes a new instance of the <see cref="ChildViewModel" /> class.
        /// </summary>
        /// <param name="parent">parent viewModel.</param>
        protected ChildViewModel(TraceAnalysisViewModel parent)
        {
            // Child tabs get their parent here. The moduleName constructor leaves Parent null.
            Parent = parent;
        }

        /// <summary>
        /// Gets and sets a value indicating whether tab is active.
        /// </summary>
        public bool IsActive
        {
            get { return this.isActive; }
            set
            {
                if (this.isActive == value)
                {
                    return;
                }

                this.isActive = value;
                FirePropertyChanged("IsActive");
            }
        }

        /// <summary>
        /// Renames the local trace files.
        /// </summary>
        /// <param name="directory">The directory.</param>
        /// <param name="sourceName">Name of the source.</param>
        /// <param name="destName">Name of the dest.</param>
        protected void RenameLocalTraceFiles(String directory, String sourceName, String destName)
        {
            // A file belongs to the trace when its name, cut at the last underscore, is the trace
            // name ("run1_KRCIpo.dat"), so "run1" leaves the files of "run10" and "run1_a" alone.
            foreach (String file in Directory.GetFiles(directory, sourceName + "*").Where(file => Path.GetFileName(file).LastIndexOf('_') == Path.GetFileName(sourceName).Length).ToList())
            {
                // The name is escaped so it matches literally, e.g. "a.b" does not match "axb".
                // Every occurrence in the file name is replaced.
                String destFile = Path.Combine(Path.GetDirectoryName(file), Regex.Replace(Path.GetFileName(file), Regex.Escape(sourceName), destName));

                if (File.Exists(file))
                {
                    if (File.Exists(destFile))
                    {
                        // File.Move throws when the destination exists, so an existing target is
                        // deleted first and thereby overwritten.
                        File.Delete(destFile);
                    }

                    File.Move(file, destFile);

                    if (file.EndsWith(".dat"))
                    {
                        // Read and written with the same single-byte encoding, so text other than
                        // the replaced name keeps its bytes.
                        Encoding enc = Encoding.GetEncoding("Windows-1252");
                        StreamReader openReader = new StreamReader(destFile, enc);
                        string textToChange = openReader.ReadToEnd();
                        openReader.Close();
                        string changedText = Regex.Replace(textToChange, Regex.Escape(sourceName), destName);
                        StreamWriter writer = new StreamWriter(destFile, false, enc);
                        writer.Write(changedText);
                        writer.Close();
                    }
                }
            }
        }
    }
}
