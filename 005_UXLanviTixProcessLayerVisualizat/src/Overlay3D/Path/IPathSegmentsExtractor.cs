/*
 * Turns a routine, a single statement or one position statement into lists of path view segments.
 */
namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Path
{
    using System.Collections.Generic;
    using TelveVo.Create3D;

    public interface IPathSegmentsExtractor
    {
        IList<IPathViewSegment> CreateFromRoutine(IStatementScope routine);

        IList<IPathViewSegment> CreateFromStatement(IStatement item);

        IList<IPathViewSegment> CreatePartialSegments(IPositionStatement item);
    }
}
