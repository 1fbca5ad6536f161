namespace BelneVel.Krl2.Analysers
{
    using System.Collections.Generic;

    /// <summary>
    /// Analyser settings grouped by analyser id, each group keyed by message.
    /// </summary>
    public interface IAnalyserSettings
    {
        /// <summary>
        /// Gets an IDictionary containing mapping of the messages of the specified analyser.
        /// </summary>
        /// <param name="id">
        /// The id of the analyser the messages of which should be determined.
        /// </param>
        /// <remarks>
        /// Using keys instead of the IAnalyserSetting has a performance benefit, because we do not have to compare
        /// all settings with each other.
        /// </remarks>
        /// <returns>
        /// Return a Dictionary of IAnalyserSetting.
        /// </returns>
        IDictionary<string, IAnalyserSetting> this[string id] { get; }

        /// <summary>
        /// Determines if the Analysis settings contains an analyser.
        /// </summary>
        /// <param name="analyserId">
        /// The id of the analyser that should be searched for.
        /// </param>
        /// <returns>
        /// Returns true if successful, otherwise false.
        /// </returns>
        bool Contains(string analyserId);
    }
}
