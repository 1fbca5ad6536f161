/*
 * Builds model objects for a machine configuration from the machine's data files: machine.dat,
 * robcor.dat, chain data, axis data, axis files and an optional dynamic transformation file.
 * Creator methods return new, mostly empty model objects, or MappingResult values whose handled
 * state tells the caller whether more mapping is needed. Reader helpers fetch named variables and
 * fall back to default when a nullable target is absent. Robot and non-robot machines take
 * separate branches for axis naming, axis counts and array offsets. All methods share madaFiles,
 * machineNumber, MachineDat, RobcorDat, filesCatalog and externalKinematicTransformationNumbers.
 */
namespace Landalia.MachineConfig.Catalogs.Machines
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using Google.Protobuf;
  using Io;
  using Landalia.Logging;
  using Landalia.MachineConfig.Files;
  using Landalia.MachineConfig.Files.AxisData;
  using Landalia.MachineConfig.Files.AxisFile;
  using Landalia.MachineConfig.Files.ChainData;
  using Landalia.MachineConfig.Files.ChainData.GeneratedClasses;
  using Landalia.MachineConfig.Files.EkoData;
  using Landalia.MachineConfig.Files.KrcAxes;
  using Landalia.MachineConfig.Model;
  using ModelProcessing;
  using Tools;
  using AxisCoupling = Model.AxisCoupling;
  using AxisElement = Files.AxisData.AxisElement;
  using AxisTransformation = Model.AxisTransformation;
  using Chain = Files.ChainData.Chain;
  using ChainV9 = Files.ChainData.ChainV9;
  using Convert = Tools.Convert;
  using Frame = Model.Frame;
  using Link = Files.ChainData.Link;

  public partial class MadaTreeValueMapper : ValueMapperBase
  {
    /// <summary>
    /// Robots read $SUPPLY_VOLTAGE straight from machine.dat. Other machines follow the first axis
    /// identifier to its KrcAxes entry, then to its NextGenDriveTech axis config, then to its axis
    /// file. The voltage parsed from that file's first tool motor name picks the enum value. A
    /// machine with no axis identifiers throws before any file lookup.
    /// </summary>
    private SupplyVoltage ComputeSupplyVoltage()
    {
      if (this.IsRobot())
      {
        return this.FromMachineDat<SupplyVoltage>("$SUPPLY_VOLTAGE");
      }

      // Only the first axis identifier is used, so the motors of the other axes never affect the
      // result.
      var someAxis = this.GetAxisIdentifiers().FirstOrDefault();
      if (someAxis == null)
      {
        throw new InvalidMachineConfigException($"The machine with number {this.machineNumber} does not define any axis => the supply voltage could not be computed from the motor file name.");
      }

      var axis = this.madaFiles.KrcAxes.Data.Axes.GetAxis(someAxis);
      var axisElement = this.madaFiles.NextGenDriveTech.Data.AxisConfig.GetAxis(axis.ID);
      var axisFile = this.madaFiles.GetAxisFile(axisElement.ConfigFile);
      // The parsed voltage maps to an enum member: 230 gives N400, 380 gives N680 and 400 gives
      // N780. Any value not listed, such as 415, reaches the default branch and throws
      // InvalidMachineConfigException.
      switch (MotorFileNameParser.GetVoltage(axisFile.ToolMotors[0].MotorFile))
      {
        case 200:
          return SupplyVoltage.Eur200;
        case 220:
          return SupplyVoltage.Eur220;
        case 230:
          return SupplyVoltage.N400;
        case 380:
          return SupplyVoltage.N680;
        case 400:
          return SupplyVoltage.N780;
        case 440:
          return SupplyVoltage.N830;
        case 480:
          return SupplyVoltage.N880;
        default:
          throw new InvalidMachineConfigException("The supply voltage could not be computed as it is neither specifide in $SUPPLYVOLTAGE ($machine.dat) nor in the 'MotorFile' name (" + axisElement.ConfigFile + ").");
      }
    }

    /// <summary>
    /// Robots take the count from $NUM_AX and other machines count their axis identifiers. The
    /// method creates that many empty Axis objects, so a count of 0 yields an empty list. A
    /// negative $NUM_AX makes the List constructor throw.
    /// </summary>
    private MappingResult CreateAxis(IProcessorContext arg)
    {
      var count = this.IsRobot() ? this.MachineDat.GetValue<int>("$NUM_AX") : this.GetAxisIdentifiers().Count();

      var axes = new List<Axis>(count);
      for (var i = 1; i <= count; ++i)
      {
        axes.Add(new Axis());
      }

      return MappingResult.PartiallyHandled(axes);
    }

    /// <summary>
    /// A Drive is created only when the context's axis number resolves to a KrcAxes ID through
    /// GetAxisId. Otherwise null is returned and only a trace message is logged.
    /// </summary>
    private Drive CreateDrive(IProcessorContext context)
    {
      var axisId = this.GetAxisId(context.GetAxisNumber());
      if (axisId.HasValue)
      {
        return new Drive();
      }

      Logger.Trace("Skipped generating of master drive because no axis id was specified.");
      return null;
    }

    /// <summary>
    /// EkoProperties is produced only when robcor.dat is configured, exists on disk and contains
    /// EKO data. In every other case the result is completely handled and carries no object.
    /// </summary>
    private MappingResult CreateEkoData()
    {
      if (this.madaFiles.RobcorDat != null && this.madaFiles.RobcorDat.File.Exists && this.madaFiles.RobcorDat.Data.ContainsEkoData())
      {
        return MappingResult.PartiallyHandled(new EkoProperties());
      }

      return MappingResult.HandledCompletely();
    }

    /// <summary>
    /// This checks the same three conditions as CreateEkoData but yields an EkoDriveProperties for
    /// each drive. The context is not read.
    /// </summary>
    private MappingResult CreateEkoPropertiesWhenAvailable(IProcessorContext context)
    {
      if (this.madaFiles.RobcorDat != null && this.madaFiles.RobcorDat.File.Exists)
      {
        if (!this.madaFiles.RobcorDat.Data.ContainsEkoData())
        {
          return MappingResult.HandledCompletely();
        }

        return MappingResult.PartiallyHandled(new EkoDriveProperties());
      }

      return MappingResult.HandledCompletely();
    }

    /// <summary>
    /// A $ROBROOT equal to a default Frame counts as no root and is stored as null. The V9 reader
    /// is used when the older chain data file is null; otherwise the V8 reader is used. Both
    /// readers receive the transformation with Root already set.
    /// </summary>
    private MachineTransformation CreateRobotTransformation(IProcessorContext context)
    {
      var robRoot = this.FromMachineDat<Frame>("$ROBROOT");
      if (robRoot.Equals(new Frame()))
      {
        robRoot = null;
      }

      var transformation = new MachineTransformation { Root = robRoot };

      var madaFilesChainData = this.madaFiles.ChainData;
      var madaFilesChainDataV9 = this.madaFiles.ChainDataV9;
      if (madaFilesChainData == null)
      {
        return MachineTransformationV9(madaFilesChainDataV9, transformation, robRoot);
      }

      return MachineTransformationV8(madaFilesChainData, transformation, robRoot);
    }

    /// <summary>
    /// When the chain file is missing, the transformation is returned only if it differs from an
    /// empty one, which in practice means a robot root was set; otherwise the result is null. Only
    /// the first chain is read. An empty chain list returns the transformation with just its root.
    /// </summary>
    private static MachineTransformation MachineTransformationV9(MadaFile<ChainDataFileV9> madaFilesChainData, MachineTransformation transformation, Frame robRoot)
    {
      Frame ToFrame(XFrame frame) =>
        new Frame
        {
          X = frame.X, Y = frame.Y, Z = frame.Z,
          A = frame.A, B = frame.B, C = frame.C
        };

      if (!madaFilesChainData.File.Exists)
      {
        if (!transformation.Equals(new MachineTransformation()))
        {
          return transformation;
        }

        return null;
      }

      var chain = madaFilesChainData.Data.Chain.FirstOrDefault();
      if (chain == null)
      {
        return transformation;
      }

      // A chain root equal to a default Frame becomes null, so a zero root is treated the same way
      // as an unset $ROBROOT.
      var chainRoot = ToFrame(chain.ReferenceToChain.Frame);
      if (chainRoot.Equals(new Frame()))
      {
        chainRoot = null;
      }

      // The static object.Equals treats two nulls as equal. A difference between the roots is only
      // logged in this version.
      if (!Equals(robRoot, chainRoot))
      {
        Logger.Warn("RobRoot in $machine.dat is not equal to chain root!");
      }

      transformation.Flange = ToFrame(chain.ChainToFlange.Frame);

      // Links whose AxisId is above 6 are skipped. Links with IDs up to 6 are added in chain
      // order, whatever their ID sequence.
      foreach (var link in chain.Link)
      {
        if (link.AxisId > 6)
        {
          continue;
        }

        var axis = Convert.ToAxisTransformation(link.Frame);
        transformation.Axes.Add(axis);

        if (link.DeltaData != null)
        {
          axis.DeltaData = link.DeltaData.ToDeltaData();
        }
      }

      // Both internal frames are optional. They are set only when the chain entry and its Frame
      // are present.
      if (chain.ChainToInternal?.Frame != null)
      {
        transformation.ChainToInternal = ToFrame(chain.ChainToInternal.Frame);
      }

      if (chain.InternalToChain?.Frame != null)
      {
        transformation.InternalToChain = ToFrame(chain.InternalToChain.Frame);
      }

      return transformation;
    }

    /// <summary>
    /// This follows the same steps as MachineTransformationV9, but it reads the root from
    /// ChainInWorld. A mismatch with $ROBROOT throws here instead of being logged.
    /// </summary>
    private static MachineTransformation MachineTransformationV8(MadaFile<ChainDataFile> madaFilesChainData, MachineTransformation transformation, Frame robRoot)
    {
      Frame ToFrame(XFrame frame) =>
        new Frame
        {
          X = frame.X, Y = frame.Y, Z = frame.Z,
          A = frame.A, B = frame.B, C = frame.C
        };

      if (!madaFilesChainData.File.Exists)
      {
        if (!transformation.Equals(new MachineTransformation()))
        {
          return transformation;
        }

        return null;
      }

      var chain = madaFilesChainData.Data.Chain.FirstOrDefault();
      if (chain == null)
      {
        return transformation;
      }

      var chainRoot = ToFrame(chain.ChainInWorld.Frame);
      if (chainRoot.Equals(new Frame()))
      {
        chainRoot = null;
      }

      if (!Equals(robRoot, chainRoot))
      {
        throw new InvalidOperationException("RobRoot in machine.dat is not equal to chain root!");
      }

      transformation.Flange = ToFrame(chain.ChainToFlange.Frame);

      foreach (var link in chain.Link)
      {
        if (link.AxisId > 6)
        {
          continue;
        }

        var axis = Convert.ToAxisTransformation(link.Frame);
        transformation.Axes.Add(axis);

        if (link.DeltaData != null)
        {
          axis.DeltaData = link.DeltaData.ToDeltaData();
        }
      }

      if (chain.ChainToInternal?.Frame != null)
      {
        transformation.ChainToInternal = ToFrame(chain.ChainToInternal.Frame);
      }

      if (chain.InternalToChain?.Frame != null)
      {
        transformation.InternalToChain = ToFrame(chain.InternalToChain.Frame);
      }

      return transformation;
    }

    /// <summary>
    /// The machine number serves as the transformation number, and multi-transformation data is
    /// added only when the machine is a multi-trafo external kinematic.
    /// </summary>
    private MachineTransformation CreateExternalKinematicTransformation(IProcessorContext context)
    {
      return this.CreateExternalKinematicTransformation(context, this.machineNumber, this.IsMultiTrafoExternalKinematic());
    }

    /// <summary>
    /// The flange comes from $ET{n}_TFLA3 and the measurement pin from $ET{n}_TPINFL. One axis
    /// transformation is added per frame returned by GetTransformationFrames, in that order. For
    /// trafo 2, for example, the method reads $ET2_TFLA3 and $ET2_TPINFL.
    /// </summary>
    private MachineTransformation CreateExternalKinematicTransformation(IProcessorContext context, int trafoNumber, bool includeMultiTrafoInfo)
    {
      var transformation = new MachineTransformation();

      transformation.Flange = this.FromMachineDat<Frame>($"$ET{trafoNumber}_TFLA3");
      transformation.MeasurementPin = this.FromMachineDat<Frame>($"$ET{trafoNumber}_TPINFL");

      foreach (var axis in this.MachineDat
        .GetTransformationFrames(trafoNumber)
        .Select(f => new AxisTransformation { X = f.X, Y = f.Y, Z = f.Z, A = f.A, B = f.B, C = f.C }))
      {
        transformation.Axes.Add(axis);
      }

      if (includeMultiTrafoInfo)
      {
        transformation.MultiTransformationData = new MultiTransformationData
        {
          NamePostfix = this.MachineDat.GetValue<string>($"$ET{trafoNumber}_NAME").Substring(context.GetMachineVariant().Name.Length),
        };

        transformation.MultiTransformationData.AxisSequence.AddRange(this.MachineDat.GetExternalTransformationAxisSequence(trafoNumber));
      }

      return transformation;
    }

    /// <summary>
    /// Iteration starts at index 1, so the first listed transformation number is skipped. With
    /// numbers [1, 3, 4], transformations are built for 3 and 4 only. Because the method uses
    /// yield, nothing is read until the sequence is enumerated.
    /// </summary>
    private IEnumerable<MachineTransformation> CreateAdditionalExternalKinematicTransformation(IProcessorContext context)
    {
      for (var i = 1; i < this.externalKinematicTransformationNumbers.Value.Count; ++i)
      {
        yield return this.CreateExternalKinematicTransformation(context, this.externalKinematicTransformationNumbers.Value[i], true);
      }
    }

    /// <summary>
    /// The method returns null when no dynamic transformation file is configured or the file does
    /// not exist. The file is parsed from JSON with the protobuf parser. GetUsedVariables returns
    /// null when no calculated combination matches the variant's current transformations. In that
    /// case the defined transformation and the first default combination are logged before the
    /// method throws.
    /// </summary>
    private DynamicTransformationDescription CreateDynamicTransformation(IProcessorContext context)
    {
      if (this.madaFiles.DynamicTransformationFile == null || !this.madaFiles.DynamicTransformationFile.Exists)
      {
        return null;
      }
      
      var dynamicTransformation = DynamicTransformationDescription.Parser.ParseJson(this.madaFiles.DynamicTransformationFile.OpenRead);
      var variant = context.GetMachineVariant();
      var vars = DynamicTransformationCalculator.GetUsedVariables(dynamicTransformation, variant);

      if (vars == null)
      {
        Logger.Warn("Defined transformation:\r\n" + GetEvalutedTransformationDebugString(DynamicTransformationCalculator.ConvertToEvaluatedTransformation((variant.GetAllTransformations()))));
        Logger.Warn("Default dynamic transformation:\r\n" + GetEvalutedTransformationDebugString(DynamicTransformationCalculator.GetAllCombinations(dynamicTransformation).FirstOrDefault()?.Transformations));
        throw new InvalidMachineConfigException("Machine " + variant.VariantDisplayName + " has a defined dynamic transformation. None of the calculated dynamic transformation matches the currently specified transformation from the machine.dat.");
      }

      return dynamicTransformation;
    }

    /// <summary>
    /// Each evaluated transformation is written as formatted JSON and joined with ", ". A null
    /// input, for example when GetAllCombinations yields nothing, gives an empty string.
    /// </summary>
    private string GetEvalutedTransformationDebugString(IEnumerable<EvaluatedDynamicTransformation> transformations)
    {
      if (transformations != null)
      {
        return string.Join(", ", transformations.Select(t => t.ToFormattedJson(true)));
      }

      return string.Empty;
    }

    /// <summary>
    /// An empty set of slave drives completes the mapping with an empty array. Any slave drives are
    /// passed on as partially handled for further mapping.
    /// </summary>
    private MappingResult CreateSlaveDrives(IProcessorContext context)
    {
      var slaveDrives = this.GetSlaveDrives(context).ToArray();
      if (slaveDrives.Length == 0)
      {
        return MappingResult.HandledCompletely(slaveDrives);
      }

      return MappingResult.PartiallyHandled(slaveDrives);
    }

    /// <summary>
    /// Only contexts that represent a slave drive get DriveSlaveProperties. All other contexts
    /// complete with null.
    /// </summary>
    private MappingResult CreateSlaveProperties(IProcessorContext context)
    {
      if (context.IsSlaveDrive())
      {
        return MappingResult.PartiallyHandled(new DriveSlaveProperties());
      }

      return MappingResult.HandledCompletely(null);
    }

    /// <summary>
    /// The method finds the axis-data entry whose Number equals the context's axis number. It
    /// creates an empty T only when that entry has the section matching T. A missing file, a
    /// missing axis or a missing section completes the mapping with nothing. For Spring and Hydro,
    /// a missing CounterBalancingSystem counts as a missing section.
    /// </summary>
    private MappingResult CreateWhenAvailable<T>(IProcessorContext context)
    {
      if (!this.madaFiles.AxisData.File.Exists)
      {
        return MappingResult.HandledCompletely();
      }

      var axisNumber = context.GetAxisNumber();
      var axisDataAxisElement = this.madaFiles.AxisData.Data.DynDat.Axis.FirstOrDefault(x => x.Number == axisNumber);
      if (axisDataAxisElement == null)
      {
        return MappingResult.HandledCompletely();
      }

      var targetType = typeof(T);
      if (targetType == typeof(LoadData))
      {
        if (axisDataAxisElement.AdditionalLoad == null)
        {
          return MappingResult.HandledCompletely();
        }

        return MappingResult.PartiallyHandled(new LoadData());
      }

      if (targetType == typeof(DynamicDataGear))
      {
        if (axisDataAxisElement.Gear == null)
        {
          return MappingResult.HandledCompletely();
        }

        return MappingResult.PartiallyHandled(new DynamicDataGear());
      }

      if (targetType == typeof(DynamicDataGeometry))
      {
        if (axisDataAxisElement.Geometry == null)
        {
          return MappingResult.HandledCompletely();
        }

        return MappingResult.PartiallyHandled(new DynamicDataGeometry());
      }

      if (targetType == typeof(DynamicDataMotor))
      {
        if (axisDataAxisElement.Motor == null)
        {
          return MappingResult.HandledCompletely();
        }

        return MappingResult.PartiallyHandled(new DynamicDataMotor());
      }

      if (targetType == typeof(DynamicDataPassiveGeometry))
      {
        if (axisDataAxisElement.PassiveGeometry == null)
        {
          return MappingResult.HandledCompletely();
        }

        return MappingResult.PartiallyHandled(new DynamicDataPassiveGeometry());
      }

      if (targetType == typeof(Spring))
      {
        if (axisDataAxisElement.CounterBalancingSystem?.Spring == null)
        {
          return MappingResult.HandledCompletely();
        }

        return MappingResult.PartiallyHandled(new Spring());
      }

      if (targetType == typeof(Hydro))
      {
        if (axisDataAxisElement.CounterBalancingSystem?.Hydro == null)
        {
          return MappingResult.HandledCompletely();
        }

        return MappingResult.PartiallyHandled(new Hydro());
      }

      // Only the seven types checked above are accepted; any other type argument throws.
      throw new NotSupportedException($"The type {targetType} is not supported.");
    }

    /// <summary>
    /// The method returns null when the axis data file is missing or no axis entry matches the
    /// context's axis number. Otherwise it returns that entry's AdditionalLoad.LoadReference.
    /// </summary>
    private string GetAdditionalLoadReference(IProcessorContext context)
    {
      if (!this.madaFiles.AxisData.File.Exists)
      {
        return null;
      }

      var axisNumber = context.GetAxisNumber();

      var axisDataAxis = this.madaFiles.AxisData.Data.DynDat.Axis.FirstOrDefault(x => x.Number == axisNumber);

      return axisDataAxis?.AdditionalLoad.LoadReference;
    }

    /// <summary>
    /// A null fromEkoDataFile throws ArgumentNullException. When robcor.dat is configured and
    /// exists, the result comes from fromRobcorDat applied to RobcorDat. Otherwise the method
    /// returns default(T).
    /// </summary>
    private T FromEkoGlobal<T>(Func<DeviceElement, T> fromEkoDataFile, Func<IRobcorDat, T> fromRobcorDat)
    {
      if (fromEkoDataFile == null)
      {
        throw new ArgumentNullException(nameof(fromEkoDataFile));
      }

      if (this.madaFiles.RobcorDat != null && this.madaFiles.RobcorDat.File.Exists)
      {
        return fromRobcorDat(this.RobcorDat);
      }
      
      return default(T);
    }
    
    /// <summary>
    /// For a non-nullable T the value is read directly, so a missing variable is handled however
    /// GetValue handles it. For a Nullable&lt;T&gt;, Contains is checked first and a missing
    /// variable yields null. Reference types such as string are not Nullable&lt;T&gt;, so they take
    /// the direct path.
    /// </summary>
    private T FromMachineDat<T>(string variableName)
    {
      if (Nullable.GetUnderlyingType(typeof(T)) == null)
      {
        return this.MachineDat.GetValue<T>(variableName);
      }

      if (this.MachineDat.Contains(variableName))
      {
        return this.MachineDat.GetValue<T>(variableName);
      }

      return default(T);
    }

    /// <summary>
    /// This is the per-axis form of the same rule: for a Nullable&lt;T&gt;, the existence check
    /// uses both the variable name and the axis number.
    /// </summary>
    private T FromMachineDat<T>(string variableName, int axisNumber)
    {
      if (Nullable.GetUnderlyingType(typeof(T)) == null)
      {
        return this.MachineDat.GetValue<T>(variableName, axisNumber);
      }

      if (this.MachineDat.Contains(variableName, axisNumber))
      {
        return this.MachineDat.GetValue<T>(variableName, axisNumber);
      }

      return default(T);
    }

    /// <summary>
    /// This applies the same nullable rule to values read from RobcorDat.
    /// </summary>
    private T FromRobcorDat<T>(string variableName)
    {
      if (Nullable.GetUnderlyingType(typeof(T)) == null)
      {
        return this.RobcorDat.GetValue<T>(variableName);
      }

      if (this.RobcorDat.Contains(variableName))
      {
        return this.RobcorDat.GetValue<T>(variableName);
      }

      return default(T);
    }

    /// <summary>
    /// For a nullable T, the existence check here uses only the variable name; the value is then
    /// read for the given axis.
    /// </summary>
    private T FromRobcorDat<T>(string variableName, int axisNumber)
    {
      if (Nullable.GetUnderlyingType(typeof(T)) == null)
      {
        return this.RobcorDat.GetValue<T>(variableName, axisNumber);
      }

      if (this.RobcorDat.Contains(variableName))
      {
        return this.RobcorDat.GetValue<T>(variableName, axisNumber);
      }

      return default(T);
    }

    /// <summary>
    /// Couplings with a zero numerator in their factor are dropped. Only couplings that actually
    /// link axes are returned.
    /// </summary>
    private IEnumerable<AxisCoupling> GetAxisCouplings(IProcessorContext context)
    {
      return this.MachineDat.GetAxisCouplings(context.GetAxisNumber()).Where(c => c.CouplingFactor.Numerator != 0);
    }

    /// <summary>
    /// The method returns null when the axis data file is missing or no entry matches the context's
    /// axis number.
    /// </summary>
    private AxisElement GetAxisDataElement(IProcessorContext context)
    {
      if (!this.madaFiles.AxisData.File.Exists)
      {
        return null;
      }

      var axisNumber = context.GetAxisNumber();
      return this.madaFiles.AxisData.Data.DynDat.Axis.FirstOrDefault(x => x.Number == axisNumber);
    }

    /// <summary>
    /// A slave drive takes its ID from its slave configuration, and a master drive resolves its ID
    /// through GetAxisId. A master without an ID returns null. The ID selects a config file name in
    /// NextGenDriveTech, and the method throws FileNotFoundException naming that file when
    /// madaFiles has no axis file for it.
    /// </summary>
    private AxisFile GetAxisFile(IProcessorContext context)
    {
      int axisId;

      if (context.IsSlaveDrive())
      {
        axisId = this.GetSlaveConfiguration(context).ID;
      }
      else
      {
        var axisIdNullable = this.GetAxisId(context.GetAxisNumber());
        if (!axisIdNullable.HasValue)
        {
          return null;
        }

        axisId = axisIdNullable.Value;
      }

      var axisFileName = this.madaFiles.NextGenDriveTech.Data.AxisConfig.GetAxis(axisId).ConfigFile;
      var axisFile = this.madaFiles.GetAxisFile(axisFileName);
      if (axisFile == null)
      {
        throw new FileNotFoundException(axisFileName);
      }

      return axisFile;
    }

    /// <summary>
    /// Robots look up "A{n}" directly. Other machines use the n-th axis identifier, so axis number
    /// 2 takes the second identifier. Axis number 0, or a number above the identifier count, throws
    /// IndexOutOfRangeException. The result is null when KrcAxes has no matching entry.
    /// </summary>
    private int? GetAxisId(int axisNumber)
    {
      if (this.IsRobot())
      {
        return this.madaFiles.KrcAxes.Data.Axes.GetAxis($"A{axisNumber}")?.ID;
      }

      var axisNames = this.GetAxisIdentifiers().ToArray();
      return this.madaFiles.KrcAxes.Data.Axes.GetAxis(axisNames[axisNumber - 1])?.ID;
    }

    private AxisType GetAxisType(IProcessorContext context)
    {
      int axisNumber = context.GetAxisNumber();
      if (!this.IsRobot())
      {
        // Add 6 for the $AXIS_TYPE array.
        // In machine.dat the axes 1-6 are reserved for the robot axes and
        // the external kinematic axes start at an offset of 6.
        axisNumber += 6;
      }
      // With this offset, external axis 2 reads $AXIS_TYPE at index 8. Robots use their axis
      // number unchanged.
      return this.FromMachineDat<AxisType>("$AXIS_TYPE", axisNumber);
    }

    /// <summary>
    /// Axes are looked up in KrcAxes as "A{n}" for robots and "E{n}" for other machines. A missing
    /// entry yields ControlType.Unknown instead of throwing.
    /// </summary>
    private ControlType GetAxisControlType(IProcessorContext context)
    {
      int axisNumber = context.GetAxisNumber();
      string axisName = this.IsRobot() ? $"A{axisNumber}" : $"E{axisNumber}";
      KrcAxesAxisElement element = this.madaFiles.KrcAxes.Data.Axes.GetAxis(axisName);
      if (null == element)
      {
        return ControlType.Unknown;
      }

      return element.GetControlType();
    }

    /// <summary>
    /// $BRK_DEL is used when machine.dat contains it; otherwise the value of $BRK_DEL_PRO is read.
    /// </summary>
    private int? GetBrakeDelPro()
    {
      if (this.MachineDat.Contains("$BRK_DEL"))
      {
        return this.FromMachineDat<int>("$BRK_DEL");
      }

      return this.FromMachineDat<int>("$BRK_DEL_PRO");
    }

    private string GetCtrlHdFtcFileName(IProcessorContext context)
    {
      // The path is relative and uses backslashes, so axis 3 gives Mada\NGAxis\CtrlA3_HDFTC.xml.
      return $"Mada\\NGAxis\\CtrlA{context.GetAxisNumber()}_HDFTC.xml";
    }

    /// <summary>
    /// The method returns null when the gain table file is missing. Otherwise it registers the file
    /// under the name CtrlGainTab.bin and passes OpenRead as a method group, so no stream is opened
    /// here.
    /// </summary>
    private FileReference GetCtrlGainTab()
    {
      if (!this.madaFiles.CtrlGainTab.Exists)
      {
        return null;
      }

      return this.filesCatalog.Add("CtrlGainTab.bin", this.madaFiles.CtrlGainTab.OpenRead);
    }

    /// <summary>
    /// When robcor.dat exists, the method completes with a fixed damper adaption table path.
    /// Otherwise it reports the mapping as not handled.
    /// </summary>
    private MappingResult GetDamperAdaptionTablePath(IProcessorContext context)
    {
      if (this.madaFiles.RobcorDat != null && this.madaFiles.RobcorDat.File.Exists)
      {
        return MappingResult.HandledCompletely("Config/User/Common/Mada/DampTab.bin");
      }

      return MappingResult.NotHandled();
    }
  }
}
