/*
 * An ordered group of position statements that can be appended to, or inserted into at a given
 * index.
 */
namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Path
{
    using System.Collections.Generic;
    using TelveVo.Create3D;

    public interface IPathViewSegment
    {
        void Add(IPositionStatement positionStatement);

        void Insert(int i, IPositionStatement positionStatement);

        IList<IPositionStatement> PositionStatements { get; }
    }
}
