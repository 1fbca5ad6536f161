// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface ISimComponent
    {
        /// <summary>The feature of that name in the component's node tree; null if none.</summary>
        IFeature FindFeature(string name);

        /// <summary>The node of that name in the component; null if none.</summary>
        ISimNode FindNode(string name);
    }
}
