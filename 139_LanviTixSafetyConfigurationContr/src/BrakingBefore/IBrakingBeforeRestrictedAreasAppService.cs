/*
 * Contract for switching braking before restricted areas on or off per controller and for reading
 * the axes it concerns. Activation is set by two commands without a value and is read back as a
 * bool, and ActivationChanged is the matching event.
 */
using System;
using System.Collections.Generic;

namespace LanviTix.SafetyConfiguration.Contracts.BrakingBefore
{
    public interface IBrakingBeforeRestrictedAreasAppService
    {
        event EventHandler<BrakeBeforeRestrictedAreasEventArgs> ActivationChanged;

        void ActivateBrakingBeforeRestrictedAreas(string controllerId);

        void DeactivateBrakingBeforeRestrictedAreas(string controllerId);

        bool GetActivationState(string controllerId);
        
        IBrakingBeforeRestrictedAreasAxisDto GetAxisDto(uint axisId, string controllerId);

        string GetRobotName(uint axisId, string controllerId);

        IEnumerable<IBrakingBeforeRestrictedAreasAxisDto> GetUsedMasterAxisDtos(string controllerId);
    }
}
