using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BelneVel.Common.Technology.InlineFormGeneration.Attributes;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.Krl;
using BelneVel.Common.Technology.Krl.Attributes;

namespace BelneVel.Common.Technology.MovementBasics.Structures
{
  /// <summary>
  /// Used to store base tcp- and ipo mode settings.
  /// </summary>
  [GroupLabel("TechHandler#FramesParamListGroupLabel"), KrlType("FDAT"), ValueNamePrefix("Landalia.FrameData")]
  public class FrameData : GenericStructure
  {
    /// <summary>
    /// Written to IPO_FRAME when IsExternalTcp is true; any other text read back from IPO_FRAME
    /// clears the flag.
    /// </summary>
    private const string externalTcpKrlValue = "#TCP";
    /// <summary>
    /// Written to IPO_FRAME when IsExternalTcp is false, so a round trip of a false flag always
    /// yields this value.
    /// </summary>
    private const string fixedTcpKrlValue = "#BASE";
    private Dictionary<string, string> bases;
    private readonly PositionBaseStructure position;
    private readonly MovementBase provider;
    private Dictionary<string, string> tools;

    /// <summary>
    /// Initializes a new instance of the <see cref="FrameData"/> class.
    /// </summary>
    /// <param name="provider"></param>
    /// <param name="position"></param>
    public FrameData(MovementBase provider, PositionBaseStructure position)
      : base(provider.Configuration)
    {
      this.provider = provider;
      this.position = position;
      // Base defaults to index 0 and tool to index 1, matching the DefaultValue attributes on the
      // index properties.
      this.CurrentBaseIndex = 0;
      this.CurrentToolIndex = 1;
    }

    /// <summary>
    /// Gets the bases.
    /// </summary>
    /// <value>The bases.</value>
    public Dictionary<string, string> Bases
    {
      get
      {
        // Built once on first access and cached; names added to the variables afterwards are not
        // picked up by this instance.
        if (this.bases == null)
        {
          this.bases = new Dictionary<string, string>();
          var helper = new ToolBaseHelper(this.provider.Variables, false);
          List<string> names = helper.GetDisplayNames().ToList();
          // Keys are the zero-based list positions as invariant strings, e.g. the third display
          // name gets key "2", so a key equals the index stored in CurrentBaseIndex.
          for (int i = 0; i < names.Count; i++)
            this.bases.Add(i.ToString(CultureInfo.InvariantCulture), names[i]);
        }
        return this.bases;
      }
    }

    /// <summary>
    /// Gets or sets the current base.
    /// </summary>
    /// <value>The current base.</value>
    [IsVisibleInParaList(1), IsList("Bases"), ParameterId("Landalia.CurrentBaseIndex"), Label("TechHandler#Base")]
    public string CurrentBase
    {
      get { return this.CurrentBaseIndex.ToString(CultureInfo.InvariantCulture); }
      // Throws for text that is not an integer; the value is expected to be one of the keys of
      // Bases.
      set { this.CurrentBaseIndex = int.Parse(value, CultureInfo.InvariantCulture); }
    }

    /// <summary>
    /// Gets or sets the current base index.
    /// </summary>
    /// <value>The current base index.</value>
    [IsKrlEntry("BASE_NO"), DefaultValue(0)]
    public int CurrentBaseIndex { get; set; }

    /// <summary>
    /// Gets or sets the current tool.
    /// </summary>
    /// <value>The current tool.</value>
    [IsVisibleInParaList(0), IsList("Tools"), ParameterId("Landalia.CurrentToolIndex"), Label("TechHandler#Tool")]
    public string CurrentTool
    {
      get { return this.CurrentToolIndex.ToString(CultureInfo.InvariantCulture); }
      // Throws for text that is not an integer; the value is expected to be one of the keys of
      // Tools.
      set { this.CurrentToolIndex = int.Parse(value, CultureInfo.InvariantCulture); }
    }

    /// <summary>
    /// Gets or sets the current tool index.
    /// </summary>
    /// <value>The current tool index.</value>
    [IsKrlEntry("TOOL_NO"), DefaultValue(1)]
    public int CurrentToolIndex { get; set; }

    /// <summary>
    /// Gets the name of the display.
    /// </summary>
    /// <value>The name of the display.</value>
    public string DisplayName
    {
      get { return this.position.DisplayName; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is external tcp.
    /// </summary>
    [IsKrlEntry("IPO_FRAME", "IsExternalTcpKrl")]
    [Label("TechHandler#ExternalTcp"), IsVisibleInParaList(2)]
    [IsCheckBox(true)]
    [ParameterId("Landalia.ExternalTcpEnabled")]
    public bool IsExternalTcp { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is external tcp.
    /// </summary>
    public string IsExternalTcpKrl
    {
      get { return this.IsExternalTcp ? externalTcpKrlValue : fixedTcpKrlValue; }
      // Comparison is exact and case sensitive, so only "#TCP" sets the flag.
      set { this.IsExternalTcp = value == externalTcpKrlValue; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is external tcp, current tool or current base changed.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance is external tcp, current tool or current base changed; otherwise, <c>false</c>.
    /// </value>
    public bool IsToolOrBaseOrExtTcpChanged
    {
      // Checks the string wrappers CurrentTool and CurrentBase, not the index properties, so it
      // depends on changes being tracked under those names.
      get { return this.IsPropertyChanged("CurrentTool") || this.IsPropertyChanged("CurrentBase") || this.IsPropertyChanged("IsExternalTcp"); }
    }

    /// <summary>
    /// Gets or sets the name of the point.
    /// </summary>
    /// <value>The name of the point.</value>
    [IsKrlEntry("POINT2")]
    public string PointName { get; set; }

    /// <summary>
    /// Gets the tools.
    /// </summary>
    /// <value>The tools.</value>
    public Dictionary<string, string> Tools
    {
      get
      {
        // Built once and cached like Bases; the true flag passed to ToolBaseHelper selects tool
        // names instead of base names.
        if (this.tools == null)
        {
          this.tools = new Dictionary<string, string>();
          var helper = new ToolBaseHelper(this.provider.Variables, true);
          List<string> names = helper.GetDisplayNames().ToList();
          for (int i = 0; i < names.Count; i++)
            this.tools.Add(i.ToString(CultureInfo.InvariantCulture), names[i]);
        }
        return this.tools;
      }
    }

    /// <summary>
    /// Gets the name of the variable.
    /// </summary>
    /// <value>The name of the variable.</value>
    public override string VariableName
    {
      get { return this.provider.NameGeneratorVariable["FrameData"]; }
    }

    /// <summary>
    /// Gets the provider.
    /// </summary>
    /// <value>The provider.</value>
    protected MovementBase Provider
    {
      get { return this.provider; }
    }

    /// <summary>
    /// Adds to inline form.
    /// </summary>
    /// <param name="onChanged">The on changed.</param>
    /// <param name="parameterId">The parameter id.</param>
    internal virtual void AddToInlineForm(Action<ChildBase, string, string> onChanged, string parameterId)
    {
      // With no visible parameters a plain name field is shown instead of a parameter list button.
      if (this.GetPropertiesVisibleInParameterList().Count() > 0)
      {
        // The structure is passed inside an array here, unlike the single-object overload used by
        // MovementData.
        var button = this.provider.InlineFormGenerator.AddParameterListButton(parameterId, onChanged, null, new[] { this });
        button.Value = this.DisplayName;
        button.Key = parameterId;
        button.MaxLength = this.provider.MaxPointDisplayNameLength;
      }
      else
      {
        InlineFormNameField button = this.Provider.InlineFormGenerator.AddNameField(parameterId, this.DisplayName, onChanged);
        button.Key = parameterId;
        button.MaxLength = this.Provider.MaxPointDisplayNameLength;
      }
    }

    /// <summary>
    /// Gets the disabled display text in parameter list.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    /// <returns></returns>
    protected internal override string GetDisabledDisplayTextInParameterList(string propertyName)
    {
      // The configuration value defaults to true, so a global position locks tool, base and IPO
      // mode unless configured otherwise.
      bool globalFrameDataWhenGlobalPos = this.provider.Configuration.GetValue("BelneVel.Techhandler.MovementBasic.MovementBase.FDATglobal_WhenE6POSglobal", true);
      // All three fields share the same lock condition and differ only in the text key returned.
      if (propertyName == "CurrentBase" && this.provider.Position.IsGlobalPos && globalFrameDataWhenGlobalPos)
        return "TechHandler#BasePosMustNotBeChangedDueToGlobalPosition";
      else if (propertyName == "CurrentTool" && this.provider.Position.IsGlobalPos && globalFrameDataWhenGlobalPos)
        return "TechHandler#ToolPosMustNotBeChangedDueToGlobalPosition";
      else if (propertyName == "IsExternalTcp" && this.provider.Position.IsGlobalPos && globalFrameDataWhenGlobalPos)
        return "TechHandler#IpoModePosMustNotBeChangedDueToGlobalPosition";

      return base.GetDisabledDisplayTextInParameterList(propertyName);
    }

    /// <summary>
    /// Gets the position in parameter list.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    /// <returns></returns>
    protected internal override int GetPositionInParameterList(string propertyName)
    {
      if (propertyName == "IsExternalTcp")
      {
        // The checkbox takes slot 3 only while Auto_Ipo_M is false or uninitialised; -1 hides it.
        if (!this.GetBoolVariable("Auto_Ipo_M"))
          return 3;
        else
          return -1;
      }
      return base.GetPositionInParameterList(propertyName);
    }

    private bool GetBoolVariable(string name)
    {
      // An uninitialised variable reads as false instead of being queried.
      return this.provider.Variables.IsVariableInitialized(name) && this.provider.Variables.GetBoolVariable(name);
    }
  }
}
