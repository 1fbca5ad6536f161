/*
 * Splits two texts into pieces with DiffPlex, marks each piece that a difference block deletes
 * from the old text or inserts into the new one, and returns both piece lists with each piece's
 * character offset. The diff's blocks index into the piece arrays, so the marks are first gathered
 * in two bool arrays and then turned into DifferencePiece lists by one shared helper.
 */
namespace BelneVel.CoreUtil.FileComparing.DifferenceBuilder
{
    using System.Collections.Generic;

    using DiffPlex;

    /// <summary>
    /// Word by word difference of two texts. Every separator character is a piece of its own.
    /// </summary>
    public class WordDiffer
    {
        /// <summary>
        /// Characters that split words; when passed as separators, each of them becomes a piece of
        /// its own.
        /// </summary>
        public static readonly char[] WordSeparators =
        {
            ' ', '\t', '\r', '\n', '.', ',', ';', ':', '(', ')', '[', ']', '{', '}', '=', '+', '-', '*', '/', '<', '>', '"', '\'', '&', '#', '$'
        };

        /// <param name="ignoreWhiteSpace">Pieces that differ only in leading or trailing white space count as equal.</param>
        public DifferenceResult CreateDifferences(string oldText, string newText, bool ignoreWhiteSpace, char[] separators)
        {
            // Null texts are diffed as empty ones.
            var diff = new Differ().CreateWordDiffs(oldText ?? string.Empty, newText ?? string.Empty, ignoreWhiteSpace, separators);
            var deleted = new bool[diff.PiecesOld.Length];
            var inserted = new bool[diff.PiecesNew.Length];
            foreach (var block in diff.DiffBlocks)
            {
                // DeleteStartA and InsertStartB are piece indexes, not character positions; a
                // block that only inserts has DeleteCountA zero and marks no old piece.
                for (var i = 0; i < block.DeleteCountA; i++)
                {
                    deleted[block.DeleteStartA + i] = true;
                }

                for (var i = 0; i < block.InsertCountB; i++)
                {
                    inserted[block.InsertStartB + i] = true;
                }
            }

            return new DifferenceResult(
                ToPieces(diff.PiecesOld, deleted, DifferenceChangeType.Delete),
                ToPieces(diff.PiecesNew, inserted, DifferenceChangeType.Insert));
        }

        private static List<DifferencePiece> ToPieces(string[] words, bool[] changed, DifferenceChangeType changeType)
        {
            var pieces = new List<DifferencePiece>(words.Length);
            // A piece's offset is the sum of the lengths of the pieces before it, so the pieces
            // "a", " ", "b" get offsets 0, 1 and 2.
            var offset = 0;
            for (var i = 0; i < words.Length; i++)
            {
                pieces.Add(new DifferencePiece(new Word(words[i], offset), changed[i] ? changeType : DifferenceChangeType.None));
                offset += words[i].Length;
            }

            return pieces;
        }
    }
}
