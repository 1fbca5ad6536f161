namespace BelneVel.Krl2.Analysers
{
    using System.Collections.Generic;

    /// <summary>
    /// Provides information about all available result types.
    /// </summary>
    public interface IResultIdProvider
    {
        /// <summary>
        /// Gets an enumerable of all available result types.
        /// </summary>
        /// <returns>
        /// Returns an instance of IEnumerable&lt;string&gt; containing all possible result ids.
        /// </returns>
        IEnumerable<string> GetResultIds();
    }
}
