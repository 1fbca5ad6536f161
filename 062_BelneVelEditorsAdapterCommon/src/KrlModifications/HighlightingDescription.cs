/*
 * Describes a background highlight: a one-based start column, a length in characters, and the
 * brush to paint it with.
 */
namespace BelneVel.EditorsAdapter.Common.KrlModifications
{
  using System.Windows.Media;

  public class HighlightingDescription
  {
    #region Properties

    public Brush Brush { get; set; }

    public int Column { get; set; }

    public int Length { get; set; }

    #endregion
  }
}
