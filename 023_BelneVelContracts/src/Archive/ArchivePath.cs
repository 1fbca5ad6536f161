/*
 * One archive location, with a flag marking it as the default;
 * ArchivePathConfiguration.GetDefaultPath reads that flag when it holds more than one path.
 */
#region Using directives

using System.Runtime.Serialization;
using BelneVel.CoreUtil.Attributes;

#endregion

namespace BelneVel.Contracts.Archive
{
    [DataContract(Namespace = "BelneVel.Contracts.Archive")]
    public class ArchivePath
    {
        /// <summary>
        /// Null path throws ArgumentNullException, empty throws ArgumentException; whitespace-only
        /// is accepted.
        /// </summary>
        public ArchivePath(string path, bool isDefault)
        {
            if (path == null)
                throw new System.ArgumentNullException("path");
            if (path == string.Empty)
                throw new System.ArgumentException("path");

            Path = path;
            Default = isDefault;
        }

        /// <summary>
        /// Leaves Path null and Default false.
        /// </summary>
        public ArchivePath()
        {
        }

        [DataMember]
        public bool Default { [ExcludeFromAutomaticTestAttribute] get; [ExcludeFromAutomaticTestAttribute] set; }

        [DataMember]
        public string Path { [ExcludeFromAutomaticTestAttribute] get; [ExcludeFromAutomaticTestAttribute] set; }
    }
}
