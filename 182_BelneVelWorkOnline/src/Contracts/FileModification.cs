/*
 * File leaf in the modification tree, adding original and current checksums to the names and paths
 * held by the base class. The shorter constructors describe an unrenamed file with unchanged
 * content by reusing the current name and checksum as the originals. The full constructor rejects
 * null for every name and checksum.
 */
using System;
using JetBrains.Annotations;

namespace BelneVel.WorkOnline.Contracts
{
    public class FileModification : Modification
    {
        public FileModification(string currentName, string currentChecksum, string originalPath) : this(currentName, currentName, currentChecksum, currentChecksum, originalPath, ModificationType.None)
        {
        }

        public FileModification(string currentName, string currentChecksum, string originalPath, ModificationType modificationType) : this(currentName, currentName, currentChecksum, currentChecksum, originalPath, modificationType)
        {
        }

        public FileModification(string currentName, string originalName, string currentChecksum, string originalChecksum, string originalPath, ModificationType modificationType) : base(currentName, originalPath)
        {
            if (currentName == null)
                throw new ArgumentNullException("currentName");

            if (originalName == null)
                throw new ArgumentNullException("originalName");

            if (currentChecksum == null)
                throw new ArgumentNullException("currentChecksum");

            if (originalChecksum == null)
                throw new ArgumentNullException("originalChecksum");

            this.OriginalName = originalName;
            this.OriginalChecksum = originalChecksum;
            this.CurrentChecksum = currentChecksum;
            this.Type = modificationType;
            // Every new instance starts with its checksum marked valid; only callers set this flag
            // later.
            this.IsCurrentChecksumInvalid = false;
        }

        /// <summary>
        /// The constructor rejects null here, but the public setter does not check.
        /// </summary>
        [NotNull]
        public string CurrentChecksum { get; set; }

        public bool IsCurrentChecksumInvalid { get; set; }

        [NotNull]
        public string OriginalChecksum { get; set; }
    }
}
