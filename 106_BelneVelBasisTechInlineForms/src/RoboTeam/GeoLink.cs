/*
 * Inline form for a GEOLINK block. It lets the user pick MASTER or SLAVE, a movement style and a
 * base, then emits a KRL fold that wraps SYNCCMD calls around the current sync mark and robot
 * mask. InitializeProperties loads the three values from parameters, module parameters or the
 * global cache. The Add* methods build list fields whose change handlers write back into the
 * properties and toggle the slave-only fields. On accept or block change, the properties are
 * turned into KRL and written or swapped into the current fold. OnMigrateParameters maps old
 * numeric keys onto the named keys.
 */
namespace BelneVel.BasisTech.InlineForms.RoboTeam
{
  #region using

  using System.Collections.Generic;
  using System.Globalization;
  using System.Linq;
  using BelneVel.BasisTech.InlineForms.Helper;
  using BelneVel.Common.Technology.InlineFormGeneration;
  using BelneVel.Common.Technology.Krl;
  using BelneVel.Common.Technology.TechHandler2;
  using BelneVel.Krl;

  #endregion

  /// <summary>
  /// The geo link.
  /// </summary>
  public class GeoLink : SyncBase
  {
    #region Constants

    /// <summary>
    /// Parameter keys shared by the fields, GetParameters, save, block change and migration;
    /// renaming one breaks reading of already stored blocks.
    /// </summary>
    private const string GeoLinkParamIdentifier = "GeoLink.Type";

    private const string MovementParamIdentifier = "GeoLink.Movement";

    private const string BaseParamIdentifier = "GeoLink.BaseNo";

    /// <summary>
    /// Prefixes put before the sync mark, so mark "S1" gives the SYNCCMD labels "BEFORE_S1" and
    /// "AFTER_S1".
    /// </summary>
    private const string Before = "BEFORE_";

    private const string After = "AFTER_";

    #endregion

    #region Fields

    protected InlineFormListField msField;

    protected InlineFormListField movementField;

    protected InlineFormListField baseField;

    private Dictionary<string, string> msDictionary = new Dictionary<string, string>
                                                        {
                                                          { "MASTER", "MASTER" },
                                                          { "SLAVE", "SLAVE" }
                                                        };

    /// <summary>
    /// Keys are stored in MovementType and parameters; values are the display text and also the
    /// motion words placed in the slave fold header.
    /// </summary>
    private Dictionary<string, string> movementDictionary =
      new Dictionary<string, string> { { "OLD", "LIN/CIRC" }, { "NEW", "SLIN/SCIRC/SPL" } };

    private Dictionary<string, string> baseDictionary;

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="GeoLink"/> class.
    /// </summary>
    public GeoLink()
    {
    }

    #endregion

    #region Public Properties

    // MASTER, SLAVE
    public string GeoLinkType { get; set; }

    // OLD, NEW
    public string MovementType { get; set; }

    public string BaseNo { get; set; }

    public Dictionary<string, string> BaseDictionary
    {
      get
      {
        // Built lazily on first access and then cached, so base names read later from Variables do
        // not reach an existing instance.
        if (this.baseDictionary == null)
        {
          this.baseDictionary = new Dictionary<string, string>();

          var tbh = new ToolBaseHelper(this.Variables, false);
          var baseList = tbh.GetDisplayNames().ToList();

          // Keys are list indices as invariant-culture strings: display names [a, b, c] give keys
          // "0", "1", "2"; the chosen key goes straight into BASE[...] in the slave header and
          // FDAT_ACT.BASE_NO.
          for (var i = 0; i < baseList.Count; i++)
          {
            this.baseDictionary.Add(i.ToString(CultureInfo.InvariantCulture), baseList[i]);
          }
        }

        return this.baseDictionary;
      }
    }

    public override string MigrationLabelKey
    {
      get
      {
        // Old-format key for the label, supplied to the base class; GeoLink's own old keys "3",
        // "4" and "8" are handled in OnMigrateParameters.
        return "5";
      }
    }

    public override string MigrationSyncParamsKey
    {
      get
      {
        return "7";
      }
    }

    #endregion

    #region Methods

    protected override bool CanDoBlockChange(InlineFormParameters parameters)
    {
      // Any of the three GeoLink keys makes a block change applicable; other keys are left to the
      // base class.
      if (parameters.ContainsKey(GeoLinkParamIdentifier))
      {
        return true;
      }

      if (parameters.ContainsKey(MovementParamIdentifier))
      {
        return true;
      }

      if (parameters.ContainsKey(BaseParamIdentifier))
      {
        return true;
      }

      return base.CanDoBlockChange(parameters);
    }

    protected override void OnCloseInlineForm(bool accept)
    {
      base.OnCloseInlineForm(accept);
      if (accept)
      {
        // update this.Frame.
        this.InlineFormGenerator.UpdatePendingInputs();

        this.SaveLastUsedValuesToGlobalCacheAndModuleParameters();

        // insert block into editor:
        var krl = this.GenerateKrl();
        this.WriteKrl(krl);
      }
    }

    /// <summary>
    /// The initialize inline form generator.
    /// </summary>
    protected override void AddElementsBefore()
    {
      // The label text is emitted as is, without translation.
      this.InlineFormGenerator.AddLabel("GEOLINK").Translate = false;

      // Master/Slave
      this.msField = this.InlineFormGenerator.AddListField(
        GeoLinkParamIdentifier,
        this.msDictionary,
        this.OnMSChanged);
      this.msField.Value = this.GeoLinkType;
      this.msField.Translate = false;
      this.msField.TranslateValues = false;

      // Movement
      this.movementField = this.InlineFormGenerator.AddListField(
        MovementParamIdentifier,
        this.movementDictionary,
        this.OnMovementChanged);
      this.movementField.Value = this.MovementType;
      // Movement and base fields are shown only for SLAVE; OnMSChanged keeps this in step
      // afterwards.
      this.movementField.IsVisible = this.GeoLinkType == "SLAVE";
    }

    /// <summary>
    /// Created after the base class fields, and OnMSChanged uses both baseField and movementField,
    /// so both must exist before the master/slave value can change.
    /// </summary>
    protected override void AddElementsAfter()
    {
      // Slave Setting
      this.baseField = this.InlineFormGenerator.AddListField(
        BaseParamIdentifier,
        this.BaseDictionary,
        this.OnBaseChanged);
      this.baseField.Value = this.BaseNo;
      this.baseField.IsVisible = this.GeoLinkType == "SLAVE";
      this.baseField.Translate = false;
      this.baseField.TranslateValues = false;
    }

    private void OnBaseChanged(ChildBase field, string oldValue, string newValue)
    {
      this.BaseNo = newValue;
    }

    protected override void InitializeProperties(InlineFormParameters parameters)
    {
      base.InitializeProperties(parameters);

      // Defaults apply when no stored value is found: MASTER, OLD movement and base "1".
      this.GeoLinkType = ParameterHelper.GetInitialValue(
        GeoLinkParamIdentifier,
        parameters,
        this.ModuleParameters,
        this.GlobalCache,
       "MASTER");
      this.MovementType = ParameterHelper.GetInitialValue(
        MovementParamIdentifier,
        parameters,
        this.ModuleParameters,
        this.GlobalCache,
       "OLD");
      this.BaseNo = ParameterHelper.GetInitialValue(
        BaseParamIdentifier,
        parameters,
        this.ModuleParameters,
        this.GlobalCache,
       "1");
    }

    private void OnMovementChanged(ChildBase field, string oldValue, string newValue)
    {
      this.MovementType = newValue;
    }

    private void OnMSChanged(ChildBase field, string oldValue, string newValue)
    {
      this.GeoLinkType = newValue;

      // Values other than SLAVE or MASTER change the type but leave visibility as it was.
      if (newValue == "SLAVE")
      {
        this.movementField.IsVisible = true;
        this.baseField.IsVisible = true;
      }

      if (newValue == "MASTER")
      {
        this.movementField.IsVisible = false;
        this.baseField.IsVisible = false;
      }
    }

    protected override void OnBlockChange(
      InlineFormParameters changedPointParameters,
      InlineFormParameters parametersOfMe,
      InlineFormParameters changedParameters)
    {
      base.OnBlockChange(changedPointParameters, parametersOfMe, changedParameters);

      // Each changed key overwrites this block's stored value; keys not in changedParameters keep
      // their old values.
      if (changedParameters.ContainsKey(GeoLinkParamIdentifier))
      {
        parametersOfMe.AddOrChange(GeoLinkParamIdentifier, changedParameters[GeoLinkParamIdentifier]);
      }

      if (changedParameters.ContainsKey(MovementParamIdentifier))
      {
        parametersOfMe.AddOrChange(MovementParamIdentifier, changedParameters[MovementParamIdentifier]);
      }

      if (changedParameters.ContainsKey(BaseParamIdentifier))
      {
        parametersOfMe.AddOrChange(BaseParamIdentifier, changedParameters[BaseParamIdentifier]);
      }

      // Properties are reloaded from the merged parameters, so the regenerated fold that replaces
      // the current one reflects the change.
      this.InitializeProperties(parametersOfMe);

      var krl = this.GenerateKrl();
      this.Module.ReplaceCurrentFold(krl);
    }

    protected override InlineFormParameters OnMigrateParameters(InlineFormParameters parameters)
    {
      var migrated = base.OnMigrateParameters(parameters);

      // Old key "3" already holds MASTER or SLAVE and is copied as is.
      if (parameters.ContainsKey("3"))
      {
        migrated.Add(GeoLinkParamIdentifier, parameters["3"]);
      }

      if (parameters.ContainsKey("4"))
      {
        // Case-insensitive check: "True" or "TRUE" becomes NEW, and any other value becomes OLD.
        migrated.Add(
          MovementParamIdentifier,
          parameters["4"].ToUpper() == "TRUE" ? "NEW" : "OLD");
      }

      if (parameters.ContainsKey("8"))
      {
        migrated.Add(BaseParamIdentifier, parameters["8"]);
      }

      return migrated;
    }

    private string GenerateKrl()
    {
      var krl = new StatementList();

      // MASTER means: sync begin
      if (this.GeoLinkType == "MASTER")
      {
        krl.Add(new Krl.Fold
                  {
                    Value = string.Format(
                      "GEOLINK {0} {1} -> {2} ;%{{PE}}",
                      this.GeoLinkType,
                      this.ActualSyncSetting.SyncMark,
                      this.ActualSyncSetting.DisplaySyncListString)
                  });

        krl.Add(this.GetParameters(), "FoldParametersStart", "FoldParametersEnd");

        krl.AddCall("SYNCCMD", new Id("#ProgSync"), Before + this.ActualSyncSetting.SyncMark, this.ActualSyncSetting.SyncBitMask);
        krl.AddCall("SYNCCMD", new Id("#ProgSync"), After + this.ActualSyncSetting.SyncMark, this.ActualSyncSetting.SyncBitMask);
      }

      // SLAVE means: sync end
      if (this.GeoLinkType == "SLAVE")
      {
        // The movement lookup throws KeyNotFoundException if MovementType is neither OLD nor NEW;
        // a GeoLinkType that is neither MASTER nor SLAVE produces only the FoldEnd.
        krl.Add(
          new Krl.Fold
            {
              Value = string.Format(
                "GEOLINK {0} {1} {2} -> {3} BASE[{4}] ;%{{PE}}",
                this.GeoLinkType,
                this.movementDictionary[this.MovementType],
                this.ActualSyncSetting.SyncMark,
                this.ActualSyncSetting.DisplaySyncListString,
                this.BaseNo)
            });

        krl.Add(this.GetParameters(), "FoldParametersStart", "FoldParametersEnd");

        krl.AddCall("SYNCCMD", new Id("#ProgSync"), Before + this.ActualSyncSetting.SyncMark, this.ActualSyncSetting.SyncBitMask);

        // Setting of local BASE_NO and TOOL_NO
        var sBaseNo = new Assignment("FDAT_ACT.BASE_NO");
        // The local frame data takes the chosen base, the active tool and the current IPO mode
        // before the BAS call uses them.
        sBaseNo.SetId("FDAT_ACT.BASE_NO", this.BaseNo);
        krl.Add(sBaseNo);

        var sTool = new Assignment("FDAT_ACT.TOOL_NO");
        sTool.SetId("FDAT_ACT.TOOL_NO", "$ACT_TOOL");
        krl.Add(sTool);

        var sFrame = new Assignment("FDAT_ACT.IPO_FRAME");
        sFrame.SetId("FDAT_ACT.IPO_FRAME", "$IPO_MODE");
        krl.Add(sFrame);

        // Create BAS struct
        krl.AddCall("setFixedBaseIfLinked");
        krl.AddCall("BAS", new Id("#FRAMES"));

        // backup $filter
        var backup = new Assignment("ACT_FILTER");
        backup.SetId("ACT_FILTER", "$FILTER");
        krl.Add(backup);

        // Block collision detection when approaching the syncline
        var fltr = new Assignment("$FILTER");
        fltr.SetId("$FILTER", "0");
        krl.Add(fltr);

        // OLD emits a relative LIN with X 0, a move to the current position; NEW emits an
        // SPL-style linear move to $POS_ACT.
        if (this.MovementType == "OLD")
        {
          krl.Add(
            new Lin
              {
                Relative = true,
                Point = new ExpressionGeometric(
                  new ExpressionGeometricSimpleAggregate
                    {
                      Aggregate = new Aggregate
                                    {
                                      Components =
                                        {
                                          new AggregateComponent(
                                            "X",
                                            new ConstantInteger(0))
                                        }
                                    }
                    })
              });
        }

        // Call approach to syncline
        if (this.MovementType == "NEW")
        {
          var esgid = new ExpressionGeometricSimpleId { IdReference = new IdReference() };
          esgid.IdReference.Name = "$POS_ACT";

          krl.Add(
            new SplLin
              {
                Point = new ExpressionGeometric
                          {
                            Value = esgid
                          }
              });
        }

        // Restore $filter
        fltr = new Assignment("$FILTER");
        fltr.SetId("$FILTER", "ACT_FILTER");
        krl.Add(fltr);

        krl.AddCall("SYNCCMD", new Id("#ProgSync"), After + this.ActualSyncSetting.SyncMark, this.ActualSyncSetting.SyncBitMask);
      }

      krl.Add(new Krl.FoldEnd());

      return krl.ToKrl();
    }

    /// <summary>
    /// The three GeoLink values are appended to the base parameters and stored in the fold between
    /// the FoldParametersStart and FoldParametersEnd markers.
    /// </summary>
    protected override InlineFormParameters GetParameters()
    {
      var parameters = base.GetParameters();

      parameters.Add(GeoLinkParamIdentifier, this.GeoLinkType);
      parameters.Add(MovementParamIdentifier, this.MovementType);
      parameters.Add(BaseParamIdentifier, this.BaseNo);
      return parameters;
    }

    protected override void SaveLastUsedValuesToGlobalCacheAndModuleParameters()
    {
      // The base values are saved first, then the three GeoLink values, which become the defaults
      // for the next InitializeProperties.
      base.SaveLastUsedValuesToGlobalCacheAndModuleParameters();
      this.SaveValueToGlobalCacheAndModulParameters(GeoLinkParamIdentifier, this.GeoLinkType);
      this.SaveValueToGlobalCacheAndModulParameters(MovementParamIdentifier, this.MovementType);
      this.SaveValueToGlobalCacheAndModulParameters(BaseParamIdentifier, this.BaseNo);
    }

    #endregion
  }
}
