/*
 * Reads tool, base and machine settings from a parsed KRL config.dat model and returns them as
 * frames, strings, indices, load data and a checksum. The size getters and the additional-load
 * methods query the model directly. The per-index getters first call EnsureVariables, which looks
 * up the named arrays once and keeps them in fields for later calls. Base and tool identifiers are
 * pulled from each entry's GEOMETRY text by GetId. GetToolBaseChecksum writes the declarations of
 * the tool, base and machine arrays in a fixed order and hashes them with MD5.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.InspectionFunctionApi.Contracts;
using BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents;
using BelneVel.InspectionFunctionApi.V1_0_0.Contracts;
using BelneVel.Krl;
using BelneVel.Krl.CodeGeneration.KrlDataTypes;
using BelneVel.Krl.CodeGeneration.PredefinedDataTypes;

namespace BelneVel.InspectionFunctionApi.V1_0_0.Logic
{
    public class ConfigDatDataProvider : IConfigDatDataProvider
    {
        /// <summary>
        /// Matches names such as LOAD_A1_DATA, with a capital letter and one or two digits between
        /// LOAD_ and _DATA; the pattern is not anchored, so a match can sit inside a longer name.
        /// </summary>
        private const string AdditionalLoadDataRegExPattern = "(LOAD_)([A-Z][0-9]{1,2})(_DATA)";
        /// <summary>
        /// Group 2 is the middle part, for example A1 from LOAD_A1_DATA; group 0 is the whole
        /// match.
        /// </summary>
        private const int AdditionalLoadDataInstanceGroupIndex = 2;
        private KrlArrayClass<KrlFrameClass> baseDataArray;
        private KrlCharArrayClass baseNameArray;
        private KrlArrayClass<KrlEnumerationClass> baseTypeArray;
        /// <summary>
        /// Keyed by the first index of each TOOL_NAME, BASE_NAME or MACHINE_DEF preset declaration;
        /// filled by EnsureVariables.
        /// </summary>
        private Dictionary<int, DeclArrayPreset> cachedBaseDeclarations;
        private Dictionary<int, DeclArrayPreset> cachedMachineDeclarations;
        private Dictionary<int, DeclArrayPreset> cachedToolDeclarations;
        /// <summary>
        /// Captures an optional minus sign and the digits after ObjectId=, allowing spaces around
        /// the equals sign.
        /// </summary>
        private readonly Regex idRegex = new Regex(@"ObjectId\s*=\s*(?<ID>-?\d*)");
        private KrlArrayClass<KrlStructClass> machineFrameDatArray;
        private KrlArrayClass<KrlStructClass> machineToolDatArray;
        private KrlArrayClass<KrlFrameClass> toolDataArray;
        private KrlArrayClass<KrlStructClass> toolLoadData;
        private KrlCharArrayClass toolNameArray;
        private KrlArrayClass<KrlEnumerationClass> toolType;
        /// <summary>
        /// Set once EnsureVariables has completed; after that the array fields are not looked up
        /// again.
        /// </summary>
        private bool variablesInitialized;

        public ConfigDatDataProvider(IReadOnlyKrlDatModel configDatModel)
        {
            ConfigDatModel = configDatModel;
        }

        /// <summary>
        /// Copies the six X, Y, Z, A, B, C components; ToKrlFrame does the reverse copy.
        /// </summary>
        public static Frame ToFrame(KrlFrameClass input)
        {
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
        /// Cuts input to at most length characters and trims trailing whitespace only when it had
        /// to cut; null gives null. Example: Trim("TOOL  NAME", 6) takes "TOOL  " and returns
        /// "TOOL".
        /// </summary>
        public static string Trim(string input, int length)
        {
            if (input == null)
            {
                return null;
            }

            return input.Length <= length ? input : input.Substring(0, length).TrimEnd();
        }

        /// <summary>
        /// Reads MAX_TOOL from the model on each call; when it is not declared, 16 is returned.
        /// </summary>
        public int GetToolsSize()
        {
            var variable = ConfigDatModel.GetVariable<KrlIntegerClass>("MAX_TOOL");
            if (variable != null)
            {
                return variable.Value;
            }

            // factory setting
            return 16;
        }

        /// <summary>
        /// Yields the captured instance part of each matching struct variable name, e.g.
        /// LOAD_A1_DATA gives A1; as an iterator, nothing runs until the caller enumerates.
        /// </summary>
        public IEnumerable<string> GetAdditionalLoadDataInstances()
        {
            List<string> loadDataInstances =
                ConfigDatModel.GetVariablesOfType<KrlStructClass>().Select(s => s.Name).ToList();

            foreach (string instance in loadDataInstances)
            {
                Match match = Regex.Match(instance, AdditionalLoadDataRegExPattern);
                if (match.Success && match.Groups.Count >= AdditionalLoadDataInstanceGroupIndex)
                {
                    yield return match.Groups[AdditionalLoadDataInstanceGroupIndex].Value;
                }
            }
        }

        /// <summary>
        /// Same pattern as GetToolsSize with MAX_BASE, defaulting to 32.
        /// </summary>
        public int GetBasesSize()
        {
            var variable = ConfigDatModel.GetVariable<KrlIntegerClass>("MAX_BASE");
            if (variable != null)
            {
                return variable.Value;
            }

            // factory setting
            return 32;
        }

        /// <summary>
        /// The index goes straight to the BASE_DATA array's indexer with no range check here.
        /// </summary>
        public Frame GetBaseData(int baseNumber)
        {
            EnsureVariables();

            return ToFrame(this.baseDataArray[baseNumber]);
        }

        /// <summary>
        /// Returns the ObjectId number found in the GEOMETRY text of this MACHINE_FRAME_DAT entry,
        /// or the whole text when no ObjectId is present.
        /// </summary>
        public string GetBaseIdentifier(int baseNumber)
        {
            EnsureVariables();

            KrlStructClass currentMachineFrame = machineFrameDatArray[baseNumber];
            string geometry = ((KrlCharArrayClass)currentMachineFrame["GEOMETRY"]).GetString();
            string identifier = GetId(geometry);
            return identifier;
        }

        public string GetBaseName(int baseNumber)
        {
            EnsureVariables();

            return this.baseNameArray.GetString(baseNumber);
        }

        public string GetBaseType(int baseNumber)
        {
            EnsureVariables();

            return this.baseTypeArray[baseNumber].GetValue();
        }

        /// <summary>
        /// Returns the MACH_DEF_INDEX field of the MACHINE_FRAME_DAT entry.
        /// </summary>
        public int GetMachineFrameDat(int baseNumber)
        {
            EnsureVariables();

            // Indices outside 1..Length return 0 without reaching the indexer; with 32 entries, 0
            // and 33 both give 0 while 32 is read.
            if (machineFrameDatArray.Length < baseNumber || baseNumber <= 0)
            {
                return 0;
            }

            KrlStructClass currentBaseNumber = machineFrameDatArray[baseNumber];

            // A non-integer MACH_DEF_INDEX field would make this cast throw InvalidCastException.
            var machineFrameDat = (KrlIntegerClass) currentBaseNumber["MACH_DEF_INDEX"];

            return (int)machineFrameDat.GetValue();
        }

        /// <summary>
        /// Same range rule and field as GetMachineFrameDat, applied to MACHINE_TOOL_DAT.
        /// </summary>
        public int GetMachineToolDat(int toolNumber)
        {
            EnsureVariables();

            if (machineToolDatArray.Length < toolNumber || toolNumber <= 0)
            {
                return 0;
            }

            KrlStructClass currentToolNumber = machineToolDatArray[toolNumber];

            var machineToolDat = (KrlIntegerClass)currentToolNumber["MACH_DEF_INDEX"];

            return (int)machineToolDat.GetValue();
        }

        /// <summary>
        /// Reads MAX_MACHINES, defaulting to 16.
        /// </summary>
        public int GetMaxMachines()
        {
            var variable = ConfigDatModel.GetVariable<KrlIntegerClass>("MAX_MACHINES");
            if (variable != null)
            {
                return variable.Value;
            }

            // factory setting
            return 16;
        }

        public IReadOnlyKrlDatModel ConfigDatModel { get; }

        /// <summary>
        /// Reads TOOL_DATA at toolNumber with no range check here and converts it with ToFrame.
        /// </summary>
        public Frame GetToolData(int toolNumber)
        {
            EnsureVariables();

            return ToFrame(this.toolDataArray[toolNumber]);
        }

        /// <summary>
        /// Gets the load data (mass, center of mass and inertia) of the given tool number.
        /// </summary>
        public LoadData GetToolLoadData(int toolNumber)
        {
            // Indexes LOAD_DATA, the per-tool load array looked up by EnsureVariables.
            this.EnsureVariables();
            return ToLoadData(this.toolLoadData[toolNumber]);
        }

        /// <summary>
        /// Gets the additional load LOAD_&lt;instance&gt;_DATA; a load that is not declared is empty.
        /// </summary>
        public AdditionalLoadData GetAdditionalLoadData(string instance)
        {
            // Example: instance A1 gives LOAD_A1_DATA; Name keeps the full variable name and
            // Instance the part passed in. This reads the model directly, without EnsureVariables.
            string name = "LOAD_" + instance + "_DATA";
            KrlStructClass load = this.ConfigDatModel.GetVariable<KrlStructClass>(name);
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
            // J is read as a struct of X, Y, Z reals; only those three go into the Inertia frame,
            // and its A, B, C are not set here.
            KrlStructClass inertia = (KrlStructClass)load["J"];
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
        /// Mirrors GetBaseIdentifier using MACHINE_TOOL_DAT.
        /// </summary>
        public string GetToolIdentifier(int toolNumber)
        {
            EnsureVariables();

            KrlStructClass currentMachineTool = machineToolDatArray[toolNumber];
            string geometry = ((KrlCharArrayClass)currentMachineTool["GEOMETRY"]).GetString();
            string identifier = GetId(geometry);
            return identifier;
        }

        /// <summary>
        /// Reads the text of entry toolNumber in the TOOL_NAME character array.
        /// </summary>
        public string GetToolName(int toolNumber)
        {
            EnsureVariables();

            return this.toolNameArray.GetString(toolNumber);
        }

        /// <summary>
        /// Returns the TOOL_TYPE enumeration value at toolNumber as text.
        /// </summary>
        public string GetToolType(int toolNumber)
        {
            EnsureVariables();

            return this.toolType[toolNumber].GetValue();
        }

        /// <summary>
        /// Hashes the tool and base configuration so that a change in the declared sizes or any
        /// listed array declaration changes the result; the output is 32 uppercase hex characters.
        /// </summary>
        public string GetToolBaseChecksum()
        {
            EnsureVariables();

            var module = (Module) ConfigDatModel.ContainedModel;

            using(MemoryStream stream = new MemoryStream())
            {
                using(StreamWriter writer = new StreamWriter(stream))
                {
                    // Sizes and array names are written in a fixed order; reordering them changes
                    // the checksum for the same data.
                    writer.WriteLine(GetToolsSize());
                    WriteArray(writer, module, "TOOL_NAME");
                    WriteArray(writer, module, "TOOL_DATA");
                    WriteArray(writer, module, "LOAD_DATA");
                    WriteArray(writer, module, "TOOL_TYPE");
                    WriteArray(writer, module, "MACHINE_TOOL_DAT");

                    writer.WriteLine(GetBasesSize());
                    WriteArray(writer, module, "BASE_NAME");
                    WriteArray(writer, module, "BASE_DATA");
                    WriteArray(writer, module, "BASE_TYPE");
                    WriteArray(writer, module, "MACHINE_FRAME_DAT");
                    WriteArray(writer, module, "MACHINE_DEF");

                    var md5 = MD5.Create();


                    // StreamWriter buffers its output, so it must be flushed before the hash reads
                    // the underlying stream.
                    writer.Flush();
                    // ComputeHash reads from the current position, which is at the end after
                    // writing.
                    stream.Position = 0;
                    byte[] hash = md5.ComputeHash(stream);

                    var output = new StringBuilder();
                    // Each byte becomes two uppercase hex digits, e.g. 0x0A becomes 0A.
                    for(int i = 0; i < hash.Length; i++)
                    {
                        output.Append(hash[i].ToString("X2"));
                    }

                    return output.ToString();
                }
            }
        }

        /// <summary>
        /// Writes each declaration of the named array as KRL text, one per line; an empty result
        /// writes nothing.
        /// </summary>
        private static void WriteArray(TextWriter writer, Module module, string arrayName)
        {
            IEnumerable<Declaration> declarations = module.DeclarationList.ArrayGetDeclarations(arrayName);
            foreach(Declaration decl in declarations)
            {
                writer.WriteLine(decl.ToKrl());
            }
        }

        /// <summary>
        /// Does its lookups only on the first successful call; every per-index getter calls it
        /// first so the array fields are set before use.
        /// </summary>
        private void EnsureVariables()
        {
            if (variablesInitialized)
            {
                return;
            }

            // Each lookup uses the KRL variable name; these are the arrays the getters index into.
            toolNameArray = ConfigDatModel.GetVariable<KrlCharArrayClass>("TOOL_NAME");
            toolDataArray = ConfigDatModel.GetVariable<KrlArrayClass<KrlFrameClass>>("TOOL_DATA");
            toolLoadData = ConfigDatModel.GetVariable<KrlArrayClass<KrlStructClass>>("LOAD_DATA");
            toolType = ConfigDatModel.GetVariable<KrlArrayClass<KrlEnumerationClass>>("TOOL_TYPE");
            baseNameArray = ConfigDatModel.GetVariable<KrlCharArrayClass>("BASE_NAME");
            baseDataArray = ConfigDatModel.GetVariable<KrlArrayClass<KrlFrameClass>>("BASE_DATA");
            baseTypeArray = ConfigDatModel.GetVariable<KrlArrayClass<KrlEnumerationClass>>("BASE_TYPE");
            machineFrameDatArray = ConfigDatModel.GetVariable<KrlArrayClass<KrlStructClass>>("MACHINE_FRAME_DAT");
            machineToolDatArray = ConfigDatModel.GetVariable<KrlArrayClass<KrlStructClass>>("MACHINE_TOOL_DAT");

            // ContainedModel is cast to Module to reach the declaration list, where array presets
            // appear as DeclArrayPreset items.
            var datModelContent = (Module)ConfigDatModel.ContainedModel;

            // Picks the TOOL_NAME presets; the blocks below repeat this for BASE_NAME and
            // MACHINE_DEF.
            var toolIndices =
                datModelContent.DeclarationList.Items.OfType<DeclArrayPreset>()
                    .Where(d => d.IdReference.Name.Equals("TOOL_NAME")).ToList();

            this.cachedToolDeclarations = new Dictionary<int, DeclArrayPreset>();
            foreach(DeclArrayPreset declArrayPreset in toolIndices)
            {
                // The first index of the preset's reference is the key; presets without one are
                // skipped.
                int? maybe = declArrayPreset.IdReference.GetIndex(0);

                if (maybe.HasValue)
                {
                    // Dictionary.Add throws ArgumentException if two presets share an index.
                    this.cachedToolDeclarations.Add(maybe.Value, declArrayPreset);
                }
            }

            var baseIndices =
                datModelContent.DeclarationList.Items.OfType<DeclArrayPreset>()
                    .Where(d => d.IdReference.Name.Equals("BASE_NAME")).ToList();

            this.cachedBaseDeclarations = new Dictionary<int, DeclArrayPreset>();
            foreach(DeclArrayPreset declArrayPreset in baseIndices)
            {
                int? maybe = declArrayPreset.IdReference.GetIndex(0);

                if (maybe.HasValue)
                {
                    this.cachedBaseDeclarations.Add(maybe.Value, declArrayPreset);
                }
            }

            var machineIndices =
                datModelContent.DeclarationList.Items.OfType<DeclArrayPreset>()
                    .Where(d => d.IdReference.Name.Equals("MACHINE_DEF")).ToList();

            this.cachedMachineDeclarations = new Dictionary<int, DeclArrayPreset>();
            foreach(DeclArrayPreset declArrayPreset in machineIndices)
            {
                int? maybe = declArrayPreset.IdReference.GetIndex(0);

                if(maybe.HasValue)
                {
                    this.cachedMachineDeclarations.Add(maybe.Value, declArrayPreset);
                }
            }

            // Set only after all lookups and caches are filled, so an exception above leaves the
            // flag false and the next call runs everything again.
            variablesInitialized = true;
        }

        /// <summary>
        /// Example: "ObjectId = -12" gives "-12"; text without ObjectId is returned whole, and null
        /// gives null.
        /// </summary>
        private string GetId(string value)
        {
            if(value == null)
            {
                return null;
            }

            Match match = this.idRegex.Match(value);
            if(!match.Success)
            {
                return value;
            }

            // The digits are optional in the pattern, so "ObjectId=" with nothing after it yields
            // an empty string.
            return match.Groups["ID"].Value;
        }
    }
}
