// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface ISchemaPositionFrame
    {
        /// <summary>Whether the frame is one of the path's reference positions.</summary>
        bool IsReference { get; }

        /// <summary>The indices of the frame in the path (the first is its position in the sequence).</summary>
        int[] GetCombinedPositions();
    }
}
