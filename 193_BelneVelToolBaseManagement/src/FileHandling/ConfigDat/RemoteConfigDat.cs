/*
 * Reads tool, base, load and machine configuration from a controller through a DataAccessFacade,
 * addressing each value by a variable name with array indices. The constructor reads MAX_TOOL,
 * MAX_BASE and MAX_MACHINES once and caches them, and the size getters return those cached values.
 * Every other getter issues a fresh facade read on each call. Names are rebuilt from 24 separately
 * read elements. Frames are assembled from the named X, Y, Z, A, B, C elements of a complex value.
 * Tool, base and machine identifiers are pulled out of a GEOMETRY string with idRegex.
 */
using BelneVel.Atoms;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.Contracts.DataAccess;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.OnlineServicesFacade;
using BelneVel.ToolBaseManagement.FileHandling.IntermediateModel;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace BelneVel.ToolBaseManagement.FileHandling.ConfigDat
{
    public partial class RemoteConfigDat : IConfigDat
    {
        private readonly DataAccessFacade facade;

        private readonly int toolCount;

        private readonly int baseCount;

        private readonly int maxMachines;

        /// <summary>
        /// Always returns an empty string, whatever the controller holds.
        /// </summary>
        public string GetToolBaseChecksum() { return String.Empty; }

        /// <summary>
        /// Wraps the address in a DeviceInfo and passes a null credential provider.
        /// </summary>
        public RemoteConfigDat(string baseAddress) : this(new DeviceInfo { BaseAddress = baseAddress }, null) { }

        /// <summary>
        /// Captures an optional minus sign and digits after "ObjectId =". For example, "ObjectId =
        /// 42" yields "42", while "ObjectId=" matches with an empty ID.
        /// </summary>
        private readonly Regex idRegex = new Regex(@"ObjectId\s*=\s*(?<ID>-?\d*)");

        public RemoteConfigDat(DeviceInfo deviceInfo, ICredentialProvider credentialsProvider)
        {
            facade = new DataAccessFacade(deviceInfo, credentialsProvider);

            var values = facade.Read(new List<DataIdentifier>
                                         {
                                             new DataIdentifier { Name = "MAX_TOOL" },
                                             new DataIdentifier { Name = "MAX_BASE" },
                                             new DataIdentifier { Name = "MAX_MACHINES" }
                                         });

            // Results are taken by position, so this relies on the facade returning values in
            // request order. The unboxing cast throws if a value is not a boxed int.
            toolCount = (int)values[0].CurrentValue.Value;
            baseCount = (int)values[1].CurrentValue.Value;
            maxMachines = (int)values[2].CurrentValue.Value;
        }

        public int GetToolsSize()
        {
            return toolCount;
        }

        public int GetBasesSize()
        {
            return baseCount;
        }

        public int GetMaxMachines()
        {
            return maxMachines;
        }

        public Frame GetBaseData(int baseNumber)
        {
            return ReadFrame("BASE_DATA", baseNumber);
        }

        public string GetBaseIdentifier(int baseNumber)
        {
            var dataValue = Read(String.Format("MACHINE_FRAME_DAT[{0}]", baseNumber));
            var geometry = SelectElement((ComplexType)dataValue.CurrentValue.Value, "GEOMETRY[]").ToString();

            return GetId(geometry);
        }

        public string GetBaseName(int baseNumber)
        {
            return ReadString("BASE_NAME", baseNumber);
        }

        public string GetBaseType(int baseNumber)
        {
            var value = ReadBaseType("BASE_TYPE", baseNumber);

            // Strips any leading '#' characters from the read enum text.
            return value.TrimStart('#');
        }

        public Machine GetMachineDef(int machineIndex)
        {
            var value = (ComplexType)Read(String.Format("MACHINE_DEF[{0}]", machineIndex)).CurrentValue.Value;

            // MECH_TYPE text loses its leading '#' and must then match a MechType member exactly,
            // because Enum.Parse is case-sensitive here and throws otherwise.
            var mechType = (MechType)Enum.Parse(typeof(MechType), SelectElement(value, "MECH_TYPE").ToString().TrimStart('#'));
            var geometry = SelectElement(value, "GEOMETRY[]").ToString();
            var koopKrcIndex = (int)SelectElement(value, "COOP_KRC_INDEX");
            var name = SelectElement(value, "NAME[]").ToString();
            var root = ToFrame((ComplexType)SelectElement(value, "ROOT"));

            return new Machine { Index = machineIndex, Name = name, KoopKrcIndex = koopKrcIndex, Root = root, MechType = mechType, Identifier = GetId(geometry) };
        }

        public int GetMachineFrameDat(int baseNumber)
        {
            var dataValue = Read(String.Format("MACHINE_FRAME_DAT[{0}]", baseNumber));

            return (int)SelectElement((ComplexType)dataValue.CurrentValue.Value, "MACH_DEF_INDEX");
        }

        public int GetMachineToolDat(int toolNumber)
        {
            var dataValue = Read(String.Format("MACHINE_TOOL_DAT[{0}]", toolNumber));

            return (int)SelectElement((ComplexType)dataValue.CurrentValue.Value, "MACH_DEF_INDEX");
        }

        public Frame GetToolData(int toolNumber)
        {
            return ReadFrame("TOOL_DATA", toolNumber);
        }

        public string GetToolIdentifier(int toolNumber)
        {
            var dataValue = Read(String.Format("MACHINE_TOOL_DAT[{0}]", toolNumber));
            var geometry = SelectElement((ComplexType)dataValue.CurrentValue.Value, "GEOMETRY[]").ToString();

            return GetId(geometry);
        }

        public LoadData GetToolLoadData(int toolNumber)
        {
            var loadDataName = String.Format("LOAD_DATA[{0}]", toolNumber);

            var dataValue = facade.Read(new List<DataIdentifier> { new DataIdentifier { Name = loadDataName } }).First();

            var data = (ComplexType)dataValue.CurrentValue.Value;

            // These defaults survive when LOAD_DATA lacks an M, CM or J element.
            double mass = 0.0;
            var centerMass = Frame.Zero;
            var inertia = Frame.Zero;

            foreach (var element in data.Elements)
            {
                if (element.Name.Equals("M"))
                {
                    // Double.Parse uses the current culture, so the decimal separator of the read
                    // text matters.
                    mass = Double.Parse(element.Element.ToString());
                }
                else if (element.Name.Equals("CM"))
                {
                    centerMass = ToFrame((ComplexType)element.Element);
                }
                else if (element.Name.Equals("J"))
                {
                    inertia = ToFrame((ComplexType)element.Element);
                }
            }

            return new LoadData
                       {
                           Mass = mass,
                           MassCenterPoint = centerMass,
                           Inertia = inertia
                       };
        }

        public LoadDataMode GetToolLoadMode(int toolNumber)
        {
            var value = ReadBaseType("LOAD_MODE", toolNumber);

            LoadDataMode mode;
            // Parsing ignores case, and unknown text falls back to the enum's default value
            // instead of throwing.
            return Enum.TryParse(value.TrimStart('#'), true, out mode) ? mode : default(LoadDataMode);
        }

        public LoadDataResult GetToolLoadResult(int toolNumber)
        {
            var value = ReadBaseType("LOAD_RESULT", toolNumber);

            LoadDataResult result;
            return Enum.TryParse(value.TrimStart('#'), true, out result) ? result : default(LoadDataResult);
        }

        public string GetToolLoadName(int toolNumber)
        {
            return ReadString("LOAD_NAME", toolNumber);
        }

        private Frame ToFrame(ComplexType complexType)
        {
            var frames = new Dictionary<string, double>();

            foreach (var element in complexType.Elements)
            {
                // Dictionary.Add throws on a duplicate element name. Unlike ReadFrame, components
                // missing from the element set default to 0.0 below.
                frames.Add(element.Name, Double.Parse(element.Element.ToString()));
            }

            return new Frame
                       {
                           X = frames.ContainsKey("X") ? frames["X"] : 0.0,
                           Y = frames.ContainsKey("Y") ? frames["Y"] : 0.0,
                           Z = frames.ContainsKey("Z") ? frames["Z"] : 0.0,
                           A = frames.ContainsKey("A") ? frames["A"] : 0.0,
                           B = frames.ContainsKey("B") ? frames["B"] : 0.0,
                           C = frames.ContainsKey("C") ? frames["C"] : 0.0,
                       };
        }

        public string GetToolName(int toolNumber)
        {
            return ReadString("TOOL_NAME", toolNumber);
        }

        public string GetToolType(int toolNumber)
        {
            var value = ReadBaseType("TOOL_TYPE", toolNumber);

            return value.TrimStart('#');
        }

        public bool IsValid()
        {
            return true;
        }

        private string GetId(string value)
        {
            if (value == null) return null;

            var match = idRegex.Match(value);

            // When no ObjectId pattern is found, the whole geometry text minus trailing whitespace
            // serves as the identifier.
            return match.Success ? match.Groups["ID"].Value : value.TrimEnd();
        }

        private DataValue Read(string name)
        {
            // First throws if the facade returns no values.
            return facade.Read(new List<DataIdentifier> { new DataIdentifier { Name = name } }).First();
        }

        private string ReadBaseType(string name, int baseNumber)
        {
            var dataValue = facade.Read(new List<DataIdentifier> { new DataIdentifier { Name = String.Format("{0}[{1}]", name, baseNumber) } }).First();

            return dataValue.CurrentValue.Value.ToString();
        }

        private Frame ReadFrame(string name, int number)
        {
            var dataValue = facade.Read(new List<DataIdentifier> { new DataIdentifier { Name = String.Format("{0}[{1}]", name, number) } }).First();

            var complexType = (ComplexType)dataValue.CurrentValue.Value;
            var frames = new Dictionary<string, double>();

            foreach (var element in complexType.Elements)
            {
                // ReadFrame's indexers throw KeyNotFoundException if any of X, Y, Z, A, B or C is
                // absent, whereas ToFrame substitutes 0.0.
                frames.Add(element.Name, Double.Parse(element.Element.ToString()));
            }

            return new Frame
            {
                X = frames["X"],
                Y = frames["Y"],
                Z = frames["Z"],
                A = frames["A"],
                B = frames["B"],
                C = frames["C"],
            };
        }

        private string ReadString(string name, int number)
        {
            var identifiers = new List<DataIdentifier>();

            // Builds one request of 24 elements. For TOOL_NAME and tool 3 that is TOOL_NAME[3,1]
            // through TOOL_NAME[3,24].
            for (var i = 1; i <= 24; i++)
            {
                var identifier = new DataIdentifier { Name = String.Format("{0}[{1},{2}]", name, number, i) };
                identifiers.Add(identifier);
            }

            var values = facade.Read(identifiers);

            var sb = new StringBuilder();

            foreach (var value in values)
            {
                // Values are appended in returned order, and TrimEnd below removes the trailing
                // padding of the fixed-length name.
                sb.Append(value.CurrentValue.Value);
            }

            return sb.ToString().TrimEnd();
        }

        private object SelectElement(ComplexType complexType, string elementName)
        {
            // Element names match case-insensitively, and First throws if no element has the name.
            return complexType.Elements.First(e => e.Name.Equals(elementName, StringComparison.InvariantCultureIgnoreCase)).Element;
        }
    }
}
