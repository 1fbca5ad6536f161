/*
 * Extends the common safety data with CIP Safety SNN date, time, IP address and input method
 * values, plus an Update operation.
 */
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.ViewModel.ValueData;


namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    public interface ICommonSafetyDataInternal : ICommonSafetyData
    {
        SnnDateValueData CipSafetySnnDate { get; }
        SnnTimeValueData CipSafetySnnTime { get; }
        CipSafetyIpValueData CipSafetyIpAddress { get; }
        CipSafetySnnInputMethod CipSafetySnnInputMethod { get; }
        void Update();
    }
}
