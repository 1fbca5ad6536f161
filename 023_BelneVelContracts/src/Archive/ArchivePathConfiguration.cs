/*
 * Named list of archive locations with a rule for picking the default one. Every constructor
 * creates the list, copying the given paths into a new List, so later changes to the source
 * sequence do not reach it. GetDefaultPath resolves which entry to use.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using BelneVel.CoreUtil.Attributes;

#endregion

namespace BelneVel.Contracts.Archive
{
    [DataContract(Namespace = "BelneVel.Contracts.Archive")]
    public class ArchivePathConfiguration : NamedConfiguration
    {
        public ArchivePathConfiguration()
        {
            ArchivePaths = new List<ArchivePath>();
        }

        public ArchivePathConfiguration(string name)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            if (name == string.Empty)
                throw new ArgumentException("name");

            ArchivePaths = new List<ArchivePath>();
            Name = name;
        }

        /// <summary>
        /// Null paths throw before the name is checked, so a call with both null reports "paths".
        /// </summary>
        public ArchivePathConfiguration(IEnumerable<ArchivePath> paths, string name)
        {
            if (paths == null)
                throw new ArgumentNullException("paths");
            if (name == null)
                throw new ArgumentNullException("name");
            if (name == string.Empty)
                throw new ArgumentException("name");

            ArchivePaths = new List<ArchivePath>(paths);
            Name = name;
        }

        [DataMember]
        public List<ArchivePath> ArchivePaths { [ExcludeFromAutomaticTestAttribute] get; [ExcludeFromAutomaticTestAttribute] set; }

        /// <summary>
        /// Needs ArchivePaths to be non-null. Empty gives an empty string; a single entry wins
        /// whatever its flag; otherwise the first entry with Default set wins, else the first
        /// entry. Example: [A false, B true, C true] gives B; [A false, B false] gives A.
        /// </summary>
        public string GetDefaultPath()
        {
            if (ArchivePaths.Count == 0)
                return string.Empty;
            if (ArchivePaths.Count == 1)
                return ArchivePaths[0].Path;

            var path = ArchivePaths.FirstOrDefault(p => p.Default);

            if (path == null)
                return ArchivePaths[0].Path;
            return path.Path;
        }
    }
}
