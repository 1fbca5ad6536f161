/*
 * Contract for a controller's mastering type and test input, both enum values; each setter takes
 * the value first and then the controller id. Enum aliases such as BusInterface share
 * ByBusInterface's value and compare equal to it.
 */
using System;
using LanviTix.SafetyConfiguration.Contracts.Enums;

namespace LanviTix.SafetyConfiguration.Contracts.Interfaces
{
    public interface IMasteringAppService
    {
        event EventHandler<MasteringChangedEventArg> MasteringTestInputChanged;
        
        event EventHandler<MasteringChangedEventArg> MasteringTypeChanged;


        MasteringTestInput GetMasteringTestInput(string controllerId);

        MasteringType GetMasteringType(string controllerId);

        void ResetToDefault(string controllerId);

        void SetMasteringTestInput(MasteringTestInput value, string controllerId);
        
        void SetMasteringType(MasteringType value, string controllerId);
    }
}
