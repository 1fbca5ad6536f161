namespace BelneVel.EditorsAdapter.Common.KrlModifications.Preview {
   public enum KrlPreviewItemPart {
      /// <summary>
      /// Marks which part of a preview line a piece belongs to: the text before, the text after, or
      /// the divider between them.
      /// </summary>
      OriginalPart,
      ModifiedPart,
      SeparatorPart
   }
}
