// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;
using TelveVo.Create3D.Internal;

namespace TelveVo.Create3D.Rrs.Landalia
{
    public partial interface IRrsLandaliaMotionController : IRrsMotionController
    {
        bool SetSafeInputSignalValue(int signalNumber, int signalValue, out int returnCode);
        void InitEnergyCalculation(ref int returnCode, ref int statusIndicatorNumber);
        void StartEnergyCalculation(int mode, ref int returnCode);
        void GetEnergyConsumption(int axis, ref int returnCode, ref EnergyConsumption energyConsumption);
        bool GetMotionData(string name, out int returnCode, out int statusIndicatorNumber, out System.Collections.Generic.IList<double> values);

        event System.EventHandler<RcsCallMadeEventArgs> RcsCallMade;
        event System.EventHandler<RcsCallMakingEventArgs> RcsCallMaking;
        bool EnableSafeMonitoring(int enable, out int rcsStatus, out int statusCode);
        bool GetActualMotionMode(out int statusCode, out int motionMode);
        bool GetAvailableMotionModes(out int statusCode, out int motionModes);
        void RegisterEventForOpCode(int opCode);
        void UnregisterEventForOpCode(int opCode);
        bool SelectPalMode(int mode, out int statusCode);
        bool SelectSplineCircMode(bool auxPointSet, IList<AuxPointBehavior> auxPointBehavior, bool targetPointSet, List<TargetPointBehavior> targetPointBehavior, out int statusCode);
        bool SelectSplineProfileType(SplineProfileType profileType, out int statusCode);
        bool SelectSplVelRestriction(SplVelRestrictionParameterNumber parameterNumber, SplVelRestrictionParameterValue parameterValue, out int statusCode);
        bool SetCpVelMode(int mode, out int statusCode);
        bool SetMotionMode(MotionMode motionMode, out int statusCode);
        void SetOrientationInterpolationMode(RrsOrientationInterpolationMode mode, bool synchronously);
        bool SetSplineConstvel(bool percentage, ushort onStart, double value, ref int statusCode);
        bool SetSplineExAxIgnore(string externalAxesIgnored, out int statusCode);
        bool SetSplineGearJerks(bool set, List<double> jerks, out int statusCode);
        bool StopMotion(out int statusCode);
    }
}
