// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D.Rrs
{
    public partial class CartesianTarget
    {
        /// <summary>A copy of <paramref name="source"/> (its set flags) at another position.</summary>
        public CartesianTarget(CartesianTarget source, Matrix position)
            : this(position, source.IsPositionSet, source.IsOrientationSet)
        {
        }
    }
}
