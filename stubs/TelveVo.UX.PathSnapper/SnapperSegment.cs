// Stand-in for the 3D host's path snapper (a host program, not available here): only the members this code calls.
using System.Collections.Generic;
using TelveVo.Create3D;

namespace TelveVo.UX.PathSnapper
{
    /// <summary>A segment of a snapped path: its positions and properties.</summary>
    public class SnapperSegment : ISnapperSegment
    {
        public SnapperSegment(ISnapperPath path)
        {
            this.Path = path;
        }

        /// <summary>A segment of the path with the given positions.</summary>
        public SnapperSegment(ISnapperPath path, IEnumerable<ISnapperPosition> positions)
            : this(path)
        {
            if (positions != null)
            {
                this.Positions.AddRange(positions);
            }
        }

        public ISnapperPath Path { get; private set; }

        public List<ISnapperPosition> Positions { get; } = new List<ISnapperPosition>();

        IList<ISnapperPosition> ISnapperSegment.Positions => this.Positions;

        public IList<ISnapperProperty> Properties { get; } = new List<ISnapperProperty>();

        internal static SnapperSegment CopyOf(ISnapperSegment segment, ISnapperPath path)
        {
            var copy = new SnapperSegment(path);
            foreach (ISnapperPosition position in segment.Positions)
            {
                copy.Positions.Add(position.Clone());
            }

            foreach (ISnapperProperty property in segment.Properties)
            {
                copy.Properties.Add(property.Clone());
            }

            return copy;
        }
    }
}
