/*
 * Merges an updated DAT text into an original one. Both texts are parsed under the same module
 * name, their DAT files are compared with DatFileComparer, and the differences are written into a
 * TextDocument built from the original text. Only changed declarations are applied, each by
 * replacing its original span with the KRL text of the updated node. Top-level additions and
 * deletions raise NotSupportedException. The result is the edited text with blank lines removed,
 * or the original string itself when nothing differs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Compare;
using BelneVel.Krl2.Document;
using BelneVel.Krl2.Messenger;
namespace BelneVel.Krl2.Compare
{
    public class DatfileUpdate
    {
        /// <summary>
        /// Line just above ENDDAT in the original, set on each merge and read by MergeAdd; because
        /// it is per instance, a later Merge on the same object overwrites it.
        /// </summary>
        private int insertionLine;

        public string Merge(string original, string update)
        {
            // Both texts are parsed under one module name, so only their DAT content can differ.
            string krlModuleName = "UNNAMED";
            IKrlModule originalModule = new KrlModel().Parse(string.Format("{0}.DAT", krlModuleName), original);
            IKrlModule updateModule = new KrlModel().Parse(string.Format("{0}.DAT", krlModuleName), update);
            return this.Merge(original, originalModule.DatFile, updateModule.DatFile);
        }


        private string Merge(string original, IDatFile originalDatFile, IDatFile updateDatFile)
        {
            insertionLine = originalDatFile.DeclarationList.EndDat.Line - 1;

            DatFileComparer datFileComparer = new DatFileComparer();
            IList<ICompareDifference> differences = datFileComparer.Compare(originalDatFile, updateDatFile);
            // Returning the input itself skips building a document and the blank-line pass.
            if (differences.Count == 0)
            {
                return original;
            }
            return this.Merge(original, differences);
        }

        private string Merge(string original, IList<ICompareDifference> differences)
        {
            TextDocument document = new TextDocument(original);

            // Only inner differences of changed items reach here; Added and Deleted items at the
            // top level throw instead of being merged.
            // Applied from the end of the text backwards, so earlier spans keep their original columns.
            foreach (ICompareDifference difference in GetDifferences(differences)
                .OrderByDescending(d => d.Left != null ? d.Left.Line : int.MinValue)
                .ThenByDescending(d => d.Left != null ? d.Left.Column : int.MinValue))
            {
                // Spans are visited bottom-up, and entries with no Left node get int.MinValue keys
                // and come last.
                if (difference.ChangeType == ChangeType.Changed)
                {
                    MergeChange(document, difference);
                }
                if (difference.ChangeType == ChangeType.Deleted)
                {
                    throw new NotSupportedException("Merge od deleted declarations is not supported yet");
                }
                if (difference.ChangeType == ChangeType.Added)
                {
                    throw new NotSupportedException("Merge od added declarations is not supported yet"); 
                }
            }

            //Remove empty lines
            for (int index = document.LineCount - 1; index >= 0; index--)
            {
                // The loop runs from the last line upward, so removing text never shifts a line
                // that is still to be visited.
                var line = document.Lines[index];
                if (string.IsNullOrEmpty(document.GetText(line).Trim(' ', '\t')))
                {
                    // Removes the two characters just before the blank line's start, which is the
                    // previous line's break when lines end in CR LF.
                    document.Remove(line.Offset - 2, 2);
                }
            }

            return document.Text;
        }

        /// <summary>
        /// Flattens the list. Additions and deletions pass through as they are, and a changed item
        /// is replaced by its inner differences, so a change with an empty inner list contributes
        /// nothing.
        /// </summary>
        private IEnumerable<ICompareDifference> GetDifferences(IList<ICompareDifference> differences)
        {
            foreach (ICompareDifference difference in differences)
            {
                if (difference.ChangeType == ChangeType.Added)
                {
                    yield return difference;
                }
                else if (difference.ChangeType == ChangeType.Deleted)
                {
                    yield return difference;
                }
                else if (difference.ChangeType == ChangeType.Changed)
                {
                    foreach (ICompareDifference innerDifference in difference.InnerDifferences)
                    {
                        yield return innerDifference;
                    }
                }
            }
        }

        private void MergeAdd(TextDocument document, ICompareDifference difference)
        {
            // Column 1 of the line above ENDDAT, so the added text lands before ENDDAT.
            int offset = document.GetOffset(insertionLine, 1);
            document.Insert(offset, difference.Right.ToKrl());
        }

        private void MergeDelete(TextDocument document, ICompareDifference difference)
        {
            int offset = document.GetOffset(difference.Left.Line, difference.Left.Column);
            // The length is measured on the start line only, from Column to EndColumn.
            int length = difference.Left.EndColumn - difference.Left.Column;
            document.Remove(offset, length);
        }

        private void MergeChange(TextDocument document, ICompareDifference difference)
        {
            int offset = document.GetOffset(difference.Left.Line, difference.Left.Column);
            int length = difference.Left.EndColumn - difference.Left.Column;
            // Example: a node spanning columns 5 to 12 has 7 characters replaced by the update's
            // KRL text.
            document.Replace(offset, length, difference.Right.ToKrl());
        }
    }
}
