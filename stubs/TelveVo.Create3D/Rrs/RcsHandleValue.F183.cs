// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D.Rrs
{
    public partial class RcsHandleValue
    {
        /// <summary>True once the controller gave a handle (either half not zero).</summary>
        public bool IsValid => this.Part1 != 0 || this.Part2 != 0;
    }
}
