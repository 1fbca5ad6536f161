using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Document;

namespace BelneVel.Krl2.Compare
{
    /// <summary>
    ///     Provides information about a DAT-file merge.
    /// </summary>
    class MergeRun : IMergeRun
    {
        /// <summary>
        ///     Creates a new instance of the <see cref="MergeRun" /> class.
        /// </summary>
        /// <param name="destinationFile">The destination <see cref="IDatFile" /> to merge the <paramref name="sourceFile"/>.</param>
        /// <param name="sourceFile">The source <see cref="IDatFile" /> of the merge.</param>
        /// <param name="elements">
        ///     The element descriptions and enabled states of the elements that shall be merged.
        /// </param>
        public MergeRun(IDatFile destinationFile, IDatFile sourceFile, IList<IMergeElementDescription> elements)
        {
            // The element list itself is not checked; a null list fails only when Execute runs.
            if (destinationFile == null)
            {
                throw new ArgumentNullException(nameof(destinationFile));
            }
            if (sourceFile == null)
            {
                throw new ArgumentNullException(nameof(sourceFile));
            }

            DestinationFile = destinationFile;
            SourceFile = sourceFile;
            MergeElements = elements;
        }

        /// <inheriteddoc />
        public IList<IMergeElementDescription> MergeElements { get; }

        /// <inheriteddoc />
		public bool HasErrors => Errors != null && Errors.Count > 0;

        /// <inheriteddoc />
        public string Execute()
        {
            // The default handler applies the steps directly to the destination model and returns
            // its KRL text.
            return Execute(new ModelMergeHandler(DestinationFile));
        }

        /// <inheriteddoc />
		public string Execute(IMergeHandler handler)
        {
            // The elements are copied to an array so the handler works on a fixed snapshot of the
            // list.
            return handler.Merge(MergeElements.ToArray());
        }

        /// <inheriteddoc />
		public IDatFile DestinationFile { get; }

        /// <inheriteddoc />
        public IDatFile SourceFile { get; }

        /// <inheriteddoc />
		public TextDocument DestinationDocument { get; internal set; }
        /// <inheriteddoc />
		public TextDocument SourceDocument { get; internal set; }
		/// <inheriteddoc />
		public ICollection<SyntaxError> Errors { get; internal set; }
	}
}
