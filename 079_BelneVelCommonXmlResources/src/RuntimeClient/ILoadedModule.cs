using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Common.XmlResources.RuntimeClient
{
    /// <summary>
    /// Read-only view of one loaded text and message resource module. Each IModuleElement in
    /// Entries refers back to it through Module. GetContainedLanguages lists each language code
    /// once, whatever the number of entries per language. The meaning of an empty LanguageFilter is
    /// not fixed here.
    /// </summary>
    public interface ILoadedModule
    {
        /// <summary>
        /// Name of the module.
        /// </summary>

        string Name { get; }

        /// <summary>
        /// Shortcut of the module.
        /// </summary>

        string Shortcut { get; }

        /// <summary>
        /// Number of entries in the module.
        /// </summary>

        int NumEntries { get; }

        /// <summary>
        /// All entries of the module.
        /// </summary>

        IEnumerable<IModuleElement> Entries { get; }

        /// <summary>
        /// Time the module was loaded.
        /// </summary>

        DateTime LoadingTime { get; }

        /// <summary>
        /// Gets the pathes of the files from which this <see cref="ILoadedModule"/> has been loaded.
        /// </summary>
        IEnumerable<string> ReadFilePathes { get; }

        /// <summary>
        /// Language filter applied during loading of the XML files.
        /// </summary>
        string [] LanguageFilter { get; }

        /// <summary>
        /// Gets all contained language codes.
        /// </summary>
        /// <returns>
        /// One code for each language that is contained in the <see cref="ILoadedModule"/>.
        /// No language code will appear more than once.
        /// </returns>
        string [] GetContainedLanguages();
    }
}
