/*
 * Value-type snapshot of an editor selection holding the involved fold, statements and text.
 * Equality and hashing look only at InvolvedText, ordinally and ignoring case, so selections with
 * equal text but different folds or statements are equal.
 */
using System;
using BelneVel.Krl2.Contracts;

namespace LanviTix.ProgrammingCore
{
    public struct KrlSelectionInfo : ISelectionInfo
    {
        /// <summary>
        /// Empty has no fold, an empty statement array and empty text.
        /// </summary>
        public static ISelectionInfo Empty { get; } = new KrlSelectionInfo(null, Array.Empty<IKrlStatement>(), string.Empty);

        public KrlSelectionInfo(IKrlFold involvedFold, IKrlStatement[] involvedStatements, string involvedText)
        {
            InvolvedFold = involvedFold;
            InvolvedStatements = involvedStatements;
            InvolvedText = involvedText;
        }

        public bool Equals(ISelectionInfo other)
        {
            // A null other is treated as having null text, which matches only a selection whose
            // own text is null.
            return string.Equals(InvolvedText, other?.InvolvedText, StringComparison.OrdinalIgnoreCase);
        }

        public IKrlFold InvolvedFold { get; set; }

        public IKrlStatement[] InvolvedStatements { get; set; }

        public string InvolvedText { get; }

        public bool IsEmpty()
        {
            // Since only text is compared, any selection with empty text counts as empty, while
            // one with null text does not.
            return Equals(this, Empty);
        }

        public override bool Equals(object obj)
        {
            if (obj is KrlSelectionInfo)
            {
                var krlSelectionInfo = (KrlSelectionInfo)obj;
                return this.Equals(krlSelectionInfo);
            }

            return false;
        }

        public override int GetHashCode()
        {
            if (InvolvedText == null)
                return 0;

            // Hashing uses the same case-insensitive comparer as Equals, so equal selections get
            // equal hash codes.
            return StringComparer.OrdinalIgnoreCase.GetHashCode(InvolvedText);
        }
    }
}
