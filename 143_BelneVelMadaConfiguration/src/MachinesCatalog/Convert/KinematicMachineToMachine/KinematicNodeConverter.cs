/*
 * Converts one kinematic node of a machine model into an Axis object of the Landalia machine
 * configuration model. ToAxis is the entry point. It reads node settings through
 * GetNodeParameters, which wraps the node in a KinematicNodeParametersKrc that receives
 * DummyRightsManager.Instance, and then fills in the axis number, master drive, properties, home
 * positions, workspace ranges, brake test, couplings, dynamic data and motion modes. Private
 * extension helpers map each optional property: an absent value becomes null, Unspecified or a
 * default enum member, and a present value is copied or translated. Three values are stored as
 * serialized text: XML for dynamic data, and base64-encoded protobuf for motion modes and default
 * load data.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Google.Protobuf;
using Landalia.MachineConfig.Files.AxisData;
using Landalia.MachineConfig.Model;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.KrcTypes;
using BelneVel.MadaConfiguration.Parameters;
using AxisWorkspaceRange = Landalia.MachineConfig.Model.AxisWorkspaceRange;
using AxisHomePosition = Landalia.MachineConfig.Model.AxisHomePosition;
using AxisCoupling = Landalia.MachineConfig.Model.AxisCoupling;

namespace BelneVel.MadaConfiguration.MachinesCatalog.Convert.KinematicMachineToMachine
{
  /// <summary>
  /// Fills the IAccessRightsManager argument that KinematicNodeParametersKrc requires. Every method
  /// throws NotSupportedException, so conversion succeeds only while the parameter object never
  /// calls into it.
  /// </summary>
  internal class DummyRightsManager : IAccessRightsManager
  {
    public DummyRightsManager()
    { }
    /// <summary>
    /// One shared instance, handed out by GetNodeParameters. The class holds no mutable state.
    /// </summary>
    public static IAccessRightsManager Instance { get; } = new DummyRightsManager();

    public IEnumerable<IAccessRight> GetAccessRightList(Syritia.ObjectStore.DomainObjects.IDomainObject domainObject)
    {
      throw new NotSupportedException();
    }
    public AccessRights GetAccessRights(Syritia.ObjectStore.DomainObjects.IDomainObject domainObject, AccessRightsFilter rightsOfInterest)
    {
      throw new NotSupportedException();
    }
    public AccessRights GetAccessRights(Syritia.ObjectStore.DomainObjects.IDomainObject domainObject)
    {
      throw new NotSupportedException();
    }
    public AccessRights GetAccessRightsForTool(Syritia.ObjectStore.DomainObjects.IDomainObject domainObject, Guid toolGuid)
    {
      throw new NotSupportedException();
    }
    public bool HasAccessRights(Syritia.ObjectStore.DomainObjects.IDomainObject domainObject)
    {
      throw new NotSupportedException();
    }
    public bool IsExpandable(Syritia.ObjectStore.DomainObjects.IDomainObject domainObject)
    {
      throw new NotSupportedException();
    }
    public bool IsExpandable(AccessRights accessRights)
    {
      throw new NotSupportedException();
    }
    public bool IsRestorable(Syritia.ObjectStore.DomainObjects.IDomainObject domainObject)
    {
      throw new NotSupportedException();
    }
    public bool IsRestorable(AccessRights accessRights)
    {
      throw new NotSupportedException();
    }
    public bool IsVisible(Syritia.ObjectStore.DomainObjects.IDomainObject domainObject)
    {
      throw new NotSupportedException();
    }
    public bool IsVisible(AccessRights accessRights)
    {
      throw new NotSupportedException();
    }
    public bool IsWritable(Syritia.ObjectStore.DomainObjects.IDomainObject domainObject)
    {
      throw new NotSupportedException();
    }
    public bool IsWritable(AccessRights accessRights)
    {
      throw new NotSupportedException();
    }
    public void SetAccessRightsForTool(Syritia.ObjectStore.DomainObjects.IDomainObject domainObject, Guid toolGuid, AccessRights accessRightsToReset, AccessRights accessRightsToSet)
    {
      throw new NotSupportedException();
    }
    public void SetAccessRightsForTools(Syritia.ObjectStore.DomainObjects.IDomainObject domainObject, IList<AccessRightEntry> accessRightsList)
    {
      throw new NotSupportedException();
    }
    /// <summary>
    /// These getter-only auto-properties are never assigned. CurrentTool therefore stays at
    /// default(Guid) and Providers stays null.
    /// </summary>
    public Guid CurrentTool { get; }
    public ICollection<IAccessRightsProvider> Providers { get; }
  }

  public static class KinematicNodeConverter
  {
    /// <summary>
    /// Copies the connection's numerator and denominator into a Fraction and takes the coupled axis
    /// number from the sink's machine-scoped index. The cast throws InvalidCastException if the
    /// sink does not implement IKinematicNode.
    /// </summary>
    private static AxisCoupling ToAxisCoupling(IAxisCouplingConnection connection)
    {
      var fraction = new Fraction
      {
        Denominator = connection.Denominator,
        Numerator = connection.Numerator
      };

      return new AxisCoupling
      {
        CouplingAxisNumber = ((IKinematicNode)connection.Sink).GetIndex(IndexScope.Machine),
        CouplingFactor = fraction
      };
    }

    /// <summary>
    /// An absent property yields Unspecified. A present value other than Positive or Negative
    /// throws ArgumentOutOfRangeException instead of being mapped to a fallback.
    /// </summary>
    private static AxisDirection ToAxisDirection(this IProperty<Direction> prop)
    {
      if (prop.Exists == false)
        return AxisDirection.Unspecified;

      switch (prop.Value)
      {
      case Direction.Positive:
        return AxisDirection.Positive;
      case Direction.Negative:
        return AxisDirection.Negative;
      default:
        throw new ArgumentOutOfRangeException();
      }
    }

    /// <summary>
    /// Returns null when the property is absent, which leaves EncoderData unset on the axis
    /// properties. Otherwise the four encoder fields are copied one by one.
    /// </summary>
    private static AxisEncoderData ToAxisEncoderData(this IProperty<EncoderData> prop)
    {
      if (prop.Exists == false)
        return null;

      var encoderData = prop.Value;
      return new AxisEncoderData
      {
        Offset = encoderData.Offset,
        Available = encoderData.Available,
        IsLinear = encoderData.IsLinear,
        RatioMotorEncoder = encoderData.RatioMotorEncoder
      };
    }

    /// <summary>
    /// Position and Tolerance are converted separately, so a missing tolerance becomes null without
    /// dropping the position.
    /// </summary>
    private static AxisHomePosition ToAxisHomePosition(this IAxisHomePosition value)
    {
      return new AxisHomePosition
      {
        Position = value.Position.ToNullableValue(),
        Tolerance = value.Tolerance.ToNullableValue()
      };
    }

    /// <summary>
    /// VtTwist has no direct counterpart and maps to Special. An absent value gives Unspecified,
    /// and any other value throws ArgumentOutOfRangeException.
    /// </summary>
    private static AxisType ToAxisType(this IProperty<AxisTypeEnum> prop)
    {
      if (prop.Exists == false)
        return AxisType.Unspecified;

      switch (prop.Value)
      {
      case AxisTypeEnum.Rotatory:
        return AxisType.Rotatory;
      case AxisTypeEnum.Translatory:
        return AxisType.Translatory;
      case AxisTypeEnum.VtTwist:
        return AxisType.Special;
      default:
        throw new ArgumentOutOfRangeException();
      }
    }

    private static AxisWorkspaceRange ToAxisWorkspaceRange(this IAxisWorkspaceRange value)
    {
      return new AxisWorkspaceRange
      {
        Positive = value.Positive.ToNullableValue(),
        Negative = value.Negative.ToNullableValue(),
        WorkspaceNumber = value.WorkspaceNumber.ToNullableValue()
      };
    }

    /// <summary>
    /// Unlike ToAxisDirection, an absent direction falls back to Forward rather than an unset
    /// value. Positive maps to Forward and Negative maps to Backward.
    /// </summary>
    private static CalibrationDirection ToCalibrationDirection(this IProperty<Direction> prop)
    {
      if (prop.Exists == false)
        return CalibrationDirection.Forward;

      switch (prop.Value)
      {
      case Direction.Positive:
        return CalibrationDirection.Forward;
      case Direction.Negative:
        return CalibrationDirection.Backward;
      default:
        throw new ArgumentOutOfRangeException();
      }
    }

    /// <summary>
    /// The dynamic model data is kept as XML text. A null or empty string returns null, while
    /// malformed XML makes XElement.Parse throw. This calls GetNodeParameters again, which builds a
    /// fresh wrapper.
    /// </summary>
    private static DynamicData ToDynamicData(this IKinematicNode wovKinematicNode)
    {
      var xmlData = wovKinematicNode.GetNodeParameters().DynamicModelData.ToNullableValue();
      if (string.IsNullOrEmpty(xmlData) == false)
        return new AxisElement(XElement.Parse(xmlData)).ToDynamicData();

      return null;
    }

    /// <summary>
    /// The property stores a protobuf AxisMotionModes message as base64 text. ByteString.FromBase64
    /// throws FormatException on invalid base64, and ParseFrom throws
    /// InvalidProtocolBufferException on bytes that do not form a valid message.
    /// </summary>
    private static AxisMotionModes ToAxisMotionModes(this IKinematicNode wovKinematicNode)
    {
      var strData = wovKinematicNode.PropertiesRoot.GetValue<string>("Mada\\Model\\MotionModes");
      if (string.IsNullOrEmpty(strData))
        return null;
      else
        return AxisMotionModes.Parser.ParseFrom(ByteString.FromBase64(strData));
    }

    /// <summary>
    /// Uses the same base64 protobuf encoding as the motion modes, but for a LoadData message.
    /// ToAxisProperties reads it straight from the node's property tree rather than from the
    /// parameter wrapper.
    /// </summary>
    private static LoadData ToDefaultLoadData(this IKinematicNode wovKinematicNode)
    {
      var strData = wovKinematicNode.PropertiesRoot.GetValue<string>("Mada\\Model\\DefaultLoadData");
      if (string.IsNullOrEmpty(strData))
        return null;
      else
        return LoadData.Parser.ParseFrom(ByteString.FromBase64(strData));
    }

    /// <summary>
    /// Select is lazy, so each home position is converted only when AddRange in ToAxis enumerates
    /// the sequence.
    /// </summary>
    private static IEnumerable<AxisHomePosition> ToEnumerable(this IPropertiesNodeList<IAxisHomePosition> propertiesList)
    {
      return propertiesList.Select(i => i.ToAxisHomePosition());
    }

    private static IEnumerable<AxisWorkspaceRange> ToEnumerable(this IPropertiesNodeList<IAxisWorkspaceRange> propertiesList)
    {
      return propertiesList.Select(i => i.ToAxisWorkspaceRange());
    }

    /// <summary>
    /// Maps Fra.N to Numerator and Fra.D to Denominator; for example N = 3 and D = 2 gives the
    /// fraction 3/2. An absent property gives null.
    /// </summary>
    private static Fraction ToFraction(this IProperty<Fra> prop)
    {
      if (prop.Exists == false)
        return null;

      return new Fraction
      {
        Denominator = prop.Value.D,
        Numerator = prop.Value.N
      };

    }

    /// <summary>
    /// Builds the complete axis. Number, MasterDrive and Properties are set in the initializer, and
    /// the collections and optional parts are filled afterwards from the same parameter wrapper.
    /// The files catalog builder is passed only to the master drive conversion.
    /// </summary>
    public static Axis ToAxis(this IKinematicNode wovKinematicNode, Landalia.MachineConfig.Catalogs.IFilesCatalogBuilder filesCatalogBuilder)
    {
      var wovNodeParameters = wovKinematicNode.GetNodeParameters();

      var axis = new Axis
      {
        Number = wovKinematicNode.GetIndex(IndexScope.Machine),
        MasterDrive = wovKinematicNode.MasterDrive.ToDrive(filesCatalogBuilder),
        Properties = wovKinematicNode.ToAxisProperties()
      };

      // Home positions and workspace ranges keep the order in which the node's property lists
      // return them.
      axis.HomePositions.AddRange(wovNodeParameters.HomePositions.ToEnumerable());
      axis.WorkspaceRanges.AddRange(wovNodeParameters.WorkspaceRanges.ToEnumerable());
      axis.BrakeTest = wovKinematicNode.ToAxisBrakeTest();
      // Each coupling connection becomes one AxisCoupling, in the order of the connection list.
      axis.Couplings.AddRange(wovNodeParameters.AxisCouplings.Value.Select(ToAxisCoupling));
      // DynamicData and MotionModes stay null when the node has no stored text for them.
      axis.DynamicData = wovKinematicNode.ToDynamicData();
      axis.MotionModes = wovKinematicNode.ToAxisMotionModes();

      return axis;
    }

    /// <summary>
    /// Combines three node-level values with a safety factor taken from the owning machine's
    /// parameters. The safety factor is stored as text and parsed with the invariant culture, so
    /// "1.5" reads the same under any locale. Non-numeric text throws FormatException.
    /// </summary>
    public static AxisBrakeTest ToAxisBrakeTest(this IKinematicNode wovKinematicNode)
    {
      var wovMachineParameters = wovKinematicNode.KinematicMachine.GetMachineParameters();
      var wovNodeParameters = wovKinematicNode.GetNodeParameters();

      var activated = wovNodeParameters.BrakeTestActivated.ToNullableValue();
      var axisVel = wovNodeParameters.BrakeTestAxisVel.ToNullableValue();
      var travAngle = wovNodeParameters.BrakeTestTravAngle.ToNullableValue();
      var safetyFactorText = wovMachineParameters.BrakeTestMaxSafetyFactor.ToNullableValue();
      var safetyFactor = safetyFactorText == null
        ? (double?)null
        : double.Parse(safetyFactorText, NumberFormatInfo.InvariantInfo);

      // When none of the four values is present, the method returns null so that no brake test is
      // attached. If only Activated = true is set, an object is returned with Activated true and
      // the other three fields null.
      if (activated.HasValue == false
        && axisVel.HasValue == false
        && travAngle.HasValue == false
        && safetyFactor.HasValue == false)
      {
        return null;
      }

      return new AxisBrakeTest
      {
        Activated = activated,
        AxisVel = axisVel,
        TravAngle = travAngle,
        SafetyFactor = safetyFactor
      };
    }

    /// <summary>
    /// Most scalar fields go through ToNullableValue, so an absent parameter becomes null rather
    /// than a default number. Enum, fraction, encoder and range fields use the helpers in this
    /// class, each with its own rule for absent values.
    /// </summary>
    public static AxisProperties ToAxisProperties(this IKinematicNode wovKinematicNode)
    {
      var wovNodeParameters = wovKinematicNode.GetNodeParameters();

      var axisProperties = new AxisProperties
      {
        Interpolator = wovNodeParameters.Interpolator.ToNullableValue(),
        AxisType = wovNodeParameters.AxisType.ToAxisType(),
        MasteringVelocity = wovNodeParameters.AdjustmentVelocity.ToNullableValue(),
        MaximumMasteringDistance = wovNodeParameters.MaximumAdjustmentDistance.ToNullableValue(),
        StandstillVelocityTolerance = wovNodeParameters.StandstillVelocityTolerance.ToNullableValue(),
        PositioningTime = wovNodeParameters.PositioningTime.ToNullableValue(),
        VelocityCpInT1 = wovNodeParameters.VelocityCpInT1.ToNullableValue(),
        VelMotMon = wovNodeParameters.VelMotMon.ToNullableValue(),
        RotationSpeedLimit = wovNodeParameters.RotationSpeedLimit.ToNullableValue(),
        MaximumJerk = wovNodeParameters.JerkMa.ToNullableValue(),
        StepDistance = wovNodeParameters.StepDistance.ToNullableValue(),
        AxisJerk = wovNodeParameters.AxisJerk.ToNullableValue(),
        MotorAxisGearRatio = wovNodeParameters.MotorAxisGearRatio.ToFraction(),
        RedAccAxc = wovNodeParameters.RedAccAxc.ToNullableValue(),
        RedAccEmx = wovNodeParameters.RedAccEmx.ToNullableValue(),
        ReducedAccelerationOverride = wovNodeParameters.ReducedAccelerationOverride.ToNullableValue(),
        RedVelAxc = wovNodeParameters.RedVelAxc.ToNullableValue(),
        ApoDistancePtp = wovNodeParameters.ApoDistancePtp.ToNullableValue(),
        PositioningWindow = wovNodeParameters.PositioningWindow.ToNullableValue(),
        NominalVelocity = wovNodeParameters.NominalVelocity.ToNullableValue(),
        Mames = wovNodeParameters.Mames.ToNullableValue(),
        SoftwareBounds = wovNodeParameters.GetSoftwareBounds(),
        AxisDirection = wovNodeParameters.AxisDirection.ToAxisDirection(),
        MasteringDirection = wovNodeParameters.MasteringDirection.ToCalibrationDirection(),
        InterpolatorSimulation = wovNodeParameters.InterpolatorSimulation.ToNullableValue(),
        JoggingPossible = wovNodeParameters.JoggingPossible.ToNullableValue(),
        EmergencyStopGearTorque = wovNodeParameters.EmergencyStopGearTorque.ToNullableValue(),
        MoveAsynchronously = wovNodeParameters.MoveAsynchronously.ToNullableValue(),
        AsyncT1Fast = wovNodeParameters.AsyncT1Fast.ToNullableValue(),
        ModelControlled = wovNodeParameters.ModelControlled.ToNullableValue(),
        RampStopGroup = wovNodeParameters.RampStopGroup.ToNullableValue(),
        PositionTrackerRequired = wovNodeParameters.PositionTrackerRequired.ToNullableValue(),
        ForwardMastering = wovNodeParameters.ForwardMastering.ToNullableValue(),
        DriveSide = wovNodeParameters.DriveSide.ToNullableValue(),
        SensorSimulation = wovNodeParameters.SensorSimulation.ToNullableValue(),
        EncoderData = wovNodeParameters.EncoderData.ToAxisEncoderData(),
        RotationLimit = wovNodeParameters.GetRotationLimit(),
        MaximumSpeedFactor = wovNodeParameters.MaximumSpeedFactor.ToNullableValue(),
        DefaultLoadData = wovKinematicNode.ToDefaultLoadData()
      };

      return axisProperties;
    }

    /// <summary>
    /// Creates a new parameter wrapper on every call and caches nothing, so one ToAxis call builds
    /// several wrappers over the same node. DummyRightsManager.Instance is passed because the
    /// constructor requires a rights manager.
    /// </summary>
    public static IKinematicNodeParametersKrc GetNodeParameters(this IKinematicNode wovKinematicNode)
    {
      return new KinematicNodeParametersKrc(wovKinematicNode, wovKinematicNode.GetPropertiesAccessor(), DummyRightsManager.Instance, null);
    }

    /// <summary>
    /// Returns a range only if at least one bound is set. Lower = -170 with Upper absent gives a
    /// range of (-170, null); if both bounds are absent, the result is null.
    /// </summary>
    private static AxisRange GetSoftwareBounds(this IKinematicNodeParametersKrc wovNodeParameters)
    {
      var sb = new AxisRange
      {
        Lower = wovNodeParameters.SoftwareBoundLower.ToNullableValue(),
        Upper = wovNodeParameters.SoftwareBoundUpper.ToNullableValue()
      };

      if (sb.Lower.HasValue || sb.Upper.HasValue)
        return sb;

      return null;
    }

    /// <summary>
    /// Uses the same rule as GetSoftwareBounds for the rotation limit: a range is returned when
    /// either bound is present, and null when both are absent.
    /// </summary>
    private static AxisRange GetRotationLimit(this IKinematicNodeParametersKrc wovNodeParameters)
    {
      var r = new AxisRange
      {
        Lower = wovNodeParameters.RotationLimitLower.ToNullableValue(),
        Upper = wovNodeParameters.RotationLimitUpper.ToNullableValue()
      };

      if (r.Lower.HasValue || r.Upper.HasValue)
        return r;

      return null;
    }
  }
}
