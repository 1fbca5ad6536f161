namespace BelneVel.MadaConfiguration.Model
{
  using System;
  using System.Collections.Generic;
  using BelneVel.Atoms;
  using BelneVel.Atoms.KinematicMachine;
  using BelneVel.MadaConfiguration.Exceptions;

  /// <summary>
  ///   The context information use to build the error messages
  /// </summary>
  public class ContextInfo : Dictionary<string, object>
  {
    /// <summary>
    /// Keys under which callers store values for error messages; Get&lt;T&gt; finds a value only
    /// when it was stored under the same key and is an instance of T.
    /// </summary>
    public const string AxisCount = "AxisCount";
    public const string AxisData = "AxisData";
    public const string AxisIndex = "AxisIndex";
    public const string AxisName = "AxisName";
    public const string AxisNumber = "AxisNumber";
    /// <summary>
    /// Unlike the other keys this is static readonly, not const, so it cannot be used where a
    /// compile-time constant is required.
    /// </summary>
    public static readonly string ImportOnlyDollarMachineDatMames = "ImportOnlyDollarMachineDatMames";
    public const string DeviceController = "DeviceController";
    public const string DriveDelay = "DriveDelay";
    public const string DriveDict = "DriveDict";
    public const string DriveIndex = "DriveIndex";
    public const string DriveInversion = "DriveInversion";
    public const string DriveMastering = "DriveMastering";
    public const string KinematicType = "KinematicType";
    public const string MachineName = "MachineName";
    public const string MachineVendor = "MachineVendor";
    public const string Motor = "Motor";
    public const string MotorServoFiles = "MotorServoFiles";
    public const string MotorServoGroup = "MotorServoGroup";
    public const string NgAxis = "NGAxis";
    public const string SensorExternal = "SensorExternal";
    public const string SensorExternalMachine = "SensorExternalMachine";
    public const string SensorInternal = "SensorInternal";
    public const string Servo = "Servo";
    public const string SupplyServo = "SupplyServo";
    public const string ToolMotor = "ToolMotor";
    public const string MachineMontageVariants = "MachineMontageVariants";

    /// <summary>
    ///   Determines whether the context contains an object with the given identifier or not
    /// </summary>
    public bool Contains(string identifier) => this.ContainsKey(identifier);

    /// <summary>
    ///   Determines whether the context contains an object with the given identifier and the identifier is of a specific type
    /// </summary>
    /// <typeparam name="T">The type, which is expected to the value</typeparam>
    /// <param name="identifier">The identifier.</param>
    /// <returns></returns>
    public bool ContainsAndIsTypeOf<T>(string identifier)
    {
      if (!Contains(identifier))
      {
        return false;
      }

      // A stored null fails this check, so a key holding null counts as absent for
      // ContainsAndIsTypeOf and Get.
      return this[identifier] is T;
    }

    /// <summary>
    ///   Gets the specified object.
    /// </summary>
    /// <typeparam name="T">The type</typeparam>
    /// <param name="identifier">The identifier.</param>
    /// <returns></returns>
    /// <exception cref="ContextException">Information was not found in context!</exception>
    public T Get<T>(string identifier)
    {
      // A missing key and a value of the wrong type both end here in the same not-found exception.
      if (!ContainsAndIsTypeOf<T>(identifier))
      {
        throw ExceptionHelper.GetInformationNotFoundException(identifier, typeof(T));
      }

      // The cast cannot fail, since the type check above has just passed.
      return (T)this[identifier];
    }

    /// <summary>
    /// Reports a missing key as ArgumentException, while a value of the wrong type still surfaces
    /// as the ContextException from Get.
    /// </summary>
    public KinematicTypeEnum GetKinematicType()
    {
      if (this.Contains(KinematicType))
      {
        return this.Get<KinematicTypeEnum>(KinematicType);
      }

      throw new ArgumentException("KinematicType not found in context info!");
    }
  }
}
