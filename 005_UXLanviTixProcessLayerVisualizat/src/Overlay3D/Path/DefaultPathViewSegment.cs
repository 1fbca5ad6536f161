/*
 * Holds an ordered, mutable list of position statements for one path view segment; statements can
 * be appended or inserted at an index.
 */
using System.Collections.Generic;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Path
{
  public class DefaultPathViewSegment : IPathViewSegment
  {
    public DefaultPathViewSegment()
    {
      PositionStatements = new List<IPositionStatement>();
    }

    /// <summary>
    /// positionCount only presizes the list's capacity, so the segment still starts empty.
    /// </summary>
    public DefaultPathViewSegment(int positionCount)
    {
      PositionStatements = new List<IPositionStatement>(positionCount);
    }

    public void Add(IPositionStatement positionStatement)
    {
      PositionStatements.Add(positionStatement);
    }

    public IList<IPositionStatement> PositionStatements { get; }

    public void Insert(int i, IPositionStatement positionStatement)
    {
      PositionStatements.Insert(i, positionStatement);
    }
  }
}
