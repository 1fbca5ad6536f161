// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D.Rrs
{
    public struct EnergyConsumption
    {
        /// <summary>Energy consumed since the last query.</summary>
        public double TotalConsumedEnergy { get; set; }
    }
}
