/*
 * Application service contract for the Cartesian geometry of monitoring spaces, keyed by space
 * number and controller id. Origin orientation, origin position and size are read as DTOs and
 * written as three values at a time. Size is written as separate minimum and maximum points, each
 * with X, Y and Z. The reference system is set through SetWorkspaceReference, and four
 * CartesianSpaceEventArgs events cover orientation, position, size and reference changes.
 */
namespace LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring
{
  using System;
  using LanviTix.SafetyConfiguration.Contracts.Enums;

  public interface ISpaceMonitoringCartesianAppService
  {
    event EventHandler<CartesianSpaceEventArgs> OriginOrientationChanged;
    event EventHandler<CartesianSpaceEventArgs> OriginPositionChanged;
    event EventHandler<CartesianSpaceEventArgs> SizeChanged;
    event EventHandler<CartesianSpaceEventArgs> WorkspaceReferenceChanged;
    ISafetySpaceCartesianOriginOrientationDto GetCartesianSpaceOriginOrientationDto(uint spaceNumber, string controllerId);
    ISafetySpaceCartesianOriginPositionDto GetCartesianSpaceOriginPositionDto(uint spaceNumber, string controllerId);
    ISafetySpaceCartesianSizeDto GetCartesianSpaceSizeDto(uint spaceNumber, string controllerId);
    bool IsCartesianSpaceDefault(uint spaceNumber, string controllerId);
    /// <summary>
    /// Resets either all Cartesian spaces of a controller or one numbered space, and
    /// IsCartesianSpaceDefault is the matching query.
    /// </summary>
    void ResetAllCartesianSpaces(string controllerId);
    void ResetCartesianSpace(uint spaceNumber, string controllerId);
    void SetMaximumPoint(double xMax, double yMax, double zMax, uint spaceNumber, string controllerId);
    void SetMinimumPoint(double xMin, double yMin, double zMin, uint spaceNumber, string controllerId);
    void SetOriginOrientation(double originA, double originB, double originC, uint spaceNumber, string controllerId);
    void SetOriginPosition(double originX, double originY, double originZ, uint spaceNumber, string controllerId);
    void SetWorkspaceReference(SpaceReferenceSystem newReference, uint spaceNumber, string controllerId);
  }
}
