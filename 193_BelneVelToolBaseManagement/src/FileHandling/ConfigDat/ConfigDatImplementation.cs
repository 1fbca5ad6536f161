/*
 * Wraps a parsed KRL config data model and exposes its tool, base, machine,
 * load-data-determination and joint-device arrays as getters and setters with 1-based indices.
 * EnsureVariables looks up the arrays once and caches them in fields, and every public accessor
 * calls it first. The resize methods either clear that cache flag or re-read the arrays they
 * rebuilt. Resizing goes through CorrectArraySize, which adds default presets to the module's
 * declaration list or removes trailing ones. Object identifiers are stored in GEOMETRY strings as
 * "ObjectId = <id>" and parsed back with a regex.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.Interfaces.CodeGeneration;
using BelneVel.CoreUtil.Logging;
using BelneVel.Krl;
using BelneVel.Krl.CodeGeneration;
using BelneVel.Krl.CodeGeneration.KrlDataTypes;
using BelneVel.Krl.CodeGeneration.PredefinedDataTypes;
using PredefinedDataTypes = BelneVel.Krl.CodeGeneration.PredefinedDataTypes;
using BelneVel.ToolBaseManagement.FileHandling.IntermediateModel;

namespace BelneVel.ToolBaseManagement.FileHandling.ConfigDat
{
    /// <summary>
    /// A class that wraps a config.dat file.
    /// </summary>
    public partial class ConfigDatImplementation : IConfigDat
    {
        #region Fields

        /// <summary>
        /// Fixed length of JOINT_DEVICE, entries 1 to 32. It is also the base count GetBasesSize
        /// falls back to when MAX_BASE is absent.
        /// </summary>
        private const int MaxNumberOfEoDrivers = 32;

        /// <summary>
        /// Second dimension of the TOOL_NAME, BASE_NAME and LOAD_NAME char arrays, the size of
        /// JOINT_DEVICE_T's NAME member, and the cut-off length Trim applies to names before they
        /// are stored.
        /// </summary>
        private const int NameSize = 24;
        /// <summary>
        /// Lower bound for the machine-related NAME and PARENT struct members;
        /// UpdateStructsWithMachineRelation never makes them shorter than this.
        /// </summary>
        private const int ExtendedNameSize = 39;

        /// <summary>
        /// The format for linking an id to a string.
        /// </summary>
        private const string ObjectIdFormatterString = "ObjectId = {0}";

        /// <summary>
        /// Cached array references filled by EnsureVariables. A field stays null when the lookup
        /// finds no such variable. The joint-device and load-determination code checks for null
        /// before use; most core accessors index the field directly.
        /// </summary>
        private KrlArrayClass<PredefinedDataTypes.KrlFrameClass> baseDataArray;
        private KrlCharArrayClass baseNameArray;
        private KrlArrayClass<KrlEnumerationClass> baseTypeArray;

        /// <summary>
        /// Cached base Declarations with the index as key.
        /// </summary>
        private Dictionary<int, DeclArrayPreset> cachedBaseDeclarations;

        /// <summary>
        /// Cached machine Declarations with the index as key.
        /// </summary>
        private Dictionary<int, DeclArrayPreset> cachedMachineDeclarations;

        /// <summary>
        /// Cached tool Declarations with the index as key.
        /// </summary>
        private Dictionary<int, DeclArrayPreset> cachedToolDeclarations;
        private KrlArrayClass<KrlStructClass> jointDeviceArray;
        private KrlArrayClass<KrlIntegerClass> jointDeviceIndexArray;
        private KrlArrayClass<KrlStructClass> machineDefArray;
        private KrlArrayClass<KrlStructClass> machineFrameDatArray;
        private KrlArrayClass<KrlStructClass> machineToolDatArray;
        private KrlArrayClass<PredefinedDataTypes.KrlFrameClass> toolDataArray;
        private KrlArrayClass<KrlStructClass> toolLoadData;
        private KrlArrayClass<KrlEnumerationClass> toolLoadMode;
        private KrlCharArrayClass toolLoadName;
        private KrlArrayClass<KrlEnumerationClass> toolLoadResult;
        private KrlCharArrayClass toolNameArray;
        private KrlArrayClass<KrlEnumerationClass> toolType;
        /// <summary>
        /// Set true once EnsureVariables has cached the references. SetToolsBasesSize clears it
        /// after resizing so the next accessor reads the rebuilt arrays again.
        /// </summary>
        private bool variablesInitialized;

        /// <summary>
        /// Captures an optional minus sign and the digits after "ObjectId", with any spacing around
        /// the equals sign. For example, "ObjectId = -7" yields "-7".
        /// </summary>
        private readonly Regex idRegex = new Regex(@"ObjectId\s*=\s*(?<ID>-?\d*)");

        #endregion Fields

        #region Constructors

        public ConfigDatImplementation(IKrlDatModel configDatModel)
        {
            // Only stores the model. No variable is read until the first accessor triggers
            // EnsureVariables.
            this.ConfigDat = configDatModel;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the model that is wrapped by this class.
        /// </summary>
        public IKrlDatModel ConfigDat { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Gets the size of Bases arrays.
        /// </summary>
        /// <returns>
        /// The size.
        /// </returns>
        public int GetBasesSize()
        {
            // Reads MAX_BASE from the file, or uses 32 when the variable is missing, so the base
            // loops still have a bound.
            return this.ConfigDat.GetVariable<KrlIntegerClass>("MAX_BASE")?.Value ?? MaxNumberOfEoDrivers;
        }

        /// <summary>
        /// Gets the size of Tool arrays.
        /// </summary>
        /// <returns>
        /// The size.
        /// </returns>
        public int GetToolsSize()
        {
            // Reads MAX_TOOL, or uses 16 when the variable is missing.
            return this.ConfigDat.GetVariable<KrlIntegerClass>("MAX_TOOL")?.Value ?? 16;
        }

        /// <summary>
        /// Sets the size of Tool and Base arrays.
        /// </summary>
        /// <param name="toolsSize">
        /// The number of tools.
        /// </param>
        /// <param name="basesSize">
        /// The number of bases.
        /// </param>
        public void SetToolsBasesSize(int toolsSize, int basesSize)
        {
            // Returns early only when both MAX_ counts and the actual MACHINE_TOOL_DAT and
            // MACHINE_FRAME_DAT lengths already equal the requested sizes. A file whose counts
            // agree but whose arrays have other lengths is still resized.
            if (toolsSize == this.GetToolsSize() && basesSize == this.GetBasesSize() && toolsSize == this.GetMachineToolDatArrayLength() && basesSize == this.GetMachineFrameDatArrayLength())
            {
                return;
            }

            // Resizing replaces preset declarations, so the cached references may be stale.
            // Clearing the flag makes the next EnsureVariables call fetch them again.
            this.UpdateSize(toolsSize, basesSize);
            this.variablesInitialized = false;
        }

        /// <summary>
        /// Sets the size of Load arrays.
        /// </summary>
        /// <param name="size">
        /// The number of load.
        /// </param>
        public void SetLoadDataDeterminationSize(int size)
        {
            // EnsureVariables runs first so the load fields reflect the file.
            // EnsureLoadDataVariables then creates only the arrays whose fields are still null.
            this.EnsureVariables();

            bool somethingChanged = this.EnsureLoadDataVariables(size);

            Module model = (Module)this.ConfigDat.ContainedModel;

            // The first member name of each enum type becomes the preset value for newly added
            // LOAD_MODE and LOAD_RESULT entries. Each lookup creates a temporary declaration,
            // which is removed below.
            ConstantEnum types = new ConstantEnum(this.ConfigDat.CreateEnumFromType(@"LDD_MODE_T", "dummyLoadModeType", true).GetMemberNames().First());
            ConstantEnum results = new ConstantEnum(this.ConfigDat.CreateEnumFromType(@"LDD_RESULT_T", "dummyLoadResultType", true).GetMemberNames().First());

            // The non-short-circuit | makes all three arrays get resized even after an earlier one
            // reports a change. LOAD_NAME is two-dimensional: size rows of NameSize characters,
            // each new row preset to an empty string.
            somethingChanged |= CorrectArraySize(model, "LOAD_NAME", new ConstantString(string.Empty), size, NameSize) |
                                CorrectArraySize(model, "LOAD_MODE", types, size) |
                                CorrectArraySize(model, "LOAD_RESULT", results, size);

            // remove stump
            model.RemoveDeclaration(model.GetDeclaration("dummyLoadModeType"));
            // Drops the temporary enum declarations again so they are not left in the file.
            model.RemoveDeclaration(model.GetDeclaration("dummyLoadResultType"));

            // MAX_LOAD is written unconditionally, so it always equals the size just applied to
            // the arrays.
            this.ConfigDat.SetVariable("MAX_LOAD", size);

            // A refresh is requested only after a structural change, and only when the model is a
            // KrlModuleModelManager.
            if (somethingChanged)
            {
                if (this.ConfigDat is KrlModuleModelManager moduleModelManager)
                {
                    moduleModelManager.RefreshDictonaries();
                }
            }

            // The three load arrays are re-read directly instead of clearing variablesInitialized,
            // because they may just have been created or resized.
            this.toolLoadName = this.ConfigDat.GetVariable<KrlCharArrayClass>("LOAD_NAME");
            this.toolLoadMode = this.ConfigDat.GetVariable<KrlArrayClass<KrlEnumerationClass>>("LOAD_MODE");
            this.toolLoadResult = this.ConfigDat.GetVariable<KrlArrayClass<KrlEnumerationClass>>("LOAD_RESULT");
        }

        /// <summary>
        /// Creates the joint-device types and arrays when they are missing. It then resizes
        /// JOINT_DEVICE_INDEX to the current base count, filling new entries with -1.
        /// </summary>
        public void UpdateJointDeviceIndexSize()
        {
            this.EnsureVariables();

            bool somethingChanged = this.EnsureJointVariables();

            Module model = (Module)this.ConfigDat.ContainedModel;
            // Example: with MAX_BASE at 32 and presets present up to index 24, entries 25 to 32
            // are added with the value -1.
            somethingChanged |= CorrectArraySize(model, "JOINT_DEVICE_INDEX", new ConstantInteger(-1), this.GetBasesSize());

            if (somethingChanged)
            {
                if (this.ConfigDat is KrlModuleModelManager moduleModelManager)
                {
                    moduleModelManager.RefreshDictonaries();
                }
            }

            this.jointDeviceIndexArray = this.ConfigDat.GetVariable<KrlArrayClass<KrlIntegerClass>>("JOINT_DEVICE_INDEX");
        }

        /// <summary>
        /// JOINT_DEVICE always holds 32 entries whatever the base count; its size is not taken from
        /// MAX_BASE.
        /// </summary>
        public void UpdateJointDeviceSize()
        {
            this.EnsureVariables();

            bool somethingChanged = this.EnsureJointVariables();

            Module model = (Module)this.ConfigDat.ContainedModel;
            // Defaults for newly added JOINT_DEVICE entries: NAME " ", OFFSET 0.0 and AXIS_INDEX
            // -1.
            Aggregate strucAggregate = new Aggregate();
            strucAggregate.Components.Add(new AggregateComponent("NAME", new ConstantString(" ")));
            strucAggregate.Components.Add(new AggregateComponent("OFFSET", new ConstantReal(0.0)));
            strucAggregate.Components.Add(new AggregateComponent("AXIS_INDEX", new ConstantInteger(-1)));

            somethingChanged |= CorrectArraySize(model, "JOINT_DEVICE", new ConstantAggregate(strucAggregate), MaxNumberOfEoDrivers);

            if (somethingChanged)
            {
                if (this.ConfigDat is KrlModuleModelManager moduleModelManager)
                {
                    moduleModelManager.RefreshDictonaries();
                }
            }

            // Re-read after a possible create or resize so later setters use the current array.
            this.jointDeviceArray = this.ConfigDat.GetVariable<KrlArrayClass<KrlStructClass>>("JOINT_DEVICE");
        }

        /// <summary>
        /// Does nothing when JOINT_DEVICE_INDEX is absent. baseNumber is a 1-based KRL index and is
        /// not range-checked here.
        /// </summary>
        public void SetJointDeviceIndex(int baseNumber, int jointDeviceIndex)
        {
            this.EnsureVariables();
            if (this.jointDeviceIndexArray is null)
            {
                return;
            }

            this.jointDeviceIndexArray[baseNumber].SetValue(jointDeviceIndex);
        }

        /// <summary>
        /// Writes all three members of one 1-based JOINT_DEVICE entry. It returns silently when the
        /// array does not exist, so callers should run UpdateJointDeviceSize first.
        /// </summary>
        public void SetJointDevice(int index, string name, double offset, int axis)
        {
            this.EnsureVariables();

            if (this.jointDeviceArray is null)
            {
                return;
            }

            var struc = this.jointDeviceArray[index];
            ((KrlCharArrayClass)struc["NAME"]).SetString(name);
            ((KrlRealClass)struc["OFFSET"]).SetValue(offset);
            ((KrlIntegerClass)struc["AXIS_INDEX"]).SetValue(axis);
        }

        /// <summary>
        /// Clears the base data.
        /// </summary>
        public void ClearBaseData()
        {
            this.EnsureVariables();

            // Runs over bases 1 to MAX_BASE. Each base gets an empty name, type #NONE, a zero
            // frame and a reset MACHINE_FRAME_DAT entry.
            for (int i = 1; i <= this.GetBasesSize(); i++)
            {
                this.baseNameArray.SetString(string.Empty, i);
                this.baseTypeArray[i].SetValue("#NONE");
                this.baseDataArray[i] = ToKrlFrame(Frame.Zero);
                var machineFrame = this.machineFrameDatArray[i];
                ((KrlIntegerClass)machineFrame["MACH_DEF_INDEX"]).SetValue(0);
                ((KrlCharArrayClass)machineFrame["PARENT"]).SetString(string.Empty);
                ((KrlCharArrayClass)machineFrame["GEOMETRY"]).SetString(string.Empty);

                // SetBaseIdentifier(null) stores an empty GEOMETRY. SetMachineFrameDat(null)
                // resets MACH_DEF_INDEX to 0 and PARENT and GEOMETRY to empty.
                this.SetBaseIdentifier(i, null);
                this.SetMachineFrameDat(i, null);
            }
        }

        /// <summary>
        /// Resets the optional external-offset arrays. Each base's JOINT_DEVICE_INDEX becomes -1,
        /// and all 32 JOINT_DEVICE entries get an empty name, zero offset and axis -1.
        /// </summary>
        public void ClearExternalOffsetData()
        {
            this.EnsureVariables();

            int numberOfBases = this.GetBasesSize();
            // Each array has its own try block. An exception is logged and ends that loop, but the
            // other array is still reset.
            if (this.jointDeviceIndexArray != null)
            {
                try
                {
                    for (int i = 1; i <= numberOfBases; i++)
                    {
                        this.jointDeviceIndexArray[i].SetValue(-1);
                    }
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError(ex);
                }
            }

            if (this.jointDeviceArray != null)
            {
                try
                {
                    for (int i = 1; i <= MaxNumberOfEoDrivers; i++)
                    {
                        var struc = this.jointDeviceArray[i];
                        ((KrlCharArrayClass)struc["NAME"]).SetString(string.Empty);
                        ((KrlRealClass)struc["OFFSET"]).SetValue(0.0);
                        ((KrlIntegerClass)struc["AXIS_INDEX"]).SetValue(-1);
                    }
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError(ex);
                }
            }
        }

        /// <summary>
        /// Clears the machine data.
        /// </summary>
        public void ClearMachineData()
        {
            this.EnsureVariables();

            // Bounded by the actual MACHINE_DEF length, not by MAX_MACHINES.
            for (int i = 1; i <= this.machineDefArray.Length; i++)
            {
                this.SetMachineDef(i, Machine.Empty);
            }
        }

        /// <summary>
        /// Clears the tool data.
        /// </summary>
        public void ClearToolData()
        {
            this.EnsureVariables();

            // Runs over tools 1 to MAX_TOOL. Besides name, type #NONE and a zero frame, it also
            // resets each tool's load data, identifier and MACHINE_TOOL_DAT entry.
            for (int i = 1; i <= this.GetToolsSize(); i++)
            {
                this.toolNameArray.SetString(string.Empty, i);
                this.toolType[i].SetValue("#NONE");
                this.toolDataArray[i] = ToKrlFrame(Frame.Zero);

                this.SetToolLoadData(i, LoadData.Empty);
                this.SetToolIdentifier(i, null);
                this.SetMachineToolDat(i, Machine.Empty);
            }
        }

        /// <summary>
        /// Clears the load data determination data.
        /// </summary>
        public void ClearLoadDataDeterminationData()
        {
            this.EnsureVariables();

            // Bounded by the tool count from MAX_TOOL, not by MAX_LOAD. The setters index
            // LOAD_NAME, LOAD_MODE and LOAD_RESULT directly, so those arrays must exist.
            for (int i = 1; i <= this.GetToolsSize(); i++)
            {
                this.SetToolLoadName(i, string.Empty);
                this.SetToolLoadMode(i, LoadDataMode.Default);
                this.SetToolLoadResult(i, LoadDataResult.Default);
            }
        }

        /// <summary>
        /// Gets the base data.
        /// </summary>
        /// <param name="baseNumber">
        /// The base number.
        /// </param>
        /// <returns>
        /// The base frame data.
        /// </returns>
        public Frame GetBaseData(int baseNumber)
        {
            this.EnsureVariables();
            // ToFrame copies the six components into a new Frame, so changing the result does not
            // alter the model.
            return ToFrame(this.baseDataArray[baseNumber]);
        }

        /// <summary>
        /// Gets the base identifier.
        /// </summary>
        /// <param name="baseNumber">
        /// The base number.
        /// </param>
        /// <returns>
        /// The base identifier.
        /// </returns>
        public string GetBaseIdentifier(int baseNumber)
        {
            this.EnsureVariables();

            // The identifier lives in the GEOMETRY member of the base's MACHINE_FRAME_DAT entry.
            // GetId strips the "ObjectId =" wrapper.
            var stuc = this.machineFrameDatArray[baseNumber];
            return this.GetId(((KrlCharArrayClass)stuc["GEOMETRY"]).GetString());
        }

        /// <summary>
        /// Gets the base name.
        /// </summary>
        /// <param name="baseNumber">
        /// The base number.
        /// </param>
        /// <returns>
        /// The base name.
        /// </returns>
        public string GetBaseName(int baseNumber)
        {
            this.EnsureVariables();
            return this.baseNameArray.GetString(baseNumber);
        }

        /// <summary>
        /// Gets the base type.
        /// </summary>
        /// <param name="baseNumber">
        /// The base number.
        /// </param>
        /// <returns>
        /// The base type.
        /// </returns>
        public string GetBaseType(int baseNumber)
        {
            this.EnsureVariables();
            return this.baseTypeArray[baseNumber].GetValue();
        }

        /// <summary>
        /// Gets a machine.
        /// </summary>
        /// <param name="machineIndex">
        /// The machine index.
        /// </param>
        /// <returns>
        /// The machine.
        /// </returns>
        public Machine GetMachineDef(int machineIndex)
        {
            this.EnsureVariables();

            // An index below 1 or above the array length returns null instead of throwing.
            if (this.machineDefArray.Length < machineIndex || machineIndex <= 0)
            {
                return null;
            }

            var machineStruct = this.machineDefArray[machineIndex];

            string name = ((KrlCharArrayClass)machineStruct["NAME"]).GetString();
            int koopKrcIndex = (int)((KrlIntegerClass)machineStruct["COOP_KRC_INDEX"]).GetValue();
            Frame root = ToFrame((KrlFrameClass)machineStruct["ROOT"]);
            // Enum.Parse is case-sensitive here and throws when the stored MECH_TYPE text is not a
            // MechType name.
            MechType mechType = (MechType)Enum.Parse(typeof(MechType), ((KrlEnumerationClass)machineStruct["MECH_TYPE"]).GetValue());
            var identifier = this.GetId(((KrlCharArrayClass)machineStruct["GEOMETRY"]).GetString());

            Machine machine = new Machine
            {
                Index = machineIndex,
                Name = name,
                KoopKrcIndex = koopKrcIndex,
                Root = root,
                MechType = mechType,
                Identifier = identifier,
            };

            return machine;
        }

        /// <summary>
        /// Gets the machine frame DAT from a base.
        /// </summary>
        /// <param name="baseNumber">
        /// The base number.
        /// </param>
        /// <returns>
        /// The machine index.
        /// </returns>
        public int GetMachineFrameDat(int baseNumber)
        {
            this.EnsureVariables();

            // An out-of-range base number returns 0, the same index that SetMachineFrameDat(null)
            // writes for "no machine".
            if (this.machineFrameDatArray.Length < baseNumber || baseNumber < 1)
            {
                return 0;
            }

            return (int)((KrlIntegerClass)this.machineFrameDatArray[baseNumber]["MACH_DEF_INDEX"]).GetValue();
        }

        /// <summary>
        /// Gets the machine tool DAT from a tool.
        /// </summary>
        /// <param name="toolNumber">
        /// The tool number.
        /// </param>
        /// <returns>
        /// The machine index.
        /// </returns>
        public int GetMachineToolDat(int toolNumber)
        {
            this.EnsureVariables();

            // An out-of-range tool number also returns 0 rather than throwing.
            if (this.machineToolDatArray.Length < toolNumber || toolNumber < 1)
            {
                return 0;
            }

            return (int)((KrlIntegerClass)this.machineToolDatArray[toolNumber]["MACH_DEF_INDEX"]).GetValue();
        }

        public int GetMaxMachines()
        {
            // Reads MAX_MACHINES, or uses 16 when the variable is missing.
            return this.ConfigDat.GetVariable<KrlIntegerClass>("MAX_MACHINES")?.Value ?? 16;
        }

        /// <summary>
        /// Gets the tool data.
        /// </summary>
        /// <param name="toolNumber">
        /// The tool number.
        /// </param>
        /// <returns>
        /// The tool data.
        /// </returns>
        public Frame GetToolData(int toolNumber)
        {
            this.EnsureVariables();

            return ToFrame(this.toolDataArray[toolNumber]);
        }

        /// <summary>
        /// Gets the tool identifier.
        /// </summary>
        /// <param name="toolNumber">
        /// The tool number.
        /// </param>
        /// <returns>
        /// The tool identifier.
        /// </returns>
        public string GetToolIdentifier(int toolNumber)
        {
            this.EnsureVariables();

            var stuc = this.machineToolDatArray[toolNumber];
            return this.GetId(((KrlCharArrayClass)stuc["GEOMETRY"]).GetString());
        }

        /// <summary>
        /// Gets the tool load data.
        /// </summary>
        /// <param name="toolNumber">
        /// The tool number.
        /// </param>
        /// <returns>
        /// The tool load data.
        /// </returns>
        public LoadData GetToolLoadData(int toolNumber)
        {
            this.EnsureVariables();

            // Reads M, the CM frame, and X, Y, Z of J from one LOAD_DATA struct. The resulting
            // Inertia frame carries only X, Y and Z; its A, B and C keep their defaults.
            double mass = (double)((KrlRealClass)this.toolLoadData[toolNumber]["M"]).GetValue();

            Frame massCenterPoint = ToFrame((KrlFrameClass)this.toolLoadData[toolNumber]["CM"]);

            KrlStructClass inertiaStruct = (KrlStructClass)this.toolLoadData[toolNumber]["J"];
            Frame inertia = new Frame
            {
                X = (double)((KrlRealClass)inertiaStruct["X"]).GetValue(),
                Y = (double)((KrlRealClass)inertiaStruct["Y"]).GetValue(),
                Z = (double)((KrlRealClass)inertiaStruct["Z"]).GetValue()
            };

            LoadData loadData = new LoadData
            {
                Mass = mass,
                MassCenterPoint = massCenterPoint,
                Inertia = inertia
            };

            return loadData;
        }

        /// <summary>
        /// Gets the tool load mode.
        /// </summary>
        /// <param name="toolNumber">
        /// The tool number.
        /// </param>
        /// <returns>
        /// The tool load mode.
        /// </returns>
        public LoadDataMode GetToolLoadMode(int toolNumber)
        {
            this.EnsureVariables();

            // A missing LOAD_MODE array and text that is not a LoadDataMode name (case ignored)
            // both yield LoadDataMode.Default.
            if (this.toolLoadMode == null || !Enum.TryParse(this.toolLoadMode[toolNumber].GetValue(), true, out LoadDataMode mode))
            {
                return LoadDataMode.Default;
            }

            return mode;
        }

        /// <summary>
        /// Gets the tool load result.
        /// </summary>
        /// <param name="toolNumber">
        /// The tool number.
        /// </param>
        /// <returns>
        /// The tool load result.
        /// </returns>
        public LoadDataResult GetToolLoadResult(int toolNumber)
        {
            this.EnsureVariables();

            // Same fallback as the load mode: a missing array or unparsable text gives
            // LoadDataResult.Default.
            if (this.toolLoadResult == null || !Enum.TryParse(this.toolLoadResult[toolNumber].GetValue(), true, out LoadDataResult result))
            {
                return LoadDataResult.Default;
            }

            return result;
        }

        /// <summary>
        /// Gets the tool load name.
        /// </summary>
        /// <param name="toolNumber">
        /// The tool number.
        /// </param>
        /// <returns>
        /// The tool load name.
        /// </returns>
        public string GetToolLoadName(int toolNumber)
        {
            this.EnsureVariables();
            // Returns null when LOAD_NAME does not exist, unlike GetToolName, which indexes its
            // array unconditionally.
            return this.toolLoadName?.GetString(toolNumber);
        }

        /// <summary>
        /// Gets the tool name.
        /// </summary>
        /// <param name="toolNumber">
        /// The tool number.
        /// </param>
        /// <returns>
        /// The tool name.
        /// </returns>
        public string GetToolName(int toolNumber)
        {
            this.EnsureVariables();
            return this.toolNameArray.GetString(toolNumber);
        }

        /// <summary>
        /// Gets the tool type.
        /// </summary>
        /// <param name="toolNumber">
        /// The tool number.
        /// </param>
        /// <returns>
        /// The tool type.
        /// </returns>
        public string GetToolType(int toolNumber)
        {
            this.EnsureVariables();
            return this.toolType[toolNumber].GetValue();
        }

        /// <summary>
        /// Gets the md5 checksum based on the machine and data.
        /// </summary>
        /// <returns>
        /// The MD5 checksum.
        /// </returns>
        public string GetToolBaseChecksum()
        {
            this.EnsureVariables();
            Module model = (Module)this.ConfigDat.ContainedModel;

            // Writes the tool count, the tool arrays, the base count, the base arrays and
            // MACHINE_DEF as KRL text into memory, in this fixed order. Reordering or adding lines
            // changes every checksum previously produced.
            using (MemoryStream stream = new MemoryStream())
            using (StreamWriter writer = new StreamWriter(stream))
            using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
            {
                // Calculate a checksum based on the MACHINE_*_DAT declarations and def
                writer.WriteLine(this.GetToolsSize());
                WriteArray(writer, model, "TOOL_NAME");
                WriteArray(writer, model, "TOOL_DATA");
                WriteArray(writer, model, "LOAD_DATA");
                WriteArray(writer, model, "TOOL_TYPE");
                WriteArray(writer, model, "MACHINE_TOOL_DAT");

                writer.WriteLine(this.GetBasesSize());
                WriteArray(writer, model, "BASE_NAME");
                WriteArray(writer, model, "BASE_DATA");
                WriteArray(writer, model, "BASE_TYPE");
                WriteArray(writer, model, "MACHINE_FRAME_DAT");

                WriteArray(writer, model, "MACHINE_DEF");

                // Flush moves the StreamWriter's buffered text into the stream before it is
                // rewound. Without it, the hash would miss the unflushed part.
                writer.Flush();
                stream.Position = 0;
                var hashByteArray = md5.ComputeHash(stream);
                System.Text.StringBuilder checksum = new StringBuilder();
                // Each of the 16 MD5 bytes becomes two uppercase hex digits, which gives a
                // 32-character string.
                for (int i = 0; i < hashByteArray.Length; i++)
                {
                    checksum.Append(hashByteArray[i].ToString("X2"));
                }

                return checksum.ToString();
            }
        }

        /// <summary>
        /// Sets the base data.
        /// </summary>
        /// <param name="baseNumber">
        /// The base number.
        /// </param>
        /// <param name="frame">
        /// The base frame data.
        /// </param>
        public void SetBaseData(int baseNumber, Frame frame)
        {
            this.EnsureVariables();
            // Replaces the array element with a new KRL frame built from the six components.
            this.baseDataArray[baseNumber] = ToKrlFrame(frame);
        }

        /// <summary>
        /// Sets the base identifier.
        /// </summary>
        /// <param name="baseNumber">
        /// The base number.
        /// </param>
        /// <param name="identifier">
        /// The identifier.
        /// </param>
        public void SetBaseIdentifier(int baseNumber, string identifier)
        {
            this.EnsureVariables();

            var stuc = this.machineFrameDatArray[baseNumber];
            ((KrlCharArrayClass)stuc["GEOMETRY"]).SetString(identifier == null ? string.Empty : string.Format(ObjectIdFormatterString, identifier));
        }

        /// <summary>
        /// Sets the base name.
        /// </summary>
        /// <param name="baseNumber">
        /// The base number.
        /// </param>
        /// <param name="name">
        /// The base name.
        /// </param>
        public void SetBaseName(int baseNumber, string name)
        {
            this.EnsureVariables();
            // Names longer than 24 characters are shortened by Trim; a null name is passed on as
            // null.
            this.baseNameArray.SetString(Trim(name, NameSize), baseNumber);
        }

        /// <summary>
        /// Sets the base type.
        /// </summary>
        /// <param name="baseNumber">
        /// The base number.
        /// </param>
        /// <param name="baseType">
        /// The base type.
        /// </param>
        public void SetBaseType(int baseNumber, string baseType)
        {
            this.EnsureVariables();

            // The type text is stored as given, for example "#NONE", the value ClearBaseData
            // writes.
            this.baseTypeArray[baseNumber].SetValue(baseType);
        }

        /// <summary>
        /// Sets a machine in the machine def array.
        /// </summary>
        /// <param name="machineIndex">
        /// The machine index.
        /// </param>
        /// <param name="machine">
        /// The machine.
        /// </param>
        public void SetMachineDef(int machineIndex, Machine machine)
        {
            this.EnsureVariables();

            var machineStruct = this.machineDefArray[machineIndex];
            ((KrlCharArrayClass)machineStruct["NAME"]).SetString(machine.Name);
            ((KrlIntegerClass)machineStruct["COOP_KRC_INDEX"]).SetValue(machine.KoopKrcIndex);
            // ROOT is written as six values in the order X, Y, Z, A, B, C, the same order ToFrame
            // reads.
            machineStruct.SetValue("ROOT", new[] { machine.Root.X, machine.Root.Y, machine.Root.Z, machine.Root.A, machine.Root.B, machine.Root.C });
            ((KrlEnumerationClass)machineStruct["MECH_TYPE"]).SetValue(machine.MechType.ToString());

            // A null Name gives an empty PARENT; any other Name parents the machine to WORLD.
            if (machine.Name == null)
            {
                ((KrlCharArrayClass)machineStruct["PARENT"]).SetString(string.Empty);
            }
            else
            {
                ((KrlCharArrayClass)machineStruct["PARENT"]).SetString("WORLD");
            }

            // Uses the same "ObjectId = <id>" format as base and tool identifiers, so
            // GetMachineDef can read it back through GetId.
            string machineIdentifier = machine.Identifier;
            ((KrlCharArrayClass)machineStruct["GEOMETRY"]).SetString(machineIdentifier == null ? string.Empty : string.Format(ObjectIdFormatterString, machineIdentifier));
        }

        /// <summary>
        /// Sets a machine in the machine tool dat array.
        /// </summary>
        /// <param name="toolNumber">
        /// The tool number.
        /// </param>
        /// <param name="machine">
        /// The machine.
        /// </param>
        public void SetMachineToolDat(int toolNumber, Machine machine)
        {
            this.EnsureVariables();

            // Writes only MACH_DEF_INDEX and PARENT. GEOMETRY is set separately by
            // SetToolIdentifier.
            var machineStruct = this.machineToolDatArray[toolNumber];
            ((KrlIntegerClass)machineStruct["MACH_DEF_INDEX"]).SetValue(machine.Index);
            ((KrlCharArrayClass)machineStruct["PARENT"]).SetString(machine.Name);
        }

        /// <summary>
        /// Sets a machine in the machine frame dat array.
        /// </summary>
        /// <param name="baseNumber">
        /// The base number.
        /// </param>
        /// <param name="machine">
        /// The machine.
        /// </param>
        public void SetMachineFrameDat(int baseNumber, Machine machine)
        {
            this.EnsureVariables();

            var machineStruct = this.machineFrameDatArray[baseNumber];
            // A null machine resets all three members, including GEOMETRY. A machine whose Name is
            // null is parented to WORLD, the reverse of SetMachineDef.
            if (machine == null)
            {
                ((KrlIntegerClass)machineStruct["MACH_DEF_INDEX"]).SetValue(0);
                ((KrlCharArrayClass)machineStruct["PARENT"]).SetString(string.Empty);
                ((KrlCharArrayClass)machineStruct["GEOMETRY"]).SetString(string.Empty);
            }
            else
            {
                ((KrlIntegerClass)machineStruct["MACH_DEF_INDEX"]).SetValue(machine.Index);
                ((KrlCharArrayClass)machineStruct["PARENT"]).SetString(machine.Name ?? "WORLD");
            }
        }

        /// <summary>
        /// Sets the tool data.
        /// </summary>
        /// <param name="toolNumber">
        /// The tool number.
        /// </param>
        /// <param name="frame">
        /// The tool frame data.
        /// </param>
        public void SetToolData(int toolNumber, Frame frame)
        {
            this.EnsureVariables();
            this.toolDataArray[toolNumber] = ToKrlFrame(frame);
        }

        /// <summary>
        /// Sets the tool identifier.
        /// </summary>
        /// <param name="toolNumber">
        /// The tool number.
        /// </param>
        /// <param name="identifier">
        /// The identifier.
        /// </param>
        public void SetToolIdentifier(int toolNumber, string identifier)
        {
            this.EnsureVariables();

            var stuc = this.machineToolDatArray[toolNumber];
            ((KrlCharArrayClass)stuc["GEOMETRY"]).SetString(identifier == null ? string.Empty : string.Format(ObjectIdFormatterString, identifier));
        }

        /// <summary>
        /// Sets the tool load data.
        /// </summary>
        /// <param name="toolNumber">
        /// The tool number.
        /// </param>
        /// <param name="loadData">
        /// The tool load data.
        /// </param>
        public void SetToolLoadData(int toolNumber, LoadData loadData)
        {
            this.EnsureVariables();

            ((KrlRealClass)this.toolLoadData[toolNumber]["M"]).SetValue(loadData.Mass);

            // CM is changed in place through the struct member instead of being replaced, unlike
            // the frames written by SetToolData.
            var frame = (KrlFrameClass)this.toolLoadData[toolNumber]["CM"];
            frame.X = loadData.MassCenterPoint.X;
            frame.Y = loadData.MassCenterPoint.Y;
            frame.Z = loadData.MassCenterPoint.Z;
            frame.A = loadData.MassCenterPoint.A;
            frame.B = loadData.MassCenterPoint.B;
            frame.C = loadData.MassCenterPoint.C;

            KrlStructClass inertiaStruct = (KrlStructClass)this.toolLoadData[toolNumber]["J"];
            ((KrlRealClass)inertiaStruct["X"]).SetValue(loadData.Inertia.X);
            ((KrlRealClass)inertiaStruct["Y"]).SetValue(loadData.Inertia.Y);
            ((KrlRealClass)inertiaStruct["Z"]).SetValue(loadData.Inertia.Z);
        }

        /// <summary>
        /// Sets the tool load mode.
        /// </summary>
        /// <param name="toolNumber">
        /// The tool number.
        /// </param>
        /// <param name="mode">
        /// The tool load mode.
        /// </param>
        public void SetToolLoadMode(int toolNumber, LoadDataMode mode)
        {
            this.EnsureVariables();
            // Stored with a leading "#", so LoadDataMode.Default is written as "#Default".
            this.toolLoadMode[toolNumber].SetValue($"#{mode}");
        }

        /// <summary>
        /// Sets the tool load result.
        /// </summary>
        /// <param name="toolNumber">
        /// The tool number.
        /// </param>
        /// <param name="result">
        /// The tool load result.
        /// </param>
        public void SetToolLoadResult(int toolNumber, LoadDataResult result)
        {
            this.EnsureVariables();
            this.toolLoadResult[toolNumber].SetValue($"#{result}");
        }

        /// <summary>
        /// Sets the tool load name.
        /// </summary>
        /// <param name="toolNumber">
        /// The tool number.
        /// </param>
        /// <param name="name">
        /// The tool load name.
        /// </param>
        public void SetToolLoadName(int toolNumber, string name)
        {
            this.EnsureVariables();
            // A null name becomes empty before trimming. SetToolName and SetBaseName instead pass
            // null through.
            this.toolLoadName.SetString(Trim(name ?? string.Empty, NameSize), toolNumber);
        }

        /// <summary>
        /// Sets the tool name.
        /// </summary>
        /// <param name="toolNumber">
        /// The tool number.
        /// </param>
        /// <param name="name">
        /// The base name.
        /// </param>
        public void SetToolName(int toolNumber, string name)
        {
            this.EnsureVariables();
            this.toolNameArray.SetString(Trim(name, NameSize), toolNumber);
        }

        /// <summary>
        /// Sets the tool type.
        /// </summary>
        /// <param name="toolNumber">
        /// The tool number.
        /// </param>
        /// <param name="type">
        /// The tool type.
        /// </param>
        public void SetToolType(int toolNumber, string type)
        {
            this.EnsureVariables();
            this.toolType[toolNumber].SetValue(type);
        }

        /// <summary>
        /// Valid when the seven core tool and base arrays exist. The machine, load-determination
        /// and joint-device arrays are not required.
        /// </summary>
        public bool IsValid()
        {
            this.EnsureVariables();

            if (this.toolNameArray is not null &&
                this.toolDataArray is not null &&
                this.toolLoadData is not null &&
                this.toolType is not null &&
                this.baseNameArray is not null &&
                this.baseDataArray is not null &&
                this.baseTypeArray is not null)
            {
                return true;
            }

            return false;
        }

        public void UpdateStructsWithMachineRelation(int length)
        {
            // Example: length 20 gives 39 and length 50 gives 50.
            var memberLength = length < ExtendedNameSize ? ExtendedNameSize : length;
            // All four results are computed before the check, so every member gets resized even
            // when an earlier one already changed.
            var nameSizeChanged = ConfigDatMemberUtils.SetStructMemberSize(this.ConfigDat, "MACHINE_DEF_T", "NAME", memberLength);
            var defParentSizeChanged = ConfigDatMemberUtils.SetStructMemberSize(this.ConfigDat, "MACHINE_DEF_T", "PARENT", memberLength);
            var frameParentSizeChanged = ConfigDatMemberUtils.SetStructMemberSize(this.ConfigDat, "MACHINE_FRAME_T", "PARENT", memberLength);
            var toolParentSizeChanged = ConfigDatMemberUtils.SetStructMemberSize(this.ConfigDat, "MACHINE_TOOL_T", "PARENT", memberLength);

            if (nameSizeChanged || defParentSizeChanged || frameParentSizeChanged || toolParentSizeChanged)
            {
                if (this.ConfigDat is KrlModuleModelManager moduleModelManager)
                {
                    moduleModelManager.RefreshDictonaries();
                }
            }
        }

        /// <summary>
        /// Copies X, Y, Z, A, B and C between the two frame types; ToKrlFrame does the reverse.
        /// </summary>
        public static Frame ToFrame(PredefinedDataTypes.KrlFrameClass input)
        {
            return new Frame
            {
                X = input.X,
                Y = input.Y,
                Z = input.Z,
                A = input.A,
                B = input.B,
                C = input.C,
            };
        }

        public static PredefinedDataTypes.KrlFrameClass ToKrlFrame(Frame input)
        {
            return new PredefinedDataTypes.KrlFrameClass
            {
                X = input.X,
                Y = input.Y,
                Z = input.Z,
                A = input.A,
                B = input.B,
                C = input.C
            };
        }

        /// <summary>
        /// Truncates a string.
        /// </summary>
        /// <param name="input">
        /// The string.
        /// </param>
        /// <param name="length">
        /// The length.
        /// </param>
        /// <returns>
        /// The truncated string.
        /// </returns>
        public static string Trim(string input, int length)
        {
            // Null returns null, and strings up to the limit come back unchanged. Longer strings
            // are cut, then trailing whitespace is removed. For example, 23 letters, a space and
            // "XYZ" (27 characters) cut to 24 keeps the letters and the space, and TrimEnd leaves
            // 23 characters.
            if (input == null)
            {
                return null;
            }

            if (input.Length <= length)
            {
                return input;
            }

            return input.Substring(0, length).TrimEnd();
        }

        /// <summary>
        /// Brings one preset array in the module's declaration list to newSize. The first dimension
        /// is the element count; an optional second dimension is used by char arrays. Returns
        /// whether presets were added or removed.
        /// </summary>
        private static bool CorrectArraySize(Module module, string arrayName, Constant type, params int[] newSize)
        {
            bool somethingChanged = false;
            // The declared size is changed first; the loops below then bring the per-index presets
            // in line with it.
            module.DeclarationList.ArraySetSizeOf(arrayName, newSize);
            // The current size is the first index of the last preset, which assumes presets are
            // ordered by index. With no presets it stays 0, so every element is added.
            int currentSizeXDim = 0;
            var presetDataList = module.DeclarationList.ArrayGetPresets(arrayName);
            var presetDataArray = presetDataList as IList<DeclArrayPreset> ?? presetDataList.ToList();
            if (presetDataArray.Any())
            {
                var index = presetDataArray.ToList().Last()?.IdReference.GetIndex(0);
                if (index.HasValue)
                {
                    currentSizeXDim = index.Value;
                }
            }

            // Growing: going from 12 to 16 adds presets 13 to 16, each holding the default
            // constant. Two-dimensional arrays address each whole row with second index 0.
            if (currentSizeXDim < newSize[0])
            {
                somethingChanged = true;
                for (int i = currentSizeXDim + 1; i <= newSize[0]; i++)
                {
                    if (newSize.Length > 1)
                    {
                        module.DeclarationList.ArrayAddPreset(type, arrayName, i, 0).Module = module;
                    }
                    else
                    {
                        module.DeclarationList.ArrayAddPreset(type, arrayName, i).Module = module;
                    }
                }
            }
            else if (currentSizeXDim > newSize[0])
            {
                // Shrinking removes list positions newSize to current-1. Going from 16 to 12
                // removes positions 12 to 15, which are the presets for indices 13 to 16 when each
                // index has one preset.
                somethingChanged = true;
                var preSetData = module.DeclarationList.ArrayGetPresets(arrayName).ToList();
                for (int i = newSize[0]; i < currentSizeXDim; i++)
                {
                    module.DeclarationList.RemoveDeclaration(preSetData[i]);
                }
            }

            return somethingChanged;
        }

        /// <summary>
        /// Adds MANUAL to LDD_MODE_T when it is missing, both in the module's enum declaration and
        /// in the model's type table. The module check ignores case.
        /// </summary>
        private static bool UpdateLoadModeType(IKrlDatModel model)
        {
            bool somethingChanged = false;

            // change ModuleFile
            if (model.ContainedModel is Module module)
            {
                var moduleEnumDef = module.GetDeclaration("LDD_MODE_T") as BelneVel.Krl.Enumeration;
                var item = moduleEnumDef?.Items.FirstOrDefault(i => i.Name.Equals("MANUAL", StringComparison.InvariantCultureIgnoreCase));
                if (moduleEnumDef != null && item == null)
                {
                    somethingChanged = true;
                    moduleEnumDef.Items.Add(new EnumerationItem("MANUAL"));
                }
            }

            // change RoboterModel to match
            var modelEnumDef = model.GetKrlType<KrlEnumerationClass>("LDD_MODE_T");
            // The type table is updated separately from the module so both views of the enum keep
            // the same members.
            if (modelEnumDef != null && !modelEnumDef.EnumMembers.ContainsKey("MANUAL"))
            {
                modelEnumDef.EnumMembers.Add("MANUAL", new KrlCharArrayClass("MANUAL", "MANUAL"));
                somethingChanged = true;
            }

            return somethingChanged;
        }

        /// <summary>
        /// Writes the KRL text of each declaration belonging to the named array, one per line. An
        /// array with no declarations adds nothing.
        /// </summary>
        private static void WriteArray(TextWriter writer, Module module, string arrayName)
        {
            foreach (var declaration in module.DeclarationList.ArrayGetDeclarations(arrayName))
            {
                writer.WriteLine(declaration.ToKrl());
            }
        }

        /// <summary>
        /// Brings the NAME member of an existing JOINT_DEVICE_T struct to the current length; true if it changed.
        /// </summary>
        private bool UpdateJointDeviceStruct()
        {
            // NAME is always set to NameSize (24) characters. The refresh happens here as well as
            // in the callers.
            var changed = ConfigDatMemberUtils.SetStructMemberSize(this.ConfigDat, "JOINT_DEVICE_T", "NAME", NameSize);
            if (changed && this.ConfigDat is KrlModuleModelManager moduleModelManager)
            {
                moduleModelManager.RefreshDictonaries();
            }

            return changed;
        }

        /// <summary>
        /// When the cached JOINT_DEVICE is null, creates JOINT_DEVICE_T and a 32-entry
        /// JOINT_DEVICE; otherwise only NAME is resized. JOINT_DEVICE_INDEX is created sized to the
        /// base count when missing. The null checks rely on EnsureVariables having filled the
        /// fields.
        /// </summary>
        private bool EnsureJointVariables()
        {
            bool somethingChanged;
            if (this.jointDeviceArray == null)
            {
                this.ConfigDat.CreateStructType(
                    "JOINT_DEVICE_T",
                    new KrlCharArrayClass("NAME", NameSize),
                    new KrlRealClass("OFFSET"),
                    new KrlIntegerClass("AXIS_INDEX"));

                this.ConfigDat.CreateArray<KrlStructClass>("JOINT_DEVICE", "JOINT_DEVICE_T", MaxNumberOfEoDrivers);

                somethingChanged = true;
            }
            else
            {
                somethingChanged = this.UpdateJointDeviceStruct();
            }

            // The index array is created with the current base count. UpdateJointDeviceIndexSize
            // later adds its -1 presets through CorrectArraySize.
            if (this.jointDeviceIndexArray == null)
            {
                this.ConfigDat.CreateArray<KrlIntegerClass>("JOINT_DEVICE_INDEX", this.GetBasesSize());
                somethingChanged = true;
            }

            return somethingChanged;
        }

        /// <summary>
        /// Creates each missing load-determination array with size entries, LOAD_NAME as size rows
        /// of 24 characters. An existing LOAD_MODE only gets MANUAL added to its enum type; an
        /// existing LOAD_RESULT is left as is.
        /// </summary>
        private bool EnsureLoadDataVariables(int size)
        {
            bool somethingChanged = false;

            if (this.toolLoadName == null)
            {
                this.ConfigDat.CreateArray<KrlCharClass>("LOAD_NAME", size, NameSize);
                somethingChanged = true;
            }

            if (this.toolLoadMode == null)
            {
                // A newly created LDD_MODE_T already contains MANUAL, the member
                // UpdateLoadModeType adds to existing types.
                this.ConfigDat.CreateEnumType("LDD_MODE_T", "NONE", "CAD", "T1", "T2", "AUT", "EX", "MANUAL");
                this.ConfigDat.CreateArray<KrlEnumerationClass>("LOAD_MODE", "LDD_MODE_T", size);
                somethingChanged = true;
            }
            else
            {
                somethingChanged |= UpdateLoadModeType(this.ConfigDat);
            }

            if (this.toolLoadResult == null)
            {
                this.ConfigDat.CreateEnumType("LDD_RESULT_T", "NONE", "APP", "STATOVL", "DYNOVL", "CTCHCK", "OVL", "APPSLOOR", "SLOOR");
                this.ConfigDat.CreateArray<KrlEnumerationClass>("LOAD_RESULT", "LDD_RESULT_T", size);
                somethingChanged = true;
            }

            // MAX_LOAD is created here only when absent; SetLoadDataDeterminationSize overwrites
            // it anyway afterwards.
            if (!this.ConfigDat.VariableExists("MAX_LOAD"))
            {
                this.ConfigDat.SetVariable("MAX_LOAD", size);
                somethingChanged = true;
            }

            return somethingChanged;
        }

        /// <summary>
        /// Ensures all variables are retrieved once, resulting in smaller and faster code in the getters and setters.
        /// </summary>
        private void EnsureVariables()
        {
            if (this.variablesInitialized)
            {
                return;
            }

            // A variable missing from the file leaves its field null. Core getters and setters
            // then throw on use, which IsValid can detect beforehand.
            this.toolNameArray = this.ConfigDat.GetVariable<KrlCharArrayClass>("TOOL_NAME");
            this.toolDataArray = this.ConfigDat.GetVariable<KrlArrayClass<PredefinedDataTypes.KrlFrameClass>>("TOOL_DATA");
            this.toolLoadData = this.ConfigDat.GetVariable<KrlArrayClass<KrlStructClass>>("LOAD_DATA");
            this.toolType = this.ConfigDat.GetVariable<KrlArrayClass<KrlEnumerationClass>>("TOOL_TYPE");

            this.toolLoadName = this.ConfigDat.GetVariable<KrlCharArrayClass>("LOAD_NAME");
            this.toolLoadMode = this.ConfigDat.GetVariable<KrlArrayClass<KrlEnumerationClass>>("LOAD_MODE");
            this.toolLoadResult = this.ConfigDat.GetVariable<KrlArrayClass<KrlEnumerationClass>>("LOAD_RESULT");

            this.baseNameArray = this.ConfigDat.GetVariable<KrlCharArrayClass>("BASE_NAME");
            this.baseDataArray = this.ConfigDat.GetVariable<KrlArrayClass<PredefinedDataTypes.KrlFrameClass>>("BASE_DATA");
            this.baseTypeArray = this.ConfigDat.GetVariable<KrlArrayClass<KrlEnumerationClass>>("BASE_TYPE");

            this.machineDefArray = this.ConfigDat.GetVariable<KrlArrayClass<KrlStructClass>>("MACHINE_DEF");
            this.machineFrameDatArray = this.ConfigDat.GetVariable<KrlArrayClass<KrlStructClass>>("MACHINE_FRAME_DAT");
            this.machineToolDatArray = this.ConfigDat.GetVariable<KrlArrayClass<KrlStructClass>>("MACHINE_TOOL_DAT");

            this.jointDeviceArray = this.ConfigDat.GetVariable<KrlArrayClass<KrlStructClass>>("JOINT_DEVICE");
            this.jointDeviceIndexArray = this.ConfigDat.GetVariable<KrlArrayClass<KrlIntegerClass>>("JOINT_DEVICE_INDEX");

            // build cached decarrayPreset dictionaries
            Module model = (Module)this.ConfigDat.ContainedModel;

            // Indexes each TOOL_NAME, BASE_NAME and MACHINE_DEF preset by its first array index.
            // Presets without a first index are skipped, and Dictionary.Add throws if two presets
            // share an index.
            var cachedToolDeclarationsList = model.DeclarationList.Items.OfType<DeclArrayPreset>().Where(d => d.IdReference.Name.Equals("TOOL_NAME")).ToList();
            this.cachedToolDeclarations = new Dictionary<int, DeclArrayPreset>();
            foreach (var tool in cachedToolDeclarationsList)
            {
                var idex = tool.IdReference.GetIndex(0);
                if (idex.HasValue)
                {
                    this.cachedToolDeclarations.Add(idex.Value, tool);
                }
            }

            var cachedDeclarationList = model.DeclarationList.Items.OfType<DeclArrayPreset>().Where(d => d.IdReference.Name.Equals("BASE_NAME")).ToList();
            this.cachedBaseDeclarations = new Dictionary<int, DeclArrayPreset>();
            foreach (var toolbase in cachedDeclarationList)
            {
                var idex = toolbase.IdReference.GetIndex(0);
                if (idex.HasValue)
                {
                    this.cachedBaseDeclarations.Add(idex.Value, toolbase);
                }
            }

            var cachedMachineDef = model.DeclarationList.Items.OfType<DeclArrayPreset>().Where(d => d.IdReference.Name.Equals("MACHINE_DEF")).ToList();
            this.cachedMachineDeclarations = new Dictionary<int, DeclArrayPreset>();
            foreach (var machineDef in cachedMachineDef)
            {
                var idex = machineDef.IdReference.GetIndex(0);
                if (idex.HasValue)
                {
                    this.cachedMachineDeclarations.Add(idex.Value, machineDef);
                }
            }

            // Set last, so an exception above leaves the flag false and the lookups run again on
            // the next call.
            this.variablesInitialized = true;
        }

        /// <summary>
        /// Null gives null. A value with no "ObjectId =" part comes back unchanged. Otherwise only
        /// the captured group is returned: "ObjectId = 42" gives "42", while "Gripper" stays
        /// "Gripper".
        /// </summary>
        private string GetId(string value)
        {
            if (value == null)
            {
                return null;
            }

            var match = this.idRegex.Match(value);
            if (!match.Success)
            {
                return value;
            }

            return match.Groups["ID"].Value;
        }

        /// <summary>
        /// Read straight from the model rather than the cache, because SetToolsBasesSize must
        /// compare against the file's current state. Returns 0 when the array is missing.
        /// </summary>
        private int GetMachineFrameDatArrayLength()
        {
            return this.ConfigDat.GetVariable<KrlArrayClass<KrlStructClass>>("MACHINE_FRAME_DAT")?.Length ?? 0;
        }

        private int GetMachineToolDatArrayLength()
        {
            return this.ConfigDat.GetVariable<KrlArrayClass<KrlStructClass>>("MACHINE_TOOL_DAT")?.Length ?? 0;
        }

        /// <summary>
        /// Resizes every tool array to toolCount and every base array to baseCount. Defaults are
        /// built from the file's own type declarations.
        /// </summary>
        private void UpdateSize(int toolCount, int baseCount)
        {
            Module model = (Module)this.ConfigDat.ContainedModel;

            // Temporary typed variables supply the preset defaults: LOAD with M = -1.0, a frame of
            // six zeros, the first IPO_M_T member for TOOL_TYPE and BASE_TYPE, and default
            // MACHINE_TOOL_T and MACHINE_FRAME_T structs.
            KrlStructClass loadStructType = this.ConfigDat.CreateStructFromType("LOAD", "dummyStruc", true);
            loadStructType.SetValue("M", -1.0);

            Aggregate frameType = new Aggregate
            {
                Type = BaseDataType.Frame
            };
            KrlDeclarationCreator.FillFromFrame(frameType, new double[6]);

            ConstantEnum motionType = new ConstantEnum(this.ConfigDat.CreateEnumFromType("IPO_M_T", "dummyType", true).GetMemberNames().First());
            KrlStructClass machineFrameStruct = this.ConfigDat.CreateStructFromType("MACHINE_FRAME_T", "dummyFrameStruc", true);
            KrlStructClass machineToolStruct = this.ConfigDat.CreateStructFromType("MACHINE_TOOL_T", "dummyMachineToolStruc", true);

            // The MAX_ counts are written before resizing, so GetToolsSize and GetBasesSize
            // already report the new values. All nine CorrectArraySize calls below are joined with
            // non-short-circuit |, so none is skipped.
            this.ConfigDat.SetVariable("MAX_TOOL", toolCount);
            this.ConfigDat.SetVariable("MAX_BASE", baseCount);

            // change positions
            bool somethingChanged = CorrectArraySize(model, "TOOL_NAME", new ConstantString(string.Empty), toolCount, NameSize) |
                                    CorrectArraySize(model, "TOOL_DATA", new ConstantAggregate(frameType), toolCount) |
                                    CorrectArraySize(model, "LOAD_DATA", new ConstantAggregate(KrlDeclarationCreator.CreateStrucVariableAggregate(loadStructType)), toolCount) |
                                    CorrectArraySize(model, "TOOL_TYPE", motionType, toolCount) |
                                    CorrectArraySize(model, "MACHINE_TOOL_DAT", new ConstantAggregate(KrlDeclarationCreator.CreateStrucVariableAggregate(machineToolStruct)), toolCount) |
                                    CorrectArraySize(model, "BASE_NAME", new ConstantString(string.Empty), baseCount, NameSize) |
                                    CorrectArraySize(model, "BASE_DATA", new ConstantAggregate(frameType), baseCount) |
                                    CorrectArraySize(model, "BASE_TYPE", motionType, baseCount) |
                                    CorrectArraySize(model, "MACHINE_FRAME_DAT", new ConstantAggregate(KrlDeclarationCreator.CreateStrucVariableAggregate(machineFrameStruct)), baseCount);

            // remove stump
            model.RemoveDeclaration(model.GetDeclaration("dummyStruc"));
            // The four temporary declarations are removed after resizing so only the real arrays
            // remain in the module.
            model.RemoveDeclaration(model.GetDeclaration("dummyType"));
            model.RemoveDeclaration(model.GetDeclaration("dummyFrameStruc"));
            model.RemoveDeclaration(model.GetDeclaration("dummyMachineToolStruc"));

            if (somethingChanged)
            {
                if (this.ConfigDat is KrlModuleModelManager moduleModelManager)
                {
                    moduleModelManager.RefreshDictonaries();
                }
            }
        }

        #endregion Methods
    }
}
