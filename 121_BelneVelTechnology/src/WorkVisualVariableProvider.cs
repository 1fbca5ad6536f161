/*
 * Reads and writes KRL variable values from a lazily loaded project model rather than from a
 * running controller. Most lookups resolve a module the same way: the given module name, then the
 * file that declares the variable, then the first public data list declaring its root name, and
 * finally the default data path. Reads parse the variable expression into an identifier reference,
 * find the matching declaration constant or array initialization row, render it as KRL text and
 * convert that text to the requested type. Writes locate the text span of the declaration's
 * constant and pass a replace change to the refactoring manager. Operate modules are answered from
 * a fixed table, and writes whose path is recognized as an operate module are ignored.
 */
namespace BelneVel.Technology
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.Diagnostics.Contracts;
  using System.Globalization;
  using System.IO;
  using System.Linq;
  using System.Runtime.CompilerServices;
  using System.Text;
  using CoreUtil;
  using CoreUtil.ExtensionMethods;
  using BelneVel.CoreUtil.Logging;
  using Editors.Common.Contracts;
  using Editors.Common.Refactoring;
  using BelneVel.Common.ApplicationServices.Interfaces.VariableProvider;
  using JetBrains.Annotations;
  using BelneVel.Krl2;
  using BelneVel.Krl2.ObjectModel;
  using Krl2.Contracts;

  /// <summary>
  /// Provides Getter and Setter for accessing variables.
  /// Variables which are defined within the SRC folder aren't supported.
  /// </summary>
  public class WorkVisualVariableProvider : IVariableProvider
  {
    /// <summary>
    /// Prefix written at the start of every debug and warning message this class logs, so its
    /// entries can be filtered.
    /// </summary>
    private const string SourceName = "[VariableProvider]";
    private readonly ITraceLogger logger = LoggerFactory.GetLogger(typeof(WorkVisualVariableProvider));
    /// <summary>
    /// Fixed KRL literal texts returned when the resolved module is an operate module. Names match
    /// case-insensitively, so "$act_tool" gives "1", which GetIntVariable converts to 1. The values
    /// are text and still go through the caller's converter.
    /// </summary>
    private readonly Dictionary<string, string> operateVariables = new(StringComparer.OrdinalIgnoreCase)
      {
        { "$NUM_OUT", "4096" },
        { "$LINE_SELECT", "TRUE" },
        { "$WARMUP_RED_FAC_ACT", "100.0" },
        { "$ACT_TOOL", "1" },
        { "$ACT_BASE", "0" },
        { "$IPO_MODE", "#BASE" },
        { "$AXIS_ACT", "{E6AXIS: A1 0, A2 0, A3 0, A4 0, A5 0, A6 0, E1 0, E2 0, E3 0, E4 0, E5 0, E6 0 }" },
        { "$POS_ACT", "{E6POS: X 0, Y 0, Z 0, A 0, B 0, C 0, S 0, T 0, E1 0, E2 0, E3 0, E4 0, E5 0, E6 0 }" }
      };
    /// <summary>
    /// Supplies the default data path, which is the last fallback whenever no module can be found
    /// for a name or variable.
    /// </summary>
    private readonly IDataPathProvider dataPathProvider;
    /// <summary>
    /// Its Model holds the modules searched by GetModule and GetPathOfGlobalVariable.
    /// </summary>
    private readonly ILazyLoadingModel lazyLoadingModel;
    /// <summary>
    /// Applies the text replacements that SetVariable builds.
    /// </summary>
    private readonly IRefactoringManager refactoringManager;

    /// <summary>
    /// Initializes a new instance of the <see cref="WorkVisualVariableProvider" /> class.
    /// </summary>
    /// <param name="lazyLoadingModel">The KrlModel of the project.</param>
    /// <param name="dataPathProvider">The data path provider.</param>
    /// <param name="refactoringManager">The refactoring manager.</param>
    public WorkVisualVariableProvider(
      [NotNull] ILazyLoadingModel lazyLoadingModel,
      [NotNull] IDataPathProvider dataPathProvider,
      [NotNull] IRefactoringManager refactoringManager)
    {
      // All three dependencies are required; a null argument fails here rather than on first use.
      this.lazyLoadingModel = lazyLoadingModel ?? throw new ArgumentNullException(nameof(lazyLoadingModel));
      this.dataPathProvider = dataPathProvider ?? throw new ArgumentNullException(nameof(dataPathProvider));
      this.refactoringManager = refactoringManager ?? throw new ArgumentNullException(nameof(refactoringManager));
    }

    /// <summary>
    /// Each count is the first dimension of the named array's declaration in the given data file.
    /// For a declaration such as $ANIN[32], the result is 32.
    /// </summary>
    public int NumberOfAnalogInputs
    {
      get { return this.GetArraySize("$OPERATE.dat", "$ANIN"); }
    }

    public int NumberOfAnalogOutputs
    {
      get { return this.GetArraySize("$OPERATE.dat", "$ANOUT"); }
    }

    public int NumberOfCounters
    {
      // Counters come from $custom.dat, not from $OPERATE.dat.
      get { return this.GetArraySize("$custom.dat", "$COUNT_I"); }
    }

    public int NumberOfCyclicFlags
    {
      // Cyclic flags are declared in $OPERATE_2.dat.
      get { return this.GetArraySize("$OPERATE_2.dat", "$CYCFLAG"); }
    }

    public int NumberOfFlags
    {
      get { return this.GetArraySize("$OPERATE.dat", "$FLAG"); }
    }

    public int NumberOfTimers
    {
      get { return this.GetArraySize("$OPERATE.dat", "$TIMER"); }
    }

    /// <summary>
    /// The typed getters differ only in the converter. An empty value therefore throws
    /// FormatException for bool, double and int, and the log entry carries this method's name
    /// through CallerMemberName.
    /// </summary>
    public bool GetBoolVariable(string moduleName, string variableName)
    {
      return this.GetVariableInternal(moduleName, variableName, this.ConvertFromString<bool>);
    }

    public double GetDoubleVariable(string moduleName, string variableName)
    {
      return this.GetVariableInternal(moduleName, variableName, this.ConvertFromString<double>);
    }

    public int GetIntVariable(string moduleName, string variableName)
    {
      return this.GetVariableInternal(moduleName, variableName, this.ConvertFromString<int>);
    }

    public string GetPathOfVariable(string variableName)
    {
      // A null module makes GetPathInternal start at the default data path and then search the
      // public data lists. A missing declaration yields an empty string, never null.
      var value = this.GetPathInternal(null, variableName) ?? string.Empty;

      this.LogCall(nameof(this.GetPathOfVariable), value, () => variableName);
      return value;
    }

    public KrlVariableTypes GetTypeOfVariable(string moduleName, string variableName)
    {
      this.LogCall(nameof(this.GetTypeOfVariable), KrlVariableTypes.E6Axis, () => GetModuleName(moduleName), () => variableName);
      return this.GetVariableTypeInternal(moduleName, variableName);
    }

    /// <summary>
    /// Uses the same module fallback chain as reads. If no module resolves, GetParent returns null
    /// and the type is Unknown.
    /// </summary>
    private KrlVariableTypes GetVariableTypeInternal(string moduleName, string variableName)
    {
      var module = this.ResolveModule(moduleName, variableName);
      return this.GetVariableType(module, variableName);
    }

    /// <summary>
    /// Picks the node that serves as parse context: the declaration list for modules without a
    /// source file, otherwise the source's main function. The result is null when the module is
    /// null or has no main function.
    /// </summary>
    private static IKrlNode GetParent(IKrlModule module)
    {
      if (module == null)
      {
        return null;
      }

      IKrlNode parent;
      if (!module.HasSourceFile())
      {
        parent = module.DeclarationList;
        return parent;
      }

      parent = module.SourceFile?.MainFunction;
      return parent;
    }

    /// <summary>
    /// Only an expression that parses to an identifier reference yields a type. Parse errors are
    /// logged and reported as Unknown instead of being thrown to the caller.
    /// </summary>
    private KrlVariableTypes GetVariableType(IKrlModule module, string expression)
    {
      var parent = GetParent(module);
      if (parent == null)
      {
        return KrlVariableTypes.Unknown;
      }

      try
      {
        if (parent.Parse<IKrlExpression>(expression).TryGetIdentifierReference(out var identifier))
        {
          return this.GetTypeFromIdentifier(module, identifier);
        }
      }
      catch (Exception e)
      {
        logger.Error($"Could not parse the code {expression} as IKrlExpression.", e);
      }

      return KrlVariableTypes.Unknown;
    }

    /// <summary>
    /// The data list's symbol table is checked before the main function's. A name declared in both
    /// places therefore reports the type from the data file.
    /// </summary>
    private KrlVariableTypes GetTypeFromIdentifier(IKrlModule module, IKrlIdentifierReference identifier)
    {
      if (module.HasDatFile())
      {
        var datType = GetTypeFromSymbolTable(module.DeclarationList.SymbolTable, identifier);
        if (datType != KrlVariableTypes.Unknown)
        {
          return datType;
        }
      }

      return GetTypeFromSymbolTable(module.SourceFile?.MainFunction?.SymbolTable, identifier);
    }

    /// <summary>
    /// Variable declarations are tried before signal declarations. With a path such as "A.B.C", the
    /// type of the last path element C is used instead of the declared type of A.
    /// </summary>
    private KrlVariableTypes GetTypeFromSymbolTable(ISymbolTable symbolTable, IKrlIdentifierReference identifier)
    {
      if (symbolTable == null)
      {
        return KrlVariableTypes.Unknown;
      }

      if (symbolTable.TryGetDeclaration(identifier.Name, out IVariableDeclaration variableDeclaration))
      {
        return identifier.HasPath() ? ConvertFromKrlType(identifier.Path.Last().GetDataType()) : ConvertFromKrlType(variableDeclaration.Type);
      }

      if (symbolTable.TryGetDeclaration(identifier.Name, out IKrlSignalDeclaration signalDeclaration))
      {
        return GetTypeFromSignalDeclaration(signalDeclaration);
      }

      return KrlVariableTypes.Unknown;
    }

    /// <summary>
    /// Analog signals always report AnalogOut. Other signals report Out when EndIo is set and Input
    /// otherwise.
    /// </summary>
    private static KrlVariableTypes GetTypeFromSignalDeclaration(IKrlSignalDeclaration signalDeclaration)
    {
      if (signalDeclaration.IsAnalog)
      {
        return KrlVariableTypes.AnalogOut;
      }

      return signalDeclaration.EndIo != null ? KrlVariableTypes.Out : KrlVariableTypes.Input;
    }

    /// <summary>
    /// Base types are checked first, then struc and enum. Arrays unwrap recursively to their
    /// element type, so an array of REAL reports Real rather than an array kind.
    /// </summary>
    private KrlVariableTypes ConvertFromKrlType(IKrlDataType krlDataType)
    {
      if (krlDataType is BaseDataType baseDataType)
      {
        return this.ConvertFromBaseDataType(baseDataType);
      }

      if (krlDataType.IsStruc())
      {
        return KrlVariableTypes.Struct;
      }

      if (krlDataType.IsEnum())
      {
        return KrlVariableTypes.Enum;
      }

      if (krlDataType is ArrayOf arrayOf)
      {
        return this.ConvertFromKrlType(arrayOf.ElementType);
      }

      return KrlVariableTypes.Unknown;
    }

    private KrlVariableTypes ConvertFromBaseDataType([NotNull] BaseDataType dataType)
    {
      if (dataType == null)
      {
        throw new ArgumentNullException(nameof(dataType));
      }

      // SIGNAL maps to Int. Any base type not listed here maps to Unknown.
      return dataType.Type switch
      {
        BaseTypeEnum.CHAR => KrlVariableTypes.Char,
        BaseTypeEnum.INT => KrlVariableTypes.Int,
        BaseTypeEnum.REAL => KrlVariableTypes.Real,
        BaseTypeEnum.BOOL => KrlVariableTypes.Bool,
        BaseTypeEnum.SIGNAL => KrlVariableTypes.Int,
        BaseTypeEnum.FRAME => KrlVariableTypes.Frame,
        BaseTypeEnum.AXIS => KrlVariableTypes.Axis,
        BaseTypeEnum.E6POS => KrlVariableTypes.E6Pos,
        BaseTypeEnum.E6AXIS => KrlVariableTypes.E6Axis,
        BaseTypeEnum.EXT => KrlVariableTypes.Ext,
        BaseTypeEnum.POS => KrlVariableTypes.Pos,
        BaseTypeEnum.POINT2 => KrlVariableTypes.Point2,
        BaseTypeEnum.STRING => KrlVariableTypes.String,
        _ => KrlVariableTypes.Unknown
      };
    }

    /// <summary>
    /// Resolution order: the explicit module name; if it is empty, the declaring path; if no module
    /// matches, the path of the first public data list declaring the root name, or the default data
    /// path when there is none. The result can still be null if that final path matches no module.
    /// </summary>
    [CanBeNull]
    private IKrlModule ResolveModule([CanBeNull] string moduleName, string variableName)
    {
      var path = moduleName;
      if (string.IsNullOrEmpty(path))
      {
        var location = this.GetPathInternal(moduleName, variableName);
        if (location != null)
        {
          path = location;
        }
      }

      var module = this.GetModule(path);
      if (module == null)
      {
        path = this.GetPathOfGlobalVariable(variableName);
        if (string.IsNullOrEmpty(path))
        {
          path = this.dataPathProvider.GetDataPath();
        }

        module = this.GetModule(path);
      }

      return module;
    }

    /// <param name="variableName">
    /// Can be either the name of the variable or the name and the index
    /// separated with a point and without whitespaces (e.g. APO.CDIS,
    /// APO.CPTP)
    /// </param>
    public T GetVariable<T>(string moduleName, string variableName)
    {
      // T is produced by ConvertValue, so string returns the raw KRL text and other types go
      // through Convert.ChangeType with the invariant culture. For example, "1.5" read as double
      // gives 1.5.
      return this.GetVariableInternal(moduleName, variableName, this.ConvertFromString<T>);
    }

    /// <param name="variableName">Name of the variable e.g. $ACC_ACT_TYPE</param>
    public bool IsVariableDeclared(string moduleName, string variableName)
    {
      try
      {
        // Any non-empty declaring path counts as declared. This includes a match found only
        // through a public data list.
        var isDeclared = !string.IsNullOrEmpty(this.GetPathInternal(moduleName, variableName));
        this.LogCall(nameof(this.IsVariableDeclared), isDeclared, () => GetModuleName(moduleName), () => variableName);
        return isDeclared;
      }
      catch (Exception)
      {
        // Failures during resolution are reported as "not declared" instead of being thrown.
        this.LogCall(nameof(this.IsVariableDeclared), false, () => GetModuleName(moduleName), () => variableName);
        return false;
      }
    }

    /// <param name="variableName">Name of the variable e.g. $ACC_ACT_TYPE</param>
    public bool IsRuntimeVariable(string moduleName, string variableName)
    {
      try
      {
        var path = this.GetPathInternal(moduleName, variableName);
        // GetPathInternal returns the module's SourcePath when the variable is declared only in a
        // function's symbol table. That is the path IsSrcOrSubFile is checked against here.
        var isRuntimeVariable = !string.IsNullOrEmpty(path) && path.IsSrcOrSubFile();
        this.LogCall(nameof(this.IsRuntimeVariable), isRuntimeVariable, () => GetModuleName(moduleName), () => variableName);
        return isRuntimeVariable;
      }
      catch (Exception)
      {
        this.LogCall(nameof(this.IsRuntimeVariable), false, () => GetModuleName(moduleName), () => variableName);
        return false;
      }
    }

    /// <param name="variableName">Name of the variable e.g. E6AXIS.A1 which is a field of the defined variable $AXIS_ACT</param>
    public bool IsVariableInitialized(string moduleName, string variableName)
    {
      try
      {
        // The converter only tests for non-empty text, so a declared variable whose constant
        // renders as empty reads as false. Errors such as a missing module are caught below and
        // also reported as false.
        return this.GetVariableInternal(moduleName, variableName, value => !string.IsNullOrEmpty(value));
      }
      catch (Exception)
      {
        this.LogCall(nameof(this.IsVariableInitialized), false, () => GetModuleName(moduleName), () => variableName);
        return false;
      }
    }

    /// <summary>
    /// If the variable has indices (e.g. from a variable which is an array, use the initialization to create a value aggregate constant.
    /// Then assign this aggregate to use this method to set all values.
    /// </summary>
    public void SetVariable(string moduleName, string variableName, object value)
    {
      // Resolution follows ResolveModule, but the operate check runs on the path found before the
      // fallback chain.
      var path = moduleName;
      if (string.IsNullOrEmpty(path))
      {
        var location = this.GetPathInternal(moduleName, variableName);
        if (location != null)
        {
          path = location;
        }
      }

      if (!string.IsNullOrWhiteSpace(path) && Krl2.Interfaces.SystemModule.IsOperate(path))
      {
        logger.Debug($"{SourceName} SetVariable({moduleName}, {variableName}, {value}) => IGNORED (Reason: Operate not supported)");
        return;
      }

      var module = this.GetModule(path);
      if (module == null)
      {
        path = this.GetPathOfGlobalVariable(variableName);
        if (string.IsNullOrEmpty(path))
        {
          path = this.dataPathProvider.GetDataPath();
        }

        module = this.GetModule(path);
        if (module == null)
        {
          logger.Debug($"{SourceName} SetVariable({moduleName}, {variableName}, {value}) => IGNORED (Reason: Module not found)");
          return;
        }
      }

      // The constant is the literal in the data list whose text will be replaced; without one,
      // nothing can be written.
      var constant = this.FindDeclarationConstant(module, variableName);
      if (constant == null)
      {
        logger.Warning($"{SourceName} SetVariable({moduleName}, {variableName}, {value}) => IGNORED (Reason: No Constant available)");
        return;
      }

      // The change targets the module's DatPath, so only values initialized in the data file can
      // be changed.
      var change = CreateChange(module, constant, value);
      this.refactoringManager.MakeChange(change, true);

      logger.Debug($"{SourceName} SetVariable({moduleName}, {variableName}, {value}) => OK");
    }

    /// <summary>
    /// Replaces the constant's span from Column to EndColumn on its line. If the KRL text is longer
    /// than that span and starts with "-", the span is widened one column to the left to include
    /// the sign. Example: "-5" at Column 10 with EndColumn 11 gives len 1 &lt; 2, so col becomes 9
    /// and len 2, and "-5" is replaced as a whole.
    /// </summary>
    private static ReplaceChange CreateChange([NotNull] IKrlModule module, [NotNull] IKrlConstant constant, [NotNull] object value)
    {
      var line = constant.Line;
      var col = constant.Column;
      var len = constant.EndColumn - col;
      var oldValueString = constant.ToKrl();
      if (len < oldValueString.Length && oldValueString.StartsWith("-"))
      {
        col = constant.Column - 1;
        len = constant.EndColumn - col;
      }

      return new ReplaceChange(module.DatPath, line, col, len, value.ToInvariantString());
    }

    [CanBeNull]
    private IKrlConstant FindDeclarationConstant(IKrlModule module, string variableName)
    {
      // Fast path: the whole name is a plain declaration in the data list.
      if (module.DeclarationList.SymbolTable.TryGetDeclaration(variableName, out IVariableDeclaration declaration))
      {
        return declaration.Constant;
      }

      // GetIdentifier throws ArgumentException for unparsable names, so SetVariable can throw here
      // instead of logging and returning.
      var identifier = this.GetIdentifier(variableName);
      var foundDeclaration = FindDeclarationForIdentifier(module, identifier);
      if (foundDeclaration == null)
      {
        return null;
      }

      // The constant comes either from the declaration itself or from the matching array
      // initialization row.
      var constant = (foundDeclaration as IVariableDeclaration)?.Constant ?? (foundDeclaration as IKrlArrayInitialization)?.Constant;

      // With a path, the lookup descends into the aggregate. Without an aggregate value, the whole
      // constant is returned.
      if (identifier.HasPath() && constant is IKrlConstantAggregate { Value: not null } aggregate)
      {
        return FindConstantInAggregate(aggregate, identifier);
      }

      return constant;
    }

    [CanBeNull]
    private IKrlDeclaration FindDeclarationForIdentifier(IKrlModule module, [NotNull] IKrlIdentifierReference identifier)
    {
      if (identifier == null)
      {
        throw new ArgumentNullException(nameof(identifier));
      }

      // Indexed names are resolved to a single array initialization row rather than to the array
      // declaration.
      if (identifier.HasIndices())
      {
        return FindArrayInitialization(module, identifier);
      }

      if (module.DeclarationList.SymbolTable.TryGetDeclaration(identifier.Name, out IVariableDeclaration declaration))
      {
        return declaration;
      }

      return null;
    }

    /// <summary>
    /// Walks every reference of the symbol and returns the first one inside an array initialization
    /// whose indices equal the requested ones exactly, including empty positions. For "A[2,3]",
    /// only a row initialized as A[2,3] matches; A[2,] does not.
    /// </summary>
    [CanBeNull]
    private IKrlArrayInitialization FindArrayInitialization(IKrlModule module, IKrlIdentifierReference identifier)
    {
      if (!module.DeclarationList.SymbolTable.TryGetSymbol(identifier.Name, out ISymbolTableEntry symbol))
      {
        return null;
      }

      var expectedIndices = GetIndexerList(identifier);

      // Compares positionally against the captured expectedIndices, which is the same list passed
      // as expected.
      bool IndicesMatch(IReadOnlyCollection<int?> indices, ICollection<int?> expected)
      {
        if (expected.Count != indices.Count)
        {
          return false;
        }

        var index = 0;
        foreach (var idx in indices)
        {
          var expectedIdx = expectedIndices[index++];
          if (idx != expectedIdx)
          {
            return false;
          }
        }

        return true;
      }

      foreach (var reference in symbol.References)
      {
        var initialization = reference.GetParentNode<IKrlArrayInitialization>();
        if (initialization != null && IndicesMatch(initialization.Indices, expectedIndices))
        {
          return initialization;
        }
      }

      return null;
    }

    /// <summary>
    /// Each index becomes its constant integer, or null when it is empty or not a constant integer.
    /// For example, A[I,3] gives [null, 3].
    /// </summary>
    [NotNull]
    [ItemCanBeNull]
    private static IList<int?> GetIndexerList([NotNull] IKrlIdentifierReference identifier)
    {
      var indices = new List<int?>(identifier.Indices.Count);
      foreach (var o in identifier.Indices)
      {
        if (o != null && o.TryGetConstantInteger(out var i))
        {
          indices.Add(i);
        }
        else
        {
          indices.Add(null);
        }
      }

      return indices;
    }

    /// <summary>
    /// Looks up the first path name in the top aggregate, then descends while the current component
    /// is itself an aggregate. A non-aggregate component ends the descent: later names are skipped
    /// and that component's constant is returned.
    /// </summary>
    [CanBeNull]
    private static IKrlConstant FindConstantInAggregate([NotNull] IKrlConstantAggregate aggregate, [NotNull] IKrlIdentifierReference identifier)
    {
      var aggregateComponent = aggregate.Value.GetComponent(identifier.Path[0].Name);
      #pragma warning disable S3267
      foreach (var path in identifier.Path.Skip(1))
      {
        if (aggregateComponent.Constant is IKrlConstantAggregate innerAggregate)
        {
          aggregateComponent = innerAggregate.Value.GetComponent(path.Name);
        }
      }
      #pragma warning restore S3267

      if (aggregateComponent == null)
      {
        return null;
      }

      return aggregateComponent.Constant;
    }

    /// <summary>
    /// Parses the name without any module context. Failures are logged and rethrown as
    /// ArgumentException, with the parse error kept as the inner exception.
    /// </summary>
    [NotNull]
    private IKrlIdentifierReference GetIdentifier([NotNull] string variableName)
    {
      try
      {
        var identifier = Statements.FromString<IKrlExpression>(variableName).GetIdentifierReference();
        return identifier;
      }
      catch (Exception e)
      {
        logger.Error($"Could not parse the variableName {variableName} as IKrlExpression.", e);
        throw new ArgumentException("The argument is not a valid variable name expression.", nameof(variableName), e);
      }
    }

    public TouchUpResults TouchUp(string path, string pointName, int foldStartLine, int foldEndLine, int baseNumber, int toolNumber, IpoMode ipoMode, string baseCorrection1, string baseCorrection2, string toolCorrection1, string toolCorrection2)
    {
      // Touch-up is not available in this provider.
      throw new NotSupportedException();
    }

    public TouchUpResults CanTouchUp(string path, string pointName)
    {
      // Always reports the file as read-only, so callers see points as not editable.
      return TouchUpResults.File_is_read_only;
    }

    /// <summary>
    /// Null gives default(T), a value already of type T is cast, and string targets use
    /// ToInvariantString. Everything else goes through Convert.ChangeType with the invariant
    /// culture. For example, "TRUE" to bool gives true because Boolean.Parse ignores case, "4096"
    /// to int gives 4096, and "100.0" to int throws FormatException.
    /// </summary>
    private static T ConvertValue<T>(object value)
    {
      if (value == null)
      {
        return default;
      }

      Type requestedType = typeof(T);
      if (value.GetType() == requestedType)
      {
        return (T)value;
      }

      if (requestedType == typeof(string))
      {
        return (T)(object)value.ToInvariantString();
      }

      return (T)Convert.ChangeType(value, requestedType, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Returns an empty string for a null row. For struc-typed rows, the leading braces of the KRL
    /// text are trimmed and "{" + type name + ": " is prepended, so the text carries its type name
    /// like the other aggregate renderings.
    /// </summary>
    [NotNull]
    private static string GetArrayInitializationString(IKrlArrayInitialization arrayInitialization)
    {
      if (arrayInitialization == null)
      {
        return string.Empty;
      }

      if (arrayInitialization.Constant.GetDataType() is CustomDataType customDataType && customDataType.IsStruc())
      {
        return "{" + customDataType.Name + ": " + arrayInitialization.Constant.ToKrl().TrimStart('{');
      }

      return arrayInitialization.Constant.ToKrl();
    }

    /// <summary>
    /// Cuts the name at the first '[' or '.': "$POS_ACT.X" gives "$POS_ACT" and "A[2].B" gives "A".
    /// Split returns at least one element, so the result is not null for non-null input.
    /// </summary>
    [NotNull]
    private static string GetRootVariableName([NotNull] string variableName)
    {
      return variableName.Split('[', '.').FirstOrDefault();
    }

    /// <summary>
    /// An empty value is accepted only when string is requested, and then yields string.Empty.
    /// Other types throw FormatException, which IsVariableInitialized and callers of the typed
    /// getters see.
    /// </summary>
    [NotNull]
    private T ConvertFromString<T>(string stringValue)
    {
      if (string.IsNullOrEmpty(stringValue))
      {
        if (typeof(T) == typeof(string))
        {
          return (T)(object)string.Empty;
        }

        throw new FormatException();
      }

      return ConvertValue<T>(stringValue);
    }

    /// <summary>
    /// For custom struc types, builds "{Type: name value,name value}", rendering nested aggregates
    /// recursively through GetConstantString. For example, components X 1 and Y 2 of struc P give
    /// "{P: X 1,Y 2}"; the last comma is removed by shortening the builder by one character.
    /// </summary>
    [NotNull]
    private string GetAggregateString([NotNull] IKrlAggregate aggregate)
    {
      var dataType = aggregate.GetStrucDeclaration()?.Type;
      if (dataType is CustomDataType customDataType && customDataType.IsStruc())
      {
        var sb = new StringBuilder();
        sb.Append("{" + customDataType.Name + ": ");

        foreach (var component in aggregate.Components)
        {
          sb.Append(component.Name + " ");
          sb.Append(this.GetConstantString(component.Constant) + ",");
        }

        sb.Length = sb.Length - 1;
        sb.Append("}");

        return sb.ToString();
      }

      // Other struc types reuse the KRL text with the type name inserted after the opening brace.
      if (dataType != null && dataType.IsStruc())
      {
        return "{" + dataType.GetName() + ": " + aggregate.ToKrl().TrimStart('{');
      }

      return aggregate.ToKrl();
    }

    /// <summary>
    /// Finds the matching row. With a path, only the first path element is resolved inside the
    /// row's aggregate; if that component is missing, the whole row text is returned instead.
    /// </summary>
    [CanBeNull]
    private string GetArrayInitializationString(IKrlModule module, IKrlIdentifierReference reference)
    {
      var initialization = FindMatchingArrayInitialization(module, reference);
      if (initialization == null)
      {
        return null;
      }

      if (reference.HasPath() && initialization.Constant is IKrlConstantAggregate aggregate)
      {
        var aggregateComponent = aggregate.Value.GetComponent(reference.Path[0].Name);
        if (aggregateComponent != null)
        {
          return aggregateComponent.Constant.ToKrl();
        }
      }

      return GetArrayInitializationString(initialization);
    }

    /// <summary>
    /// Uses the same fallback chain when the named file is not found. CallerMemberName puts the
    /// property name, for example NumberOfFlags, into the debug log.
    /// </summary>
    private int GetArraySize(string operateName, string arrayName, [CallerMemberName] string caller = null)
    {
      var module = this.GetModule(operateName);
      if (module == null)
      {
        var operatePath = this.GetPathOfGlobalVariable(arrayName);
        if (string.IsNullOrEmpty(operatePath))
        {
          operatePath = this.dataPathProvider.GetDataPath();
        }

        module = this.GetModule(operatePath);
      }

      var declaration = module.DeclarationList.GetDeclaration<IVariableDeclaration>(arrayName);
      var size = declaration.Identifier.Indices[0];
      logger.Debug($"{SourceName} {caller} => {size}");
      return size;
    }

    /// <summary>
    /// Aggregates go through GetAggregateString so struc values carry their type name; other
    /// constants use their KRL text.
    /// </summary>
    [NotNull]
    private string GetConstantString([NotNull] IKrlConstant constant)
    {
      if (constant is IKrlConstantAggregate aggregate)
      {
        return this.GetAggregateString(aggregate.Value);
      }

      return constant?.ToKrl();
    }

    /// <summary>
    /// Joins the text of every initialization row of the array with single spaces. Empty rows still
    /// add a space, and the final TrimEnd drops the trailing one. For example, rows "1" and "2"
    /// give "1 2". This is the value read for names whose indices are all empty.
    /// </summary>
    [NotNull]
    private string GetFullArrayString(IKrlModule module, string identifierName)
    {
      var initializations = module.DeclarationList.GetArrayInitializations(identifierName).ToList();
      var arrayString = new StringBuilder();
      foreach (var arrayInitialization in initializations)
      {
        var rowString = GetArrayInitializationString(arrayInitialization);
        if (!string.IsNullOrWhiteSpace(rowString))
        {
          arrayString.Append(rowString);
          arrayString.Append(" ");
        }
        else
        {
          arrayString.Append(" ");
        }
      }

      return arrayString.ToString().TrimEnd();
    }

    /// <summary>
    /// Strips a "KRC:\" prefix and tries an exact model lookup first. Otherwise it takes the first
    /// module whose path ends with the file name without its extension, case-insensitively. For
    /// example, "$custom.dat" falls back to any module path ending in "$custom".
    /// </summary>
    [CanBeNull]
    private IKrlModule GetModule([CanBeNull] string moduleName)
    {
      var fullPath = moduleName;
      if (fullPath == null)
      {
        return null;
      }

      fullPath = fullPath.Replace("KRC:\\", string.Empty);

      var module = this.lazyLoadingModel.Model.GetModule(fullPath);

      #region Some variables are located outside the current modules within $CUSTOM.DAT
      fullPath = Path.GetFileNameWithoutExtension(fullPath);
      var foundModule = module ?? this.lazyLoadingModel.Model.Modules.FirstOrDefault(m => m.Path.EndsWith(fullPath, StringComparison.OrdinalIgnoreCase));
      return foundModule;
      #endregion
    }

    /// <summary>
    /// Used only for log output. Removes everything up to and including "ExternalFiles\KRC", whose
    /// 17 characters explain the offset. For example, "X\ExternalFiles\KRC\R1\a.dat" becomes
    /// "\R1\a.dat".
    /// </summary>
    [CanBeNull]
    private string GetModuleName([CanBeNull] string moduleName)
    {
      if (string.IsNullOrWhiteSpace(moduleName))
      {
        return moduleName;
      }

      var index = moduleName.IndexOf("ExternalFiles\\KRC", StringComparison.InvariantCultureIgnoreCase);
      if (index < 0)
      {
        return moduleName;
      }

      return moduleName.Remove(0, index + 17);
    }

    /// <summary>
    /// Table entries win. A name declared in the operate data file but missing from the table
    /// returns null, which the caller turns into default(T), such as 0 for int. An undeclared name
    /// throws.
    /// </summary>
    [DebuggerStepThrough]
    private string GetOperateValue(IKrlModule module, string variableName)
    {
      if (operateVariables.TryGetValue(variableName, out var variableValue))
      {
        return variableValue;
      }

      if (module.DatFile.DeclarationList.GetDeclaration(variableName) == null)
      {
        throw new InvalidOperationException($"Error accessing variable '{variableName}': Object is not available (2047).");
      }

      return null;
    }

    /// <param name="variableName">Name of the variable e.g. $ACC_ACT_TYPE</param>
    [CanBeNull]
    private string GetPathInternal([CanBeNull] string moduleName, [NotNull] string variableName)
    {
      // With no module given, the search starts at the default data path.
      var path = string.IsNullOrEmpty(moduleName) ? this.dataPathProvider.GetDataPath() : moduleName;

      var module = this.GetModule(path);
      if (module != null)
      {
        // Only the root name is checked, so "A[1].B" is looked up as "A".
        variableName = GetRootVariableName(variableName);
        if (module.HasDatFile() && module.DeclarationList.SymbolTable.ContainsDeclaration(variableName))
        {
          return module.DatPath;
        }

        // Every function of the source is searched, not only the main function.
        if (module.HasSourceFile() && module.SourceFile.GetFunctions().Any(function => function.SymbolTable.ContainsDeclaration(variableName)))
        {
          return module.SourcePath;
        }
      }

      // Falls back to the public data lists. That method returns an empty string when nothing
      // declares the name.
      return this.GetPathOfGlobalVariable(variableName);
    }

    /// <summary>
    /// Scans modules whose data file declaration list is public, in model order, and returns the
    /// path of the first one declaring the root name.
    /// </summary>
    [NotNull]
    private string GetPathOfGlobalVariable(string variableName)
    {
      variableName = GetRootVariableName(variableName);
      var moduleWithGlobalVariable = this.lazyLoadingModel.Model.Modules.Where(m => m.HasDatFile() && m.DatFile.DeclarationList.Public).Select(m => m.DeclarationList);
      foreach (var declarationList in moduleWithGlobalVariable)
      {
        if (declarationList.SymbolTable.ContainsDeclaration(variableName))
        {
          return declarationList.GetPath();
        }
      }

      return string.Empty;
    }

    /// <summary>
    /// Resolves the module, answers operate modules from the table, and otherwise reads the value
    /// as KRL text. If reading fails and moduleName was non-null (even an empty string), it retries
    /// once with null so the default data path and the public lists are used. A failed retry
    /// throws, because moduleName is then null.
    /// </summary>
    private T GetVariableInternal<T>(string moduleName, string variableName, Func<string, T> convertFromString, [CallerMemberName] string invokingMethod = null)
    {
      var resolvedModuleName = moduleName;
      if (string.IsNullOrEmpty(resolvedModuleName))
      {
        var location = this.GetPathInternal(moduleName, variableName);
        if (location != null)
        {
          resolvedModuleName = location;
        }
      }

      var module = this.GetModule(resolvedModuleName);
      if (module == null)
      {
        var location = this.GetPathOfGlobalVariable(variableName);
        if (string.IsNullOrEmpty(location))
        {
          location = this.dataPathProvider.GetDataPath();
        }

        module = this.GetModule(location);

        if (module == null)
        {
          throw new InvalidOperationException($"Error accessing variable '{variableName}': Module not available");
        }
      }

      // Operate modules skip the data list lookup entirely.
      if (module.ModuleType == ModuleType.Operate)
      {
        var operateValue = this.GetOperateValue(module, variableName);
        var result = operateValue == null ? default : convertFromString(operateValue);
        this.LogCall(invokingMethod, result, () => GetModuleName(resolvedModuleName), () => variableName);
        return result;
      }

      if (this.TryGetValueAsString(module, variableName, out var stringValue))
      {
        var result = convertFromString(stringValue);
        this.LogCall(invokingMethod, result, () => GetModuleName(resolvedModuleName), () => variableName);
        return result;
      }

      // Ends the recursion: a call that already had a null module does not retry.
      if (moduleName == null)
      {
        throw new InvalidOperationException($"Error accessing variable '{variableName}'");
      }

        return this.GetVariableInternal(null, variableName, convertFromString, invokingMethod);
    }

    /// <summary>
    /// The argument delegates are all evaluated here, joined with commas, and a null result is
    /// printed as "null".
    /// </summary>
    private void LogCall(string methodName, object result, params Func<string>[] args)
    {
      var argsAsString = string.Join(", ", args.Select(func => func()));
      this.logger.Debug($"{SourceName} {methodName}({argsAsString}) => {result ?? "null"}");
    }

    private bool TryGetValueAsString(IKrlModule module, string expression, out string result)
    {
      // Parsing can throw ArgumentException, which propagates to the public getters.
      var identifier = this.GetIdentifier(expression);
      return this.TryGetValueAsString(module, identifier, out result);
    }

    /// <summary>
    /// Fails when any index is not a constant integer. Empty indices are kept as null, and the
    /// first row accepted by SequenceEqual wins.
    /// </summary>
    [CanBeNull]
    private static IKrlArrayInitialization FindMatchingArrayInitialization([NotNull] IKrlModule module, [NotNull] IKrlIdentifierReference reference)
    {
      if (!TryGetIndices(reference.Indices, out var requestedIndex))
      {
        return null;
      }

      var candidates = module.DeclarationList.GetArrayInitializations(reference.Name);

      return candidates.FirstOrDefault(candidate => SequenceEqual(candidate, requestedIndex));
    }

    /// <summary>
    /// Compares indices position by position. At the first mismatch, an empty index in the
    /// candidate counts as a match and returns true; any other mismatch returns false. For example,
    /// requested [2,3] matches candidate [2,null], but not [3,3]. A requested empty index against a
    /// candidate 5 also returns false.
    /// </summary>
    private static bool SequenceEqual(IKrlArrayInitialization candidate, int?[] requestedIndex)
    {
      if (requestedIndex.Length != candidate.Indices.Count)
      {
        return false;
      }

      #pragma warning disable S3267
      var i = 0;
      foreach (var index in candidate.Indices)
      {
        if (!Equals(requestedIndex[i], index))
        {
          if (index == null)
          {
            return true;
          }

          return false;
        }

        i++;
      }
      #pragma warning restore S3267

      return candidate.Indices.SequenceEqual(requestedIndex);
    }

    /// <summary>
    /// Empty slots become null, constant integers are kept, and any other expression fails the
    /// whole request. For example, A[,2] gives [null, 2], while A[I] returns false.
    /// </summary>
    private static bool TryGetIndices(IReadOnlyList<IKrlAddition> additions, out int?[] indices)
    {
      indices = new int?[additions.Count];
      var index = 0;
      foreach (var addition in additions)
      {
        if (addition == null)
        {
          indices[index] = default;
        }
        else
        {
          if (addition.TryGetConstantInteger(out int constNumber))
          {
            indices[index] = constNumber;
          }
          else
          {
            return false;
          }
        }

        index++;
      }

      return true;
    }

    /// <summary>
    /// Three shapes are handled. If every index is empty, the whole array text is returned. If the
    /// first index is a constant, one row's text is returned. If there are no indices, the
    /// declaration's constant text is returned, descending through any path. Other shapes,
    /// undeclared names and paths on non-aggregate constants return false.
    /// </summary>
    private bool TryGetValueAsString(IKrlModule module, IKrlIdentifierReference identifier, out string result)
    {
      if (identifier.Indices.Any())
      {
        if (identifier.Indices.All(x => x == null))
        {
          result = this.GetFullArrayString(module, identifier.Name);
          return true;
        }

        // Only the first index is checked here. If a later index is not constant, no row matches,
        // and the result is null while the method still returns true.
        if (identifier.Indices[0].TryGetConstantInteger(out int constNumber))
        {
          result = this.GetArrayInitializationString(module, identifier);
          return true;
        }
      }
      else
      {
        if (module.DeclarationList.SymbolTable.TryGetDeclaration(identifier.Name, out IVariableDeclaration declaration))
        {
          if (identifier.HasPath())
          {
            if (declaration.Constant is IKrlConstantAggregate { Value: not null } aggregate)
            {
              var component = aggregate.Value.GetComponent(identifier.Path[0].Name);
              #pragma warning disable S3267
              // Descends the same way as FindConstantInAggregate: non-aggregate components stop
              // the descent.
              foreach (var path in identifier.Path.Skip(1))
              {
                if (component.Constant is IKrlConstantAggregate innerAggregate)
                {
                  component = innerAggregate.Value.GetComponent(path.Name);
                }
              }
              #pragma warning restore S3267

              result = this.GetConstantString(component.Constant);
              return true;
            }
          }
          else
          {
            result = this.GetConstantString(declaration.Constant);
            return true;
          }
        }
      }

      result = null;
      return false;
    }
  }
}
