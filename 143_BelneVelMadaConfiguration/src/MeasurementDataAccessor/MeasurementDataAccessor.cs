using System;
using System.Collections.Generic;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.Helpers;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.MeasurementDataAccessor
{
  /// <summary>
  /// Stores one base-frame offset per machine and transformation number. For machines on this
  /// Controller, transformation 1 lives in the first geometric state, mirrored in the
  /// GeometricStateOffset property. Their higher transformations live under MeasurementData in the
  /// machine's own properties. All other machines keep every transformation under
  /// RoboTeam\MeasurementData in the shared accessor. In both stores a machine's node is named by
  /// the MD5 hash of its id.
  /// </summary>
  public class MeasurementDataAccessor : IMeasurementDataAccessor
  {
    private const string FramePath = @"\MeasuredFrame";
    private const string LocalBasePointPath = "GeometricStateOffset";
    private const string MachineIdPath = @"\MachineId";
    private const string RoboTeamMeasurementDataPath = @"RoboTeam\MeasurementData";
    private const string LocalMeasurementDataPath = @"MeasurementData";
    private readonly IDomainObjectProvider domainObjectProvider;
    private readonly IPropertiesAccessor propertiesAccessor;

    /// <summary>
    /// Initializes a new instance of class <see cref="MeasurementDataAccessor"/>
    /// </summary>
    /// <param name="controller">the robot controller containing measurement data</param>
    /// <param name="objectStore">the object store to be used</param>
    /// <param name="domainObjectProvider">the domain object provider to be used</param>
    public MeasurementDataAccessor(IDeviceController controller, IObjectStore objectStore, IDomainObjectProvider domainObjectProvider)
      : this(new PropertiesAccessor(controller, objectStore), domainObjectProvider)
    {
      // Assigned after the chained constructor has run. The internal constructor leaves both null,
      // and ObjectStore is get-only, so only this constructor gives GetLocalPropertiesAccessor a
      // store.
      this.Controller = controller;
      this.ObjectStore = objectStore;
    }

    /// <summary>
    /// Initializes a new instance of class <see cref="MeasurementDataAccessor"/>
    /// </summary>
    /// <param name="propertiesAccessor">the properties accessor instance to be used</param>
    /// <param name="domainObjectProvider">the domain object provider instance to be used</param>
    internal MeasurementDataAccessor(IPropertiesAccessor propertiesAccessor, IDomainObjectProvider domainObjectProvider)
    {
      this.propertiesAccessor = propertiesAccessor;
      this.domainObjectProvider = domainObjectProvider;
    }

    /// <summary>
    /// Gets or sets the robot controller
    /// </summary>
    public IDeviceController Controller { get; set; }

    /// <summary>
    /// Gets the object store
    /// </summary>
    public IObjectStore ObjectStore
    {
      get;
    }

    /// <summary>
    /// Gets all measurement data for the machines in the current instance
    /// </summary>
    /// <returns>where the key value pairs are the machines and the respective measurement frames</returns>
    public IDictionary<IKinematicMachine, Frame> GetAllMeasurementData()
    {
      var data = new Dictionary<IKinematicMachine, Frame>();
      // Reads only the shared team store, so frames kept in a local machine's own geometry or
      // properties are not included.
      var machineNodes = this.propertiesAccessor.GetChildPropertyNodes(RoboTeamMeasurementDataPath);
      foreach (var machineNode in machineNodes)
      {
        var md = this.propertiesAccessor.GetPropertyValue<Frame>(FramePath, machineNode);

        var id = this.propertiesAccessor.GetPropertyValue<string>(MachineIdPath, machineNode);
        var machine = this.domainObjectProvider.GetDomainObjectById<IKinematicMachine>(id);
        // Nodes whose stored id no longer resolves to a machine are skipped. Add throws if two
        // nodes resolve to the same machine.
        if (machine != null)
        {
          data.Add(machine, md);
        }
      }

      return data;
    }

    /// <summary>
    /// Gets the measurement data for the machine
    /// </summary>
    /// <param name="machineId">the id of the machine</param>
    /// <returns>the associated measurement data, if any available; otherwise null</returns>
    public Frame? GetMeasurementData(string machineId)
    {
      var machine = this.domainObjectProvider.GetDomainObjectById<IKinematicMachine>(machineId);
      return this.GetMeasurementData(machine);
    }

    /// <summary>
    /// Gets the measurement data for the machine
    /// </summary>
    /// <param name="machine">the machine</param>
    /// <returns>the associated measurement data, if any available; otherwise null</returns>
    public Frame? GetMeasurementData(IKinematicMachine machine)
    {
      return this.GetMeasurementData(MachineTransformationIdentifier.For(machine));
    }

    /// <summary>
    /// Gets the measurement data for the machine
    /// </summary>
    /// <param name="transformationIdentifier">the machine</param>
    /// <returns>the associated measurement data, if any available; otherwise null</returns>
    public Frame? GetMeasurementData(MachineTransformationIdentifier transformationIdentifier)
    {
      var machine = transformationIdentifier.Machine;
      if (this.IsLocalMachine(machine))
      {
        // A local transformation above 1 uses its own stored frame if one exists, otherwise the
        // base point of transformation 1.
        if (transformationIdentifier.TransformationNumber > 1)
        {
          var additionalTrafoMeasurementData = this.GetAdditionalTrafoMeasurementData(transformationIdentifier);
          if (additionalTrafoMeasurementData.HasValue)
          {
            return additionalTrafoMeasurementData;
          }
        }

        return this.GetLocalMachineBasePoint(machine);
      }

      // Team machines fall back the same way: transformation 3 with no MeasuredFrame3 entry
      // returns the MeasuredFrame of transformation 1, which may itself be null.
      var data = this.GetRoboTeamMeasurementData(transformationIdentifier);
      if (!data.HasValue && transformationIdentifier.TransformationNumber > 1)
      {
        data = this.GetRoboTeamMeasurementData(MachineTransformationIdentifier.For(transformationIdentifier.Machine, 1));
      }

      return data;
    }

    /// <summary>
    /// Removes only measurement data for machine that does not exist in the system
    /// </summary>
    public void RemoveInvalidMeasurementData()
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Removes the measurement data of all machines
    /// </summary>
    public void RemoveMeasurementData()
    {
      this.propertiesAccessor.DeleteChildNodes(RoboTeamMeasurementDataPath);
    }

    /// <summary>
    /// Removes the measurement data associated with the machine
    /// </summary>
    /// <param name="machineId">the id of the machine</param>
    public void RemoveMeasurementData(string machineId)
    {
      var machine = this.domainObjectProvider.GetDomainObjectById<IKinematicMachine>(machineId);
      this.RemoveMeasurementData(machine);
    }

    /// <summary>
    /// Removes the measurement data associated with the machine
    /// </summary>
    /// <param name="machine">the machine to remove the measurement data</param>
    public void RemoveMeasurementData(IKinematicMachine machine)
    {
      if (machine == null)
      {
        throw new InvalidOperationException("machine must not be null");
      }

      // Computed before the branch because both stores name the machine's node by this hash.
      var hash = GetMd5Hash(this.domainObjectProvider.GetId(machine));
      if (this.IsLocalMachine(machine))
      {
        // Reset the measuring frame
        machine.GeometricStates[0].Offset = Frame.Zero;

        // Without removing this property, the zeroed offset would make GetLocalMachineBasePoint
        // return the old base point again.
        if (machine.PropertiesRoot.ContainsProperty(LocalBasePointPath))
        {
          machine.PropertiesRoot.GetProperty(LocalBasePointPath).Remove();
        }

        // Also drops the node holding the additional transformations and the machine id.
        var path = GetLocalMachinePath(hash);
        var accessor = this.GetLocalPropertiesAccessor(machine);
        if (accessor.NodeExists(path))
        {
          accessor.DeleteNode(path);
        }
      }
      else
      {
        var path = GetRoboTeamMachinePath(hash);
        if (this.propertiesAccessor.NodeExists(path))
        { 
          this.propertiesAccessor.DeleteNode(path);
        }
      }
    }

    /// <summary>
    /// Sets the measurement data for the machine
    /// </summary>
    /// <param name="machine">the machine</param>
    /// <param name="frame">The measurement data to write</param>
    public void SetMeasurementData(IKinematicMachine machine, Frame frame)
    {
      if (machine == null)
      {
        throw new InvalidOperationException("machine must not be null");
      }

      this.SetMeasurementData(MachineTransformationIdentifier.For(machine), frame);
    }

    /// <summary>
    /// Sets the measurement data for the machine
    /// </summary>
    /// <param name="machineId">the id of the machine</param>
    /// <param name="frame">The measurement data to write</param>
    public void SetMeasurementData(string machineId, Frame frame)
    {
      var machine = this.domainObjectProvider.GetDomainObjectById<IKinematicMachine>(machineId);
      this.SetMeasurementData(machine, frame);
    }

    /// <summary>
    /// Sets the measurement data for the machine
    /// </summary>
    /// <param name="transformationIdentifier">the machine and its transformation number</param>
    /// <param name="frame">The measurement data to write</param>
    public void SetMeasurementData(MachineTransformationIdentifier transformationIdentifier, Frame frame)
    {
      var isLocalMachine = this.IsLocalMachine(transformationIdentifier.Machine);
      if (transformationIdentifier.TransformationNumber > 1)
      {
        // If we already have a measured frame on trafo 1 with the same value as the (new) value of additional trafo, we can safely remove the measured frame on the additional trafo
        var md1 = this.GetMeasurementData(MachineTransformationIdentifier.For(transformationIdentifier.Machine, 1));
        // Compares against the effective value of transformation 1, including the base-point
        // fallback for local machines. An equal frame is stored by deleting the entry, because
        // reads of this transformation fall back to transformation 1 and return the same value.
        if (md1.HasValue && md1.Value == frame)
        {
          if (isLocalMachine)
          {
            this.RemoveAdditionalTrafoMeasurementData(transformationIdentifier);
          }
          else
          {
            this.RemoveRoboTeamMeasurementData(transformationIdentifier);
          }

          return;
        }
      }

      // Transformation numbers of 1 or less all write the base point in the geometric state.
      if (isLocalMachine)
      {
        if (transformationIdentifier.TransformationNumber > 1)
        {
          this.SetAdditionalTrafoMachineOffset(transformationIdentifier.Machine, transformationIdentifier.TransformationNumber, frame);
        }
        else
        {
          SetGeometricStateOffset(transformationIdentifier.Machine, frame);
        }
      }
      else
      {
        this.SetRoboTeamMachineOffset(transformationIdentifier.Machine, transformationIdentifier.TransformationNumber, frame);
      }
    }

    private static void SetGeometricStateOffset(IKinematicMachine machine, Frame frame)
    {
      // Offset and property are written in one transaction. EndUpdate is reached only if both
      // assignments succeed.
      using (var trans = new OsTrans(machine))
      {
        machine.GeometricStates[0].Offset = frame;
        // Kept alongside the offset so GetLocalMachineBasePoint can recover the value when the
        // offset reads Zero.
        machine.PropertiesRoot.SetValue(LocalBasePointPath, frame);

        trans.EndUpdate();
      }
    }

    private void SetAdditionalTrafoMachineOffset(IKinematicMachine machine, int transformationNumber, Frame frame)
    {
      var id = this.domainObjectProvider.GetId(machine);
      var hash = GetMd5Hash(id);

      var propertyPath = GetLocalMachineIdPath(hash);
      var accessor = this.GetLocalPropertiesAccessor(machine);
      // The id is written once per node and never overwritten. GetAllMeasurementData maps team
      // nodes back to machines through it.
      if (!accessor.PropertyExists(propertyPath))
      {
        accessor.SetPropertyValue(propertyPath, id);
      }

      var md1fp = GetLocalMeasureFramePath(hash, transformationNumber);
      accessor.SetPropertyValue(md1fp, frame);
    }

    private void SetRoboTeamMachineOffset(IKinematicMachine machine, int transformationNumber, Frame frame)
    {
      var id = this.domainObjectProvider.GetId(machine);
      var hash = GetMd5Hash(id);

      var propertyPath = GetRoboTeamMachineIdPath(hash);
      if (!this.propertiesAccessor.PropertyExists(propertyPath))
      {
        this.propertiesAccessor.SetPropertyValue(propertyPath, id);
      }

      var md1fp = GetRoboTeamMeasureFramePath(hash, transformationNumber);
      this.propertiesAccessor.SetPropertyValue(md1fp, frame);
    }

    private Frame? GetLocalMachineBasePoint(IKinematicMachine machine)
    {
      if (!this.IsLocalMachine(machine))
      {
        return null;
      }

      // On the virtual controller before measurement, the actual offset of the geometric state is identity
      // Therefore, we need to read the value of the base point of the robot. However,
      // the base point is stored in the properties of the robot, but as we cannot
      // be really sure, this is only done for the local robot, not in general
      if (machine.GeometricStates[0].Offset == Frame.Zero && machine.PropertiesRoot.ContainsProperty(LocalBasePointPath))
      {
        return machine.PropertiesRoot.GetValue<Frame>(LocalBasePointPath);
      }

      return machine.GeometricStates[0].Offset;
    }

    private Frame? GetAdditionalTrafoMeasurementData(MachineTransformationIdentifier transformationIdentifier)
    {
      var md1fp = GetLocalMeasureFramePath(GetMd5Hash(this.domainObjectProvider.GetId(transformationIdentifier.Machine)), transformationIdentifier.TransformationNumber);
      var accessor = this.GetLocalPropertiesAccessor(transformationIdentifier.Machine);

      return accessor.PropertyExists(md1fp) ? accessor.GetPropertyValue<Frame>(md1fp) : null;
    }

    private Frame? GetRoboTeamMeasurementData(MachineTransformationIdentifier transformationIdentifier)
    {
      var md1fp = GetRoboTeamMeasureFramePath(GetMd5Hash(this.domainObjectProvider.GetId(transformationIdentifier.Machine)), transformationIdentifier.TransformationNumber);
      return this.propertiesAccessor.PropertyExists(md1fp) ? this.propertiesAccessor.GetPropertyValue<Frame>(md1fp) : null;
    }

    private void RemoveAdditionalTrafoMeasurementData(MachineTransformationIdentifier transformationIdentifier)
    {
      var md1fp = GetLocalMeasureFramePath(GetMd5Hash(this.domainObjectProvider.GetId(transformationIdentifier.Machine)), transformationIdentifier.TransformationNumber);
      var accessor = this.GetLocalPropertiesAccessor(transformationIdentifier.Machine);
      if (accessor.PropertyExists(md1fp))
      {
        accessor.DeleteProperty(md1fp);
      }
    }

    private void RemoveRoboTeamMeasurementData(MachineTransformationIdentifier transformationIdentifier)
    {
      var md1fp = GetRoboTeamMeasureFramePath(GetMd5Hash(this.domainObjectProvider.GetId(transformationIdentifier.Machine)), transformationIdentifier.TransformationNumber);
      if (this.propertiesAccessor.PropertyExists(md1fp))
      {
        this.propertiesAccessor.DeleteProperty(md1fp);
      }
    }

    private static string GetRoboTeamMachineIdPath(string hash)
    {
      return GetRoboTeamMachinePath(hash) + MachineIdPath;
    }

    private static string GetRoboTeamMachinePath(string hash)
    {
      return RoboTeamMeasurementDataPath + @"\" + hash;
    }

    private static string GetLocalMachineIdPath(string hash)
    {
      return GetLocalMachinePath(hash) + MachineIdPath;
    }

    private static string GetLocalMachinePath(string hash)
    {
      return LocalMeasurementDataPath + @"\" + hash;
    }

    private static string GetMd5Hash(string machineId)
    {
      // Null or empty ids yield an empty hash instead of throwing.
      if (string.IsNullOrEmpty(machineId))
      {
        return string.Empty;
      }

      var md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
      var bytes = System.Text.Encoding.Default.GetBytes(machineId);
      // BitConverter gives uppercase hex pairs joined by hyphens, so 16 hash bytes become 47
      // characters. Stored node names depend on this exact text, so a different encoding or format
      // no longer finds existing entries.
      return BitConverter.ToString(md5.ComputeHash(bytes));
    }

    private static string GetRoboTeamMeasureFramePath(string hash, int transformationNumber)
    {
      if (transformationNumber > 1)
      {
        // Transformation 1, and any number below it, uses \MeasuredFrame. Higher numbers append
        // the number, e.g. transformation 3 becomes <hash>\MeasuredFrame3.
        return GetRoboTeamMachinePath(hash) + FramePath + transformationNumber;
      }

      return GetRoboTeamMachinePath(hash) + FramePath;
    }

    private static string GetLocalMeasureFramePath(string hash, int transformationNumber)
    {
      if (transformationNumber > 1)
      {
        return GetLocalMachinePath(hash) + FramePath + transformationNumber;
      }

      return GetLocalMachinePath(hash) + FramePath;
    }

    private PropertiesAccessor GetLocalPropertiesAccessor(IKinematicMachine machine)
    {
      return new PropertiesAccessor(machine, this.ObjectStore);
    }

    private bool IsLocalMachine(IKinematicMachine machine)
    {
      // in case no machine is specified
      if (machine == null)
      {
        return false;
      }

      // Local means the machine belongs to the same controller as this accessor. Only local
      // machines use their own geometry and properties.
      return machine.Controller.Equals(this.Controller);
    }
  }
}
