/*
 * SplineBase is an abstract inline-form provider for spline motion commands, with subclasses
 * supplying the configuration name, the field visibility and the behavior. Opening runs
 * CanOpenInlineForm to check the cursor position. OnDisplayInlineForm then rebuilds Parameters,
 * generates the fields, sets the movement type and applies field restrictions before returning the
 * control. Picking another movement type in the form calls OnChangedMovementType, which tears down
 * and regenerates every field while refresh is suspended. LogChanges writes insert, paste or
 * change log entries, and the explicit IMovementBase and IIlfProvider members forward to the
 * inherited provider members.
 */
namespace BelneVel.DraraNor.InlineForms.Spline
{
  using System;
  using BelneVel.Common.Technology.InlineFormGeneration;
  using BelneVel.Common.Technology.TechHandler2;
  using BelneVel.Common.Technology.TechHandler2.FileWork;
  using BelneVel.SmartHMI.LegacySupport;
  using BelneVel.DraraNor.InlineForms.Configuration;
  using BelneVel.DraraNor.InlineForms.Fields;
  using BelneVel.DraraNor.InlineForms.Helper;
  using BelneVel.DraraNor.InlineForms.Interfaces;
  using BelneVel.DraraNor.InlineForms.Provider;

  /// <summary>
  /// Subclasses must supply the configuration name, base and tool numbers, field visibility and
  /// behavior; everything else about opening, regenerating and logging a spline form is shared
  /// here.
  /// </summary>
  public abstract class SplineBase : VvIlfProviderBase, IMovementBase, IIlfProvider
  {
    /// <summary>
    /// Gets a value indicating whether correction is activated
    /// </summary>
    public bool CorrectionActivated { get; protected set; }

    /// <summary>
    /// Used by MapParameters to look up the movement configuration and by GenerateFold to add the
    /// configured fields, so it must be valid before the form is displayed.
    /// </summary>
    public abstract string GetConfigurationName { get; }

    public abstract int GetBaseNumber { get; }

    public abstract int GetToolNumber { get; }

    /// <summary>
    /// Reports false for every spline form unless a subclass overrides it again.
    /// </summary>
    public override bool NotfiyParentOnChange
    {
      get
      {
          return false;
      }
    }

    /// <summary>
    /// Called by Initialize and OnChangedMovementType only after the fields have been generated, so
    /// implementations can rely on Fields being populated.
    /// </summary>
    public abstract void ChangeVisibilityOfFields();

    /// <summary>
    /// Called by OnChangedMovementType right after MovementType is updated and before the fields
    /// are rebuilt, so it sees the new type but the old fields.
    /// </summary>
    protected abstract void SetBehavior();

    public virtual int GetEndVelocity
     {
      get
      {
          // Reads the live value of the "genau" field, not the EndVelocity property; -1 means the
          // field is missing or is not an IntInlineFormField.
          IntInlineFormField genauField = this.GetField("genau") as IntInlineFormField;
          if (genauField != null)
          {
              return genauField.Value;
          }

          return -1;
      }
     }

    /// <summary>
    /// Gets or sets the path velocity
    /// </summary>
    public int PathVelocity { get; set; }

    /// <summary>
    /// Gets or sets the acceleration
    /// </summary>
    public int Acceleration { get; set; }

    /// <summary>
    /// Gets or sets the end velocity
    /// </summary>
    public int EndVelocity { get; set; }

    /// <summary>
    /// Gets or sets the touch up.
    /// </summary>
    public ITouchUp TouchUp { get; set; }

    /// <summary>
    /// Gets or sets the inline form behavior
    /// </summary>
    public IBehaviorBase InlineFormBehavior { get; set; }

    /// <summary>
    /// Null by default; when concatenated with MovementType in the log calls, a null label adds
    /// nothing, so only the enum name appears.
    /// </summary>
    protected virtual string GetMotionTypeLabel
    {
      get
      {
        return null;
      }
    }

    public virtual int GetAcceleration
    {
        get
        {
            // Same pattern as GetEndVelocity, reading the "acc" field and returning -1 when it is
            // missing.
            IntInlineFormField beschlField = this.GetField("acc") as IntInlineFormField;
            if (beschlField != null)
            {
                return beschlField.Value;
            }

            return -1;
        }
    }

    public virtual int GetPathVelocity
    {
        get
        {
            // Reads the "vb" field, with -1 when it is missing or of another field type.
            IntInlineFormField vwField = this.GetField("vb") as IntInlineFormField;
            if (vwField != null)
            {
                return vwField.Value;
            }

            return -1;
        }
    }

    public virtual int GetPlcTrigger
    {
        get 
        {
            // Reads the "spstrig" field, with -1 when it is missing or of another field type.
            IntInlineFormField plcTriggerField = this.GetField("spstrig") as IntInlineFormField;
            if (plcTriggerField != null)
            {
                return plcTriggerField.Value;
            }

            return -1;
        }
    }

    /// <summary>
    /// Gets the movement type
    /// </summary>
    public virtual MovementTypes MovementType { get; protected set; }

    /// <summary>
    /// Gets or sets a value indicating whether keep position is active
    /// </summary>
    public bool KeepPositionActive { get; set; }

    /// <summary>
    /// Gets the title of the inlineform
    /// </summary>
    protected virtual string Title
    {
      get
      {
        return "SPLINE";
      }
    }

    /// <inheritdoc/>
    System.Collections.Generic.List<FoldModelFold> IMovementBase.ChildFolds
    {
      get
      {
        // This and every following explicit interface member only forwards to the inherited member
        // of the same name, so interface callers read and write the same state as the provider
        // itself.
        return this.ChildFolds;
      }
    }

    /// <inheritdoc/>
    FoldModelFold IMovementBase.ParentFold
    {
      get
      {
        return this.ParentFold;
      }
    }

    /// <inheritdoc/>
    CommandProvider IIlfProvider.Commands
    {
      get
      {
        return this.Commands;
      }

      set
      {
        this.Commands = value;
      }
    }

    /// <inheritdoc/>
    ConfigurationAccess IIlfProvider.Configuration
    {
      get
      {
        return this.Configuration;
      }

      set
      {
        this.Configuration = value;
      }
    }

    /// <inheritdoc/>
    IDataAccessProvider IIlfProvider.DataProvider
    {
      get
      {
        return this.DataProvider;
      }

      set
      {
        this.DataProvider = value;
      }
    }

    /// <inheritdoc/>
    GlobalCache IIlfProvider.GlobalCache
    {
      get
      {
        return this.GlobalCache;
      }
    }

    /// <inheritdoc/>
    BelneVel.Common.Technology.Common.Injection.InjectionManager IIlfProvider.Injection
    {
      get
      {
        return this.Injection;
      }

      set
      {
        this.Injection = value;
      }
    }

    /// <inheritdoc/>
    InlineFormGenerator IIlfProvider.InlineFormGenerator
    {
      get
      {
        return this.InlineFormGenerator;
      }

      set
      {
        this.InlineFormGenerator = value;
      }
    }

    /// <inheritdoc/>
    Jogging IIlfProvider.Jogging
    {
      get
      {
        return this.Jogging;
      }

      set
      {
        this.Jogging = value;
      }
    }

    /// <inheritdoc/>
    BelneVel.Common.Technology.TechHandler2.Math IIlfProvider.Math
    {
      get
      {
        return this.Math;
      }

      set
      {
        this.Math = value;
      }
    }

    /// <inheritdoc/>
    Messages IIlfProvider.Messages
    {
      get
      {
        return this.Messages;
      }

      set
      {
        this.Messages = value;
      }
    }

    /// <inheritdoc/>
    string IIlfProvider.MigrationMode
    {
      get
      {
        return this.MigrationMode;
      }
    }

    /// <inheritdoc/>
    Module IIlfProvider.Module
    {
      get
      {
        return this.Module;
      }

      set
      {
        this.Module = value;
      }
    }

    /// <inheritdoc/>
    ModuleParameters IIlfProvider.ModuleParameters
    {
      get
      {
        return this.ModuleParameters;
      }

      set
      {
        this.ModuleParameters = value;
      }
    }

    /// <inheritdoc/>
    InlineFormOpenReasons IIlfProvider.OpenReason
    {
      get
      {
        return this.OpenReason;
      }
    }

    /// <inheritdoc/>
    string IIlfProvider.OptionPackageName
    {
      get
      {
        return this.OptionPackageName;
      }
    }

    /// <inheritdoc/>
    string IIlfProvider.ProviderCommand
    {
      get
      {
        return this.ProviderCommand;
      }
    }

    /// <inheritdoc/>
    string IIlfProvider.ProviderName
    {
      get
      {
        return this.ProviderName;
      }
    }

    /// <inheritdoc/>
    string IIlfProvider.ProviderVariant
    {
      get
      {
        return this.ProviderVariant;
      }
    }

    /// <inheritdoc/>
    ResourceProvider IIlfProvider.Resources
    {
      get
      {
        return this.Resources;
      }

      set
      {
        this.Resources = value;
      }
    }

    /// <inheritdoc/>
    IServiceProvider IIlfProvider.ServiceProvider
    {
      get
      {
        return this.ServiceProvider;
      }
    }

    /// <inheritdoc/>
    SoftKeyBarProvider IIlfProvider.SoftKeyBars
    {
      get
      {
        return this.SoftKeyBars;
      }

      set
      {
        this.SoftKeyBars = value;
      }
    }

    /// <inheritdoc/>
    UserAccessProvider IIlfProvider.UserAccess
    {
      get
      {
        return this.UserAccess;
      }

      set
      {
        this.UserAccess = value;
      }
    }

    /// <inheritdoc/>
    VariableProvider IIlfProvider.Variables
    {
      get
      {
        return this.Variables;
      }

      set
      {
        this.Variables = value;
      }
    }

    public virtual void Initialize()
    {
      // InitMovementType runs first so that the handlers and visibility rules see the final type;
      // in OnDisplayInlineForm this happens after GenerateFold, so the fields are built from the
      // type MapParameters left, and only visibility and the open-time baseline use
      // InitMovementType's result.
      this.InitMovementType();
      this.ActivateFieldChanged();
      this.ChangeVisibilityOfFields();
    }

    /// <summary>
    /// Saves the values to the global cache 
    /// </summary>
    internal override void SaveValuesToGlobalCache()
    {
      // Needs Fields to exist, which holds only after GenerateFold has run at least once.
      this.Fields.SaveParameter();
    }

    /// <summary>
    /// generates the new fold content, if the cct model changed
    /// </summary>
    /// <param name="childBase">the child base</param>
    /// <param name="oldValue">the old value</param>
    /// <param name="newValue">the new value</param>
    internal void OnChangedMovementType(ChildBase childBase, string oldValue, string newValue)
    {
      // Registered as the change callback of the movement list in GenerateFold; the steps run in
      // this order so that current field values are pushed into the parameters before the fields
      // are cleared and rebuilt.
      this.MovementType = Functions.ConvertToMovementType(newValue);
      this.SetBehavior();
      // Must come before Fields.Clear, because afterwards the old field values are gone.
      this.Fields.SetInlineFormParameter();
      // Refresh stays suspended until the end of the method so the form is not redrawn with a
      // half-built field set.
      this.InlineFormGenerator.SuspendRefreshInlineForm();
      this.InlineFormGenerator.ClearAll();
      this.Fields.Clear();
      // Rebuilding also creates a new movement list, which registers this method again as its
      // change callback.
      this.GenerateFold();
      // A new TouchUpSpl is created because the previous one was bound to the fields that were
      // just cleared.
      this.TouchUp = new TouchUpSpl(this);
      this.ActivateFieldChanged();
      this.SetSoftKeyBars();
      this.ChangeVisibilityOfFields();

      // Runs after regeneration because it disables the new "genau" field instance.
      this.CheckEndVelocity();
      this.InlineFormGenerator.ResumeRefreshInlineForm();
    }

    public virtual bool ChangedFromDefaultToCirMovement
    {
      get
      {
        // True only when the current type is SCIR and the type recorded when the form opened was
        // not. For example, opened as SPL and switched to SCIR gives true; opened as SCIR gives
        // false whatever happens later. The non-short-circuit & evaluates both sides but gives the
        // same result as &&.
        return this.MovementType == MovementTypes.SCIR & this.WhenOpenMovementType != MovementTypes.SCIR;
      }
    }

    /// <summary>
    /// Set once by InitMovementType and used as the baseline for ChangedFromDefaultToCirMovement.
    /// </summary>
    protected MovementTypes WhenOpenMovementType { get; set; }
    
    protected override bool CanCloseInlineForm()
    {
      // Pending inputs are committed first so that the error list reflects what the user last
      // typed.
      this.InlineFormGenerator.UpdatePendingInputs();
      if (this.InlineFormGenerator.GetErrorsOfInlineform().Count > 0)
      {
        // With errors present, whether the form may close is decided by
        // CheckInlineformForErrorsAndWriteMessage, which also receives the message sink.
        return this.InlineFormGenerator.CheckInlineformForErrorsAndWriteMessage(this.Messages);
      }
      else
      {
        return true;
      }
    }

    protected override void OnFirstUsing()
    {
      // CorrectionActivated becomes true only when both correction variables are declared;
      // otherwise it stays false and neither variable is touched.
      this.CorrectionActivated = false;
      if (this.Variables.IsVariableDeclared("BASE_CORR")
          && this.Variables.IsVariableDeclared("TOOL_CORR"))
      {
        // Both correction frames are reset to zero offsets and zero rotations before the first
        // use.
        this.Variables.SetVariable("BASE_CORR", "{FRAME: X 0.0, Y 0.0, Z 0.0, A 0.0, B 0.0, C 0.0}");
        this.Variables.SetVariable("TOOL_CORR", "{FRAME: X 0.0, Y 0.0, Z 0.0, A 0.0, B 0.0, C 0.0}");
        this.CorrectionActivated = true;
      }

      base.OnFirstUsing();
    }

    /// <summary>
    /// Three checks run in order, and the first failure shows its module message and refuses to
    /// open.
    /// </summary>
    protected override bool CanOpenInlineForm()
    {
      // Check if the parent fold is closed
      if (!IlfFunctions.IsParentClosed(this.Module))
      {
        this.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#NotAllowedInsideAnOpenedFold");
        return false;
      }

      // Opening is allowed only when DecisionHelper.IsFolgeOrUp accepts the module's file name.
      if (!DecisionHelper.IsFolgeOrUp(this.Module.FileName))
      {
        this.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstrOnlyInFolgeAndUPAllowed");
        return false;
      }

      // Find top level fold
      FoldModelFold foldModel = IlfFunctions.GetTopLevelFold(this.Module, this.Module.LineCursorIsOn);

      // The cursor must sit exactly on the start line of a top-level fold; when no fold is found
      // at the cursor, opening is also refused.
      if (foldModel == null || foldModel.StartLine.LineNumber != this.Module.LineCursorIsOn)
      {
        this.Messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstructionOnThisPositionNotAllowed");
        return false;
      }
      
      return true;
    }

    protected virtual void MapParameters(InlineFormParameters parameters)
    {
      // On insert, "const" is dropped from the global cache, "orityp" is set to "Ignore" and the
      // type defaults to SPL before any variant parameter can override it.
      if (this.OpenReason.OpenAction == OpenActions.InsertCommand)
      {
        if (this.GlobalCache.ContainsKey("const"))
        {
          this.GlobalCache.Remove("const");
        }

        this.GlobalCache.AddOrChange("orityp", "Ignore");
        this.MovementType = MovementTypes.SPL;
      }

      // Parameters is replaced on every call, so nothing from an earlier display survives;
      // max_tool and max_base are written as invariant-culture strings from the robot variables.
      this.Parameters = new InlineFormParameters();
      this.Parameters.AddOrChange("max_tool", this.Variables.GetIntVariable("Max_Tool").ToString(System.Globalization.CultureInfo.InvariantCulture));
      this.Parameters.AddOrChange("max_base", this.Variables.GetIntVariable("Max_Base").ToString(System.Globalization.CultureInfo.InvariantCulture));

      // With no input parameters or no "variant" key, the method stops here, leaving Parameters
      // with only max_tool and max_base and the movement type unchanged.
      if (parameters == null || !parameters.ContainsKey("variant"))
      {
        return;
      }

      // If no configuration exists for this name, no input parameter is copied, "variant" never
      // reaches Parameters and the movement type stays as set above.
      InlineFormConfig formConfig = GlobalConfigAccess.GlobalConfig.GetMovementIlfConfig(this.GetConfigurationName);
      if (formConfig != null)
      {
        foreach (System.Collections.Generic.KeyValuePair<string, string> p in parameters)
        {
          // Each input key is renamed when the configuration maps it; for example, a configured
          // mapping from K to k stores the value under k, while an unmapped key is stored
          // unchanged.
          string keyRes = formConfig.GetParameterKey(p.Key);

          if (string.IsNullOrEmpty(keyRes))
          {
            this.Parameters.AddOrChange(p.Key, p.Value);
          }
          else
          {
            this.Parameters.AddOrChange(keyRes, p.Value);
          }
        }
      }

      // Defines the movement type
      if (this.Parameters != null && this.Parameters.ContainsKey("variant"))
      {
        // This takes effect only if "variant" survived the key mapping, either unmapped or mapped
        // back to "variant".
        this.MovementType = Functions.ConvertToMovementType(this.Parameters["variant"]);
      }

      // CIR.HelpPoint = Parameter 19
      // CIR.TargetPoint = Parameter 20
      // CircV, SplV
      // CircV.HelpPoint = Parameter 20
      // CircV.TargetPoint = Parameter 19
      string auxkey = "19";
      string targetkey = "20";
      // As the code runs, a non-SCIR type gives helppoint the value of "20" and targetpoint the
      // value of "19"; for SCIR the keys swap. For example, SCIR with 19=P1 and 20=P2 gives
      // helppoint=P1 and targetpoint=P2.
      if (this.MovementType == MovementTypes.SCIR)
      {
        targetkey = "19";
        auxkey = "20";
      }

      // If a numbered key is absent, the matching helppoint or targetpoint entry is not written.
      if (this.Parameters != null && this.Parameters.ContainsKey(targetkey))
      {
        this.Parameters.AddOrChange("helppoint", this.Parameters[targetkey]);
      }

      if (this.Parameters != null && this.Parameters.ContainsKey(auxkey))
      {
        this.Parameters.AddOrChange("targetpoint", this.Parameters[auxkey]);
      }
    }

    protected override System.Windows.Controls.Control OnDisplayInlineForm(
      InlineFormParameters parameters,
      object[] transferParameters)
    {
      // Keep-position is reset on every display, so it never carries over from a previous opening.
      this.KeepPositionActive = false;
      // The PreInit hook runs before MapParameters, so subclass preparation happens before
      // Parameters is rebuilt.
      this.PreInit();
      this.MapParameters(parameters);
      // Fields must exist before Initialize, because ActivateFieldChanged and
      // ChangeVisibilityOfFields work on them.
      this.GenerateFold();

      this.Initialize();
      this.SetSoftKeyBars();
      this.DisableConstFieldIfProgramIsSelected();
      // Runs last before the control is built, so the "genau" field is disabled after every other
      // enablement step.
      this.CheckEndVelocity();
      return this.InlineFormGenerator.GenerateControl(string.Empty);
    }

    protected virtual void PreInit()
    {
    }

    protected virtual void SetSoftKeyBars()
    {
      // The default shows only the "Default" soft-key bar; subclasses override this to show
      // others.
      this.SoftKeyBars["Default"].Show();
    }

    protected virtual void GenerateFold()
    {
      // Create Parameters
      FieldGenerator.GetSplineMovementList(this.InlineFormGenerator, this.MovementType, this.OnChangedMovementType, this.GetMotionTypeLabel);
      // A new Fields object replaces the previous one on every call, bound to the current
      // generator, Parameters and GlobalCache.
      this.Fields = new BelneVel.DraraNor.InlineForms.Fields.Fields(this.InlineFormGenerator, this.Parameters, this.GlobalCache);
      this.Fields.AddConfiguredFields(this.GetConfigurationName);

      // When a program is selected, the constant-velocity field is disabled with a help text
      // explaining why.
      if (this.Fields.ContainsKey("const") && this.Module.IsProgramSelected)
      {
        this.Fields["const"].IsEnabled = false;
        this.Fields["const"].DisabledHelpTextKey = this.Resources.GetString("VwInlineForms#DisableConstantVelocity");
      }

      this.SetMaxToolAndBase();
    }

    protected void LogChanges(
      InlineFormParameters changedParameters,
      InlineFormParameters parameters,
      IBehaviorBase inlineFormBehavior)
    {
      // Two strings are built: changed values keyed by normalized names, and current values from
      // parameters, with some codes turned into labels.
      string logParametersChange = string.Empty;
      string logParametersCurrent = string.Empty;

      if (changedParameters != null && changedParameters.Count > 0)
      {
        logParametersChange = string.Empty;
        foreach (System.Collections.Generic.KeyValuePair<string, string> p in changedParameters)
        {
          // Keys are uppercased and stripped of the "PTP.", "CP." and "DRARANOR." prefixes; for
          // example, "Draranor.Move" becomes "MOVE", which FormatParams later turns into
          // "Bewegungsart".
          string key = p.Key.ToUpper().Replace("PTP.", string.Empty).Replace("CP.", string.Empty).Replace("DRARANOR.", string.Empty);
          logParametersChange += string.Format("{0}={1} ", key, p.Value);
          // A current value is logged only for keys present in parameters; otherwise only
          // "Draranor.Move" gets one, taken from "variant".
          if (parameters.ContainsKey(p.Key))
          {
            string param;
            parameters.TryGetValue(p.Key, out param);
            // The code mappings compare the raw uppercased key, not the stripped one, so a
            // prefixed key such as "CP.SPLTYPE" keeps its numeric value. SPLTYPE maps "1" to SPL
            // and "2" to SLIN, and any other value passes through unchanged.
            if (p.Key.ToUpper().Equals("SPLTYPE") && param != null)
            {
              if (param.Equals("1"))
              {
                param = "SPL";
              }
              else if (param.Equals("2"))
              {
                param = "SLIN";
              }
            }

            if (p.Key.ToUpper().Equals("ORICONST") && param != null)
            {
              if (param.Equals("1"))
              {
                param = "EIN"; // On = EIN
              }
              else
              {
                param = "AUS"; // Off, OnStart and OnStat_WithB = AUS
              }
            }

            if (p.Key.ToUpper().Equals("CONST") && param != null)
            {
              if (param.Equals("2"))
              {
                param = "EIN"; // On = EIN
              }
              else if (param.Equals("3"))
              {
                param = "AUS"; // Off = AUS
              }
              else
              {
                param = "-"; // keep = -
              }
            }

            logParametersCurrent += string.Format("{0}={1} ", key, param);
          }
          else
          {
            // "Draranor.Move" is not a stored parameter, so its current value is taken from
            // "variant".
            if (p.Key.Equals("Draranor.Move") && parameters.ContainsKey("variant"))
            {
              string param;
              parameters.TryGetValue("variant", out param);
              logParametersCurrent += string.Format("{0}={1} ", key, param);
            }
          }
        }
      }

      // Log line numbers are measured from the line of the top-level fold.
      int lineNumber = IlfFunctions.GetTopLevelLineNumber(this.Module);

      string filename = System.IO.Path.GetFileName(this.Module.FileName);
      if (this.OpenReason.OpenAction == OpenActions.InsertCommand || 
          this.OpenReason.OpenAction == OpenActions.pasteCommand)
      {
        // Paste / Insert Spline
        string entriesAsString = string.Format("{0} {1}", this.GetMotionTypeLabel + this.MovementType, this.Fields.GetFoldString);
        if (this.OpenReason.OpenAction == OpenActions.InsertCommand)
        {
          if (this.MovementType.Equals(MovementTypes.BEGIN))
          {
            // BEGIN is logged as inserted between the fold line and the next line; any other type
            // is logged at the line after the fold.
            MessageHelper.LogInsertBetweenCommand(filename, this.GetMotionTypeLabel + this.MovementType, lineNumber, lineNumber + 1, entriesAsString);
          }
          else
          {
            MessageHelper.LogInsertCommand(filename, this.GetMotionTypeLabel + this.MovementType, lineNumber + 1, entriesAsString);
          }
        }
        else
        {
          if (this.MovementType.Equals(MovementTypes.BEGIN))
          {
            MessageHelper.LogPasteBetweenCommand(filename, this.GetMotionTypeLabel + this.MovementType, lineNumber + IlfService.BlockCopyLineNumber, lineNumber + IlfService.BlockCopyLineNumber + 1, entriesAsString);
          }
          else
          {
            MessageHelper.LogPasteCommand(filename, this.GetMotionTypeLabel + this.MovementType, (lineNumber + 1) + IlfService.BlockCopyLineNumber, entriesAsString);
          }
        }

        if (this.OpenReason.OpenAction == OpenActions.pasteCommand)
        {
          // Only update linenumber if not the BEGIN
          if (!this.MovementType.Equals(MovementTypes.BEGIN))
          {
            // The shared paste offset grows by one for each non-BEGIN command, so commands pasted
            // one after another in a block get consecutive log lines.
            IlfService.BlockCopyLineNumber = IlfService.BlockCopyLineNumber + 1;
          }
        }
      }
      else
      {
        // Change
        MessageHelper.LogChangeCommand(filename, this.GetMotionTypeLabel + this.MovementType, lineNumber, this.FormatParams(logParametersChange), this.FormatParams(logParametersCurrent));
      }
    }

    protected void SetChangedFieldParameters(InlineFormParameters changedParams)
    {
      // changedParams must not be null; only int and list fields whose ParamKey appears in it are
      // updated, and any other field type is left as it is.
      foreach (System.Collections.Generic.KeyValuePair<string, IInlineFormFieldBase> field in this.Fields)
      {
        if (changedParams.ContainsKey(field.Value.ParamKey))
        {
          if (field.Value is IntInlineFormField)
          {
            (field.Value as IntInlineFormField).Value = Functions.ConvertToInt(changedParams[field.Value.ParamKey]);
          }

          if (field.Value is ListInlineFormField)
          {
            (field.Value as ListInlineFormField).Value = changedParams[field.Value.ParamKey];
          }
        }
      }
    }

    /// <summary>
    /// Sets max tool and max base property in tool and base field
    /// </summary>
    protected void SetMaxToolAndBase()
    {
      // Limits are applied only when both the "robwzg" and "base" fields exist; with either one
      // missing, neither limit is set.
      if (this.Fields.ContainsKey("robwzg") && this.Fields.ContainsKey("base"))
      {
        (this.Fields["robwzg"].Field as InlineFormIntField).Max = this.MaxTool;
        (this.Fields["base"].Field as InlineFormIntField).Max = this.MaxBase;
      }
    }

    /// <summary>
    /// Inits the movement type
    /// </summary>
    protected virtual void InitMovementType()
    {
      // Priority order: SPL as the default, then "variant" when reopening an existing command,
      // then a convertible ProviderVariant, then "IlfVariant", then the last used movement in the
      // global cache. For example, an insert with no provider variant and no "IlfVariant", but a
      // cached last movement, takes the cached type.
      this.MovementType = MovementTypes.SPL;
      if (this.OpenReason.OpenAction == OpenActions.OpenCommand && this.Parameters.ContainsKey("variant"))
      {
        this.MovementType = Functions.ConvertToMovementType(this.Parameters["variant"]);
      }
      else if (!string.IsNullOrEmpty(this.ProviderVariant) && Functions.CanConvertToMovementType(this.ProviderVariant))
      {
        this.MovementType = Functions.ConvertToMovementType(this.ProviderVariant);
      }
      else if (this.Parameters.ContainsKey("IlfVariant"))
      {
        this.MovementType = Functions.ConvertToMovementType(this.Parameters["IlfVariant"]);
      }
      else if (this.GlobalCache.ContainsKey("lastusedmovement"))
      {
        this.MovementType = this.GlobalCache.GetValue<MovementTypes>("lastusedmovement");
      }

      // The resolved type is recorded as the open-time baseline.
      this.WhenOpenMovementType = this.MovementType;
    }    

    private void CheckEndVelocity()
    {
      // Does nothing unless Parameters holds "genau" and a fold exists at the line the cursor was
      // on when the form opened.
      if (this.Parameters.ContainsKey("genau"))
      {
        FoldModelFold topfold = this.Module.FoldModel.GetFoldByLineNumber(
            this.Module.LineCursorWasOnOpening);
        if (topfold != null)
        {
          // If any child of this spline fold is a wait command, the end-velocity field is
          // disabled, and the help text names that command with its variant.
          string commandWithWaitParameter = IlfFunctions.ExistAnyWaitCommandAsChildInSpline(topfold.Text);
          if (!string.IsNullOrEmpty(commandWithWaitParameter))
          {
            string name = IlfFunctions.GetCommandNameWithVariant(commandWithWaitParameter);
            IntInlineFormField genauField = null;

            if (this.Parameters.ContainsKey("genau"))
            {
              genauField = this.GetField("genau") as IntInlineFormField;
            }

            if (genauField != null)
            {
              genauField.IsEnabled = false;
              genauField.DisabledHelpTextKey = this.Resources.GetString("VwInlineForms#DisableVEIfWaitCommandFound", name);
            }
          }
        }
      }
    }

    protected void DisableConstFieldIfProgramIsSelected()
    {
      // Disable const field if program is selected, because there are no known cc models available
      if (this.Module.IsProgramSelected)
      {
        // The field is looked up only when Parameters holds "Const"; without it, or when the field
        // is not a list field, nothing is disabled.
        ListInlineFormField constField = null;

        if (this.Parameters.ContainsKey("Const"))
        {
          constField = this.GetField("Const") as ListInlineFormField;
        }

        if (constField != null)
        {
          constField.IsEnabled = false;
          constField.DisabledHelpTextKey = this.Resources.GetString("VwInlineForms#DisableConstantVelocity");
        }
      }
    }

    private string FormatParams(string paramList)
    {
      // The order matters: ORICONST is replaced before CONST, so "ORICONST" becomes "OriKst"
      // rather than "ORIKstVB". Both MOVE and SPLTYPE end up as "Bewegungsart".
      paramList = paramList.Replace("ROBWZG", "RobWzg");
      paramList = paramList.Replace("BASE", "Base");
      paramList = paramList.Replace("SPSTRIG", "SPSTrig");
      paramList = paramList.Replace("ORICONST", "OriKst");
      paramList = paramList.Replace("CONST", "KstVB");
      paramList = paramList.Replace("ORITYP", "ORI");
      paramList = paramList.Replace("VRED", "Vred");
      paramList = paramList.Replace("FERN", "Fern");
      paramList = paramList.Replace("NEAR", "Nah");
      paramList = paramList.Replace("INDEX", "index");
      paramList = paramList.Replace("GENAU", "Genau");
      paramList = paramList.Replace("MOVE", "Bewegungsart");
      paramList = paramList.Replace("SPLTYPE", "Bewegungsart");

      // An empty list, which is what LogChanges passes when nothing changed, is logged as "-".
      if (string.IsNullOrEmpty(paramList))
      {
        return "-";
      }

      // Example: "ORICONST=EIN CONST=- " becomes "(OriKst=EIN KstVB=-) ", trimmed inside the
      // parentheses with one trailing space.
      return string.Format("({0}) ", paramList.Trim());
    }
  }
}
