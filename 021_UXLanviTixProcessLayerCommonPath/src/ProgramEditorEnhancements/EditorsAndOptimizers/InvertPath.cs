/*
 * Reverses the travel direction of a snapper path when the path's invert-direction property is
 * set. Filter checks the input, then reverses the order of the path's filtered segments and,
 * inside each segment, the order of its positions. Positions that carry both normal indexes swap
 * them, and segments that carry all four trim values swap start and end. A focused segment outside
 * the path only gets its positions reversed and normals swapped; its trim values stay. All changes
 * are made in place on the lists and objects passed in.
 */
namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers
{
  using Caliburn.Micro;
  using System.Collections.Generic;
  using System.Linq;
  using LanviTix.ProcessLayer.Shared.Extensions;
  using LanviTix.ProcessLayer.Shared.Utilities;
  using TelveVo.Create3D;
  using TelveVo.UX.PathSnapper;
  using Shared;

  public class InvertPath : IPathFilter, IPathSnapperStage
  {
    /// <summary>
    /// Resolved from the Caliburn.Micro IoC container when the filter is created.
    /// </summary>
    private readonly IMessageService console = IoC.Get<IMessageService>();

    public void Filter(ISnapperPath path, ISnapperFocus snapperFocus)
    {
      // A null path, an invalid segment list, a null segment or a segment without a position list
      // is reported as an error and leaves the path untouched. The null-segment check runs first
      // and short-circuits, so the Positions lambda never sees a null segment.
      if (!path.IsNotNullAndIsValid() ||
          !path.FilteredSegments.IsNotNullAndIsValid() ||
          path.FilteredSegments.Select(s => s == null).Contains(true) ||
          path.FilteredSegments.Select(s => s.Positions == null).Contains(true))
      {
        this.console.AppendMessage(Properties.Resources.InverterInvalidInputData, MessageLevel.Error);
        return;
      }

      //Check property container for value "invertDirection"
      if (!path.GetPropertyValueOrDefaultValue(SnapperPropertyNames.INVERTDIRECTION, false))
      {
        return;
      }

      this.InvertPathSegments(path);
      //Invert Positions in the focus, if the focussegement is not part of the the path segments
      if (snapperFocus?.FilteredFocusedSegment != null && !path.FilteredSegments.Contains(snapperFocus.FilteredFocusedSegment))
      {
        this.InvertPositions(snapperFocus.FilteredFocusedSegment.Positions);
      }
    }

    private void InvertPathSegments(ISnapperPath path)
    {
      // ToList takes a snapshot of the reversed order before Clear. Without it, the deferred
      // Reverse would read the emptied list and every segment would be lost. For example, segments
      // A, B, C come back as C, B, A.
      var segmentsInvert = path.FilteredSegments.Reverse().ToList();
      path.FilteredSegments.Clear();
      segmentsInvert.ForEach(segment =>
      {
        path.FilteredSegments.Add(segment);
        this.InvertPositions(segment.Positions);
        this.InvertTrimProperties(segment);
      });
    }

    private void InvertPositions(IList<ISnapperPosition> positionsList)
    {
      // The same snapshot-then-refill pattern is used for positions. The position objects are
      // reused; only their order and normal indexes change.
      var invertPositions = positionsList.Reverse().ToList();
      positionsList.Clear();
      invertPositions.ForEach(position =>
      {
        positionsList.Add(this.InvertSurfaceNormalIndexes(position));
      });
    }

    private ISnapperPosition InvertSurfaceNormalIndexes(ISnapperPosition pos)
    {
      // Swaps only when both indexes are present; a position with just one keeps it as it is.
      if (pos.HasContainerPropertyValue(SnapperPropertyNames.NormalLeftIndexPropertyName, out var leftIndex, -1) &&
          pos.HasContainerPropertyValue(SnapperPropertyNames.NormalRightIndexPropertyName, out var rightIndex, -1))
      {
        pos.SetPropertyValue(SnapperPropertyNames.NormalLeftIndexPropertyName, rightIndex);
        pos.SetPropertyValue(SnapperPropertyNames.NormalRightIndexPropertyName, leftIndex);
      }

      return pos;
    }
    private void InvertTrimProperties(ISnapperSegment segment)
    {
      var defaultVector3 = new Vector3(double.NaN, double.NaN, double.NaN);

      // All four values must be present before start and end trade their counts and trim
      // positions. If any one is missing, nothing is swapped.
      if (segment.HasContainerPropertyValue(SnapperPropertyNames.PosToRemoveFromStart, out var posToRemoveFromStart, -1) &&
          segment.HasContainerPropertyValue(SnapperPropertyNames.PosToRemoveFromEnd, out var posToRemoveFromEnd, -1) &&
          segment.HasContainerPropertyValue(SnapperPropertyNames.TrimStartPosition, out var trimStartPosition, defaultVector3) &&
          segment.HasContainerPropertyValue(SnapperPropertyNames.TrimEndPosition,out var trimEndPosition, defaultVector3))
      {
        segment.SetPropertyValue(SnapperPropertyNames.PosToRemoveFromStart, posToRemoveFromEnd);
        segment.SetPropertyValue(SnapperPropertyNames.PosToRemoveFromEnd, posToRemoveFromStart);
        segment.SetPropertyValue(SnapperPropertyNames.TrimStartPosition, trimEndPosition);
        segment.SetPropertyValue(SnapperPropertyNames.TrimEndPosition, trimStartPosition);
      }
    }
  }
}
