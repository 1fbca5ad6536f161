namespace BelneVel.Krl2.Analysers
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    using BelneVel.Krl2.Contracts;

    /// <summary>
    /// Holds the analysers the editors run on a module and starts those fitting the file's type;
    /// each analyser's end is passed on as <see cref="AnalyzerCompleted"/> with the analyser as
    /// sender, while its results can still be read.
    /// </summary>
    public class AnalyserManager : IAnalyzerManager
    {
        private readonly List<BackgroundAnalyser> analysers = new List<BackgroundAnalyser>();

        /// <summary>
        /// Raised when one analyser has finished its run; the sender is the analyser.
        /// </summary>
        public event EventHandler AnalyzerCompleted;

        /// <summary>
        /// Gets the loaded analysers.
        /// </summary>
        public IList<BackgroundAnalyser> Analysers => this.analysers;

        /// <summary>
        /// Creates one analyser of each type given (abstract types are skipped) with the settings.
        /// </summary>
        public void LoadAnalysers(IEnumerable<Type> analyserTypes, IAnalyserSettings settings)
        {
            foreach (var type in analyserTypes.Where(t => !t.IsAbstract && typeof(BackgroundAnalyser).IsAssignableFrom(t)))
            {
                var analyser = (BackgroundAnalyser)Activator.CreateInstance(type);
                analyser.Settings = settings;
                analyser.AnalysisCompleted += this.OnAnalysisCompleted;
                this.analysers.Add(analyser);
            }
        }

        /// <summary>
        /// The result ids of all loaded analysers.
        /// </summary>
        public IEnumerable<string> GetResultIds()
        {
            return this.analysers.SelectMany(a => a.DefaultResultTypes.Keys).Distinct();
        }

        /// <summary>
        /// Starts the analysers that can analyse the file's type on the module (an analyser still
        /// busy with an earlier run skips this one, as <see cref="BackgroundAnalyser.BeginAnalyse"/> does).
        /// </summary>
        public void RunAnalyzers(IKrlModule module, string filePath)
        {
            if (module == null || filePath == null)
            {
                return;
            }

            var fileType = GetFileType(filePath);
            foreach (var analyser in this.analysers.Where(a => a.CanAnalyse(fileType, filePath)).ToList())
            {
                analyser.BeginAnalyse(filePath, module);
            }
        }

        private static FileType GetFileType(string filePath)
        {
            switch (Path.GetExtension(filePath).ToLowerInvariant())
            {
                case ".src":
                    return FileType.Src;
                case ".dat":
                    return FileType.Dat;
                case ".sub":
                    return FileType.Sub;
                default:
                    return FileType.Unknown;
            }
        }

        private void OnAnalysisCompleted(object sender, EventArgs e)
        {
            this.AnalyzerCompleted?.Invoke(sender, e);
        }
    }
}
