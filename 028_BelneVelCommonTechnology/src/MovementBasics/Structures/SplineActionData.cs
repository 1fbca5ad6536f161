namespace BelneVel.Common.Technology.MovementBasics.Structures
{
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using System.Linq;
  using System.Text.RegularExpressions;
  using BelneVel.Common.ApplicationServices.CodeEdit;
  using BelneVel.Common.Technology.InlineFormGeneration;
  using BelneVel.Common.Technology.Krl;
  using BelneVel.Common.Technology.TechHandler2;
  using BelneVel.Common.Technology.TechHandler2.FileWork;
  using BelneVel.Krl;
  using MovementBase = BelneVel.Common.Technology.MovementBasics.MovementBase;

  public class SplineActionData : GenericStructure
  {
    #region Constants

    public const string CondStopConditionParamIdentifier = "CondStopCondition";
    public const string CondStopOnStartParamIdentifier = "CondStopOnStart";
    public const string CondStopPathParamIdentifier = "CondStopPath";
    public const string CondStopStateParamIdentifier = "CondStop";
    public const string ConstVelOnStartParamIdentifier = "ConstVelOnStart";
    public const string ConstVelPathParamIdentifier = "ConstVelPath";
    public const string ConstVelStartOrEndParamIdentifier = "ConstVelStartOrEnd";
    public const string LogicNameParamIdentifier = "BelneVel.Movement.SplineLogicName";
    public const string TriggerAssignmentValueParamIdentifier = "TriggerAssignValue[{0}]";
    public const string TriggerAssignmentVariableParamIdentifier = "TriggerAssignVariable[{0}]";
    public const string TriggerCallMethodParamIdentifier = "TriggerCallMethod[{0}]";
    public const string TriggerCallPrioParamIdentifier = "TriggerCallPrio[{0}]";
    public const string TriggerChannelParamIdentifier = "TriggerChannel[{0}]";
    public const string TriggerDelayParamIdentifier = "TriggerDelay[{0}]";
    public const string TriggerOnStartParamIdentifier = "TriggerOnStart[{0}]";
    public const string TriggerParamIdentifier = "Trigger[{0}]";
    public const string TriggerPathParamIdentifier = "TriggerPath[{0}]";
    public const string TriggerPulseTimeParamIdentifier = "TriggerPulseTime[{0}]";
    public const string TriggerStateParamIdentifier = "TriggerState[{0}]";
    public const string TriggerTypeParamIdentifier = "TriggerType[{0}]";

    private const string BelnevelSplineactiondataCondstopcondition = "BelneVel.SplineActionData.CondStopCondition";
    private const string BelnevelSplineactiondataCondstoponstart = "BelneVel.SplineActionData.CondStopOnStart";
    private const string BelnevelSplineactiondataCondstoppath = "BelneVel.SplineActionData.CondStopPath";
    private const string BelnevelSplineactiondataCondstopstate = "BelneVel.SplineActionData.CondStopState";
    private const string BelnevelSplineactiondataConstvelonstart = "BelneVel.SplineActionData.ConstVelOnStart";
    private const string BelnevelSplineactiondataConstvelpath = "BelneVel.SplineActionData.ConstVelPath";
    private const string BelnevelSplineactiondataConstvelstartorend = "BelneVel.SplineActionData.ConstVelStartOrEnd";
    private const string BelnevelSplineactiondataTriggerassignmentvalue = "BelneVel.SplineActionData.TriggerAssignmentValue";
    private const string BelnevelSplineactiondataTriggerassignmentvariable = "BelneVel.SplineActionData.TriggerAssignmentVariable";
    private const string BelnevelSplineactiondataTriggercallmethod = "BelneVel.SplineActionData.TriggerCallMethod";
    private const string BelnevelSplineactiondataTriggercallprio = "BelneVel.SplineActionData.TriggerCallPrio";
    private const string BelnevelSplineactiondataTriggerchannel = "BelneVel.SplineActionData.TriggerChannel";
    private const string BelnevelSplineactiondataTriggerdelay = "BelneVel.SplineActionData.TriggerDelay";
    private const string BelnevelSplineactiondataTriggerlist = "BelneVel.SplineActionData.TriggerList";
    private const string BelnevelSplineactiondataTriggeronstart = "BelneVel.SplineActionData.TriggerOnStart";
    private const string BelnevelSplineactiondataTriggerpath = "BelneVel.SplineActionData.TriggerPath";
    private const string BelnevelSplineactiondataTriggerpulsetime = "BelneVel.SplineActionData.TriggerPulseTime";
    private const string BelnevelSplineactiondataTriggerstate = "BelneVel.SplineActionData.TriggerState";
    private const string BelnevelSplineactiondataTriggertype = "BelneVel.SplineActionData.TriggerType";

    private const int PathMaxLimit = 2000;
    private const int PathMinLimit = -2000;

    #endregion Constants

    #region Fields

    /// <summary>
    /// Der Bewegungssatz, zu dem die Spline-Aktionen gehören
    /// </summary>
    protected readonly MovementBase provider;

    /// <summary>
    /// Gibt an, ob sich der Bewegungssatz in einem Spline-Fold befindet
    /// </summary>
    private readonly bool IsOnSplineFold;

    /// <summary>
    /// Die Daten der einzelnen Trigger
    /// </summary>
    private readonly Dictionary<string, SplineActionItem> splineActionDict;

    private InlineFormParameterListButton button;

    private InlineFormGroup condStopGroup;

    private InlineFormGroup constVelGroup;

    private int oldTriggerPathValue;

    private InlineFormGroup triggerGroup;

    /// <summary>
    /// This dictionary is handed to the trigger list field as its items. It starts with the "NONE"
    /// key, shown with an empty text, which stands for no trigger selected.
    /// </summary>
    private readonly Dictionary<string, string> splineTriggers = new Dictionary<string, string> { { "NONE", string.Empty } };

    /// <summary>
    /// This is the key that every trigger field handler writes to. It must always name an existing
    /// entry in splineActionDict.
    /// </summary>
    private string actualTriggerItem = "NONE";

    #endregion Fields

    #region Constructor, Destructor

    #region Constructors

    public SplineActionData(MovementBase provider, bool isOnSplineFold)
      : base(provider.Configuration)
    {
      // Move
      this.provider = provider;

      // Innenleben
      this.IsOnSplineFold = isOnSplineFold;
      this.splineActionDict = new Dictionary<string, SplineActionItem>();

      #region Werte initialisieren

      // These defaults mean conditional stop and constant velocity are off and not written or
      // generated until the user enables them.
      this.CondStopState = "DISABLED";
      this.CondStopCondition = "$IN[1]==TRUE";
      this.CondStopPath = 0;
      this.CondStopOnStart = "FALSE";

      this.ConstVelStartOrEnd = "DISABLED";
      this.ConstVelPath = 0;
      this.ConstVelOnStart = "FALSE";

      // The defaults set above do not count as user changes.
      this.SettingsHaveBeenChanged = false;

      #endregion Werte initialisieren
    }

    #endregion Constructors

    #endregion Constructor, Destructor

    #region Interfaces

    #region GenericStructure

    /// <summary>
    /// Der zu zeigende Name für den Item
    /// </summary>
    public override string VariableName => this.DisplayName;

    /// <summary>
    /// Die Position des Eintrags in der Liste.
    /// </summary>
    /// <param name="propertyName">Der Name der Eigenschaft, zu der die Position ermittelt wird</param>
    /// <returns>Die Position in der Liste oder -1, wenn die Eigenschaft nicht in der Liste enthalten ist</returns>
    protected internal override int GetPositionInParameterList(string propertyName) => -1;

    #endregion GenericStructure

    #endregion Interfaces

    #region Properties

    /// <summary>
    /// Liste der Bool-Werte für ListeFields
    /// </summary>
    public Dictionary<string, string> BoolList
    {
      get
      {
        // A new dictionary is returned on every access, so a list field that changes its items
        // does not affect other fields.
        return new Dictionary<string, string>
        { { "TRUE", "TRUE" },
           { "FALSE", "FALSE" } };
      }
    }

    /// <summary>
    /// Gibt die Kondition für den StopMode-Path in WAS als Text zurück
    /// </summary>
    public string CondStopCondition { get; set; }

    /// <summary>
    /// Gibt den OnStart-Modus eines Conditional Stop zurück
    /// </summary>
    public string CondStopOnStart { get; set; }

    /// <summary>
    /// Gibt den Path für einen Conditional Stop zurück
    /// </summary>
    public int CondStopPath { get; set; }

    /// <summary>
    /// Gibt die Aktivierung des StopMode-Path in WAS zurück
    /// </summary>
    public string CondStopState { get; set; }

    /// <summary>
    /// Gibt den OnStart-Modus beim Constant Velocity Move-Path zurück
    /// </summary>
    public string ConstVelOnStart { get; set; }

    /// <summary>
    /// Gibt den Path für Constant Velocity Move zurück
    /// </summary>
    public int ConstVelPath { get; set; }

    /// <summary>
    /// Gibt die Aktivierung einer Konstanten Geschwindigkeit auf dem Bewegungssatz in WAS und wann
    /// die gewünschte Geschwindigkeit anliegen soll
    /// </summary>
    public string ConstVelStartOrEnd { get; set; }

    /// <summary>
    /// Liste der Disabled und Enabled-Werte für ListeFields
    /// </summary>
    public Dictionary<string, string> DisEnabledList
    {
      get
      {
        return new Dictionary<string, string>
        {
          { "DISABLED", "DISABLED" },
          { "ENABLED", "ENABLED" }
        };
      }
    }

    /// <summary>
    /// Gibt den DisplayName in WAS als Text zurück
    /// </summary>
    public string DisplayName { get; set; }

    /// <summary>
    /// Liste der enthaltenen SplineTrigger<br />
    /// "Trigger + Nr." ist der Key<br />
    /// "Trigger X" X ist die laufende Nummer zur Identifizierung, ist der Value
    /// </summary>
    public Dictionary<string, string> SplineTriggers => this.splineTriggers;

    /// <summary>
    /// Liste der Start, End, Disabled-Werte für ListeFields der StopConditions
    /// </summary>
    public Dictionary<string, string> StartEndList
    {
      get
      {
        return new Dictionary<string, string>
        {
          { "NONE", "DISABLED" },
          { "START", "START" },
          { "END", "END" }
        };
      }
    }

    /// <summary>
    /// Liste der TriggerTypen für ListeField<br />
    /// TriggerMode bei LANDALIA
    /// </summary>
    public Dictionary<string, string> TriggerTypeList
    {
      get
      {
        return new Dictionary<string, string>()
        {
          { "OUT", "OUT" },
          { "PULSE", "PULSE" },
          { "ASSIGNMENT", "ASSIGNMENT" },
          { "CALL", "CALL" }
        };
      }
    }

    /// <summary>
    /// Gibt zurück, ob die Einstellungen seit dem letzten Update geändert wurden
    /// </summary>
    internal bool SettingsHaveBeenChanged { get; private set; }

    #endregion Properties

    #region Public Methods

    /// <summary>
    /// Fügt die gesetzten Parameterwerte in die ILF-Parameterliste ein.
    /// </summary>
    /// <param name="ilfParams">Die ILF Parameterliste</param>
    public void AddParameters(InlineFormParameters ilfParams)
    {
      // DisplayName
      ilfParams.AddOrChangeWithEncode(LogicNameParamIdentifier, this.DisplayName);
      // Trigger
      for (int i = 1; i <= 8; i++)
      {
        string triggerName = string.Format("Trigger {0}", i);

        // Triggers are written in order from "Trigger 1" upward, and missing numbers are skipped.
        // If "Trigger 2" is absent, "Trigger 3" and later are still written when they exist in
        // the dictionary.
        if (!this.splineActionDict.ContainsKey(triggerName))
        {
          continue;
        }

        ilfParams.AddOrChangeWithEncode(string.Format(TriggerParamIdentifier, i), triggerName);
        // Numbers are written with the invariant culture so InitializeWithParams can read them
        // back with the same culture on any machine locale.
        ilfParams.AddOrChangeWithEncode(string.Format(TriggerPathParamIdentifier, i), this.splineActionDict[triggerName].TriggerPath.ToString(CultureInfo.InvariantCulture));
        ilfParams.AddOrChangeWithEncode(string.Format(TriggerOnStartParamIdentifier, i), this.splineActionDict[triggerName].TriggerOnStart);
        ilfParams.AddOrChangeWithEncode(string.Format(TriggerDelayParamIdentifier, i), this.splineActionDict[triggerName].TriggerDelay.ToString(CultureInfo.InvariantCulture));
        ilfParams.AddOrChangeWithEncode(string.Format(TriggerTypeParamIdentifier, i), this.splineActionDict[triggerName].TriggerType);

        // Only the fields of the current trigger type are stored. Values of the other types are
        // not persisted and come back as the SplineActionItem defaults on the next load.
        switch (this.splineActionDict[triggerName].TriggerType)
        {
          case "OUT":
            ilfParams.AddOrChangeWithEncode(string.Format(TriggerChannelParamIdentifier, i), this.splineActionDict[triggerName].Channel.ToString(CultureInfo.InvariantCulture));
            ilfParams.AddOrChangeWithEncode(string.Format(TriggerStateParamIdentifier, i), this.splineActionDict[triggerName].State);
            break;
          case "PULSE":
            ilfParams.AddOrChangeWithEncode(string.Format(TriggerChannelParamIdentifier, i), this.splineActionDict[triggerName].Channel.ToString(CultureInfo.InvariantCulture));
            ilfParams.AddOrChangeWithEncode(string.Format(TriggerStateParamIdentifier, i), this.splineActionDict[triggerName].State);
            ilfParams.AddOrChangeWithEncode(string.Format(TriggerPulseTimeParamIdentifier, i), this.splineActionDict[triggerName].PulseTime.ToString(CultureInfo.InvariantCulture));
            break;
          case "ASSIGNMENT":
            ilfParams.AddOrChangeWithEncode(string.Format(TriggerAssignmentVariableParamIdentifier, i), this.splineActionDict[triggerName].AssignmentVariable);
            ilfParams.AddOrChangeWithEncode(string.Format(TriggerAssignmentValueParamIdentifier, i), this.splineActionDict[triggerName].AssignmentValue);
            break;
          case "CALL":
            ilfParams.AddOrChangeWithEncode(string.Format(TriggerCallMethodParamIdentifier, i), this.splineActionDict[triggerName].CallMethod);
            ilfParams.AddOrChangeWithEncode(string.Format(TriggerCallPrioParamIdentifier, i), this.splineActionDict[triggerName].CallPriority.ToString(CultureInfo.InvariantCulture));
            break;
          default:
            break;
        }
      }

      // CondStop
      if (this.CondStopState == "ENABLED")
      {
        ilfParams.AddOrChangeWithEncode(CondStopStateParamIdentifier, this.CondStopState);
        ilfParams.AddOrChangeWithEncode(CondStopConditionParamIdentifier, this.CondStopCondition);
        ilfParams.AddOrChangeWithEncode(CondStopPathParamIdentifier, this.CondStopPath.ToString(CultureInfo.InvariantCulture));
        ilfParams.AddOrChangeWithEncode(CondStopOnStartParamIdentifier, this.CondStopOnStart);
      }

      // ConstVel
      if (!string.IsNullOrEmpty(this.ConstVelStartOrEnd) && this.ConstVelStartOrEnd != "NONE" && this.ConstVelStartOrEnd != "DISABLED")
      {
        ilfParams.AddOrChangeWithEncode(ConstVelStartOrEndParamIdentifier, this.ConstVelStartOrEnd);
        ilfParams.AddOrChangeWithEncode(ConstVelPathParamIdentifier, this.ConstVelPath.ToString(CultureInfo.InvariantCulture));
        ilfParams.AddOrChangeWithEncode(ConstVelOnStartParamIdentifier, this.ConstVelOnStart);
      }
    }

    /// <summary>
    /// Gibt zurück, ob SplineLogik programmiert wurde. Das ist der Fall, wenn ein
    /// StopCondition aktiviert ist, wenn ConstVelocity entweder beim Start oder am Ende des
    /// Bewegungssatzes gesetzt wurde oder Trigger gesetzt sind.
    /// </summary>
    /// <returns>true, wenn SplineLogik programmiert wurde</returns>
    public bool IsSplineLogicProgrammed()
    {
      if (this.CondStopState == "ENABLED"
        || (this.ConstVelStartOrEnd != "DISABLED" && this.ConstVelStartOrEnd != "NONE") || (this.splineActionDict.Count > 1))
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Schreibt die Befehle in die Liste
    /// </summary>
    /// <param name="statements">Ergebnistatements für CSRC-Aufruf</param>
    public void AddStatements(StatementList statements)
    {
      // CondStop
      if (this.CondStopState == "ENABLED")
      {
        StatementGeneral stmtCondStop = new StatementGeneral
        {
          Stuff = string.Format("STOP WHEN PATH={0}{1} IF {2}", this.CondStopPath, this.CondStopOnStart == "TRUE" ? " ONSTART" : string.Empty, this.CondStopCondition)
        };
        statements.Add(stmtCondStop);
      }

      // ConstVel
      if (this.ConstVelStartOrEnd != "DISABLED" && this.ConstVelStartOrEnd != "NONE")
      {
        StatementGeneral stmtConstVel = new StatementGeneral
        {
          Stuff = string.Format("CONST_VEL {0} = {1}{2}", this.ConstVelStartOrEnd.ToUpper(), this.ConstVelPath, this.ConstVelOnStart == "TRUE" ? " ONSTART" : string.Empty)
        };
        statements.Add(stmtConstVel);
      }

      // Trigger
      foreach (KeyValuePair<string, SplineActionItem> pair in this.splineActionDict)
      {
        // The "NONE" placeholder only backs the empty list selection and must never produce a
        // statement.
        if (!string.IsNullOrEmpty(pair.Key) && pair.Key != "NONE")
        {
          string sDoIt = string.Empty;

          switch (pair.Value.TriggerType)
          {
            case "OUT":
              sDoIt = $"$OUT[{pair.Value.Channel}]={pair.Value.State}";
              break;

            case "PULSE":
              // PulseTime is kept in milliseconds but written in seconds, using the invariant
              // culture so the decimal point stays a dot. For example, 250 ms becomes "0.25" and
              // 100 ms becomes "0.1".
              double dPulsetime = (double)pair.Value.PulseTime / 1000;
              sDoIt = string.Format(
                "PULSE($OUT[{0}], {1} , {2})",
                pair.Value.Channel,
                pair.Value.State,
                dPulsetime.ToString(CultureInfo.InvariantCulture));
              break;

            case "ASSIGNMENT":
              sDoIt = $"{pair.Value.AssignmentVariable}={pair.Value.AssignmentValue}";
              break;

            case "CALL":
              sDoIt = $"{pair.Value.CallMethod} PRIO={pair.Value.CallPriority}";
              break;
          }

          // An unknown trigger type leaves sDoIt empty, so no TRIGGER statement is emitted for it.
          if (!string.IsNullOrEmpty(sDoIt))
          {
            string onStart = pair.Value.TriggerOnStart == "TRUE" ? " ONSTART" : string.Empty;
            StatementGeneral stmtTrigger = new StatementGeneral
            {
              Stuff = string.Format(
                "TRIGGER WHEN PATH={0}{3} DELAY={1} DO {2}",
                pair.Value.TriggerPath,
                pair.Value.TriggerDelay,
                sDoIt,
                onStart)
            };
            statements.Add(stmtTrigger);
          }
        }
      }
    }

    /// <summary>
    /// Fügt den Trigger hinzu und trägt ihn im Dictionary ein
    /// </summary>
    /// <param name="name">Anzeigename des Triggers</param>
    public void AddTrigger(string name)
    {
      // Dictionary.Add throws ArgumentException on a duplicate name, so each trigger name may be
      // added only once. Both dictionaries are updated together to keep their keys identical.
      this.SplineTriggers.Add(name, name);
      this.splineActionDict.Add(name, new SplineActionItem());

      // Children[0] is the trigger list created first in GenerateParameterList. The form must have
      // been generated before triggers are added.
      if (this.triggerGroup.Children[0] is InlineFormListField triggerList)
      {
        triggerList.Value = name;
        this.ShowDataForTrigger(name);
      }

      this.SettingsHaveBeenChanged = true;
      this.provider.InlineFormGenerator.RefreshVisibleParameterList();
    }

    /// <summary>
    /// Gibt den aktuellen Trigger in der Bearbeitung zurück
    /// </summary>
    /// <returns>aktueller Trigger</returns>
    public string GetActualTriggerName()
    {
      // This returns an empty string before the form exists or when the trigger group has no
      // children.
      if (this.triggerGroup != null && this.triggerGroup.Children.Count > 0 && this.triggerGroup.Children[0] != null)
      {
        return this.triggerGroup.Children[0].GetCurrentValue();
      }

      return string.Empty;
    }

    /// <summary>
    /// Initialisiert die Actiondata
    /// </summary>
    /// <param name="parameters">ILF-Parameter</param>
    public void InitializeWithParams(InlineFormParameters parameters)
    {
      this.splineActionDict.Clear();
      // The "NONE" entry must exist before the form is built, because GenerateParameterList reads
      // splineActionDict["NONE"] for its initial values.
      this.splineActionDict.Add("NONE", new SplineActionItem());

      if (parameters.ContainsKey(LogicNameParamIdentifier))
      {
        this.DisplayName = parameters[LogicNameParamIdentifier];
      }

      // At most eight triggers are read, numbered 1 to 8 and keyed by their display name "Trigger
      // N".
      for (int i = 1; i <= 8; i++)
      {
        string triggerKey = string.Format(TriggerParamIdentifier, i);
        string triggerName = string.Format("Trigger {0}", i);

        if (parameters.ContainsKey(triggerKey))
        {
          if (!this.splineActionDict.ContainsKey(triggerName))
          {
            this.splineActionDict.Add(triggerName, new SplineActionItem());
          }

          // The list of selectable triggers and the data dictionary share the same keys. Every
          // real trigger has to be present in both.
          if (!this.SplineTriggers.ContainsKey(triggerName))
          {
            this.SplineTriggers.Add(triggerName, triggerName);
          }

          // Convert.ToInt32 throws FormatException on non-numeric text, so a malformed stored
          // value stops initialization at that point.
          this.splineActionDict[triggerName].TriggerPath = Convert.ToInt32(parameters[string.Format(TriggerPathParamIdentifier, i)], CultureInfo.InvariantCulture);
          this.splineActionDict[triggerName].TriggerOnStart = parameters[string.Format(TriggerOnStartParamIdentifier, i)];
          this.splineActionDict[triggerName].TriggerDelay = Convert.ToInt32(parameters[string.Format(TriggerDelayParamIdentifier, i)], CultureInfo.InvariantCulture);
          // The type is upper-cased so the switch below and the visibility checks match regardless
          // of how it was stored.
          this.splineActionDict[triggerName].TriggerType = parameters[string.Format(TriggerTypeParamIdentifier, i)].ToUpper();

          switch (this.splineActionDict[triggerName].TriggerType)
          {
            case "OUT":
              this.splineActionDict[triggerName].Channel = Convert.ToInt32(parameters[string.Format(TriggerChannelParamIdentifier, i)], CultureInfo.InvariantCulture);
              this.splineActionDict[triggerName].State = parameters[string.Format(TriggerStateParamIdentifier, i)].ToUpper();
              break;
            case "PULSE":
              this.splineActionDict[triggerName].Channel = Convert.ToInt32(parameters[string.Format(TriggerChannelParamIdentifier, i)], CultureInfo.InvariantCulture);
              this.splineActionDict[triggerName].State = parameters[string.Format(TriggerStateParamIdentifier, i)].ToUpper();
              this.splineActionDict[triggerName].PulseTime = Convert.ToInt32(parameters[string.Format(TriggerPulseTimeParamIdentifier, i)], CultureInfo.InvariantCulture);
              break;
            case "ASSIGNMENT":
              this.splineActionDict[triggerName].AssignmentVariable = parameters[string.Format(TriggerAssignmentVariableParamIdentifier, i)];
              this.splineActionDict[triggerName].AssignmentValue = parameters[string.Format(TriggerAssignmentValueParamIdentifier, i)];
              break;
            case "CALL":
              this.splineActionDict[triggerName].CallMethod = parameters[string.Format(TriggerCallMethodParamIdentifier, i)];
              this.splineActionDict[triggerName].CallPriority = Convert.ToInt32(parameters[string.Format(TriggerCallPrioParamIdentifier, i)], CultureInfo.InvariantCulture);
              break;
            default:
              break;
          }
        }
      }

      // Conditional stop values are present only when they were enabled at save time, because
      // AddParameters writes them only then. Otherwise the constructor defaults remain.
      if (parameters.ContainsKey(CondStopStateParamIdentifier))
      {
        this.CondStopState = parameters[CondStopStateParamIdentifier];
        this.CondStopCondition = parameters[CondStopConditionParamIdentifier];
        this.CondStopPath = Convert.ToInt32(parameters[CondStopPathParamIdentifier], CultureInfo.InvariantCulture);
        this.CondStopOnStart = parameters[CondStopOnStartParamIdentifier];
      }

      if (parameters.ContainsKey(ConstVelStartOrEndParamIdentifier))
      {
        this.ConstVelStartOrEnd = parameters[ConstVelStartOrEndParamIdentifier];
        this.ConstVelPath = Convert.ToInt32(parameters[ConstVelPathParamIdentifier], CultureInfo.InvariantCulture);
        this.ConstVelOnStart = parameters[ConstVelOnStartParamIdentifier];
      }
    }

    /// <summary>
    /// Entfernt den Trigger aus der Liste.
    /// </summary>
    /// <param name="name">der zu entfernende Name</param>
    /// <param name="newName">der neue Name</param>
    public void RemoveTrigger(string name, string newName)
    {
      // The selection is moved away from the trigger before it is removed, so the current trigger
      // key never refers to a deleted entry.
      if (this.triggerGroup.Children[0] is InlineFormListField triggerList && triggerList.GetCurrentValue() == name)
      {
        triggerList.Value = newName;
        this.ShowDataForTrigger(newName);
      }

      // Removing a name that is not present leaves both dictionaries unchanged.
      this.SplineTriggers.Remove(name);
      this.splineActionDict.Remove(name);

      this.SettingsHaveBeenChanged = true;
      this.provider.InlineFormGenerator.RefreshVisibleParameterList();
    }

    /// <summary>
    /// Setzt den übergebenen Wert als Path für den gewählten Actiontyp
    /// </summary>
    /// <param name="actionType">Actiontyp, für den der Path gesetzt werden soll.</param>
    public void SetPath(string actionType)
    {
      // Aktuelle Position ist immer die nächste Position im Bewegungssatz, diese wollen wir abfragen
      double nextPath;

      try
      {
        // A failure to read $DIST_NEXT is reported with the same message as an out-of-range
        // distance.
        nextPath = this.provider.Variables.GetLocalDoubleVariable("$DIST_NEXT");
      }
      catch (Exception)
      {
        this.provider.TechHandlerMessages.ShowMessage("ErrorSplineActionDistNextOutOfLimit");
        return;
      }

      // The accepted range of ±2000 mm matches the range of the path fields, so a taught value
      // always fits the field.
      if (nextPath < PathMinLimit || nextPath > PathMaxLimit)
      {
        this.provider.TechHandlerMessages.ShowMessage("ErrorSplineActionDistNextOutOfLimit");
        return;
      }

      // The path is taken over only when the program pointer is inside the fold of this motion
      // command.
      if (!this.CheckIfPathIsValid())
      {
        this.provider.TechHandlerMessages.ShowMessage("ErrorSplineActionDistNextOutOfLimit");
        return;
      }

      switch (actionType)
      {
        case CondStopStateParamIdentifier:
          // Children indices follow the creation order in GenerateParameterList: 0 is state, 1 is
          // condition, 2 is path and 3 is OnStart.
          if (this.condStopGroup != null && this.condStopGroup.Children.Count > 1 && this.condStopGroup.Children[0] != null && this.condStopGroup.Children[0].GetCurrentValue() == "ENABLED")
          {
            // The cast truncates toward zero. For example, 123.9 becomes 123 and -5.7 becomes -5.
            this.CondStopPath = (int)nextPath;
            ((InlineFormIntField)this.condStopGroup.Children[2]).Value = (int)nextPath;
            // OnStart is reset because OnStart TRUE forces the path to 0, which would cancel the
            // taught distance.
            this.CondStopOnStart = "FALSE";
            ((InlineFormListField)this.condStopGroup.Children[3]).Value = "FALSE";
          }

          break;

        case "ConstVel":
          // The constant velocity group exists only on a spline fold. Its children are 0 for
          // start/end, 1 for path and 2 for OnStart.
          if (this.constVelGroup != null && this.constVelGroup.Children.Count > 1 && this.constVelGroup.Children[0] != null
            && this.constVelGroup.Children[0].GetCurrentValue() != "DISABLED")
          {
            this.ConstVelPath = (int)nextPath;
            ((InlineFormIntField)this.constVelGroup.Children[1]).Value = (int)nextPath;
            this.ConstVelOnStart = "FALSE";
            ((InlineFormListField)this.constVelGroup.Children[2]).Value = "FALSE";
          }

          break;

        // Trigger group indices: 0 list, 1 path, 2 OnStart, 3 delay, 4 type, 5 label, 6 channel, 7
        // state, 8 pulse time, 9 call method, 10 priority, 11 assignment variable, 12 assignment
        // value.
        case "Trigger":
          string triggerKey = this.triggerGroup.Children[0].GetCurrentValue();

          if (this.triggerGroup != null && this.triggerGroup.Children.Count > 1 && this.triggerGroup.Children[0] != null && !string.IsNullOrEmpty(triggerKey)
            && this.triggerGroup.Children[1].IsEnabled)
          {
            this.splineActionDict[triggerKey].TriggerPath = (int)nextPath;
            ((InlineFormIntField)this.triggerGroup.Children[1]).Value = (int)nextPath;
            this.splineActionDict[triggerKey].TriggerOnStart = "FALSE";
            ((InlineFormListField)this.triggerGroup.Children[2]).Value = "FALSE";
          }

          break;
      }

      this.Update();
    }

    #endregion Public Methods

    #region Internal Methods

    /// <summary>
    /// Fügt die Qualifier für das ParameterFeld hinzu
    /// </summary>
    /// <param name="onChanged">Aktion, die beim Einfügen auszuführen ist</param>
    /// <returns>Eine Schaltfläche für ein ParameterList-Feld</returns>
    internal InlineFormParameterListButton AddToInlineForm(Action<ChildBase, string, string> onChanged)
    {
      this.button = this.provider.InlineFormGenerator.AddParameterListButton("Landalia.SplineActionData", onChanged, this.OnParamListClosing, this);
      this.button.Value = this.VariableName;

      this.GenerateParameterList(this.button.ParameterList, "NONE");

      return this.button;
    }

    /// <summary>
    /// Fügt die Qualifier für das ParameterFeld hinzu
    /// </summary>
    /// <param name="onChanged">Aktion, die beim Einfügen auszuführen ist</param>
    /// <param name="index">position des parameterfeldes in ilf</param>
    /// <returns>Eine Schaltfläche für ein ParameterList-Feld</returns>
    internal InlineFormParameterListButton InsertIntoInlineForm(Action<ChildBase, string, string> onChanged, int index)
    {
      // This is the highest valid index. An index beyond it appends the button instead of
      // inserting it.
      int count = this.provider.InlineFormGenerator.Children.Count - 1; // -1, da indexAufzählung bei 0 beginnt

      if (index > count)
      {
        this.button = this.provider.InlineFormGenerator.AddParameterListButton("Landalia.SplineActionData", this);
      }
      else
      {
        this.button = this.provider.InlineFormGenerator.InsertParameterListButton("Landalia.SplineActionData", index, this);
      }

      this.button.Value = this.DisplayName;
      this.GenerateParameterList(this.button.ParameterList, "NONE");
      return this.button;
    }

    /// <summary>
    /// Zeigt die Daten für einen Splinetrigger an
    /// </summary>
    /// <param name="triggerName">der Splinetrigger dessen Daten angezeigt werden sollen</param>
    internal void ShowDataForTrigger(string triggerName)
    {
      // A null or empty name leaves the current trigger and all field states unchanged.
      if (string.IsNullOrEmpty(triggerName))
      {
        return;
      }

      // Aktuellen Trigger merken und die Felder entsprechend Ein/Ausblenden
      bool bShow = triggerName != "NONE" ? true : false;
      this.actualTriggerItem = triggerName;

      // For a name without data, the current trigger is still switched, but the fields are left
      // unchanged.
      if (this.splineActionDict.ContainsKey(triggerName))
      {
        if (this.triggerGroup.Children[1] is InlineFormIntField triggerPathField)
        {
          // TriggerPath auf den richtigen Wert setzen
          triggerPathField.Value = this.splineActionDict[triggerName].TriggerPath;
          triggerPathField.IsVisible = bShow;
        }

        if (this.triggerGroup.Children[2] is InlineFormListField triggerOnStartField)
        {
          // TriggerOnStart auf den richtigen Wert setzen
          triggerOnStartField.Value = this.splineActionDict[triggerName].TriggerOnStart;
          triggerOnStartField.IsVisible = bShow;
        }

        if (this.triggerGroup.Children[3] is InlineFormIntField triggerDelayField)
        {
          // TriggerDelay auf den richtigen Wert setzen
          triggerDelayField.Value = this.splineActionDict[triggerName].TriggerDelay;
          triggerDelayField.IsVisible = bShow;
        }

        if (this.triggerGroup.Children[4] is InlineFormListField triggerTypeField)
        {
          // TriggerType
          triggerTypeField.Value = this.splineActionDict[triggerName].TriggerType.ToUpper();
          triggerTypeField.IsVisible = bShow;
        }

        // InfoLabel
        if (this.triggerGroup.Children[5] is InlineFormLabel infoLabel)
        {
          infoLabel.IsVisible = bShow;
        }

        // Channel and state are shown only for OUT and PULSE, pulse time only for PULSE, call
        // fields only for CALL, and assignment fields only for ASSIGNMENT.
        if (this.triggerGroup.Children[6] is InlineFormIntField triggerChannelField)
        {
          // für die Trigger Typen OUT und PULSE
          triggerChannelField.IsVisible = bShow && (this.splineActionDict[triggerName].TriggerType == "OUT" || this.splineActionDict[triggerName].TriggerType == "PULSE")
            ? true : false;
          triggerChannelField.Value = this.splineActionDict[triggerName].Channel;
        }

        if (this.triggerGroup.Children[7] is InlineFormListField triggerStateField)
        {
          // für die Trigger Typen OUT und PULSE
          triggerStateField.IsVisible = bShow && (this.splineActionDict[triggerName].TriggerType == "OUT" || this.splineActionDict[triggerName].TriggerType == "PULSE") ?
            true : false;
          triggerStateField.Value = this.splineActionDict[triggerName].State;
        }

        if (this.triggerGroup.Children[8] is InlineFormIntField triggerPulseTimeField)
        {
          // für die Trigger Typen PULSE
          triggerPulseTimeField.IsVisible = bShow && this.splineActionDict[triggerName].TriggerType == "PULSE" ? true : false;
          triggerPulseTimeField.Value = this.splineActionDict[triggerName].PulseTime;
        }

        if (this.triggerGroup.Children[9] is InlineFormTextField triggerCallMethodField)
        {
          // für die Trigger Typen CALL
          triggerCallMethodField.IsVisible = bShow && this.splineActionDict[triggerName].TriggerType == "CALL" ? true : false;
          triggerCallMethodField.Value = this.splineActionDict[triggerName].CallMethod;
        }

        if (this.triggerGroup.Children[10] is InlineFormIntField triggerCallPrioField)
        {
          // für die Trigger Typen CALL
          triggerCallPrioField.IsVisible = bShow && this.splineActionDict[triggerName].TriggerType == "CALL" ? true : false;
          triggerCallPrioField.Value = this.splineActionDict[triggerName].CallPriority;
        }

        if (this.triggerGroup.Children[11] is InlineFormTextField triggerAssignmentVariableField)
        {
          // für die Trigger Typen ASSIGNMENT
          triggerAssignmentVariableField.IsVisible = bShow && this.splineActionDict[triggerName].TriggerType == "ASSIGNMENT" ? true : false;
          triggerAssignmentVariableField.Value = this.splineActionDict[triggerName].AssignmentVariable;
        }

        if (this.triggerGroup.Children[12] is InlineFormTextField triggerAssignmentValueField)
        {
          // für die Trigger Typen ASSIGNMENT
          triggerAssignmentValueField.IsVisible = bShow && this.splineActionDict[triggerName].TriggerType == "ASSIGNMENT" ? true : false;
          triggerAssignmentValueField.Value = this.splineActionDict[triggerName].AssignmentValue;
        }
      }
    }

    /// <summary>
    /// Aktualisiert die Parameter
    /// </summary>
    internal void Update()
    {
      this.provider.InlineFormGenerator.RefreshVisibleParameterList();
    }

    #endregion Internal Methods

    #region Private Methods

    /// <summary>
    /// Prüft, ob die aktuelle Satznummer des Programmzeigers im Fold des Bewegungssatzes liegt.
    /// </summary>
    /// <returns>true, wenn der Path gültig ist</returns>
    private bool CheckIfPathIsValid()
    {
      int actualLineNumber = this.provider.Variables.GetIntVariable("$PRO_IP.SNR_C");
      // The fold is looked up from the line the cursor was on when the form opened. The check is
      // inclusive of the fold's first and last line.
      FoldModelFold fold = this.provider.Module.FoldModel.GetFoldByLineNumber(this.provider.Module.LineCursorWasOnOpening);

      if (actualLineNumber < fold.StartLine.LineNumber || actualLineNumber > fold.EndLine.LineNumber)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Erstellt die Inlineform-Elemente für die Liste der Spline-Aktionen
    /// </summary>
    /// <param name="parameter">ParameterListe, zur der die InlineForm-Elemente hinzugefügt werden</param>
    /// <param name="triggerName">TriggerName, mit dem die Werte initialisiert werden soll</param>
    private void GenerateParameterList(InlineFormParameterList parameter, string triggerName)
    {
      // Trigger
      this.triggerGroup = parameter.AddGroup();
      this.triggerGroup.Label = this.provider.Resources.GetString("TechHandler#TriggerParamListGroupLabel");

      // Trigger-List
      InlineFormListField triggerList = this.triggerGroup.AddListField("BelneVel.SplineActionData.TriggerList", this.SplineTriggers, this.OnTriggerChanged);
      triggerList.Label = this.provider.Resources.GetString("TechHandler#ParamListTrigger");

      // Trigger-Path
      InlineFormIntField triggerPath = this.triggerGroup.AddIntField("BelneVel.SplineActionData.TriggerPath", PathMinLimit, PathMaxLimit, this.splineActionDict[triggerName].TriggerPath, this.OnTriggerPathChanged);
      triggerPath.Label = this.provider.Resources.GetString("TechHandler#ParamListPath");
      triggerPath.Step = 1;
      triggerPath.Unit = "mm";
      triggerPath.IsVisible = false;

      // Trigger-OnStart
      InlineFormListField triggerOnStart = this.triggerGroup.AddListField("BelneVel.SplineActionData.TriggerOnStart", this.BoolList, this.OnTriggerOnStartChanged);
      triggerOnStart.Label = this.provider.Resources.GetString("TechHandler#ParamListOnStart");
      triggerOnStart.Value = this.splineActionDict[triggerName].TriggerOnStart;
      triggerOnStart.IsVisible = false;

      // Trigger-Delay
      InlineFormIntField triggerDelay = this.triggerGroup.AddIntField("BelneVel.SplineActionData.TriggerDelay", -1000, 1000, this.splineActionDict[triggerName].TriggerDelay, this.OnTriggerDelayChanged);
      triggerDelay.Label = this.provider.Resources.GetString("TechHandler#ParamListDelay");
      triggerDelay.Step = 1;
      triggerDelay.Unit = "ms";
      triggerDelay.IsVisible = false;

      //Trigger-Type
      InlineFormListField triggerType = this.triggerGroup.AddListField("BelneVel.SplineActionData.TriggerType", this.TriggerTypeList, this.OnTriggerTypeChanged);
      triggerType.Label = this.provider.Resources.GetString("TechHandler#ParamListTriggerType");
      triggerType.Value = this.splineActionDict[triggerName].TriggerType;
      triggerType.IsVisible = false;

      // InfoLabel
      InlineFormLabel hiddenLabel = this.triggerGroup.AddLabel(" ");
      hiddenLabel.Label = " ";
      hiddenLabel.IsVisible = false;

      // -------------- Für TriggerTypen OUT und PULSE

      // Trigger-Channel
      int numOut = this.provider.Variables.GetIntVariable("$NUM_OUT");
      InlineFormIntField triggerChannel = this.triggerGroup.AddIntField("BelneVel.SplineActionData.TriggerChannel", 1, numOut, this.splineActionDict[triggerName].Channel, this.OnTriggerChannelChanged);
      triggerChannel.Label = this.provider.Resources.GetString("TechHandler#ParamListTriggerChannelOut");
      triggerChannel.Step = 1;
      triggerChannel.IsVisible = false;

      // Trigger-State
      InlineFormListField triggerState = this.triggerGroup.AddListField("BelneVel.SplineActionData.TriggerState", this.BoolList, this.OnTriggerStateChanged);
      triggerState.Label = this.provider.Resources.GetString("TechHandler#ParamListTriggerState");
      triggerState.Value = this.splineActionDict[triggerName].State;
      triggerState.IsVisible = false;

      // -------------- Für TriggerTyp PULSE - PulseTime
      InlineFormIntField triggerPulseTime = this.triggerGroup.AddIntField("BelneVel.SplineActionData.TriggerPulseTime", 100, 3000, this.splineActionDict[triggerName].PulseTime, this.OnTriggerPulseTimeChanged);
      triggerPulseTime.Label = this.provider.Resources.GetString("TechHandler#ParamListTriggerPulseTime");
      triggerPulseTime.Step = 1;
      triggerPulseTime.Unit = "ms";
      triggerPulseTime.IsVisible = false;

      // -------------- Für TriggerTyp CALL
      // Trigger-CallMethod
      InlineFormTextField triggerCallMethod = this.triggerGroup.AddTextField("BelneVel.SplineActionData.TriggerCallMethod", this.splineActionDict[triggerName].CallMethod, this.OnTriggerCallMethodChanged);
      triggerCallMethod.Label = this.provider.Resources.GetString("TechHandler#ParamListTriggerCallMethod");
      triggerCallMethod.IsVisible = false;

      // Trigger-CallPrio
      InlineFormIntField triggerCallPrio = this.triggerGroup.AddIntField("BelneVel.SplineActionData.TriggerCallPrio", -1, 128, this.splineActionDict[triggerName].CallPriority, this.OnTriggerCallPrioChanged);
      triggerCallPrio.Label = this.provider.Resources.GetString("TechHandler#ParamListTriggerCallPriority");
      triggerCallPrio.Step = 1;
      triggerCallPrio.IsVisible = false;

      // -------------- Für TriggerTyp ASSIGNMENT
      // Trigger-AssignmentVariable
      InlineFormTextField triggerAssignmentVariable = this.triggerGroup.AddTextField("BelneVel.SplineActionData.TriggerAssignmentVariable", this.splineActionDict[triggerName].AssignmentVariable, this.OnTriggerAssignmentVariableChanged);
      triggerAssignmentVariable.Label = this.provider.Resources.GetString("TechHandler#ParamListTriggerAssignmentVariable");
      triggerAssignmentVariable.IsVisible = false;

      // Trigger-AssignmentValue
      InlineFormTextField triggerAssignmentValue = this.triggerGroup.AddTextField("BelneVel.SplineActionData.TriggerAssignmentValue", this.splineActionDict[triggerName].AssignmentValue, this.OnTriggerAssignmentValueChanged);
      triggerAssignmentValue.Label = this.provider.Resources.GetString("TechHandler#ParamListTriggerAssignmentValue");
      triggerAssignmentValue.IsVisible = false;

      // CondStop-Daten
      this.condStopGroup = parameter.AddGroup();
      this.condStopGroup.Label = this.provider.Resources.GetString("TechHandler#CondStopParamListGroupLabel");

      // CondStop-State
      InlineFormListField condStopState = this.condStopGroup.AddListField("BelneVel.SplineActionData.CondStopState", this.DisEnabledList, this.OnCondStopStateChanged);
      condStopState.Label = this.provider.Resources.GetString("TechHandler#CondStop");
      condStopState.Value = this.CondStopState;

      bool bShow = this.CondStopState == "ENABLED";

      // CondStop-Condition
      InlineFormTextField condStopCondition = this.condStopGroup.AddTextField("BelneVel.SplineActionData.CondStopCondition", this.CondStopCondition, this.OnCondStopConditionChanged);
      condStopCondition.Label = this.provider.Resources.GetString("TechHandler#ParamListCondition");
      condStopCondition.IsVisible = bShow;

      // CondStop-Path
      InlineFormIntField condStopPath = this.condStopGroup.AddIntField("BelneVel.SplineActionData.CondStopPath", PathMinLimit, PathMaxLimit, this.CondStopPath, this.OnCondStopPathChanged);
      condStopPath.Label = this.provider.Resources.GetString("TechHandler#ParamListPath");
      condStopPath.Step = 10;
      condStopPath.Unit = "mm";
      condStopPath.IsVisible = bShow;

      // CondStop-OnStart
      InlineFormListField condStopOnStart = this.condStopGroup.AddListField("BelneVel.SplineActionData.CondStopOnStart", this.BoolList, this.OnCondStopOnStartChanged);
      condStopOnStart.Label = this.provider.Resources.GetString("TechHandler#ParamListOnStart");
      condStopOnStart.Value = this.CondStopOnStart;
      condStopOnStart.IsVisible = bShow;

      // Without a spline fold no constant velocity group is created, and constVelGroup stays null.
      // Code using that group must check for null.
      if (!this.IsOnSplineFold)
      {
        return;
      }

      // ConstVelocity-Daten
      this.constVelGroup = parameter.AddGroup();
      this.constVelGroup.Label = this.provider.Resources.GetString("TechHandler#ConstVelParamListGroupLabel");

      // ConstVel From Start Or Until End
      InlineFormListField constVelStartOrEnd = this.constVelGroup.AddListField("BelneVel.SplineActionData.ConstVelStartOrEnd", this.StartEndList, this.OnConstVelStartOrEndChanged);
      constVelStartOrEnd.Label = this.provider.Resources.GetString("TechHandler#ParamListConstVelStartOrEnd");
      constVelStartOrEnd.Value = this.ConstVelStartOrEnd;

      // "NONE" is the list key of the off entry, displayed as "DISABLED", and "DISABLED" is the
      // constructor default. Both keep the dependent fields hidden.
      bShow = !string.IsNullOrEmpty(this.ConstVelStartOrEnd) && this.ConstVelStartOrEnd != "NONE" && this.ConstVelStartOrEnd != "DISABLED";

      // ConstVelocity-Path
      InlineFormIntField constVelPath = this.constVelGroup.AddIntField("BelneVel.SplineActionData.ConstVelPath", PathMinLimit, PathMaxLimit, this.ConstVelPath, this.OnConstVelPathChanged);
      constVelPath.Label = this.provider.Resources.GetString("TechHandler#ParamListPath");
      constVelPath.Step = 10;
      constVelPath.Unit = "mm";
      constVelPath.IsVisible = bShow;

      // ConstVelocity-OnStart
      InlineFormListField constVelOnStart = this.constVelGroup.AddListField("BelneVel.SplineActionData.ConstVelOnStart", this.BoolList, this.OnConstVelOnStartChanged);
      constVelOnStart.Label = this.provider.Resources.GetString("TechHandler#ParamListOnStart");
      constVelOnStart.Value = this.ConstVelOnStart;
      constVelOnStart.IsVisible = bShow;
    }

    /// <summary>
    /// Wird ausgelöst, wenn die Beschreibung für die CondStopCondition geändert wird.
    /// </summary>
    /// <param name="field">das ILF-Feld</param>
    /// <param name="oldValue">alter Wert</param>
    /// <param name="newValue">neuer Wert</param>
    private void OnCondStopConditionChanged(ChildBase field, string oldValue, string newValue)
    {
      if (newValue.Contains("=="))
      {
        this.CondStopCondition = newValue;
      }
      else
      {
        this.CondStopCondition = newValue;
      }

      this.SettingsHaveBeenChanged = true;
    }

    /// <summary>
    /// Wird ausgelöst, wenn die Beschreibung für den CondStopOnStart geändert wird.
    /// </summary>
    /// <param name="field">das ILF-Feld</param>
    /// <param name="oldValue">alter Wert</param>
    /// <param name="newValue">neuer Wert</param>
    private void OnCondStopOnStartChanged(ChildBase field, string oldValue, string newValue)
    {
      this.CondStopOnStart = newValue;

      // OnStart TRUE requires a path of 0, so both the stored path and the field are reset.
      if (newValue == "TRUE" && this.condStopGroup != null && this.condStopGroup.Children.Count > 1 && this.condStopGroup.Children[0] != null
        && this.condStopGroup.Children[0].IsEnabled)
      {
        this.CondStopPath = 0;
        ((InlineFormIntField)this.condStopGroup.Children[2]).Value = 0;
      }

      this.SettingsHaveBeenChanged = true;
      this.provider.InlineFormGenerator.RefreshVisibleParameterList();
    }

    /// <summary>
    /// Wird ausgelöst, wenn der CondStopPath geändert wird.
    /// </summary>
    /// <param name="field">das ILF-Feld</param>
    /// <param name="oldValue">alter Wert</param>
    /// <param name="newValue">neuer Wert</param>
    private void OnCondStopPathChanged(ChildBase field, int oldValue, int newValue)
    {
      this.CondStopPath = newValue;
      this.SettingsHaveBeenChanged = true;
    }

    /// <summary>
    /// Wird ausgelöst, wenn der CondStopState geändert wird.
    /// </summary>
    /// <param name="field">das ILF-Feld</param>
    /// <param name="oldValue">alter Wert</param>
    /// <param name="newValue">neuer Wert</param>
    private void OnCondStopStateChanged(ChildBase field, string oldValue, string newValue)
    {
      this.CondStopState = newValue;

      // Children 1 to 3 of the conditional stop group are condition, path and OnStart.
      InlineFormTextField c = this.condStopGroup.Children[1] as InlineFormTextField;
      InlineFormIntField p = this.condStopGroup.Children[2] as InlineFormIntField;
      InlineFormListField o = this.condStopGroup.Children[3] as InlineFormListField;

      bool bShow = newValue == "ENABLED";

      if (c != null)
      {
        c.IsVisible = bShow;
        c.Value = this.CondStopCondition;
      }

      if (p != null)
      {
        p.IsVisible = bShow;
        p.Value = this.CondStopPath;
      }

      if (o != null)
      {
        o.IsVisible = bShow;
        o.Value = this.CondStopOnStart;
      }

      this.SettingsHaveBeenChanged = true;
      this.provider.InlineFormGenerator.RefreshVisibleParameterList();
    }

    /// <summary>
    /// Wird ausgelöst, wenn der ConstVelOnStart geändert wird.
    /// </summary>
    /// <param name="field">das ILF-Feld</param>
    /// <param name="oldValue">alter Wert</param>
    /// <param name="newValue">neuer Wert</param>
    private void OnConstVelOnStartChanged(ChildBase field, string oldValue, string newValue)
    {
      this.ConstVelOnStart = newValue;

      // OnStart TRUE requires a path of 0, so both the stored path and the field are reset.
      if (newValue == "TRUE" && this.constVelGroup != null && this.constVelGroup.Children.Count > 1 && this.constVelGroup.Children[0] != null && this.constVelGroup.Children[0].IsEnabled)
      {
        this.ConstVelPath = 0;
        ((InlineFormIntField)this.constVelGroup.Children[1]).Value = 0;
      }

      this.SettingsHaveBeenChanged = true;
      this.provider.InlineFormGenerator.RefreshVisibleParameterList();
    }

    /// <summary>
    /// Wird ausgelöst, wenn sich der ConstVelocity-Path ändert.
    /// </summary>
    /// <param name="field">das ILF-Feld</param>
    /// <param name="oldValue">alter Wert</param>
    /// <param name="newValue">neuer Wert</param>
    private void OnConstVelPathChanged(ChildBase field, int oldValue, int newValue)
    {
      this.ConstVelPath = newValue;
      this.SettingsHaveBeenChanged = true;
    }

    /// <summary>
    /// Wird ausgelöst, wenn der ConstVelStartOrEnd geändert wird.
    /// </summary>
    /// <param name="field">das ILF-Feld</param>
    /// <param name="oldValue">alter Wert</param>
    /// <param name="newValue">neuer Wert</param>
    private void OnConstVelStartOrEndChanged(ChildBase field, string oldValue, string newValue)
    {
      InlineFormIntField p = this.constVelGroup.Children[1] as InlineFormIntField;
      InlineFormListField o = this.constVelGroup.Children[2] as InlineFormListField;

      // Only the "NONE" key hides the dependent fields here.
      bool bShow = !string.IsNullOrEmpty(newValue) && newValue != "NONE";

      if (p != null)
      {
        p.IsVisible = bShow;
        p.Value = this.ConstVelPath;
      }

      if (o != null)
      {
        o.IsVisible = bShow;
        o.Value = this.ConstVelOnStart;
      }

      // The new value is stored after the dependent fields have been refreshed.
      this.ConstVelStartOrEnd = newValue;

      this.SettingsHaveBeenChanged = true;
      this.provider.InlineFormGenerator.RefreshVisibleParameterList();
    }

    /// <summary>
    /// Wird ausgelöst, wenn die ParameterListe geschlossen wird
    /// </summary>
    private void OnParamListClosing()
    {
    }

    /// <summary>
    /// Wird ausgelöst, wenn der Trigger-Assignment-Value geändert wird.
    /// </summary>
    /// <param name="field">das ILF-Feld</param>
    /// <param name="oldValue">alter Wert</param>
    /// <param name="newValue">neuer Wert</param>
    private void OnTriggerAssignmentValueChanged(ChildBase field, string oldValue, string newValue)
    {
      this.splineActionDict[this.actualTriggerItem].AssignmentValue = newValue;
      this.SettingsHaveBeenChanged = true;
    }

    /// <summary>
    /// Wird ausgelöst, wenn der Trigger-Assignment-Variable geändert wird.
    /// </summary>
    /// <param name="field">das ILF-Feld</param>
    /// <param name="oldValue">alter Wert</param>
    /// <param name="newValue">neuer Wert</param>
    private void OnTriggerAssignmentVariableChanged(ChildBase field, string oldValue, string newValue)
    {
      this.splineActionDict[this.actualTriggerItem].AssignmentVariable = newValue;
      this.SettingsHaveBeenChanged = true;
    }

    /// <summary>
    /// Wird ausgelöst, wenn die Trigger-CallMethod geändert wird.
    /// </summary>
    /// <param name="field">das ILF-Feld</param>
    /// <param name="oldValue">alter Wert</param>
    /// <param name="newValue">neuer Wert</param>
    private void OnTriggerCallMethodChanged(ChildBase field, string oldValue, string newValue)
    {
      // A method name is completed into a call. "Foo" becomes "Foo()" and "Foo(1" becomes
      // "Foo(1)". Text that already contains ')' is stored unchanged.
      if (newValue.IndexOfAny(new char[] { '(', ')' }) < 0)
      {
        this.splineActionDict[this.actualTriggerItem].CallMethod = string.Format("{0}()", newValue);
      }
      else if (newValue.IndexOf(')') < 0)
      {
        this.splineActionDict[this.actualTriggerItem].CallMethod = string.Format("{0})", newValue);
      }
      else
      {
        this.splineActionDict[this.actualTriggerItem].CallMethod = newValue;
        return;
      }

      // Feld updaten
      ((InlineFormTextField)field).Value = this.splineActionDict[this.actualTriggerItem].CallMethod;
      this.SettingsHaveBeenChanged = true;
      this.provider.InlineFormGenerator.RefreshVisibleParameterList();
    }

    /// <summary>
    /// Wird ausgelöst, wenn die Trigger-CallPriority geändert wird.
    /// </summary>
    /// <param name="field">das ILF-Feld</param>
    /// <param name="oldValue">alter Wert</param>
    /// <param name="newValue">neuer Wert</param>
    private void OnTriggerCallPrioChanged(ChildBase field, int oldValue, int newValue)
    {
      // Priority 0 and the range 40 to 80 are rejected, and the value jumps over the gap in the
      // direction the user was stepping. From -1 up to 0 it becomes 1, and from 1 down to 0 it
      // becomes -1. From 39 up to 40 it becomes 81, and from 81 down to 80 it becomes 39.
      if (newValue == 0 || (newValue > 39 && newValue < 81))
      {
        if (newValue == 0)
        {
          this.splineActionDict[this.actualTriggerItem].CallPriority = oldValue < 0 ? 1 : -1;
        }
        else if (newValue > 39 && newValue < 81)
        {
          this.splineActionDict[this.actualTriggerItem].CallPriority = oldValue < 40 ? 81 : 39;
        }

        // Zurücksetzen
        ((InlineFormIntField)field).Value = this.splineActionDict[this.actualTriggerItem].CallPriority;

        // Fehlermeldung
        this.provider.TechHandlerMessages.ShowMessage("TechHandler#ErrorSplineActionInvalidCallPriority");
        this.provider.InlineFormGenerator.RefreshVisibleParameterList();
      }
      else
      {
        this.splineActionDict[this.actualTriggerItem].CallPriority = newValue;
      }

      this.SettingsHaveBeenChanged = true;
    }

    /// <summary>
    /// Wird ausgelöst, wenn ein ander Trigger ausgewählt wird.
    /// </summary>
    /// <param name="field">das ILF-Feld</param>
    /// <param name="oldValue">alter Wert</param>
    /// <param name="newValue">neuer Wert</param>
    private void OnTriggerChanged(ChildBase field, string oldValue, string newValue)
    {
      // Switching the trigger only redisplays data. It does not count as a settings change.
      this.ShowDataForTrigger(newValue);
      this.provider.InlineFormGenerator.RefreshVisibleParameterList();
    }

    /// <summary>
    /// Wird ausgelöst, wenn der Channel geändert wird.
    /// </summary>
    /// <param name="field">das ILF-Feld</param>
    /// <param name="oldValue">alter Wert</param>
    /// <param name="newValue">neuer Wert</param>
    private void OnTriggerChannelChanged(ChildBase field, int oldValue, int newValue)
    {
      this.splineActionDict[this.actualTriggerItem].Channel = newValue;
      this.SettingsHaveBeenChanged = true;
    }

    /// <summary>
    /// Wird ausgelöst, wenn der Delay geändert wird.
    /// </summary>
    /// <param name="field">das ILF-Feld</param>
    /// <param name="oldValue">alter Wert</param>
    /// <param name="newValue">neuer Wert</param>
    private void OnTriggerDelayChanged(ChildBase field, int oldValue, int newValue)
    {
      this.splineActionDict[this.actualTriggerItem].TriggerDelay = newValue;
      this.SettingsHaveBeenChanged = true;
    }

    /// <summary>
    /// Wird ausgelöst, wenn der TriggerOnStart geändert wird.
    /// </summary>
    /// <param name="field">das ILF-Feld</param>
    /// <param name="oldVale">alter Wert</param>
    /// <param name="newValue">neuer Wert</param>
    private void OnTriggerOnStartChanged(ChildBase field, string oldVale, string newValue)
    {
      this.splineActionDict[this.actualTriggerItem].TriggerOnStart = newValue;

      if (newValue == "TRUE" && this.triggerGroup != null && this.triggerGroup.Children.Count > 1 && this.triggerGroup.Children[0] != null
        && this.triggerGroup.Children[1].IsEnabled)
      {
        // The path is reset for the trigger selected in the list field, not through the current
        // trigger key.
        string triggerKey = this.triggerGroup.Children[0].GetCurrentValue();

        if (!string.IsNullOrEmpty(triggerKey))
        {
          this.splineActionDict[triggerKey].TriggerPath = 0;
          ((InlineFormIntField)this.triggerGroup.Children[1]).Value = 0;
        }
      }

      this.SettingsHaveBeenChanged = true;
      this.provider.InlineFormGenerator.RefreshVisibleParameterList();
    }

    /// <summary>
    /// Wird aufgerufen, wenn die Trigger-Path bzw. der Path geändert werden
    /// </summary>
    /// <param name="field">das geänderte Field</param>
    /// <param name="oldValue">alter Wert</param>
    /// <param name="newValue">der geänderte Wert</param>
    private void OnTriggerPathChanged(ChildBase field, int oldValue, int newValue)
    {
      // Trigger-Path wurde geändert
      this.splineActionDict[this.actualTriggerItem].TriggerPath = newValue;
      this.SettingsHaveBeenChanged = true;
    }

    /// <summary>
    /// Wird ausgelöst, wenn die Pulsetime geändert wird.
    /// </summary>
    /// <param name="field">das ILF-Feld</param>
    /// <param name="oldValue">alter Wert</param>
    /// <param name="newValue">neuer Wert</param>
    private void OnTriggerPulseTimeChanged(ChildBase field, int oldValue, int newValue)
    {
      this.splineActionDict[this.actualTriggerItem].PulseTime = newValue;
      this.SettingsHaveBeenChanged = true;
    }

    /// <summary>
    /// Wird ausgelöst, wenn der TriggerState geändert wird.
    /// </summary>
    /// <param name="field">das ILF-Feld</param>
    /// <param name="oldValue">alter Wert</param>
    /// <param name="newValue">neuer Wert</param>
    private void OnTriggerStateChanged(ChildBase field, string oldValue, string newValue)
    {
      this.splineActionDict[this.actualTriggerItem].State = newValue;
      this.SettingsHaveBeenChanged = true;
    }

    /// <summary>
    /// Wird ausgelöst, wenn der TriggerType geändert wird.
    /// </summary>
    /// <param name="field">das ILF-Feld</param>
    /// <param name="oldValue">alter Wert</param>
    /// <param name="newValue">neuer Wert</param>
    private void OnTriggerTypeChanged(ChildBase field, string oldValue, string newValue)
    {
      this.splineActionDict[this.actualTriggerItem].TriggerType = newValue;

      // The info label becomes visible on every type change, whatever the new type is.
      if (this.triggerGroup.Children[5] is InlineFormLabel infoLabel)
      {
        infoLabel.IsVisible = true;
      }

      if (this.triggerGroup.Children[6] is InlineFormIntField triggerChannelField)
      {
        // für die Trigger Typen OUT und PULSE
        triggerChannelField.IsVisible = newValue == "OUT" || newValue == "PULSE";
      }

      if (this.triggerGroup.Children[7] is InlineFormListField triggerStateField)
      {
        triggerStateField.IsVisible = newValue == "OUT" || newValue == "PULSE";
      }

      if (this.triggerGroup.Children[8] is InlineFormIntField triggerPulseTime)
      {
        triggerPulseTime.IsVisible = newValue == "PULSE";
      }

      if (this.triggerGroup.Children[9] is InlineFormTextField triggerCallMethodField)
      {
        triggerCallMethodField.IsVisible = newValue == "CALL";
      }

      if (this.triggerGroup.Children[10] is InlineFormIntField triggerCallPrioField)
      {
        triggerCallPrioField.IsVisible = newValue == "CALL";
      }

      if (this.triggerGroup.Children[11] is InlineFormTextField triggerAssignmentVariableField)
      {
        triggerAssignmentVariableField.IsVisible = newValue == "ASSIGNMENT";
      }

      if (this.triggerGroup.Children[12] is InlineFormTextField triggerAssignmentValueField)
      {
        triggerAssignmentValueField.IsVisible = newValue == "ASSIGNMENT";
      }

      this.SettingsHaveBeenChanged = true;
      this.provider.InlineFormGenerator.RefreshVisibleParameterList();
    }

    /// <summary>
    /// Setzt die Path entsprechend OnStart
    /// </summary>
    /// <param name="newValue">neuer Wert</param>
    /// <param name="triggerPathField">das Feld für den Trigger-Path</param>
    /// <param name="useOldValue">Soll ein alter Wert genutzt werden</param>
    private void SetTriggerOnStart(string newValue, InlineFormIntField triggerPathField, bool useOldValue)
    {
      // With useOldValue, the previous path is kept in one field shared by all triggers and
      // restored when OnStart is turned off again.
      if (newValue == "TRUE")
      {
        if (useOldValue)
        {
          // den alten Wert merken
          this.oldTriggerPathValue = this.splineActionDict[this.actualTriggerItem].TriggerPath;
          // den Trigger Path auf 0 stellen
          this.splineActionDict[this.actualTriggerItem].TriggerPath = 0;
        }

        // Wenn OnStart=True, dann Path=0
        if (triggerPathField != null)
        {
          // The help text explains why the field is disabled. It is cleared again when the field
          // is re-enabled.
          triggerPathField.DisabledHelpTextKey = this.provider.Resources.GetString("TechHandler#PathMustBeZeroIfTriggerOnStartIsSetTrue");
          triggerPathField.IsEnabled = false;
          if (useOldValue)
          {
            triggerPathField.Value = 0;
          }
        }
      }
      else
      {
        if (useOldValue)
        {
          // den Trigger-Path wieder setzen
          this.splineActionDict[this.actualTriggerItem].TriggerPath = this.oldTriggerPathValue;
        }

        // Trigger-Path-Feld wieder aktivieren
        if (triggerPathField != null)
        {
          triggerPathField.IsEnabled = true;
          if (useOldValue)
          {
            triggerPathField.Value = this.splineActionDict[this.actualTriggerItem].TriggerPath;
          }

          triggerPathField.DisabledHelpTextKey = string.Empty;
        }
      }

      this.SettingsHaveBeenChanged = true;
    }

    /// <summary>
    /// Führt eine Validierung auf die Inlineformelemente der Eingabe durch.
    /// </summary>
    /// <returns><code>true</code> die Eingaben sind gültig, ansonsten <code>false</code>.</returns>
    public bool Validate()
    {
      // Pending field input must be committed first so the change handlers have updated the
      // dictionary before it is checked.
      this.provider.InlineFormGenerator.UpdatePendingInputs();

      // Checking stops at the first invalid trigger and shows one message for that trigger only.
      foreach (KeyValuePair<string, SplineActionItem> pair in this.splineActionDict.Where(e => e.Key != "NONE"))
      {
        SplineActionItem item = pair.Value;

        // AssignVariable prüfen
        if (item.TriggerType == "ASSIGNMENT" && !this.provider.Variables.IsVariableInitialized(item.AssignmentVariable))
        {
          if (this.SearchRuntimeVariable(item.AssignmentVariable))
          {
            this.provider.TechHandlerMessages.ShowMessage("TriggerAssignmentVariableIsRuntimeVariable", item.AssignmentVariable, pair.Key);
            return false;
          }
          else
          {
            this.provider.TechHandlerMessages.ShowMessage("TriggerAssignmentVariableDoesNotExist", item.AssignmentVariable, pair.Key);
            return false;
          }
        }
        else if (item.TriggerType == "CALL" && (item.CallMethod.Count(c => c == '(') != 1 || item.CallMethod.Count(c => c == ')') != 1))
        {
          // Überprüfen, ob eine korrekte TriggerMethode angegeben ist.
          this.provider.TechHandlerMessages.ShowMessage("TriggerCallMethodUnplausible", item.CallMethod, pair.Key);
          return false;
        }
      }

      // Überprüfen, ob es eine gültige EvalExpression für Conditional Stop ist
      if (this.CondStopState == "ENABLED")
      {
        try
        {
          // The condition is checked by evaluating it as a boolean expression. Any exception
          // during evaluation marks it as invalid.
          this.provider.Variables.GetBoolVariable(this.CondStopCondition);
        }
        catch (Exception)
        {
          this.provider.TechHandlerMessages.ShowMessage("CondStopConditionIsNotValid", this.CondStopCondition);
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Sucht das Runtime-Variable im aktuellen Context ab der aktuellen Zeile.
    /// </summary>
    /// <param name="varName">der Variablenname</param>
    /// <returns>true, wenn gefunden</returns>
    private bool SearchRuntimeVariable(string varName)
    {
      List<string> lines = this.provider.Editor.GetLines(0, this.provider.Module.LineCursorWasOnOpening).SplitLines().ToList();

      // The pattern matches declarations such as "DECL INT x", "INT x", "REAL x" or "DECL MyType
      // x" for the given name. Matching ignores case.
      string decl = @"(((DECL)?\s*(INT|REAL|BOOL|CHAR)\s*" + Regex.Escape(varName) + @")|(DECL\s*\w*\s*" + Regex.Escape(varName) + @"))";
      RegexOptions regexOptions = RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.CultureInvariant;
      string defBeginn = @"((\s*DEF\s*\w*\()|(\s*DEFFCT\s*\w*\s*\w*\())";

      // The search runs backwards from the cursor line and ends at the first DEF or DEFFCT header,
      // so only declarations inside the current routine are found.
      for (int i = this.provider.Module.LineCursorWasOnOpening; i >= 0; i--)
      {
        string line = lines[i];

        if (Regex.IsMatch(line, defBeginn, regexOptions))
        {
          break;
        }

        if (Regex.IsMatch(line, decl, regexOptions))
        {
          return true;
        }
      }

      return false;
    }

    #endregion Private Methods

    #region Erstellung des SplineActionData-ParaemterFelds

    /// <summary>
    /// Der parameterliste hinzuzufügendes SplineActionData-Feld
    /// </summary>
    internal class SplineActionItem
    {
      /// <summary>
      /// A new trigger defaults to an OUT trigger on channel 1 with state FALSE, path 0, delay 0
      /// and no OnStart. Defaults for the other types are preset so that switching the type yields
      /// valid values.
      /// </summary>
      internal SplineActionItem()
      {
        this.TriggerPath = 0;
        this.TriggerOnStart = "FALSE";
        this.TriggerDelay = 0;
        this.TriggerType = "OUT";

        this.Channel = 1;
        this.State = "FALSE";

        // The default call contains exactly one '(' and one ')', so it passes the call check in
        // Validate.
        this.CallMethod = "NoFunc()";
        this.CallPriority = -1;

        this.AssignmentVariable = "$OUT[1]";
        this.AssignmentValue = "FALSE";

        this.PulseTime = 100;
      }

      /// <summary>
      /// Gibt den zuzuweisenden Wert des Triggers zurück
      /// </summary>
      public string AssignmentValue { get; set; }

      /// <summary>
      /// Gibt die zuzuweisende Variable des Triggers in WAS zurück
      /// </summary>
      public string AssignmentVariable { get; set; }

      /// <summary>
      /// Gibt den aufzurufenden Befehl des Triggers zurück
      /// </summary>
      public string CallMethod { get; set; }

      /// <summary>
      /// Gibt den Aufrufpriorität des Triggers zurück
      /// </summary>
      public int CallPriority { get; set; }

      /// <summary>
      /// Gibt den Channel des Triggers in WAS zurück
      /// </summary>
      public int Channel { get; set; }

      /// <summary>
      /// Gibt die Zeit für den Puls des Triggers zurück
      /// </summary>
      public int PulseTime { get; set; }

      /// <summary>
      /// Gibt den State des Triggers in WAS zurück
      /// </summary>
      public string State { get; set; }

      /// <summary>
      /// Gibt die Zeit für den Delay des Triggers an.
      /// </summary>
      public int TriggerDelay { get; set; }

      /// <summary>
      /// Gibt zurück, ob der Trigger beim Start aktiviert wird
      /// </summary>
      public string TriggerOnStart { get; set; }

      /// <summary>
      /// Gibt den Path des Triggers in WAS als Text zurück
      /// </summary>
      public int TriggerPath { get; set; }

      /// <summary>
      /// Gibt den TriggerMode in WAS als Text zurück
      /// </summary>
      public string TriggerType { get; set; }
    }

    #endregion Erstellung des SplineActionData-ParaemterFelds
  }
}
