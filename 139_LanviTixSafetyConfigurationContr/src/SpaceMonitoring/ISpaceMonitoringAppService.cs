/*
 * Central application service contract for monitoring spaces, with every member keyed by a
 * controller id string. Spaces are added by range type and removed singly or all at once. They can
 * be listed in full, active only, or through an ISpaceFilter, and read as general, stopping or
 * velocity DTOs. Setters change one property of one numbered space, and a SpaceEventArgs event is
 * declared for each of the eight properties they change.
 */
namespace LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring
{
  using System;
  using System.Collections.Generic;
  using LanviTix.SafetyConfiguration.Contracts.Enums;
  using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring.Filter;

  public interface ISpaceMonitoringAppService
  {
    event EventHandler<SpaceEventArgs> IsProtectedSpaceChanged;
    event EventHandler<SpaceEventArgs> MaximumVelocityChanged;
    event EventHandler<SpaceEventArgs> MaximumVelocityValidIfChanged;
    event EventHandler<SpaceEventArgs> NameChanged;
    event EventHandler<SpaceEventArgs> RangeTypeChanged;
    event EventHandler<SpaceEventArgs> SpaceActivationChanged;
    event EventHandler<SpaceEventArgs> StopAtBoundariesChanged;
    event EventHandler<SpaceEventArgs> StopOnMissingMasteringTestChanged;
    void AddNewSpace(string controllerId, SpaceRangeType spaceRangeType);
    IEnumerable<ISafetySpaceDto> GetActiveSpaceDtos(string controllerId);
    ISafetySpaceDto GetSpaceDto(uint spaceNumber, string controllerId);
    IEnumerable<ISafetySpaceDto> GetSpaceDtos(string controllerId);
    /// <summary>
    /// This overload narrows the list with an ISpaceFilter, whose IsSatisfiedBy works on
    /// ISafetyMonitoringSpace and not on the returned DTOs.
    /// </summary>
    IEnumerable<ISafetySpaceDto> GetSpaceDtos(string controllerId, ISpaceFilter filter);
    ISafetySpaceStoppingDto GetSpaceStoppingDto(uint spaceNumber, string controllerId);
    ISafetySpaceVelocityDto GetSpaceVelocityDto(uint spaceNumber, string controllerId);
    /// <summary>
    /// Queries whether a space is at its defaults; ISpaceMonitoringCartesianAppService declares the
    /// Cartesian query too.
    /// </summary>
    bool IsAxisSpecificSpaceDefault(uint spaceNumber, string controllerId);
    bool IsCartesianSpaceDefault(uint spaceNumber, string controllerId);
    void RemoveAllSpaces(string controllerId);
    void RemoveSpace(uint spaceNumber, string controllerId);
    /// <summary>
    /// Takes no space number, so it applies one range type across the controller instead of to a
    /// single space.
    /// </summary>
    void SetAllRangeTypes(SpaceRangeType newRangeType, string controllerId);
    void SetMaximumVelocity(double newMaxVelocity, uint spaceNumber, string controllerId);
    void SetMaximumVelocityValidIf(SpaceVMaxValidIf vMaxValidIf, uint spaceNumber, string controllerId);
    void SetProtectedSpace(bool isProtected, uint spaceNumber, string controllerId);
    void SetRangeType(SpaceRangeType newRangeType, uint spaceNumber, string controllerId);
    void SetSpaceActivation(SpaceActivation newActivation, uint spaceNumber, string controllerId);
    void SetSpaceName(string newName, uint spaceNumber, string controllerId);
    void SetStopAtBoundaries(bool stopsAtBoundaries, uint spaceNumber, string controllerId);
    void SetStopIfMasteringTestNotYetDone(bool stopIf, uint spaceNumber, string controllerId);
  }
}
