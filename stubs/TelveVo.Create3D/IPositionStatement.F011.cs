// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface IPositionStatement
    {
        /// <summary>Adds a position of the program (not a copy) to the statement.</summary>
        void AddPositionFromProgram(IPositionFrame position);
    }
}
