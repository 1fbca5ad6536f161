using System.Collections;
using System.Collections.Generic;

namespace BelneVel.Krl.Analysers
{
    /// <summary>
    /// Interface for the settings, that have to be passed to an Analyzer
    /// </summary>
    public interface IAnalyserSettings
    {
        /// <summary>
        /// indexer, which returns a dictionary, where the key is the message name and the value is the message setting object
        /// <remarks>It lets you access all the analyzer settings of an certain analyser</remarks>
        /// </summary>
        /// <param name="id">the analyzers id</param>
        /// <returns>a dictionary, where the key is the message name and the values are the message setting objects</returns>
        IDictionary<string, IAnalyserSetting> this[string id] { get; }

        /// <summary>
        /// Returns a value that indicates whether the settings object contains the specified serializable element
        /// </summary>
        /// <param name="analyserId">the analyzers id</param>
        /// <returns>true, if the settings object contains an element for the specified analyzer, false, if not</returns>
        bool Contains(string analyserId);
    }
}
