/*
 * Decides whether two files are equal and builds their line diff. The kind of comparison is chosen
 * from the first file name only. KRL, text, XML and HTML files are read as text lines and checked
 * through FileDiffBuilder.HasDifferences, which applies the Options for blanks, comments, empty
 * lines and case. Any other file is compared byte by byte. GetDifferences always builds a full
 * FileDiffBuilder without a cancellation token.
 */
namespace BelneVel.Diff.ContextMerge.Files.Comparer
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading;

    using JetBrains.Annotations;

    using BelneVel.CoreUtil.IO;
    using BelneVel.Krl2;

    /// <summary>
    /// The KRL 2 file comparer.
    /// </summary>
    public class FileMergeComparer : IFileComparer
    {
        public FileMergeComparer() : this(new FileMergeComparerOptions())
        {
        }

        public FileMergeComparer([NotNull] FileMergeComparerOptions options)
        {
            // Every builder created by this comparer reads these options.
            if (options == null)
            {
                throw new ArgumentNullException(nameof(options));
            }

            this.Options = options;
        }

        public bool AreEqual(string fileName1, Stream stream1, string fileName2, Stream stream2)
        {
            return this.AreEqual(fileName1, stream1, fileName2, stream2, CancellationToken.None);
        }

        public bool AreEqual(string fileName1, Stream stream1, string fileName2, Stream stream2, CancellationToken cancellationToken)
        {
            // The second name is not consulted; the first decides how both streams are compared.
            var fileType1 = this.GetComparerFileType(fileName1);
            if ((fileType1 == FileMergeComparerOptions.ComparerFileType.Krl)
                 || (fileType1 == FileMergeComparerOptions.ComparerFileType.Text)
                 || (fileType1 == FileMergeComparerOptions.ComparerFileType.Xml)
                 || (fileType1 == FileMergeComparerOptions.ComparerFileType.Html))
            {
                return this.AreTextEqual(stream1, stream2, fileType1, cancellationToken);
            }

            // Binary and any unrecognised type fall through to the byte comparison.
            return AreBinaryEqual(stream1, stream2);
        }

        public DiffBuilder GetDifferences(string fileName1, Stream stream1, string fileName2, Stream stream2)
        {
            // A builder is made for any type, binary included, and it compares the decoded text
            // lines.
            var result = new FileDiffBuilder(this.Options, this.GetComparerFileType(fileName1));
            result.BuildDifferences(this.GetAllLines(stream1).ToList(), this.GetAllLines(stream2).ToList());
            return result;
        }

        public FileMergeComparerOptions Options { get; }

        internal static bool AreBinaryEqual(Stream stream1, Stream stream2)
        {
            // The length shortcut applies only when both streams can seek; otherwise the chunk
            // loop detects a length gap.
            if (stream1.CanSeek && stream2.CanSeek && (stream1.Length != stream2.Length))
            {
                return false;
            }

            // Disposing the readers also closes both streams, so they can't be reused after this
            // point.
            using (var br1 = new BinaryReader(stream1))
            using (var br2 = new BinaryReader(stream2))
            {
                // Reads up to 1024 bytes per side. Two 1500-byte files compare chunks of 1024 and
                // then 476 bytes, after which both reads return empty and the loop ends.
                var buffer1 = br1.ReadBytes(1024);
                var buffer2 = br2.ReadBytes(1024);

                // The loop stops when both sides run out. A shorter or empty read on one side then
                // fails the length check on the last chunk.
                while ((buffer1.Length != 0) || (buffer2.Length != 0))
                {
                    if (buffer1.Length != buffer2.Length)
                    {
                        return false;
                    }

                    for (var i = 0; i < buffer1.Length; i++)
                    {
                        if (buffer1[i] != buffer2[i])
                        {
                            return false;
                        }
                    }

                    buffer1 = br1.ReadBytes(1024);
                    buffer2 = br2.ReadBytes(1024);
                }
            }

            return true;
        }

        private bool AreTextEqual(Stream stream1, Stream stream2, FileMergeComparerOptions.ComparerFileType fileType, CancellationToken cancellationToken)
        {
            var builder = new FileDiffBuilder(this.Options, fileType, cancellationToken);
            // ToList materialises the lazy line sequences; HasDifferences may modify these lists
            // while it strips comments and empty lines.
            var lines1 = this.GetAllLines(stream1).ToList();
            var lines2 = this.GetAllLines(stream2).ToList();

            // Equal means the builder finds no difference after its option-based cleanup.
            return !builder.HasDifferences(lines1, lines2);
        }

        /// <summary>
        /// Gets all lines.
        /// </summary>
        /// <param name="stream">The stream to read the data from.</param>
        /// <returns>A collection of strings every containing a line of the stream.</returns>
        private IEnumerable<string> GetAllLines(Stream stream)
        {
            Encoding encoding;
            // The whole stream is read into one string first, and StringReader then splits it on
            // CR, LF or CRLF.
            using (var sr = new StringReader(EncodedStreamReader.ReadAll(stream, out encoding)))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    // Lines are produced lazily, so the reader is disposed only after the caller
                    // finishes or stops enumerating.
                    yield return line;
                }
            }
        }

        private FileMergeComparerOptions.ComparerFileType GetComparerFileType(string fileName)
        {
            // The IsKrlFile check runs before the extension table, so it can classify names the
            // table doesn't list.
            if (fileName.IsKrlFile())
            {
                return FileMergeComparerOptions.ComparerFileType.Krl;
            }

            // Matching ignores case; a name without an extension gives an empty string and falls
            // through to Binary.
            switch (Path.GetExtension(fileName)?.ToLower())
            {
                case ".krl":
                case ".src":
                case ".dat":
                    return FileMergeComparerOptions.ComparerFileType.Krl;
                case ".xml":
                    return FileMergeComparerOptions.ComparerFileType.Xml;
                case ".htm":
                case ".html":
                    return FileMergeComparerOptions.ComparerFileType.Html;
                case ".txt":
                case ".ini":
                case ".config":
                    return FileMergeComparerOptions.ComparerFileType.Text;
                default: // Binary and other files
                    return FileMergeComparerOptions.ComparerFileType.Binary;
            }
        }
    }
}
