// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface ISimNode
    {

        IFeature RootFeature { get; }

        IGeometry Geometry { get; }

        /// <summary>All features of the node's feature tree.</summary>
        System.Collections.Generic.IEnumerable<IFeature> Features { get; }




        Matrix GetFeatureTransformationInWorld(IFeature feature);
    }
}
