namespace BelneVel.CoreUtil.FileComparing.DifferenceBuilder
{
    using System.Collections.Generic;

    /// <summary>
    /// The pieces of the old text (unchanged or deleted) and of the new text (unchanged or inserted); each list
    /// put together gives its whole text.
    /// </summary>
    public class DifferenceResult
    {
        public DifferenceResult(ICollection<DifferencePiece> oldPieces, ICollection<DifferencePiece> newPieces)
        {
            this.OldPieces = oldPieces;
            this.NewPieces = newPieces;
        }

        public ICollection<DifferencePiece> OldPieces { get; private set; }

        public ICollection<DifferencePiece> NewPieces { get; private set; }
    }
}
