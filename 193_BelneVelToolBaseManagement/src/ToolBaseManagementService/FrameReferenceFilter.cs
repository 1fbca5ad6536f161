// ReSharper disable once CheckNamespace
namespace BelneVel.ToolBaseManagement.ToolBaseManagementService
{
  /// <summary>
  /// Selects which frame references are listed: all, bases only or work pieces only.
  /// </summary>
  public enum FrameReferenceFilter
  {
    All,
    Base,
    WorkPiece,
  }
}
