/*
 * Device-controller analyzer that holds a settable object store but reports nothing: Analyze is an
 * empty iterator, so every controller yields no results.
 */
using System.Collections.Generic;
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.ProjectAnalysis.Contracts;

namespace BelneVel.ProjectAnalysis
{
    public class InjectAnalyzer : IProjectAnalyzer<IDeviceController>
    {
        private IObjectStore objectStore;

        public IObjectStore ObjectStore
        {
            get { return objectStore; }
            set { objectStore = value; }
        }

        public IEnumerable<AnalyzerResult> Analyze(IDeviceController objectToAnalyse)
        {
            yield break;
        }

        public string Name
        {
            get { return "InjectAnalyzer"; }
        }

        /// <summary>
        /// Read by AnalyzerManager when the analyzer is added; the names must match registered
        /// triggers.
        /// </summary>
        public string Triggers { get; set; }
    }
}
