/*
 * Marker attribute with no members, meaningful only by its presence.
 */
using System;

namespace BelneVel.ToolBaseManagement.Merge.ViewModel {
  public class HighlightAttribute : Attribute {
  }
}
