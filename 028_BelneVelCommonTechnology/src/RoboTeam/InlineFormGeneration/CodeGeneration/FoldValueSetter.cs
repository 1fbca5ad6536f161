/*
 * Edits the sync part of a fold's comment in place through ICommentedItem.Comment.
 * AppendSyncComments builds a label with the private CreateSyncPart overloads and places it either
 * before each tool marker, before a trailing ";%{PE}" or ";%{E}" section, or at the end. The
 * remove and replace methods rewrite matches of patterns kept in RegexRepository.
 */
namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.CodeGeneration
{
  using System;
  using System.Globalization;
  using System.Text.RegularExpressions;

  using StringComparison = System.StringComparison;

  using AbstractionLayer.BlobCreation;
  using BelneVel.Krl;

  public static class FoldValueSetter
  {
    /// <summary>
    /// Spline movements get only the mark, while default movements and spline blocks get mark and
    /// list. For example, mark " 3 " and list "R1,R2" give "Sync=3 -&gt; R1,R2"; any other blobType
    /// throws.
    /// </summary>
    public static void AppendSyncComments(ICommentedItem fold, string syncMark, string syncList, BlobTypes blobType = BlobTypes.DefaultMovement)
    {
      var oldComment = fold.Comment.Trim();
      string syncLabelString;
      switch (blobType)
      {
        case BlobTypes.SplineMovement:
          syncLabelString = CreateSyncPart(syncMark);
          break;
        case BlobTypes.DefaultMovement:
          syncLabelString = CreateSyncPart(syncMark, syncList);
          var regex = new Regex(@"(TOOL\[|Tool\[|NoTool)");

          // Inserts the label before every TOOL[, Tool[ or NoTool occurrence; with no such
          // occurrence the comment comes back unchanged apart from trimming.
          fold.Comment = regex.Replace(oldComment, syncLabelString + " $1");
          return;
        case BlobTypes.SplineBlock:
          syncLabelString = CreateSyncPart(syncMark, syncList);
          break;
        default:
          throw new ArgumentOutOfRangeException("blobType");
      }

      var restCommentsOld = string.Empty;
      if (oldComment.Contains(";%{PE}"))
      {
        var positionEnd = oldComment.IndexOf(";%{PE}", StringComparison.Ordinal);
        restCommentsOld = oldComment.Substring(positionEnd);
      }
      else
      {
        // Without ";%{PE}", a ";%{P}" comment gets the same tool-marker insertion as default
        // movements and skips the tail handling below.
        if (oldComment.Contains(";%{P}"))
        {
          var regex = new Regex(@"(TOOL\[|Tool\[|NoTool)");

          fold.Comment = regex.Replace(oldComment, syncLabelString + " $1");
          return;
        }
        else if (oldComment.Contains(";%{E}"))
        {
          var endStartIndex = oldComment.IndexOf(";%{E}", StringComparison.Ordinal);
          restCommentsOld = oldComment.Substring(endStartIndex);
        }
      }


      // When no tail was found, restCommentsOld is empty and IndexOf returns 0. The sync part is
      // then appended to the whole comment.
      var removeUntil = oldComment.IndexOf(restCommentsOld, StringComparison.InvariantCulture);
      if (restCommentsOld.Length == 0 || removeUntil < 0)
      {
        fold.Comment = oldComment + " " + syncLabelString;
        return;
      }

      // Example: "LIN P1 ;%{E} x" with label "AutoSync" gives the head "LIN P1" and the result
      // "LIN P1 AutoSync ;%{E} x".
      oldComment = oldComment.Substring(0, removeUntil).Trim();

      fold.Comment = oldComment + " " + syncLabelString + " " + restCommentsOld;
    }

    public static void RemoveSyncComments(ICommentedItem fold)
    {
      var fullComment = fold.Comment.Trim();

      // Each match of the sync-mark pattern becomes one space, and the final trim removes spaces
      // left at the edges.
      fold.Comment = RegexRepository.SyncMarkCommentReplacer.Replace(fullComment, " ").Trim();
    }

    public static void ReplaceSyncList(ICommentedItem fold, string syncList)
    {
      // Unlike the other edits, the comment is not trimmed before matching; the new list gets a
      // trailing space and the whole result is trimmed.
      fold.Comment = RegexRepository.SyncListParameterExtractor.Replace(fold.Comment, syncList + " ").Trim();
    }

    public static void ReplaceSyncMark(ICommentedItem fold, string syncMark)
    {
      var fullComment = fold.Comment.Trim();

      // The replacement is padded with spaces on both sides so it stays separated from
      // neighbouring text; only the outer edges are trimmed.
      fold.Comment = RegexRepository.SyncMarkCommentReplacer.Replace(fullComment, " Sync=" + syncMark + " ").Trim();
    }

    private static string CreateSyncPart(string syncMark, string syncList)
    {
      var syncPart = CreateSyncPart(syncMark);
      return string.Format(CultureInfo.InvariantCulture, "{0} -> {1}", syncPart, syncList);
    }

    private static string CreateSyncPart(string syncMark)
    {
      // A blank mark such as "  " yields "AutoSync"; otherwise the trimmed mark follows "Sync=",
      // so " 3 " becomes "Sync=3".
      return string.IsNullOrEmpty(syncMark.Trim()) == false ? "Sync=" + syncMark.Trim() : "AutoSync";
    }
  }
}
