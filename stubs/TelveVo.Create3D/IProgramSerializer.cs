// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>Writes a program as the host's XML and reads it back.</summary>
    public interface IProgramSerializer
    {
        string Serialize(IProgram program, bool includePositions);

        void Deserialize(IProgram program, string xmlText, bool includePositions);
    }
}
