using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using BelneVel.Inspection.RobotInfo.Contracts.Operation;
using BelneVel.Krl.CodeGeneration.KrlDataTypes;
using BelneVel.Krl.CodeGeneration.PredefinedDataTypes;
using PredefinedDataTypes = BelneVel.Krl.CodeGeneration.PredefinedDataTypes;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.Inspection.RobotInfo.Contracts.Data;
using BelneVel.Krl;
using BelneVel.AtomsServices.Interfaces.CodeGeneration;
using BelneVel.Krl.CodeGeneration;
using System.Security.Cryptography;
using System.IO;

namespace BelneVel.Inspection.RobotInfo.Logic
{
  /// <summary>
  /// Reads tool, base and machine variables from a config data model. The array fields are looked
  /// up once, on first use, by EnsureVariables, and then kept for the life of the instance.
  /// </summary>
  public class ConfigDatDataProvider : IConfigDatDataProvider
  {
    private const int AdditionalLoadDataInstanceGroupIndex = 2;
    /// <summary>
    /// Group 2 is the part between "LOAD_" and "_DATA": one capital letter and one or two digits.
    /// For example, "LOAD_A12_DATA" yields "A12".
    /// </summary>
    private const string AdditionalLoadDataRegExPattern = @"(LOAD_)([A-Z][0-9]{1,2})(_DATA)";
    /// <summary>
    /// Captures an optionally negative run of digits after "ObjectId =". For example, "ObjectId =
    /// -42" gives "-42". Because the digits are matched with \d*, "ObjectId=" on its own succeeds
    /// with an empty ID.
    /// </summary>
    private readonly Regex idRegex = new Regex(@"ObjectId\s*=\s*(?<ID>-?\d*)");
    private KrlArrayClass<PredefinedDataTypes.KrlFrameClass> baseDataArray;
    private KrlCharArrayClass baseNameArray;
    private KrlArrayClass<KrlEnumerationClass> baseTypeArray;

    private Dictionary<int, DeclArrayPreset> cachedBaseDeclarations;
    private Dictionary<int, DeclArrayPreset> cachedMachineDeclarations;
    private Dictionary<int, DeclArrayPreset> cachedToolDeclarations;
    private KrlArrayClass<KrlStructClass> machineFrameDatArray;
    private KrlArrayClass<KrlStructClass> machineToolDatArray;

    private KrlArrayClass<PredefinedDataTypes.KrlFrameClass> toolDataArray;
    private KrlArrayClass<KrlStructClass> toolLoadData;
    private KrlCharArrayClass toolNameArray;
    private KrlArrayClass<KrlEnumerationClass> toolType;
    private bool variablesInitialized;

    public ConfigDatDataProvider(IKrlDatModel configDatModel)
    {
      this.ConfigDatModel = configDatModel;
    }

    /// <summary>
    /// Returns the size of the tool data array variables; "TOOL_NAME",
    /// "TOOL_DATA", "TOOL_TYPE" and "MACHINE_TOOL_DAT"
    /// </summary>
    /// <returns>Size of the tool data arrays</returns>
    public int GetToolsSize()
    {
      var variable = this.ConfigDatModel.GetVariable<KrlIntegerClass>("MAX_TOOL");
      if (variable != null)
      {
        return variable.Value;
      }

      // Used when the model has no MAX_TOOL variable.
      return 16;
    }

    public IEnumerable<string> GetAdditionalLoadDataInstances()
    {
      var structVariables = this.ConfigDatModel.GetVariablesOfType<KrlStructClass>();
      var structVariableNames = structVariables.Select(s => s.Name).ToList();
      foreach (var name in structVariableNames)
      {
        var match = Regex.Match(name, AdditionalLoadDataRegExPattern);
        // Regex.Match is not anchored, so a name that only contains the pattern, such as
        // "X_LOAD_A1_DATA_OLD", also matches. Groups.Count includes group 0, so a successful match
        // here always has 4 groups.
        if (match.Success && match.Groups.Count >= AdditionalLoadDataInstanceGroupIndex)
        {
          yield return match.Groups[AdditionalLoadDataInstanceGroupIndex].Value;
        }
      }
    }

    /// <summary>
    /// Returns the size of the base data arrays; "BASE_NAME", "BASE_DATA",
    /// "BASE_TYPE" and "MACHINE_FRAME_DAT"
    /// </summary>
    /// <returns></returns>
    public int GetBasesSize()
    {
      var variable = this.ConfigDatModel.GetVariable<KrlIntegerClass>("MAX_BASE");
      if (variable != null)
      {
        return variable.Value;
      }

      // Used when the model has no MAX_BASE variable.
      return 32;
    }

    /// <summary>
    /// Gets the data of the base at a specified index
    /// </summary>
    /// <param name="baseNumber">Zero based index of the base</param>
    /// <returns>Data of the base at a specified index</returns>
    public Frame GetBaseData(int baseNumber)
    {
      EnsureVariables();

      return ToFrame(this.baseDataArray[baseNumber]);
    }

    /// <summary>
    /// Gets the identifier of the base at a specified index
    /// </summary>
    /// <param name="baseNumber">Zero based index of the base</param>
    /// <returns>Identifier of the base at a specified index</returns>
    public string GetBaseIdentifier(int baseNumber)
    {
      EnsureVariables();
      var frameDatStruct = this.machineFrameDatArray[baseNumber];
      string geometry = ((KrlCharArrayClass)frameDatStruct["GEOMETRY"]).GetString();
      return GetId(geometry);
    }

    /// <summary>
    /// Gets the name of the base at a specified index
    /// </summary>
    /// <param name="baseNumber">Zero based index of the base</param>
    /// <returns>Name of the base at a specified index</returns>
    public string GetBaseName(int baseNumber)
    {
      EnsureVariables();
      return this.baseNameArray.GetString(new int[] { baseNumber });
    }

    /// <summary>
    /// Gets the type of the base at a specified index
    /// </summary>
    /// <param name="baseNumber">Zero based index of the base</param>
    /// <returns>Type of the base at a specified index</returns>
    public string GetBaseType(int baseNumber)
    {
      EnsureVariables();
      return this.baseTypeArray[baseNumber].GetValue();
    }

    /// <summary>
    /// Gets the zero based index of the machine assigned to a base
    /// </summary>
    /// <param name="baseNumber">Zero based index of the base</param>
    /// <returns>Zero based index of the machine assigned to a base</returns>
    public int GetMachineFrameDat(int baseNumber)
    {
      EnsureVariables();

      // Index 0 and indexes above Length fall back to machine 0. An index equal to Length passes
      // this check and is read.
      if (this.machineFrameDatArray.Length < baseNumber || baseNumber < 1)
      {
        return 0;
      }
      
      return (int)((KrlIntegerClass)this.machineFrameDatArray[baseNumber]["MACH_DEF_INDEX"]).GetValue();
    }

    /// <summary>
    /// Gets the zero based index of the machine assigned to a tool
    /// </summary>
    /// <param name="toolNumber">Zero based index of the tool</param>
    /// <returns>Zero based index of the machine assigned to a tool</returns>
    public int GetMachineToolDat(int toolNumber)
    {
      EnsureVariables();

      if (this.machineToolDatArray.Length < toolNumber || toolNumber < 1)
      {
        return 0;
      }

      return (int)((KrlIntegerClass)this.machineToolDatArray[toolNumber]["MACH_DEF_INDEX"]).GetValue();
    }

    /// <summary>
    /// Gets the maximum number of machines available on this system
    /// </summary>
    /// <returns>The maximum number of machines available on this system</returns>
    public int GetMaxMachines()
    {
      var toolCount = this.ConfigDatModel.GetVariable<KrlIntegerClass>("MAX_MACHINES");
      if (toolCount != null)
      {
        return toolCount.Value;
      }

      // Used when the model has no MAX_MACHINES variable.
      return 16;
    }

    public IKrlDatModel ConfigDatModel { get; }

    /// <summary>
    /// Gets the data of the tool at a specified index
    /// </summary>
    /// <param name="toolNumber">Index of the tool</param>
    /// <returns>Data of the tool at a specified index</returns>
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
      EnsureVariables();
      return ToLoadData(this.toolLoadData[toolNumber]);
    }

    /// <summary>
    /// Gets the additional load LOAD_&lt;instance&gt;_DATA; a load that is not declared is empty.
    /// </summary>
    public AdditionalLoadDataInformation GetAdditionalLoadData(string instance)
    {
      string name = "LOAD_" + instance + "_DATA";
      KrlStructClass load = this.ConfigDatModel.GetVariable<KrlStructClass>(name);
      return new AdditionalLoadDataInformation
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
      KrlStructClass inertia = (KrlStructClass)load["J"];
      return new LoadData
      {
        Mass = (double)((KrlRealClass)load["M"]).GetValue(),
        MassCenterPoint = ToFrame((PredefinedDataTypes.KrlFrameClass)load["CM"]),
        Inertia = new Frame
        {
          X = (double)((KrlRealClass)inertia["X"]).GetValue(),
          Y = (double)((KrlRealClass)inertia["Y"]).GetValue(),
          Z = (double)((KrlRealClass)inertia["Z"]).GetValue()
        }
      };
    }

    /// <summary>
    /// Gets the identifier of the tool at a specified index
    /// </summary>
    /// <param name="toolNumber">Index of the tool</param>
    /// <returns>Identifier of the tool at a specified index</returns>
    public string GetToolIdentifier(int toolNumber)
    {
      EnsureVariables();
      var frameDatStruct = this.machineToolDatArray[toolNumber];
      string geometry = ((KrlCharArrayClass)frameDatStruct["GEOMETRY"]).GetString();
      return GetId(geometry);
    }

    /// <summary>
    /// Gets the name of the tool at a specified index
    /// </summary>
    /// <param name="toolNumber">Index of the tool</param>
    /// <returns>Name of the tool at a specified index</returns>
    public string GetToolName(int toolNumber)
    {
      EnsureVariables();

      return this.toolNameArray.GetString(new[] { toolNumber });
    }

    /// <summary>
    /// Gets the type of the tool at a specified index
    /// </summary>
    /// <param name="toolNumber">Index of the tool</param>
    /// <returns>Type of the tool at a specified index</returns>
    public string GetToolType(int toolNumber)
    {
      EnsureVariables();

      return this.toolType[toolNumber].GetValue();
    }

    /// <summary>
    /// Gets a checksum, which identifies tool and base setup.
    /// </summary>
    /// <returns>ToolBase checksum string</returns>
    public string GetToolBaseChecksum()
    {
      // Casting to IFileModelWrapper throws if the model does not implement it. The same cast is
      // made in EnsureVariables.
      EnsureVariables();
      Module module = (Module)this.ConfigDatModel.ContainedModel;

      using (MemoryStream ms = new MemoryStream())
      {
        using (StreamWriter sw = new StreamWriter(ms))
        {
          // The order of these writes is part of the checksum: reordering them, or adding or
          // removing an array, changes the result for an unchanged setup. Each size goes in ahead
          // of its group of arrays.
          sw.WriteLine(GetToolsSize());
          WriteArray(sw, module, "TOOL_NAME");
          WriteArray(sw, module, "TOOL_DATA");
          WriteArray(sw, module, "LOAD_DATA");
          WriteArray(sw, module, "TOOL_TYPE");
          WriteArray(sw, module, "MACHINE_TOOL_DAT");

          sw.WriteLine(GetBasesSize());
          WriteArray(sw, module, "BASE_NAME");
          WriteArray(sw, module, "BASE_DATA");
          WriteArray(sw, module, "BASE_TYPE");
          WriteArray(sw, module, "MACHINE_FRAME_DAT");

          // Machine definitions are hashed too, so changing which machine a tool or base is
          // assigned to also changes the checksum.
          WriteArray(sw, module, "MACHINE_DEF");


          // The digest is MD5 regardless of the variable name. The hex string is 32 characters
          // long.
          var sha256 = MD5.Create();
          // The writer is flushed before the stream is rewound, so the hash covers every line
          // written. Without the rewind, the hash would read from the end of the stream and cover
          // nothing.
          sw.Flush();
          ms.Position = 0;

          byte[] hash = sha256.ComputeHash(ms);
          var sb = new StringBuilder();
          for (int i = 0; i < hash.Length; i++)
          {
            // "X2" gives two uppercase hex digits per byte, with a leading zero, so byte 10
            // becomes "0A".
            sb.Append(hash[i].ToString("X2"));
          }

          return sb.ToString();
        }
      }
    }

    public static Frame ToFrame(PredefinedDataTypes.KrlFrameClass input)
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
    /// Cuts off the input to a specified length.
    /// </summary>
    /// <param name="input">Input string which should be trimmed</param>
    /// <param name="length">Maximum allowed length</param>
    /// <returns>String which is not longer than the length argument</returns>
    public static string Trim(string input, int length)
    {
      if (input == null)
      {
        return null;
      }

      if (input.Length <= length)
      {
        return input;
      }

      // TrimEnd runs only after cutting, so the result can be shorter than length. For example,
      // Trim("ab cd", 3) gives "ab". Input that is already short enough is returned unchanged,
      // trailing spaces included.
      return input.Substring(0, length).TrimEnd();
    }

    private static void WriteArray(TextWriter writer, Module module, string arrayName)
    {
      var declarations = module.DeclarationList.ArrayGetDeclarations(arrayName);
      foreach (var declaration in declarations)
      {
        // Writes one line of KRL text per declaration, in the order the module lists them.
        writer.WriteLine(declaration.ToKrl());
      }
    }

    /// <summary>
    /// Runs once per instance and is not synchronised: two threads calling it at the same time may
    /// both do the full lookup. Variables missing from the model stay as whatever GetVariable
    /// returns for them.
    /// </summary>
    private void EnsureVariables()
    {
      if (this.variablesInitialized)
      {
        return;
      }

      this.toolNameArray =
        this.ConfigDatModel.GetVariable<KrlCharArrayClass>("TOOL_NAME");

      this.toolDataArray =
        this.ConfigDatModel.GetVariable<KrlArrayClass<PredefinedDataTypes.KrlFrameClass>>(
          "TOOL_DATA");

      this.toolLoadData =
        this.ConfigDatModel.GetVariable<KrlArrayClass<KrlStructClass>>("LOAD_DATA");

      this.toolType =
        this.ConfigDatModel.GetVariable<KrlArrayClass<KrlEnumerationClass>>("TOOL_TYPE");

      this.baseNameArray =
        this.ConfigDatModel.GetVariable<KrlCharArrayClass>("BASE_NAME");

      this.baseDataArray =
        this.ConfigDatModel.GetVariable<KrlArrayClass<PredefinedDataTypes.KrlFrameClass>>(
          "BASE_DATA");

      this.baseTypeArray =
        this.ConfigDatModel.GetVariable<KrlArrayClass<KrlEnumerationClass>>("BASE_TYPE");

      this.machineFrameDatArray =
        this.ConfigDatModel.GetVariable<KrlArrayClass<KrlStructClass>>(
          "MACHINE_FRAME_DAT");

      this.machineToolDatArray =
        this.ConfigDatModel.GetVariable<KrlArrayClass<KrlStructClass>>(
          "MACHINE_TOOL_DAT");

      var configDatModule = (Module)this.ConfigDatModel.ContainedModel;

      var toolNameDeclarations =
        configDatModule.DeclarationList.Items.OfType<DeclArrayPreset>()
                       .Where(d => d.IdReference.Name.Equals("TOOL_NAME"))
                       .ToList();
      this.cachedToolDeclarations = new Dictionary<int, DeclArrayPreset>();
      foreach (var toolNameDeclaration in toolNameDeclarations)
      {
        var index = toolNameDeclaration.IdReference.GetIndex(0);
        if (index.HasValue)
        {
          // Dictionary.Add throws if two TOOL_NAME declarations share a first index. A throw here
          // leaves variablesInitialized false, so the next call tries the whole lookup again.
          this.cachedToolDeclarations.Add(index.Value, toolNameDeclaration);
        }
      }

      var baseNameDeclarations =
        configDatModule.DeclarationList.Items.OfType<DeclArrayPreset>()
                       .Where(d => d.IdReference.Name.Equals("BASE_NAME"))
                       .ToList();
      this.cachedBaseDeclarations = new Dictionary<int, DeclArrayPreset>();
      foreach (var baseNameDeclaration in baseNameDeclarations)
      {
        var index = baseNameDeclaration.IdReference.GetIndex(0);
        if (index.HasValue)
        {
          this.cachedBaseDeclarations.Add(index.Value, baseNameDeclaration);
        }
      }

      var machineDeclarations =
        configDatModule.DeclarationList.Items.OfType<DeclArrayPreset>()
                       .Where(d => d.IdReference.Name.Equals("MACHINE_DEF"))
                       .ToList();
      this.cachedMachineDeclarations = new Dictionary<int, DeclArrayPreset>();
      foreach (var machineDeclaration in machineDeclarations)
      {
        var index = machineDeclaration.IdReference.GetIndex(0);
        if (index.HasValue)
        {
          this.cachedMachineDeclarations.Add(index.Value, machineDeclaration);
        }
      }

      // Set last, so that a failure partway through never marks the cache as filled.
      this.variablesInitialized = true;
    }

    private string GetId(string value)
    {
      if (value == null)
      {
        return null;
      }

      var match = this.idRegex.Match(value);
      if (!match.Success)
      {
        // Text without an ObjectId is returned whole as the identifier.
        return value;
      }

      return match.Groups["ID"].Value;
    }
  }
}
