
using System.Collections.Generic;
using TelveVo.Create3D;

namespace TelveVo.UX.PathSnapper
{
    /// <summary>A segment of a snapped path: its positions and properties.</summary>
    public partial interface ISnapperSegment : ISnapperPropertyContainer
    {
        IList<ISnapperPosition> Positions { get; }
    }
}
