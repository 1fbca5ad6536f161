/*
 * File section of an archive content configuration: a list of sources, each a path with its own
 * exclude filter, plus default exclude filters. Every constructor sets both lists to non-null;
 * given sequences are copied into new lists, and a null sequence throws ArgumentNullException from
 * the List constructor.
 */
#region Using directives

using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

#endregion

namespace BelneVel.Contracts.Archive
{
    [DataContract(Namespace = "BelneVel.Contracts.Archive")]
    public class FileConfigSection
    {
        public FileConfigSection()
        {
            FileSources = new List<FileSource>();
            DefaultExcludeFilters = new List<string>();
        }

        /// <summary>
        /// Default exclude filters start empty.
        /// </summary>
        public FileConfigSection(IEnumerable<FileSource> sources)
        {
            FileSources = new List<FileSource>(sources);
            DefaultExcludeFilters = new List<string>();
        }

        public FileConfigSection(IEnumerable<FileSource> sources, IEnumerable<string> filter)
        {
            FileSources = new List<FileSource>(sources);
            DefaultExcludeFilters = new List<string>(filter);
        }

        [DataMember]
        [XmlArray]
        public List<string> DefaultExcludeFilters { get; set; }

        [DataMember]
        [XmlArray]
        public List<FileSource> FileSources { get; set; }
    }

    /// <summary>
    /// One source path with an exclude filter; both may stay null since nothing here checks them.
    /// </summary>
    [DataContract(Namespace = "BelneVel.Contracts.Archive")]
    public class FileSource
    {
        [DataMember]
        public string ExcludeFilter { get; set; }

        [DataMember]
        public string Path { get; set; }
    }
}
