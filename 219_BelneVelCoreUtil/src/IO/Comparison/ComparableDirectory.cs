namespace BelneVel.CoreUtil.IO.Comparison
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// The snapshot <see cref="DirectoryComparer"/> takes, saves and loads.
    /// </summary>
    [DataContract(Name = "ComparableDirectory", Namespace = "BelneVel.CoreUtil.IO.Comparison")]
    public class ComparableDirectory : IComparableDirectory
    {
        /// <summary>
        /// Initializes a new, empty snapshot of the given name.
        /// </summary>
        public ComparableDirectory(string name)
        {
            this.Name = name;
            this.Files = new SortedDictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }

        /// <inheritdoc/>
        [DataMember(Order = 0)]
        public string Name { get; private set; }

        /// <inheritdoc/>
        [DataMember(Order = 1)]
        public IDictionary<string, string> Files { get; private set; }
    }
}
