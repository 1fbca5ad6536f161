/*
 * Reads the controller's $config.dat once and uses its machine, tool and base tables to update the
 * cell model. ExtractData runs a fixed sequence: load the file and its variables, collect the
 * controller's kinematic machines, map MACHINE_DEF indices to cell machines, pick out tool and
 * base frames, write their offsets and names, then replace the measurement data. The index maps
 * filled by ReadMachineDef are shared state that GetRoboTeamFrames depends on, so frames can only
 * be resolved after it has run. Bases with no existing frame reference are created as LK bases
 * under a transaction, one per local slave of the base's master.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces.CodeGeneration;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.AtomsServicesInterfaces.KinematicMachineServices;
using BelneVel.Krl.CodeGeneration;
using BelneVel.Krl.CodeGeneration.KrlDataTypes;
using BelneVel.Krl.CodeGeneration.KrlDataTypesExtensions;
using BelneVel.Krl.CodeGeneration.PredefinedDataTypes;
using BelneVel.RoboTeam.Interfaces;
using BelneVel.RoboTeam.CodeGeneration;

namespace BelneVel.RoboTeam.ModelUpdate
{
  class ConfigDatExtractor : DatFileExtractor
  {
    private readonly BelneVel.AtomsServicesInterfaces.IAtomsServices atomsServices;
    private readonly IMeasurementDataAccessor dataAccessor;
    /// <summary>
    /// indexToMachine and machineToIndex are inverse maps between a 1-based MACHINE_DEF entry and
    /// the cell machine found at its GEOMETRY path. They are rebuilt on every ReadMachineDef call.
    /// </summary>
    private readonly Dictionary<int, BelneVel.Atoms.KinematicMachine.IKinematicMachine> indexToMachine = new Dictionary<int, IKinematicMachine>();
    private readonly Dictionary<BelneVel.Atoms.KinematicMachine.IKinematicMachine, int> machineToIndex = new Dictionary<IKinematicMachine, int>();
    /// <summary>
    /// Holds each mapped machine's ROOT frame from MACHINE_DEF; UpdateMeasurementData passes these
    /// to the data accessor.
    /// </summary>
    private readonly Dictionary<IKinematicMachine, Frame> measurementFrames = new Dictionary<IKinematicMachine, Frame>();
    internal const string BaseIndex = "BaseIndex";
    internal const string ConfigDatPath = @"KRC:\R1\System\$config.dat";
    internal const string CoopKrcString = "COOP_KRC_INDEX";
    internal const string FrameType = "BASE";
    internal const string GeometryString = "GEOMETRY";
    internal const string MachineDefIndexString = "MACH_DEF_INDEX";
    internal const string MechTypeString = "MECH_TYPE";
    internal const string NameString = "NAME";
    internal const string ParentString = "PARENT";
    internal const string RootString = "ROOT";
    internal const string ToolIndex = "ToolIndex";
    internal const string VariableStringBaseData = "BASE_DATA";
    internal const string VariableStringBaseName = "BASE_NAME";
    internal const string VariableStringBaseType = "BASE_TYPE";
    internal const string VariableStringMachineDef = "MACHINE_DEF";
    internal const string VariableStringMachineFrame = "MACHINE_FRAME_DAT";
    internal const string VariableStringMachineTool = "MACHINE_TOOL_DAT";
    internal const string VariableStringToolData = "TOOL_DATA";
    internal const string VariableStringToolName = "TOOL_NAME";
    internal const string VariableStringToolType = "TOOL_TYPE";
    private const string FrameNotInitilized = "NONE";
    private const string MachDefIndex = MachineDefIndexString;
    private const string MechType = MechTypeString;
    private const string RobotType = "ROBOT";
    private const string Root = RootString;
    private KrlArrayClass<KrlEnumerationClass> baseType;
    private KrlArrayClass<KrlFrameClass> declBaseData;
    private KrlCharArrayClass declBaseName;
    private KrlArrayClass<KrlStructClass> declMachineBase;
    private KrlArrayClass<KrlStructClass> declMachineDef;
    private KrlArrayClass<KrlStructClass> declMachineTool;
    private KrlArrayClass<KrlFrameClass> declToolData;
    private KrlCharArrayClass declToolName;
    /// <summary>
    /// Set only after the file has loaded and its variables have been read. Once it is set, later
    /// ExtractData calls reuse those variables and do not reread the file.
    /// </summary>
    private bool initialized;
    private List<BelneVel.Atoms.KinematicMachine.IKinematicMachine> localMachines;
    private KrlArrayClass<KrlEnumerationClass> toolType;

    #region Constructors

    public ConfigDatExtractor(IDeviceController deviceController, IObjectStore objectStore, IMeasurementDataAccessor dataAccessor)
      : base(deviceController, objectStore)
    {
      this.dataAccessor = dataAccessor;
      this.atomsServices = objectStore.GetService<BelneVel.AtomsServicesInterfaces.IAtomsServices>();
    }

    #endregion

    /// <summary>
    /// The call order matters: GetTcps and GetBases look machines up by index, so ReadMachineDef
    /// must run before them. If the file could not be loaded, nothing in the model is changed.
    /// </summary>
    internal void ExtractData(RoboTeamBuildMessageHandler mh)
    {
      messageHandler = mh;
      ReadConfigDat();
      if (!initialized)
        return;
      GetLocalMachines();
      ReadMachineDef();
      List<FrameInformationStruct> tcps = GetTcps();
      List<FrameInformationStruct> bases = GetBases();
      UpdateTcpsAndBases(tcps, bases);
      UpdateMeasurementData();
    }

    /// <summary>
    /// Runs once for every local machine that lists the frame's master among its motion masters.
    /// The command is executed outside the transaction; only the BaseIndex property and the offset
    /// are written inside it.
    /// </summary>
    private void CreateLkBase(FrameInformationStruct frameInformationStruct)
    {
      foreach (IKinematicMachine slave in localMachines)
      {
        IKinematicMachine master = frameInformationStruct.Master;

        if (!slave.MotionMasters.Contains(master))
          continue;

        AddLkBaseCommand addLkBaseCommand = new AddLkBaseCommand(ObjectStore) { MotionMaster = master, MotionSlave = slave, CustomName = frameInformationStruct.FrameName };
        addLkBaseCommand.Execute();
        try
        {
          StartTransaction("AddBaseIndex");

          // Creates the property or overwrites it, so the base ends up with BaseIndex equal to the
          // 1-based BASE_DATA slot in either case.
          if (!addLkBaseCommand.FrameReference.ContainsProperty(BaseIndex))
          {
            addLkBaseCommand.FrameReference.CreateProperty(BaseIndex, frameInformationStruct.FrameIndex);
          }
          else
          {
            addLkBaseCommand.FrameReference.SetProperty(BaseIndex, frameInformationStruct.FrameIndex);
          }

          addLkBaseCommand.FrameReference.GeometricFrame.Offset = frameInformationStruct.ExtractedFrame.GetLandaliaFrame();
          CommitTransaction();
        }
        catch (Exception)
        {
          RollbackTransaction();
        }
      }
    }

    /// <summary>
    /// Keeps a base only when some local machine has the base's master as a motion master. Unlike
    /// GetTcps, it also keeps bases whose frame reference is null; ProcessBases creates those as
    /// new bases.
    /// </summary>
    private List<FrameInformationStruct> GetBases()
    {
      List<FrameInformationStruct> roboTeamFrames = new List<FrameInformationStruct>();

      foreach (FrameInformationStruct frameInformationStruct in new List<FrameInformationStruct>(GetRoboTeamFrames(declBaseData, declBaseName, declMachineBase, baseType)))
      {
        foreach (IKinematicMachine selectedDevice in localMachines)
        {
          if (selectedDevice.MotionMasters.Contains(frameInformationStruct.Master))
          {
            roboTeamFrames.Add(frameInformationStruct);
            break;
          }
        }
      }
      return roboTeamFrames;
    }

    private void GetLocalMachines()
    {
      // A new list is built on every call, holding only the active devices that are kinematic
      // machines.
      this.localMachines = new List<IKinematicMachine>();
      foreach (IActiveDevice activeDevice in DeviceController.ActiveDevices)
      {
        if (activeDevice is IKinematicMachine)
        {
          this.localMachines.Add(activeDevice as IKinematicMachine);
        }
      }
    }

    /// <summary>
    /// Walks the parallel KRL arrays together; they are 1-based, so i runs from 1 to Length. An
    /// entry is kept only when its type reads as FrameType and its MACH_DEF_INDEX is in
    /// indexToMachine. The frame reference is looked up by the GEOMETRY path and may be null when
    /// no such object exists in the cell.
    /// </summary>
    private IEnumerable<FrameInformationStruct> GetRoboTeamFrames(KrlArrayClass<KrlFrameClass> frameDataArray, KrlCharArrayClass nameArray, KrlArrayClass<KrlStructClass> machineFrameArray, KrlArrayClass<KrlEnumerationClass> typeArray)
    {
      List<FrameInformationStruct> roboTeamFrames = new List<FrameInformationStruct>();

      for(int i = 1; i <= frameDataArray.Length; i++)
      {
        if(typeArray[i].Value.GetString().Equals(FrameType))
        {
          KrlStructClass frameData = machineFrameArray[i];
          int machIndex = ((frameData[MachDefIndex] as KrlIntegerClass).Value);

          if (indexToMachine.ContainsKey(machIndex))
          {
            FrameInformationStruct frameInformationStruct = new FrameInformationStruct
            {
              FrameIndex = i,
              FrameName = nameArray.GetString(i),
              Initialized = true,
              MachineIndex = machIndex,
              MachineSystemPath = ObjectStore.DomainObjectManager.GetPath(atomsServices.TheCell, indexToMachine[machIndex]),
              FrameSystemPath = (frameData[GeometryString] as KrlCharArrayClass).GetString(),
              Master = indexToMachine[machIndex],
              ExtractedFrame = frameDataArray[i]
            };

            frameInformationStruct.FrameReference = ObjectStore.DomainObjectManager.GetDomainObject(atomsServices.TheCell, frameInformationStruct.FrameSystemPath) as IFrameTcpBaseReference;
            roboTeamFrames.Add(frameInformationStruct);
          }
        }
      }
      return roboTeamFrames;
    }

    private List<FrameInformationStruct> GetTcps()
    {
      List<FrameInformationStruct> roboTeamFrames = new List<FrameInformationStruct>();

      // A tool is kept only when its reference resolved and its master is one of this controller's
      // own machines.
      foreach (FrameInformationStruct frameInformationStruct in new List<FrameInformationStruct>(GetRoboTeamFrames(declToolData, declToolName, declMachineTool, toolType)))
      {
        if (frameInformationStruct.FrameReference != null && localMachines.Contains(frameInformationStruct.Master))
          roboTeamFrames.Add(frameInformationStruct);
      }
      return roboTeamFrames;
    }

    private void ProcessBases(IEnumerable<FrameInformationStruct> bases)
    {
      foreach (FrameInformationStruct @base in bases)
      {
        // CreateLkBase writes the offset on the new base itself and does not set FrameReference.
        // An entry with a null reference therefore goes on to the null check below and is skipped.
        if (@base.FrameReference == null)
        {
          CreateLkBase(@base);
        }

        IFrameReference frameReference = @base.FrameReference as IFrameReference;
        if (frameReference == null)
          continue;

        frameReference.GeometricFrame.Offset = @base.ExtractedFrame.GetLandaliaFrame();
        frameReference.GeometricFrame.DisplayName = @base.FrameName;
      }
    }

    private void ProcessTcps(IEnumerable<FrameInformationStruct> tcps)
    {
      foreach (FrameInformationStruct tcp in tcps)
      {
        // References that are not TCP references are left unchanged.
        ITcpReference tcpReference = tcp.FrameReference as ITcpReference;
        if (tcpReference != null)
        {
          tcpReference.Tcp.Offset = tcp.ExtractedFrame.GetLandaliaFrame();
          tcpReference.Tcp.DisplayName = tcp.FrameName;
        }
      }
    }

    /// <summary>
    /// An entry is used only when its COOP_KRC_INDEX is greater than zero and its GEOMETRY path
    /// resolves to a kinematic machine in the cell. Because the dictionaries use Add, each machine
    /// may be matched by at most one entry.
    /// </summary>
    private void ReadMachineDef()
    {
      this.machineToIndex.Clear();
      this.indexToMachine.Clear();
      this.measurementFrames.Clear();
      for (int mechanismNumber = 1; mechanismNumber <= declMachineDef.Length; mechanismNumber++)
      {
        KrlStructClass machineIndexData = declMachineDef[mechanismNumber];

        if ((machineIndexData[CoopKrcString] as KrlIntegerClass).Value <= 0)
          continue;

        string geometryString = (machineIndexData[GeometryString] as KrlCharArrayClass).GetString();
        IKinematicMachine machine = ObjectStore.DomainObjectManager.GetDomainObject(atomsServices.TheCell, geometryString) as IKinematicMachine;


        var rootData = machineIndexData[RootString] as KrlFrameClass;
        // The ROOT frame's X, Y, Z, A, B and C values are copied in that order into the
        // measurement frame.
        Frame measurementFrame = new Frame(rootData.X, rootData.Y, rootData.Z, rootData.A, rootData.B, rootData.C);
        if(machine != null)
        {
          this.machineToIndex.Add(machine, mechanismNumber);
          this.indexToMachine.Add(mechanismNumber, machine);
          this.measurementFrames.Add(machine, measurementFrame);
        }
      }
    }

    private void UpdateMeasurementData()
    {
      // All existing measurement data is removed first, so machines missing from this read end up
      // with none.
      dataAccessor.RemoveMeasurementData();
      foreach(var item in this.measurementFrames)
        dataAccessor.SetMeasurementData(item.Key, item.Value);
    }

    private void UpdateTcpsAndBases(IEnumerable<FrameInformationStruct> tcps, IEnumerable<FrameInformationStruct> bases)
    {
      messageHandler.AddMessage(MessageTypeEnum.Info, "UpdateTCPs", DeviceController.DisplayName);
      ProcessTcps(tcps);
      messageHandler.AddMessage(MessageTypeEnum.Info, "UpdateBases", DeviceController.DisplayName);
      ProcessBases(bases);
    }

    #region Private helper methods

    /// <summary>
    /// Returns the first active kinematic machine whose kinematic type is Robot. If there is none,
    /// it returns the first kinematic machine seen, or null when the controller has no kinematic
    /// machine.
    /// </summary>
    private static IKinematicMachine GetPrimaryKinematicMachine(IDeviceController deviceController)
    {
      IKinematicMachine lastKinematic = null;
      foreach (IActiveDevice device in deviceController.ActiveDevices)
      {
        IKinematicMachine kinematic = device as IKinematicMachine;

        if (kinematic == null)
          continue;

        if (kinematic.GetTypeOfKinematic() == KinematicType.Robot)
        {
          return kinematic;
        }
        if (lastKinematic == null)
        {
          lastKinematic = kinematic;
        }
      }

      return lastKinematic;
    }

    private void ReadConfigDat()
    {
      if (initialized)
        return;

      // If GetModel fails or the model is not in the Loaded state, initialized stays false and
      // ExtractData returns without changing anything.
      if (!GetModel(ConfigDatPath))
        return;

      if (ModuleModelWrapper.State != FileModelState.Loaded)
        return;

      GetNeededVariables();
      initialized = true;
    }

    #region Transaction handling
    private void CommitTransaction()
    {
      ObjectStore.CurrentTransactionDomain.CommitTransaction();
    }

    private void RollbackTransaction()
    {
      ObjectStore.CurrentTransactionDomain.RollbackTransaction();
    }

    private void StartTransaction(string createframes)
    {
      // The transaction is started through StartTransactionIf, and the string argument is used as
      // the transaction's name.
      ObjectStore.CurrentTransactionDomain.StartTransactionIf(createframes);
    }
    #endregion

    private void GetNeededVariables()
    {
      declMachineDef = ModuleModelWrapper.GetVariable<KrlArrayClass<KrlStructClass>>(VariableStringMachineDef);
      declMachineTool = ModuleModelWrapper.GetVariable<KrlArrayClass<KrlStructClass>>(VariableStringMachineTool);
      declToolData = ModuleModelWrapper.GetVariable<KrlArrayClass<KrlFrameClass>>(VariableStringToolData);
      declToolName = ModuleModelWrapper.GetVariable<KrlCharArrayClass>(VariableStringToolName);
      declMachineBase = ModuleModelWrapper.GetVariable<KrlArrayClass<KrlStructClass>>(VariableStringMachineFrame);
      declBaseData = ModuleModelWrapper.GetVariable<KrlArrayClass<KrlFrameClass>>(VariableStringBaseData);
      declBaseName = ModuleModelWrapper.GetVariable<KrlCharArrayClass>(VariableStringBaseName);
      baseType = ModuleModelWrapper.GetVariable<KrlArrayClass<KrlEnumerationClass>>(VariableStringBaseType);
      toolType = ModuleModelWrapper.GetVariable<KrlArrayClass<KrlEnumerationClass>>(VariableStringToolType);
    }

    /// <summary>
    /// Resolves the frame's MachineSystemPath in the cell. It returns false when the path does not
    /// name a kinematic machine.
    /// </summary>
    private bool TryGetParentMachine(out IKinematicMachine parentMachine, FrameInformationStruct frameInformationStruct)
    {
      parentMachine = ObjectStore.DomainObjectManager.GetDomainObject(atomsServices.TheCell, frameInformationStruct.MachineSystemPath) as IKinematicMachine;

      if (parentMachine == null)
        return false;

      return true;
    }

    #endregion
  }
}
