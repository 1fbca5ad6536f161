/*
 * Provides three inline forms for control structures: IF/THEN with an optional ELSE, an endless
 * LOOP with an optional abort condition, and REPEAT/UNTIL. Each form reads its starting flags in
 * InitializeProperties, builds labels and condition fields in BuildInlineForm, checks its input in
 * CanCloseInlineForm and writes KRL text through a StatementList in GenerateKrl. IfThen and Loop
 * register an add command and a delete command in FirstUsing and keep one of them in slot 3 of the
 * term and operator softkey bars. Both commands run one toggle handler, which flips the boolean
 * that decides whether GenerateKrl writes the optional block. BuildInlineForm in these two forms
 * looks up the add command by the key that FirstUsing registers.
 */
using System;

using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.BasisTech.InlineForms.Helper;
using BelneVel.KRCModel.Language;
using BelneVel.Krl;
using BelneVel.Common.Technology.Krl;

namespace BelneVel.BasisTech.InlineForms.ControlStructure
{
  /// <summary>
  /// Inline form for an IF statement whose ELSE branch the user can switch on and off while
  /// creating it.
  /// </summary>
  public class IfThen : CtrlStructBase
  {
    #region Fields, Constants, Enums, Delegates, Events
    /// <summary>
    /// Cache for the IUserText service; the UserText getter fills it on first use.
    /// </summary>
    private IUserText userText;
    /// <summary>
    /// Hidden ELSE label; AddElseAction reads its visibility to decide whether to add or remove the
    /// branch.
    /// </summary>
    InlineFormLabel elseTermField;

    /// <summary>
    /// Command keys for slot 3 of both softkey bars. Each press of slot 3 swaps it to the other
    /// key.
    /// </summary>
    private readonly static string AddElseSKBKey = "BelneVel.Basistech.InlineForms.Logics.IfThen.AddElseOp";
    private readonly static string DeleteElseSKBKey = "BelneVel.Basistech.InlineForms.Logics.IfThen.DeleteElseOp";
    #endregion

    #region Properties and indexers
    /// <summary>
    /// When true, GenerateKrl writes an ELSE branch. InitializeProperties sets it first, and
    /// AddElseAction changes it afterwards.
    /// </summary>
    public bool HasElse { get; set; }

    /// <summary>
    /// Asks for the service again on each access until a non-null instance is cached.
    /// </summary>
    public IUserText UserText
    {
      get
      {
        if (userText == null)
        {
          userText = GetService<IUserText>();
        }
        return userText;
      }
    }
    #endregion

    #region Methods
    protected override void BuildInlineForm()
    {
      // The labels read in order on the form: IF, the condition fields, the continue field, THEN,
      // and then ELSE if it is shown.
      InlineFormGenerator.AddLabel("IF");

      CtrlStructParams.AddConditionFields(InlineFormGenerator, UserAccess, numInOut, UserText, Messages);

      AddContField();

      InlineFormGenerator.AddLabel("THEN");

      // The ELSE label is added last so it trails THEN. It starts hidden and appears only when the
      // user toggles it.
      elseTermField = InlineFormGenerator.AddLabel("ELSE");

      elseTermField.IsVisible = false;

      // When editing an existing statement, slot 3 is cleared on both bars, so the ELSE branch
      // cannot be added or removed then.
      if (OpenReason.OpenAction == OpenActions.Edit)
      {
        SoftKeyBars[CtrlStructParameters.SoftKeyBarAddTerm].SetCommandAt(3, null, true);
        SoftKeyBars[CtrlStructParameters.SoftKeyBarAddOp].SetCommandAt(3, null, true);
      }

      if (OpenReason.OpenAction == OpenActions.New)
      {
        SoftKeyBars[CtrlStructParameters.SoftKeyBarAddTerm].SetCommandAt(3, Commands[AddElseSKBKey], true);
        SoftKeyBars[CtrlStructParameters.SoftKeyBarAddOp].SetCommandAt(3, Commands[AddElseSKBKey], true);
      }
    }

    /// <summary>
    /// Returning false keeps the form open after Validate has written its messages.
    /// </summary>
    protected override bool CanCloseInlineForm()
    {
      if (!Validate())
      {
        return false;
      }

      return true;
    }

    protected override string GenerateKrl()
    {
      // With IsCont true and HasElse false, the output is four lines: CONTINUE, IF <condition>
      // THEN, the placeholder line and ENDIF. HasElse adds two more lines before ENDIF.
      var sl = new StatementList();

      if (IsCont)
	      sl.Add(new StatementGeneral() { Stuff = "CONTINUE" });

      sl.Add(new StatementGeneral() { Stuff = "IF " + CtrlStructParams.GetTheCondition() + " THEN" });
      sl.Add(new StatementGeneral() { Stuff = "   ;insert your code here" });

      if (HasElse)
      {
        sl.Add(new StatementGeneral() { Stuff = "ELSE" });
        sl.Add(new StatementGeneral() { Stuff = "   ;insert your code here" });
      }

      sl.Add(new StatementGeneral() { Stuff = "ENDIF" });

      return (sl.ToKrl());
    }

    /// <summary>
    /// Returns an empty parameter set; this method stores none of the form's values.
    /// </summary>
    protected override InlineFormParameters GetParameters()
    {
      return new InlineFormParameters();
    }

    protected override void InitializeProperties(InlineFormParameters parameters)
    {
      // The condition terms are loaded first, then the flags. Each flag takes its value from the
      // parameters, module parameters or global cache, with false passed as the fallback.
      CtrlStructParams.DeserializeFromInlineFormParameters(parameters, ModuleParameters, GlobalCache);

      IsCont = ParameterHelper.GetInitialValue(CtrlParamIdentifiers.CtrlStructContParamIdentifier, parameters, ModuleParameters, GlobalCache, false);
      HasElse = ParameterHelper.GetInitialValue(CtrlParamIdentifiers.CtrlStructElseParamIdentifier, parameters, ModuleParameters, GlobalCache, false);
    }

    protected override void RedeclareStructures()
    {
    }

    protected override void SaveLastUsedValuesToGlobalCacheAndModuleParameters()
    {
    }

    protected override void ShowSoftkeyBar()
    {
      SoftKeyBars[CtrlStructParameters.SoftKeyBarAddTerm].Show();
    }

    /// <summary>
    /// Runs the checks in order and stops at the first failure.
    /// </summary>
    private bool Validate()
    {
      // Commits input the user is still typing so that the checks below see it.
      InlineFormGenerator.UpdatePendingInputs();

      if (!InlineFormGenerator.CheckInlineformForErrorsAndWriteMessage(Messages))
      {
        return false;
      }

      // Checks the condition terms against the program's variables once the form fields themselves
      // have no errors.
      if (!CtrlStructParams.Validate(Variables))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Both commands are registered with the same handler, because AddElseAction works out from the
    /// form state which of the two actions to perform.
    /// </summary>
    protected override void FirstUsing()
    {
      base.FirstUsing();

      Commands.AddCommand(AddElseSKBKey, "BasisTech#AddElse", AddElseAction);
      Commands.AddCommand(DeleteElseSKBKey, "BasisTech#DeleteElse", AddElseAction);

      // Starts slot 3 on both bars with the add command.
      SoftKeyBars[CtrlStructParameters.SoftKeyBarAddTerm].SetCommandAt(3, Commands[AddElseSKBKey], true);
      SoftKeyBars[CtrlStructParameters.SoftKeyBarAddOp].SetCommandAt(3, Commands[AddElseSKBKey], true);
    }

    /// <summary>
    /// Uses the ELSE label's visibility as the state. A first press shows the label, puts the
    /// delete command in slot 3 and sets HasElse. A second press undoes all three.
    /// </summary>
    void AddElseAction(object[] obj)
    {
      if (elseTermField.IsVisible)
      {
        elseTermField.IsVisible = false;

        SoftKeyBars[CtrlStructParameters.SoftKeyBarAddTerm].SetCommandAt(3, Commands[AddElseSKBKey], true);
        SoftKeyBars[CtrlStructParameters.SoftKeyBarAddOp].SetCommandAt(3, Commands[AddElseSKBKey], true);

        HasElse = false;
      }
      else
      {
        elseTermField.IsVisible = true;

        SoftKeyBars[CtrlStructParameters.SoftKeyBarAddTerm].SetCommandAt(3, Commands[DeleteElseSKBKey], true);
        SoftKeyBars[CtrlStructParameters.SoftKeyBarAddOp].SetCommandAt(3, Commands[DeleteElseSKBKey], true);

        HasElse = true;
      }
    }
    #endregion
  }

  /// <summary>
  /// Inline form for an endless LOOP. An abort condition, when added, becomes an IF ... EXIT inside
  /// the loop.
  /// </summary>
  public class Loop : CtrlStructBase
  {
    #region Fields, Constants, Enums, Delegates, Events
    private IUserText userText;
    /// <summary>
    /// Label created each time an abort condition is added and removed from the form when it is
    /// deleted.
    /// </summary>
    InlineFormLabel abortTermField;

    private readonly static string AddAbortConditionSKBKey = "BelneVel.Basistech.InlineForms.Logics.Loop.AddAbortCondOp";
    private readonly static string DelAbortConditionSKBKey = "BelneVel.Basistech.InlineForms.Logics.Loop.DelAbortCondOp";

    /// <summary>
    /// Softkey bar shown while a new loop has no abort condition; FirstUsing creates it.
    /// </summary>
    private readonly static string SoftKeyBarLoop = "BelneVel.Basistech.InlineForms.Logics.Loop.LoopSKB";
    #endregion

    #region Properties and indexers
    /// <summary>
    /// When true, GenerateKrl writes the IF/EXIT block. AddAbortCondAction uses this flag as its
    /// toggle state.
    /// </summary>
    public bool HasAbortCondition { get; set; }

    public IUserText UserText
    {
      get
      {
        if (userText == null)
        {
          userText = GetService<IUserText>();
        }
        return userText;
      }
    }
    #endregion

    #region Methods
    protected override void BuildInlineForm()
    {
      // Only the LOOP label is added here; condition fields appear once AddAbortCondAction adds
      // them.
      InlineFormGenerator.AddLabel("LOOP");

      if (OpenReason.OpenAction == OpenActions.Edit)
      {
        SoftKeyBars[CtrlStructParameters.SoftKeyBarAddTerm].SetCommandAt(3, null, true);
        SoftKeyBars[CtrlStructParameters.SoftKeyBarAddOp].SetCommandAt(3, null, true);
      }

      if (OpenReason.OpenAction == OpenActions.New)
      {
        SoftKeyBars[CtrlStructParameters.SoftKeyBarAddTerm].SetCommandAt(3, Commands[AddAbortConditionSKBKey], true);
        SoftKeyBars[CtrlStructParameters.SoftKeyBarAddOp].SetCommandAt(3, Commands[AddAbortConditionSKBKey], true);
      }
    }

    protected override bool CanCloseInlineForm()
    {
      // Fields are checked only for a new loop with an abort condition; in every other case the
      // form closes without checks.
      if (OpenReason.OpenAction == OpenActions.New && HasAbortCondition)
      {
        InlineFormGenerator.UpdatePendingInputs();

        if (!InlineFormGenerator.CheckInlineformForErrorsAndWriteMessage(Messages) || !CtrlStructParams.Validate(Variables))
        {
          return false;
        }
      }

      return true;
    }

    protected override string GenerateKrl()
    {
      // Without an abort condition the output is three lines: LOOP, the placeholder and ENDLOOP.
      // With one, IF <condition> THEN, EXIT and ENDIF are inserted after LOOP, giving six lines.
      var sl = new StatementList();

      sl.Add(new StatementGeneral() { Stuff = "LOOP" });

      if (HasAbortCondition)
      {
        sl.Add(new StatementGeneral() { Stuff = "   IF " + CtrlStructParams.GetTheCondition() + " THEN" });
        sl.Add(new StatementGeneral() { Stuff = "      EXIT" });
        sl.Add(new StatementGeneral() { Stuff = "   ENDIF" });
      }
      sl.Add(new StatementGeneral() { Stuff = "   ;insert your code here" });

      sl.Add(new StatementGeneral() { Stuff = "ENDLOOP" });

      return (sl.ToKrl());
    }

    protected override InlineFormParameters GetParameters()
    {
      return new InlineFormParameters();
    }

    protected override void InitializeProperties(InlineFormParameters parameters)
    {
      CtrlStructParams.DeserializeFromInlineFormParameters(parameters, ModuleParameters, GlobalCache);

      // The identifier name is used as spelled.
      HasAbortCondition = ParameterHelper.GetInitialValue(CtrlParamIdentifiers.CtrlStructAbordConditionParamIdentifier, parameters, ModuleParameters, GlobalCache, false);
    }

    /// <summary>
    /// Removes the rights-changed handler, then inserts the text only when a new form is accepted.
    /// </summary>
    protected override void OnCloseInlineForm(bool accept)
    {
      UserAccess.RightsChanged -= OnAccessRightsChanged;

      if (accept && OpenReason.OpenAction == OpenActions.New)
      {
        var txt = GenerateKrl();

        // If the cursor was on a closed fold when the form opened, the text goes after that fold
        // and the cursor moves one line past the returned line. Otherwise the text is inserted and
        // the cursor moves one past the line it was on at opening, for example from 10 to 11.
        if (Module.CursorWasOnClosedFoldOnOpening)
        {
          var line = Module.InsertLinesAfterCurrentFold(txt);
          Module.LineCursorIsOn = line + 1;
        }
        else
        {
          InsertLines(txt);
          Module.LineCursorIsOn = Module.LineCursorWasOnOpening + 1;
        }
      }
    }

    protected override void RedeclareStructures()
    {
    }

    protected override void SaveLastUsedValuesToGlobalCacheAndModuleParameters()
    {
    }

    protected override void FirstUsing()
    {
      base.FirstUsing();

      Commands.AddCommand(AddAbortConditionSKBKey, "BasisTech#AddAbortCond", AddAbortCondAction);
      // One handler serves both keys, because it decides from HasAbortCondition which action to
      // perform.
      Commands.AddCommand(DelAbortConditionSKBKey, "BasisTech#DelAbortCond", AddAbortCondAction);

      // The loop's own bar holds the add command among otherwise null entries.
      SoftKeyBars.AddSoftKeyBar(SoftKeyBarLoop, null, AddAbortConditionSKBKey, null, null, null);
    }

    void AddAbortCondAction(object[] obj)
    {
      // Refresh is suspended while several fields are added or removed and resumed at the end,
      // before the softkey bar is switched.
      InlineFormGenerator.SuspendRefreshInlineForm();

      if (HasAbortCondition)
      {
        // Removing clears every condition field and the label, then puts the add command back in
        // slot 3.
        CtrlStructParams.RemoveAllConditionFields();
        InlineFormGenerator.RemoveIlfField(abortTermField);

        SoftKeyBars[CtrlStructParameters.SoftKeyBarAddTerm].SetCommandAt(3, Commands[AddAbortConditionSKBKey], true);
        SoftKeyBars[CtrlStructParameters.SoftKeyBarAddOp].SetCommandAt(3, Commands[AddAbortConditionSKBKey], true);

        HasAbortCondition = false;
      }
      else
      {
        abortTermField = InlineFormGenerator.AddLabel("abort condition:");

        // An empty term list is rebuilt from an empty parameter set, plus module parameters and
        // global cache, before the fields are added.
        if (CtrlStructParams.Terms.Count < 1)
          CtrlStructParams.DeserializeFromInlineFormParameters(new InlineFormParameters(), ModuleParameters, GlobalCache);

        CtrlStructParams.AddConditionFields(InlineFormGenerator, UserAccess, numInOut, UserText, Messages);

        SoftKeyBars[CtrlStructParameters.SoftKeyBarAddTerm].SetCommandAt(3, Commands[DelAbortConditionSKBKey], true);
        SoftKeyBars[CtrlStructParameters.SoftKeyBarAddOp].SetCommandAt(3, Commands[DelAbortConditionSKBKey], true);

        HasAbortCondition = true;
      }

      InlineFormGenerator.ResumeRefreshInlineForm();

      // Called after the flag has changed, so ShowSoftkeyBar picks the bar for the new state.
      ShowSoftkeyBar();
    }

    /// <summary>
    /// Edit mode shows the "Default" bar. A new loop with an abort condition shows the term bar,
    /// and one without shows the loop's own bar.
    /// </summary>
    protected override void ShowSoftkeyBar()
    {
      if (OpenReason.OpenAction == OpenActions.Edit)
        SoftKeyBars["Default"].Show();
      else if (HasAbortCondition)
        SoftKeyBars[CtrlStructParameters.SoftKeyBarAddTerm].Show();
      else
        SoftKeyBars[SoftKeyBarLoop].Show();
    }
    #endregion
  }

  /// <summary>
  /// Inline form for REPEAT ... UNTIL, whose condition is always present and has no optional block
  /// to toggle.
  /// </summary>
  public class RepeatUntil : CtrlStructBase
  {
    #region Fields, Constants, Enums, Delegates, Events
    private IUserText userText;
    #endregion

    #region Properties and indexers
    public IUserText UserText
    {
      get
      {
        if (userText == null)
        {
          userText = GetService<IUserText>();
        }
        return userText;
      }
    }
    #endregion

    #region Methods
    protected override void BuildInlineForm()
    {
      InlineFormGenerator.AddLabel("REPEAT ... UNTIL");

      CtrlStructParams.AddConditionFields(InlineFormGenerator, UserAccess, numInOut, UserText, Messages);

      AddContField();

      // Slot 3 is cleared on both bars, since this structure has nothing to add or remove.
      SoftKeyBars[CtrlStructParameters.SoftKeyBarAddTerm].SetCommandAt(3, null, true);
      SoftKeyBars[CtrlStructParameters.SoftKeyBarAddOp].SetCommandAt(3, null, true);
    }

    protected override bool CanCloseInlineForm()
    {
      if (!Validate())
      {
        return false;
      }

      return true;
    }

    protected override string GenerateKrl()
    {
      // With IsCont true, the output is REPEAT, the placeholder line, CONTINUE and UNTIL
      // <condition>. Here CONTINUE comes right before the UNTIL line, not first as in IfThen.
      var sl = new StatementList();

      sl.Add(new StatementGeneral() { Stuff = "REPEAT" });
      sl.Add(new StatementGeneral() { Stuff = "   ;insert your code here" });

      if (IsCont)
	      sl.Add(new StatementGeneral() { Stuff = "CONTINUE" });

      sl.Add(new StatementGeneral() { Stuff = "UNTIL " + CtrlStructParams.GetTheCondition() });

      return (sl.ToKrl());
    }

    protected override InlineFormParameters GetParameters()
    {
      return new InlineFormParameters();
    }

    protected override void InitializeProperties(InlineFormParameters parameters)
    {
      CtrlStructParams.DeserializeFromInlineFormParameters(parameters, ModuleParameters, GlobalCache);

      IsCont = ParameterHelper.GetInitialValue(CtrlParamIdentifiers.CtrlStructContParamIdentifier, parameters, ModuleParameters, GlobalCache, false);
    }

    protected override void RedeclareStructures()
    {
    }

    protected override void SaveLastUsedValuesToGlobalCacheAndModuleParameters()
    {
    }

    protected override void ShowSoftkeyBar()
    {
      SoftKeyBars[CtrlStructParameters.SoftKeyBarAddTerm].Show();
    }

    /// <summary>
    /// Runs the same checks in the same order as IfThen: pending input is committed, form errors
    /// are checked, then the condition terms are checked against Variables.
    /// </summary>
    private bool Validate()
    {
      InlineFormGenerator.UpdatePendingInputs();

      if (!InlineFormGenerator.CheckInlineformForErrorsAndWriteMessage(Messages))
      {
        return false;
      }

      if (!CtrlStructParams.Validate(Variables))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Registers no commands. It only sets ChangeLastKrlLine before handing over to the base class.
    /// </summary>
    protected override void FirstUsing()
    {
      ChangeLastKrlLine = true;
      base.FirstUsing();
    }
    #endregion
  }
}
