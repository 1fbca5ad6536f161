// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D.Rrs.Landalia
{
    public partial interface IRrsLandaliaMotionController : IRrsMotionController
    {
        bool SetSafeInputSignalValue(int signalNumber, int signalValue, out int returnCode);
        void InitEnergyCalculation(ref int returnCode, ref int statusIndicatorNumber);
        void StartEnergyCalculation(int mode, ref int returnCode);
        void GetEnergyConsumption(int axis, ref int returnCode, ref EnergyConsumption energyConsumption);
        bool GetMotionData(string name, out int returnCode, out int statusIndicatorNumber, out System.Collections.Generic.IList<double> values);
    }
}
