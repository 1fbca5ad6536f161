// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D.Rrs
{
    /// <summary>A Cartesian position of an RRS target.</summary>
    public partial class CartesianTarget
    {
        public CartesianTarget(Matrix position, bool isPositionSet, bool isOrientationSet)
        {
            this.Position = position;
            this.IsPositionSet = isPositionSet;
            this.IsOrientationSet = isOrientationSet;
        }

        public Matrix Position { get; }

        public bool IsPositionSet { get; }

        public bool IsOrientationSet { get; }

        public Matrix TargetMatrix => this.Position;

        public bool PositionIsEnabled => this.IsPositionSet;

        public bool OrientationIsEnabled => this.IsOrientationSet;

        /// <summary>A copy of <paramref name="source"/> (its set flags) at another position.</summary>
        public CartesianTarget(CartesianTarget source, Matrix position)
            : this(position, source.IsPositionSet, source.IsOrientationSet)
        {
        }
    }
}
