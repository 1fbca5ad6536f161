/*
 * Source and destination of a merge. Each side's content is read-only, while its path and title
 * can be set.
 */
namespace BelneVel.EditorsAdapter.Common.FileImport
{
  public interface IMergeData
  {
    string DestinationContent { get; }

    string DestinationPath { get; set; }

    string DestinationTitle { get; set; }

    string SourceContent { get; }

    string SourcePath { get; set; }

    string SourceTitle { get; set; }
  }
}
