using System.Collections.Generic;
using TelveVo.UX.PathSnapper;

namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.OriginalPathData
{
  public interface IOriginalSegment
  {
    /// <summary>
    /// List of positions that define the original path.
    /// </summary>
    IList<IOriginalPosition> Positions { get; set; }

    /// <summary>
    /// List of properties that were marked as "Original".
    /// This property is useful if the original position is modified, i.e. by the "ChangeRootAction". Only in this case, it is required to have a look at those properties to refer to the current position (maybe manually edited).
    /// THIS IS ONLY NECESSARY, IF THE RUNTIME IS USED DIRECTLY, WITHOUT A FURTHER REFERENCE TO THE SNAPPERTOOLKIT!
    /// </summary>
    IList<IOriginalSnapperProperty> Properties { get; set; }

    /// <summary>
    /// Fills positions and properties from the given snapper segment.
    /// </summary>
    void Extract(ISnapperSegment snapperSegment);

    /// <summary>
    /// Call after a root change so that every position takes the new root transform.
    /// </summary>
    void UpdateTrafoToWorldInEveryPosition();

    /// <summary>
    /// The new segment belongs to the given path, so the path must exist first.
    /// </summary>
    ISnapperSegment ToSnapperSegment(ISnapperPath snapperPath);
  }
}
