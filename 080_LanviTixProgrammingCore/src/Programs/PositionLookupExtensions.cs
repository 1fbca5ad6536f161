using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Programs
{
    /// <summary>
    /// The lookup of <see cref="PositionExtensions"/> with the public positions searched too.
    /// </summary>
    public static class PositionLookupExtensions
    {
        /// <summary>
        /// The position of the program with the KRL name, or a public position of that name.
        /// </summary>
        public static IPositionFrame GetPositionByKrlName(this IProgram program, string krlName)
        {
            return program.GetPositionByKrlName(krlName, true);
        }
    }
}
