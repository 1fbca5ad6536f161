using System;

using LanviTix.SafetyConfiguration.Contracts.Interfaces;

namespace LanviTix.SafetyConfiguration.Contracts.ReferencePosition
{
  /// <summary>
  /// Event arguments for the event when reference position changes.
  /// </summary>
  public class AxisReferenceGroupEventArgs : EventArgs
  {
    /// <summary>
    /// Creates a new instance of <see cref="AxisReferenceGroupEventArgs"/>.
    /// </summary>
    /// <param name="referenceGroup"></param>
    /// <param name="axisId"></param>
    /// <param name="controllerId"></param>
    public AxisReferenceGroupEventArgs(uint referenceGroup, uint axisId, string controllerId)
    {
      // The values are stored unchecked, so an axis id outside 1 to 6 or a null controller id
      // passes through as given.
      ReferenceGroup = referenceGroup;
      AxisId = axisId;
      ControllerId = controllerId;
    }

    /// <summary>
    /// Id of the axis for which some data has changed.
    /// </summary>
    /// <remarks>
    /// The axis id is between 1 (a1) and 6 (a6).
    /// </remarks>
    public uint AxisId { get; }

    /// <summary>
    /// Number of the controller network where the reference position of the given axis has changed.
    /// </summary>
    /// <remarks>
    /// The first chain for example has the id "Chain_0".
    /// </remarks>
    public string ControllerId { get; }

    /// <summary>
    /// Reference group that relates to the given axis.
    /// </summary>
    /// <remarks>
    /// This value duplicates the given axis id.
    /// </remarks>
    public uint ReferenceGroup { get; }
  }

  /// <summary>
  /// Event arguments for the event when Cartesian referene position changes.
  /// </summary>
  public class AxisReferencePositionEventArgs : EventArgs
  {
    /// <summary>
    /// Constructor for the event arguments.
    /// </summary>
    /// <param name="referencePosition">New reference position.</param>
    /// <param name="axisId">Id of the axis (1-6) for which the reference position has changed.</param>
    /// <param name="controllerId">Name of the controller for which the reference position hsa changed.</param>
    public AxisReferencePositionEventArgs(double referencePosition, uint axisId, string controllerId)
    {
      // ValidationInfo stays null with this constructor, so handlers must not assume a validation
      // result is present.
      ReferencePosition = referencePosition;
      AxisId = axisId;
      ControllerId = controllerId;
    }

    /// <summary>
    /// Constructor for the event arguments.
    /// </summary>
    /// <param name="referencePosition">New reference position.</param>
    /// <param name="axisId">Id of the axis (1-6) for which the reference position has changed.</param>
    /// <param name="controllerId">Name of the controller for which the reference position has changed.</param>
    /// <param name="validationInfo">Validation information regarding a reference position changed.</param>
    public AxisReferencePositionEventArgs(double referencePosition, uint axisId, string controllerId, IAxisReferencePositionValidationInfo validationInfo)
    {
      // This duplicates the assignments of the shorter constructor rather than chaining to it, so
      // changes to either must be repeated in the other.
      ReferencePosition = referencePosition;
      AxisId = axisId;
      ControllerId = controllerId;
      ValidationInfo = validationInfo;
    }

    /// <summary>
    /// Id of the axis for which some data has changed.
    /// </summary>
    /// <remarks>
    /// The axis id is between 1 (a1) and 6 (a6).
    /// </remarks>
    public uint AxisId { get; }

    /// <summary>
    /// Number of the controller network where the reference position of the given axis has changed.
    /// </summary>
    /// <remarks>
    /// The first chain for example has the id "Chain_0".
    /// </remarks>
    public string ControllerId { get; }

    /// <summary>
    /// New reference position.
    /// </summary>
    /// <remarks>
    /// The unit of the new reference position depends on the given axis.
    /// </remarks>
    public double ReferencePosition { get; }

    /// <summary>
    /// Validation of the possibly new set reference position.
    /// </summary>
    public IAxisReferencePositionValidationInfo ValidationInfo { get; }
  }

  /// <summary>
  /// Event arguments for the event when Cartesian referene position changes.
  /// </summary>
  public class CartesianRefPosEventArgs : EventArgs
  {
    /// <summary>
    /// Constructor for the event arguments.
    /// </summary>
    /// <param name="cartesianReferencePositionX">X coordinate of the new Cartesian reference position.</param>
    /// <param name="cartesianReferencePositionY">Y coordinate of the new Cartesian reference position.</param>
    /// <param name="cartesianReferencePositionZ">Z coordinate of the new Cartesian reference position.</param>
    /// <param name="controllerId">Name of the controller for which the reference position hsa changed.</param>
    public CartesianRefPosEventArgs(double cartesianReferencePositionX, double cartesianReferencePositionY, double cartesianReferencePositionZ,
      string controllerId)
    {
      // ValidationInfo stays null with this constructor. The coordinates are stored as given, with
      // no unit conversion or range check.
      CartesianReferencePositionX = cartesianReferencePositionX;
      CartesianReferencePositionY = cartesianReferencePositionY;
      CartesianReferencePositionZ = cartesianReferencePositionZ;
      ControllerId = controllerId;
    }

    /// <summary>
    /// Constructor for the event arguments.
    /// </summary>
    /// <param name="cartesianReferencePositionX">X coordinate of the new Cartesian reference position.</param>
    /// <param name="cartesianReferencePositionY">Y coordinate of the new Cartesian reference position.</param>
    /// <param name="cartesianReferencePositionZ">Z coordinate of the new Cartesian reference position.</param>
    /// <param name="controllerId">Name of the controller for which the reference position hsa changed.</param>
    /// <param name="validationInfo">Validation information regarding a reference position changed.</param>
    public CartesianRefPosEventArgs(double cartesianReferencePositionX, double cartesianReferencePositionY, double cartesianReferencePositionZ,
      string controllerId, ICartesianReferencePositionValidationInfo validationInfo)
    {
      // This repeats the assignments of the four-argument constructor rather than chaining to it,
      // so both must be changed together.
      CartesianReferencePositionX = cartesianReferencePositionX;
      CartesianReferencePositionY = cartesianReferencePositionY;
      CartesianReferencePositionZ = cartesianReferencePositionZ;
      ControllerId = controllerId;
      ValidationInfo = validationInfo;
    }

    /// <summary>
    /// X coordinate of the new Cartesian reference position.
    /// </summary>
    public double CartesianReferencePositionX { get; }

    /// <summary>
    /// Y coordinate of the new Cartesian reference position.
    /// </summary>
    public double CartesianReferencePositionY { get; }

    /// <summary>
    /// Z coordinate of the new Cartesian reference position.
    /// </summary>
    public double CartesianReferencePositionZ { get; }

    /// <summary>
    /// Number of the controller network where the Cartesian reference position has changed.
    /// </summary>
    /// <remarks>
    /// The first chain for example has the id "Chain_0".
    /// </remarks>
    public string ControllerId { get; }

    /// <summary>
    /// Validation of the possibly new set reference position.
    /// </summary>
    public ICartesianReferencePositionValidationInfo ValidationInfo { get; }
  }
}
