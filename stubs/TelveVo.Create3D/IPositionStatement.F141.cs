// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface IPositionStatement
    {
        /// <summary>The base frame the positions are taught in.</summary>
        IRobotFrame Base { get; set; }

        /// <summary>Whether the statement moves with an external (fixed) tool point.</summary>
        bool ExternalTcp { get; set; }
    }
}
