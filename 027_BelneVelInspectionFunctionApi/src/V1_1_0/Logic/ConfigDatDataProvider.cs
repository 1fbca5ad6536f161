/*
 * Reads tool, base, load and machine settings from a parsed KRL config data model and returns them
 * as atoms frames, load records, names, types and identifiers. The size getters and
 * GetAdditionalLoadData query the model directly on each call. The per-number getters first call
 * EnsureVariables, which looks up the named KRL arrays once and keeps them in fields for all later
 * calls. GetToolBaseChecksum writes the relevant array declarations as KRL text in a fixed order
 * and returns their MD5 hash as a hex string.
 */
using BelneVel.InspectionFunctionApi.V1_1_0.Contracts;

namespace BelneVel.InspectionFunctionApi.V1_1_0.Logic
{
    #region

    using JetBrains.Annotations;
    using BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents;
    using BelneVel.Atoms.Kinematic;
    using BelneVel.Atoms.PhysicalObject;
    using BelneVel.InspectionFunctionApi.Contracts;
    using BelneVel.Krl;
    using BelneVel.Krl.CodeGeneration.KrlDataTypes;
    using BelneVel.Krl.CodeGeneration.PredefinedDataTypes;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;
    using System.Text.RegularExpressions;

    #endregion

    /// <summary>
    ///     Provides functions to access a config dat file
    /// </summary>
    public class ConfigDatDataProvider : IConfigDatDataProvider
    {
        #region fields

        /// <summary>
        /// Group 1 is the literal prefix, group 2 the instance such as "A1" or "B12", group 3 the
        /// suffix; the pattern has no anchors, so it also matches inside a longer name.
        /// </summary>
        private const string AdditionalLoadDataRegExPattern = "(LOAD_)([A-Z][0-9]{1,2})(_DATA)";

        /// <summary>
        /// Selects the instance group of the pattern above.
        /// </summary>
        private const int AdditionalLoadDataInstanceGroupIndex = 2;

        /// <summary>
        /// This and the following array fields stay null until EnsureVariables runs, and become
        /// null themselves when the model lacks the named variable.
        /// </summary>
        private KrlArrayClass<KrlFrameClass> baseDataArray;

        private KrlCharArrayClass baseNameArray;

        private KrlArrayClass<KrlEnumerationClass> baseTypeArray;

        /// <summary>
        /// Maps the first array index of each BASE_NAME preset declaration to that declaration;
        /// filled by EnsureVariables.
        /// </summary>
        private Dictionary<int, DeclArrayPreset> cachedBaseDeclarations;

        private Dictionary<int, DeclArrayPreset> cachedMachineDeclarations;

        private Dictionary<int, DeclArrayPreset> cachedToolDeclarations;

        private KrlArrayClass<KrlStructClass> machineFrameDatArray;

        private KrlArrayClass<KrlStructClass> machineToolDatArray;

        private KrlArrayClass<KrlFrameClass> toolDataArray;

        private KrlArrayClass<KrlStructClass> toolLoadData;

        private KrlCharArrayClass toolNameArray;

        private KrlArrayClass<KrlEnumerationClass> toolType;

        /// <summary>
        /// Set only at the end of EnsureVariables, so a load that throws partway is attempted again
        /// on the next call.
        /// </summary>
        private bool variablesInitialized;

        /// <summary>
        /// Captures an optional minus sign and any digits after "ObjectId =", with any whitespace
        /// around the equals sign.
        /// </summary>
        private readonly Regex idRegex = new Regex("ObjectId\\s*=\\s*(?<ID>-?\\d*)");

        #endregion

        #region constructor

        /// <summary>
        ///     Initializes a new instance of the <see cref="ConfigDatDataProvider" /> class.
        /// </summary>
        /// <param name="configDatModel">The config dat model.</param>
        public ConfigDatDataProvider(IReadOnlyKrlDatModel configDatModel)
        {
            // Only stores the model; no variable is looked up until the first getter needs it.
            this.ConfigDatModel = configDatModel;
        }

        #endregion

        #region methods

        /// <summary>
        ///     Converts a <see cref="KrlFrameClass" /> to a Atoms.Kinematic.Frame.
        /// </summary>
        /// <param name="input">The Krl frame.</param>
        /// <returns>The atoms frame.</returns>
        public static Frame ToFrame(KrlFrameClass input)
        {
            // Copies all six components one to one; a null input throws when its members are read.
            return new Frame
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
        /// The inverse of ToFrame, copying the same six components back into a KRL frame.
        /// </summary>
        public static KrlFrameClass ToKrlFrame(Frame input)
        {
            return new KrlFrameClass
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
        ///     Trims the specified input to a given length.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <param name="length">The length.</param>
        /// <returns></returns>
        public static string Trim(string input, int length)
        {
            // A null input is passed through as null, not turned into an empty string.
            if (input == null)
            {
                return null;
            }

            // Strings no longer than the limit are returned unchanged, even with trailing spaces.
            if (input.Length <= length)
            {
                return input;
            }

            // Cuts to the limit, then drops trailing whitespace, so Trim("ABC  DEF", 5) gives "ABC
            // " and then "ABC", shorter than the limit.
            return input.Substring(0, length).TrimEnd();
        }

        /// <summary>
        ///     Gets the tools size.
        /// </summary>
        /// <returns></returns>
        public int GetToolsSize()
        {
            // MAX_TOOL is read from the model on every call, not from the fields cached by
            // EnsureVariables.
            KrlIntegerClass integerClass = this.ConfigDatModel.GetVariable<KrlIntegerClass>("MAX_TOOL");
            if (integerClass != null)
            {
                return integerClass.Value;
            }

            // Fallback size used when the model has no integer MAX_TOOL.
            return 16;
        }

        /// <summary>
        /// Yields lazily, so the model is queried only when the result is enumerated.
        /// </summary>
        public IEnumerable<string> GetAdditionalLoadDataInstances()
        {
            // Names are copied into a list first, so the model is read once per enumeration.
            List<string> structClassNames = this.ConfigDatModel.GetVariablesOfType<KrlStructClass>().Select(s => s.Name).ToList();
            
            foreach (string structClassName in structClassNames)
            {
                Match match = Regex.Match(structClassName, AdditionalLoadDataRegExPattern);
                // For a struct named "LOAD_A1_DATA" the match succeeds and "A1" is yielded; names
                // such as "LOAD_DATA" or "LOAD_A123_DATA" yield nothing.
                if (match.Success && match.Groups.Count >= AdditionalLoadDataInstanceGroupIndex)
                {
                    yield return match.Groups[AdditionalLoadDataInstanceGroupIndex].Value;
                }
            }
        }

        /// <summary>
        ///     Gets the bases size.
        /// </summary>
        /// <returns></returns>
        public int GetBasesSize()
        {
            // Read on every call from MAX_BASE, like GetToolsSize.
            KrlIntegerClass integerClass = this.ConfigDatModel.GetVariable<KrlIntegerClass>("MAX_BASE");
            if (integerClass != null)
            {
                return integerClass.Value;
            }

            // Fallback size used when the model has no integer MAX_BASE.
            return 32;
        }

        /// <summary>
        ///     Gets the base data.
        /// </summary>
        /// <param name="baseNumber">The base number.</param>
        /// <returns></returns>
        public Frame GetBaseData(int baseNumber)
        {
            this.EnsureVariables();
            // The number goes straight to the KRL array indexer, so that indexer decides which
            // numbers are valid.
            return ToFrame(this.baseDataArray[baseNumber]);
        }

        /// <summary>
        /// Gets the base identifier.
        /// </summary>
        /// <param name="baseNumber">The base number.</param>
        /// <returns></returns>
        public string GetBaseIdentifier(int baseNumber)
        {
            this.EnsureVariables();
            KrlStructClass baseData = this.machineFrameDatArray[baseNumber];
            // The GEOMETRY text of the MACHINE_FRAME_DAT entry is reduced to its ObjectId value by
            // GetId.
            return this.GetId(((KrlCharArrayClass)baseData["GEOMETRY"]).GetString());
        }

        /// <summary>
        ///     Gets the base name.
        /// </summary>
        /// <param name="baseNumber">The base number.</param>
        /// <returns></returns>
        public string GetBaseName(int baseNumber)
        {
            this.EnsureVariables();
            // Gets the text at that position of the BASE_NAME character array.
            return this.baseNameArray.GetString(baseNumber);
        }

        /// <summary>
        ///     Gets the type of the base.
        /// </summary>
        /// <param name="baseNumber">The base number.</param>
        /// <returns></returns>
        public string GetBaseType(int baseNumber)
        {
            this.EnsureVariables();
            // Returns the enumeration value as text.
            return this.baseTypeArray[baseNumber].GetValue();
        }

        /// <summary>
        ///     Gets the base machine frame dat.
        /// </summary>
        /// <param name="baseNumber">The base number.</param>
        /// <returns></returns>
        public int GetMachineFrameDat(int baseNumber)
        {
            this.EnsureVariables();
            // Numbers outside 1 to Length give 0; with a length of 32, 33 and 0 both give 0 while
            // 32 is read.
            if (this.machineFrameDatArray.Length < baseNumber || baseNumber < 1)
            {
                return 0;
            }

            // MACH_DEF_INDEX is cast to an integer; a field of another KRL type throws an
            // InvalidCastException.
            KrlIntegerClass data = (KrlIntegerClass)this.machineFrameDatArray[baseNumber]["MACH_DEF_INDEX"];
            return (int)data.GetValue();
        }

        /// <summary>
        ///     Gets the tool machine tool dat.
        /// </summary>
        /// <param name="toolNumber">The tool number.</param>
        /// <returns></returns>
        public int GetMachineToolDat(int toolNumber)
        {
            this.EnsureVariables();
            // Same range rule as GetMachineFrameDat, applied to MACHINE_TOOL_DAT.
            if (this.machineToolDatArray.Length < toolNumber || toolNumber < 1)
            {
                return 0;
            }

            KrlIntegerClass data = (KrlIntegerClass)this.machineToolDatArray[toolNumber]["MACH_DEF_INDEX"];
            return (int)data.GetValue();
        }

        /// <summary>
        ///     Gets the maximum machines defined.
        /// </summary>
        /// <returns></returns>
        public int GetMaxMachines()
        {
            // Read directly from the model on each call, not cached.
            KrlIntegerClass data = this.ConfigDatModel.GetVariable<KrlIntegerClass>("MAX_MACHINES");
            if (data != null)
            {
                return data.Value;
            }

            // Fallback count used when MAX_MACHINES is absent.
            return 16;
        }

        /// <summary>
        ///     Gets the config dat model.
        /// </summary>
        /// <value>
        ///     The config dat model.
        /// </value>
        public IReadOnlyKrlDatModel ConfigDatModel { get; }

        /// <summary>
        ///     Gets the tool data.
        /// </summary>
        /// <param name="toolNumber">The tool number.</param>
        /// <returns></returns>
        public Frame GetToolData(int toolNumber)
        {
            this.EnsureVariables();
            // Like GetBaseData, the number is passed unchecked to the TOOL_DATA indexer.
            return ToFrame(this.toolDataArray[toolNumber]);

        }

        /// <summary>
        /// Gets the load data (mass, center of mass and inertia) of the given tool number.
        /// </summary>
        public LoadData GetToolLoadData(int toolNumber)
        {
            this.EnsureVariables();
            // Reads the LOAD_DATA entry for the tool and converts it with ToLoadData.
            return ToLoadData(this.toolLoadData[toolNumber]);
        }

        /// <summary>
        /// Gets the additional load LOAD_&lt;instance&gt;_DATA; a load that is not declared is empty.
        /// </summary>
        public AdditionalLoadData GetAdditionalLoadData(string instance)
        {
            // For instance "A1" this builds "LOAD_A1_DATA", the name form that
            // GetAdditionalLoadDataInstances extracts from.
            string name = "LOAD_" + instance + "_DATA";
            // Does not call EnsureVariables; the variable is looked up by name on every call.
            KrlStructClass load = this.ConfigDatModel.GetVariable<KrlStructClass>(name);
            // When the variable is absent, LoadData.Default is returned instead of null.
            return new AdditionalLoadData
            {
                Name = name,
                Instance = instance,
                LoadData = load != null ? ToLoadData(load) : LoadData.Default
            };
        }

        /// <summary>
        /// Converts a KRL LOAD structure (M, CM, J) to the atoms load data.
        /// </summary>
        private static LoadData ToLoadData(KrlStructClass load)
        {
            // The J member holds the inertia as a struct with X, Y and Z members.
            KrlStructClass inertia = (KrlStructClass)load["J"];
            // Only X, Y and Z of the inertia frame are set; its A, B and C keep the Frame
            // defaults.
            return new LoadData
            {
                Mass = (double)((KrlRealClass)load["M"]).GetValue(),
                MassCenterPoint = ToFrame((KrlFrameClass)load["CM"]),
                Inertia = new Frame
                {
                    X = (double)((KrlRealClass)inertia["X"]).GetValue(),
                    Y = (double)((KrlRealClass)inertia["Y"]).GetValue(),
                    Z = (double)((KrlRealClass)inertia["Z"]).GetValue()
                }
            };
        }

        /// <summary>
        /// Gets the tool identifier.
        /// </summary>
        /// <param name="toolNumber">The tool number.</param>
        /// <returns></returns>
        public string GetToolIdentifier(int toolNumber)
        {
            this.EnsureVariables();
            // Reads the same GEOMETRY field as GetBaseIdentifier, but from MACHINE_TOOL_DAT.
            KrlStructClass baseData = this.machineToolDatArray[toolNumber];
            return this.GetId(((KrlCharArrayClass)baseData["GEOMETRY"]).GetString());
        }

        /// <summary>
        /// Gets the tool name.
        /// </summary>
        /// <param name="toolNumber">The tool number.</param>
        /// <returns></returns>
        public string GetToolName(int toolNumber)
        {
            this.EnsureVariables();
            // Gets the text at that position of the TOOL_NAME character array.
            return this.toolNameArray.GetString(toolNumber);
        }

        /// <summary>
        /// Gets the type of the tool.
        /// </summary>
        /// <param name="toolNumber">The tool number.</param>
        /// <returns></returns>
        public string GetToolType(int toolNumber)
        {
            this.EnsureVariables();
            // Returns the TOOL_TYPE enumeration value as text.
            return this.toolType[toolNumber].GetValue();
        }

        /// <summary>
        /// Gets the checksum.
        /// </summary>
        /// <returns></returns>
        public string GetToolBaseChecksum()
        {
            this.EnsureVariables();
            // The explicit cast throws an InvalidCastException if the contained model is not a
            // Module.
            Module module = (Module)this.ConfigDatModel.ContainedModel;

            // Disposing the writer also disposes the memory stream, so the hash is taken inside
            // both using blocks.
            using (MemoryStream stream = new MemoryStream())
            using (StreamWriter writer = new StreamWriter(stream))
            {
                // Writes the tool count first and the base count later; these lines, the array
                // names and their order all feed into the hash, so changing any of them changes
                // the checksum.
                writer.WriteLine(this.GetToolsSize());
                WriteArray(writer, module, "TOOL_NAME");
                WriteArray(writer, module, "TOOL_DATA");
                WriteArray(writer, module, "LOAD_DATA");
                WriteArray(writer, module, "TOOL_TYPE");
                WriteArray(writer, module, "MACHINE_TOOL_DAT");

                writer.WriteLine(this.GetBasesSize());
                WriteArray(writer, module, "BASE_NAME");
                WriteArray(writer, module, "BASE_DATA");
                WriteArray(writer, module, "BASE_TYPE");
                WriteArray(writer, module, "MACHINE_FRAME_DAT");
                WriteArray(writer, module, "MACHINE_DEF");

                // The MD5 instance is not disposed here.
                MD5 md5 = MD5.Create();
                // Flushes the writer and rewinds to the start so the whole written text is hashed.
                writer.Flush();
                stream.Position = 0;
                byte[] hash = md5.ComputeHash(stream);
                StringBuilder stringBuilder = new StringBuilder();
                for (int index = 0; index < hash.Length; index++)
                {
                    // Each byte becomes two upper-case hex digits, so the 16-byte hash yields a
                    // 32-character string.
                    stringBuilder.Append(hash[index].ToString("X2"));
                }

                return stringBuilder.ToString();
            }
        }

        /// <summary>
        /// Writes every declaration returned for the array name, one KRL line each; a name with no
        /// declarations adds nothing.
        /// </summary>
        private static void WriteArray(TextWriter writer, Module module, string arrayName)
        {
            IEnumerable<Declaration> declarations = module.DeclarationList.ArrayGetDeclarations(arrayName);
            foreach (Declaration declaration in declarations)
            {
                writer.WriteLine(declaration.ToKrl());
            }
        }

        private void EnsureVariables()
        {
            // Every per-number getter calls this first, so the lookups below happen only once per
            // instance.
            if (this.variablesInitialized)
            {
                return;
            }

            // Each lookup leaves its field null when the model has no variable of that name and
            // type.
            this.toolNameArray = this.ConfigDatModel.GetVariable<KrlCharArrayClass>("TOOL_NAME");
            this.toolDataArray = this.ConfigDatModel.GetVariable<KrlArrayClass<KrlFrameClass>>("TOOL_DATA");
            this.toolLoadData = this.ConfigDatModel.GetVariable<KrlArrayClass<KrlStructClass>>("LOAD_DATA");
            this.toolType = this.ConfigDatModel.GetVariable<KrlArrayClass<KrlEnumerationClass>>("TOOL_TYPE");
            this.baseNameArray = this.ConfigDatModel.GetVariable<KrlCharArrayClass>("BASE_NAME");
            this.baseDataArray = this.ConfigDatModel.GetVariable<KrlArrayClass<KrlFrameClass>>("BASE_DATA");
            this.baseTypeArray = this.ConfigDatModel.GetVariable<KrlArrayClass<KrlEnumerationClass>>("BASE_TYPE");
            this.machineFrameDatArray = this.ConfigDatModel.GetVariable<KrlArrayClass<KrlStructClass>>("MACHINE_FRAME_DAT");
            this.machineToolDatArray = this.ConfigDatModel.GetVariable<KrlArrayClass<KrlStructClass>>("MACHINE_TOOL_DAT");

            // Same cast as in GetToolBaseChecksum.
            Module module = (Module)this.ConfigDatModel.ContainedModel;

            // cache tool name definitions as their position is not fixed.
            var toolNameDecls = module.DeclarationList.Items.OfType<DeclArrayPreset>().Where(d => d.IdReference.Name.Equals("TOOL_NAME")).ToList();
            this.cachedToolDeclarations = new Dictionary<int, DeclArrayPreset>();
            foreach (DeclArrayPreset decl in toolNameDecls)
            {
                // Declarations whose first index is null are skipped.
                int? index = decl.IdReference.GetIndex(0);
                if (index != null)
                {
                    // Dictionary.Add throws ArgumentException if two declarations share an index,
                    // which leaves variablesInitialized false.
                    this.cachedToolDeclarations.Add(index.Value, decl);
                }
            }

            // BASE_NAME declarations are indexed the same way as the tool names.
            var baseNameDecls = module.DeclarationList.Items.OfType<DeclArrayPreset>().Where(d => d.IdReference.Name.Equals("BASE_NAME")).ToList();
            this.cachedBaseDeclarations = new Dictionary<int, DeclArrayPreset>();
            foreach (DeclArrayPreset decl in baseNameDecls)
            {
                int? index = decl.IdReference.GetIndex(0);
                if (index != null)
                {
                    this.cachedBaseDeclarations.Add(index.Value, decl);
                }
            }

            // MACHINE_DEF declarations are indexed the same way.
            var machineDefDecls = module.DeclarationList.Items.OfType<DeclArrayPreset>().Where(d => d.IdReference.Name.Equals("MACHINE_DEF")).ToList();
            this.cachedMachineDeclarations = new Dictionary<int, DeclArrayPreset>();
            foreach (DeclArrayPreset decl in machineDefDecls)
            {
                int? index = decl.IdReference.GetIndex(0);
                if (index != null)
                {
                    this.cachedMachineDeclarations.Add(index.Value, decl);
                }
            }

            // Set last, only once all lookups and caches are complete.
            this.variablesInitialized = true;
        }

        private string GetId(string value)
        {
            if (value == null)
            {
                return null;
            }

            // Only the first "ObjectId =" occurrence in the text is used.
            Match match = this.idRegex.Match(value);
            if (!match.Success)
            {
                // Text without an ObjectId entry is returned unchanged as the identifier.
                return value;
            }

            // For "ObjectId = -7" this returns "-7"; for "ObjectId =" with no digits after it, it
            // returns an empty string.
            return match.Groups["ID"].Value;
        }

        #endregion
    }
}
