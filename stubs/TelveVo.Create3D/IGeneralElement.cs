// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface IGeneralElement
    {
        string Theme { get; }

        /// <summary>The supply voltage the user prefers for new controllers, e.g. "400".</summary>
        string SupplyVoltage { get; }
    }
}
