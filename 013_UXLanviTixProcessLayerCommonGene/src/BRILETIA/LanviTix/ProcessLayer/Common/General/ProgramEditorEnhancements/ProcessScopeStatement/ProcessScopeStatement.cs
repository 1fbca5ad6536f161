/*
 * Manages a scope statement whose children are an optional approach statement, a process
 * application statement of type T and an optional depart statement. Two persistent string
 * properties hold the approach and depart patterns. Their change handlers create, refresh or
 * delete the matching child and can switch off the Synchronizer. SetStatement adds those
 * properties and hooks all event handlers, so it must run before any of them can fire. When
 * children are added or removed, handlers hook or unhook position events and pass the process
 * statement to approach and depart as their redraw reference. While a layout is loading or the
 * program is synchronizing, these handlers do nothing, and InitializeAllSubstatements runs later
 * from OnLoaded or the LayoutLoaded event.
 */
using System;
using System.ComponentModel;
using System.Linq;
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements;
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.LandaliaStatementInterfaces;
using UX.LanviTix.ProcessLayer.Shared;
using UX.LanviTix.ProcessLayer.Shared.Extensions;
using UX.LanviTix.ProcessLayer.Shared.Utilities;
using TelveVo.Create3D;
using Caliburn.Micro;

namespace UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.ProcessScopeStatement
{
  public class ProcessScopeStatement<T> : EnhancedCustomScopeStatementBase,
    IProcessScopeStatement where T : IProcessApplicationStatement
  {
    /// <summary>
    /// Names of the persistent string properties that SetStatement creates and the pattern handlers
    /// read.
    /// </summary>
    public static readonly string APPROACH_PATTERN = "Approach-Pattern";
    public static readonly string DEPART_PATTERN = "Depart-Pattern";

    /// <summary>
    /// Resolved on first use by the Application getter and cached.
    /// </summary>
    private IApplication _application;

    /// <summary>
    /// Raised only by CreateProcessApplicationStatement after it inserts the new child.
    /// </summary>
    public event EventHandler ProcessStatementChanged;

    /// <summary>
    /// Stays null until OnCreated or InitializeAllSubstatements creates it, which is why callers
    /// use Synchronizer?.
    /// </summary>
    private Synchronizer _synchronizer;

    /// <summary>
    /// Inserts the new T child so it follows an approach statement that is first. Example: for
    /// children [Approach, Depart], index becomes 1 and T is added at position 1. For children
    /// [Depart], it is added at 0.
    /// </summary>
    public IProcessApplicationStatement CreateProcessApplicationStatement()
    {
      var statements = Statements;
      var index = 0;
      // Enlist process application statement behind approach statement
      if (statements.Count > 0 && statements.First() is ApproachStatement)
      {
        index++;
      }

      var applicationStatement = AddStatement<T>(index);

      ProcessStatementChanged?.Invoke(this,new EventArgs());

      return applicationStatement;
    }

    /// <summary>
    /// Returns the first ApproachStatement child, or null if there is none or if reading the
    /// children throws a SystemException.
    /// </summary>
    public ApproachStatement ApproachStatement
    {
      get
      {
        try
        {
          var approachStatements = Statements.Where(statement => statement is ApproachStatement);

          return approachStatements.Any() ? approachStatements.First() as ApproachStatement : null;
        }
        // ApproachStatement is not existing
        catch (SystemException)
        {
          // Nullify on any exception occuring
          return null;
        }
      }
    }

    public DepartStatement DepartStatement
    {
      get
      {
        try
        {
          var departStatements = Statements.Where(statement => statement is DepartStatement);

          return departStatements.Any() ? departStatements.First() as DepartStatement : null;
        }
        // DepartStatement is not existing
        catch (SystemException)
        {
          // Nullify on any exception occuring
          return null;
        }
      }
    }

    /// <summary>
    /// Returns the first child implementing IProcessApplicationStatement. Unlike the approach and
    /// depart getters, it also turns an InvalidWrapperException into null.
    /// </summary>
    public IProcessApplicationStatement ProcessApplicationStatement
    {
      get
      {
        try
        {
          var processApplicationStatements = Statements.Where(statement => statement is IProcessApplicationStatement);

          return processApplicationStatements.Any() ? processApplicationStatements.First() as IProcessApplicationStatement  : null;
        }
        // ProcessApplicationStatement is not existing
        catch (SystemException)
        {
          return null;
        }
        catch (InvalidWrapperException)
        {
          return null;
        }
      }
    }

    /// <summary>
    /// Deletes every existing ApproachStatement child first, then adds the new one at position 0.
    /// </summary>
    public ApproachStatement CreateApproachStatement()
    {
      foreach (var approachStatement in Statements
        .Where(statement => statement is ApproachStatement)
        .Select(statement => statement as ApproachStatement))
      {
        DeleteStatement(approachStatement);
      }

      return AddStatement<ApproachStatement>(0);
    }

    /// <summary>
    /// Deletes existing DepartStatement children, then adds the new depart at the index given by
    /// statements.Count, read after the deletions.
    /// </summary>
    public DepartStatement CreateDepartStatement()
    {
      var statements = Statements;
      foreach (var approachStatement in statements
        .Where(statement => statement is DepartStatement)
        .Select(statement => statement as DepartStatement))
      {
        DeleteStatement(approachStatement);
      }

      var count = statements.Count;

      return AddStatement<DepartStatement>(count);
    }

    /// <summary>
    /// The process application statement is handled first because it hooks the position events and
    /// gives approach and depart their reference. Approach and depart then get their pattern,
    /// reference and PatternChanged call. Each step is skipped when Utils.IsNotNullAndIsValid
    /// rejects that child. The Synchronizer is created here if OnCreated did not already do so.
    /// </summary>
    public void InitializeAllSubstatements()
    {
      var processApplicationStatementTmp = ProcessApplicationStatement;

      if (Utils.IsNotNullAndIsValid(processApplicationStatementTmp))
      {
        InitializeProcessApplicationStatement(processApplicationStatementTmp);
      }

      var tmpApproachStatement = ApproachStatement;

      if (Utils.IsNotNullAndIsValid(tmpApproachStatement))
      {
        InitializeApproachOrDepartStatement(tmpApproachStatement);
      }

      var tmpDepartStatement = DepartStatement;

      if (Utils.IsNotNullAndIsValid(tmpDepartStatement))
      {
        InitializeApproachOrDepartStatement(tmpDepartStatement);
      }

      _synchronizer = _synchronizer ?? new Synchronizer(this);
    }

    /// <summary>
    /// Resolves IApplication from Caliburn.Micro's IoC on first access and reuses the cached
    /// instance afterwards.
    /// </summary>
    public IApplication Application
    {
      get
      {
        _application = _application ?? IoC.Get<IApplication>();
        return _application;
      }
    }

    public Synchronizer Synchronizer
    {
      get
      {
        return _synchronizer;
      }
    }

    /// <summary>
    /// Prefix that UpdateDisplayName puts in front of the title. Subclasses may override it.
    /// </summary>
    protected virtual string StatementNameForDescription { get { return "ProcessScope"; } }

    #region Pattern-Properties Eventlisteners

    /// <summary>
    /// Runs when the approach pattern property changes. It does nothing during layout loading or
    /// synchronizing, or when the property is missing.
    /// </summary>
    public void ApproachPatternChanged(object sender, EventArgs args)
    {
      if (LayoutLoadingOrSynchronizing()) return;
      // get approach pattern property
      var approachProperty = GetProperty(APPROACH_PATTERN);
      if (approachProperty == null)
      {
        return;
      }

      var approachPatternStr = approachProperty.Value?.ToString();

      // NONE selects this scope and deletes an existing approach. Synchronization is switched off
      // only when an approach was actually deleted.
      if (approachPatternStr == ApproachDepartPattern.NONE)
      {
        IoC.Get<ISelectionManager>().SetSelection(this);
        // none should delete approach

        if (Utils.IsNotNullAndIsValid(ApproachStatement))
        {
          DeleteStatement(ApproachStatement);
          Synchronizer?.DeactivateSynchronisation();
        }
      }
      else
      {
        // USER_DEFINED switches synchronization off before the approach is created or refreshed.
        // Any other non-NONE pattern keeps synchronization as it is.
        if (approachPatternStr == ApproachDepartPattern.USER_DEFINED)
        {
          Synchronizer?.DeactivateSynchronisation();
        }
        // create approach
        if (!Utils.IsNotNullAndIsValid(ApproachStatement))
        {
          CreateApproachStatement();
        }
        // set statement
        else
        {
          ApproachStatement.PatternChanged();
        }
      }
    }

    /// <summary>
    /// Same flow as ApproachPatternChanged, applied to the depart pattern and the DepartStatement
    /// child.
    /// </summary>
    public void DepartPatternChanged(object sender, EventArgs args)
    {
      if (LayoutLoadingOrSynchronizing()) return;
      // get depart pattern property
      var departProperty = GetProperty(DEPART_PATTERN);
      if (departProperty == null)
      {
        return;
      }

      var departPatternStr = departProperty.Value.ToString();

      if (departPatternStr == ApproachDepartPattern.NONE)
      {
        IoC.Get<ISelectionManager>().SetSelection(this);

        if (Utils.IsNotNullAndIsValid(DepartStatement))
        {
          DeleteStatement(DepartStatement);
          Synchronizer?.DeactivateSynchronisation();
        }
      }
      else
      {
        if (departPatternStr == ApproachDepartPattern.USER_DEFINED)
        {
          Synchronizer?.DeactivateSynchronisation();
        }

        // create depart
        if (!Utils.IsNotNullAndIsValid(DepartStatement))
        {
          CreateDepartStatement();
        }
        // set statement
        else
        {
          DepartStatement.PatternChanged();
        }
      }
    }

    /// <summary>
    /// The base call runs first so that GetProperty and AddProp work on the newly set statement.
    /// Missing pattern properties are created with DEFAULT_PATTERN and marked persistent, so they
    /// are saved with the statement.
    /// </summary>
    public override void SetStatement(IStatement statement)
    {
      base.SetStatement(statement);

      var approachPatternProperty = GetProperty(APPROACH_PATTERN);

      if (approachPatternProperty == null)
      {
        approachPatternProperty = this.AddProp(typeof(string), APPROACH_PATTERN, null, null, 
          ApproachDepartPattern.DEFAULT_PATTERN);
        approachPatternProperty.IsPersistent = true;
      }

      approachPatternProperty.PropertyChanged += ApproachPatternChanged;

      var departPatternProperty = GetProperty(DEPART_PATTERN);

      if (departPatternProperty == null)
      {
        departPatternProperty = this.AddProp(typeof(string), DEPART_PATTERN, null, null, 
          ApproachDepartPattern.DEFAULT_PATTERN);
        departPatternProperty.IsPersistent = true;
      }

      departPatternProperty.PropertyChanged += DepartPatternChanged;

      // Child add and remove events drive the wiring of position handlers and the reset of
      // patterns to NONE.
      StatementAdded += ProcessScopeStatement_StatementAdded;
      StatementRemoving += ProcessScopeStatement_StatementRemoving;

      // During layout loading, initialization is deferred to LayoutLoaded. Removing before adding
      // keeps a single subscription even if SetStatement runs more than once while loading.
      if (SharedPlugin.IsLayoutLoading)
      {
        Application.LayoutLoaded -= ProcessScopeStatement_LayoutLoaded;
        Application.LayoutLoaded += ProcessScopeStatement_LayoutLoaded;
      }

      // TITLE is added with UpdateDisplayName as its callback only if the statement does not
      // already carry it.
      if (GetProperty(TITLE) == null)
      {
        this.AddProp(typeof(string), TITLE, UpdateDisplayName).IsPersistent = true;
      }
    }

    protected override void OnCreated()
    {
      base.OnCreated();
      _synchronizer = _synchronizer ?? new Synchronizer(this);
    }

    /// <summary>
    /// Outside loading or synchronizing, children are initialized now. During loading, the
    /// LayoutLoaded handler registered in SetStatement does it later.
    /// </summary>
    protected override void OnLoaded()
    {
      base.OnLoaded();
      if (!LayoutLoadingOrSynchronizing())
      {
        InitializeAllSubstatements();
      }
    }

    #endregion

    /// <summary>
    /// Example: title "Weld1" gives "ProcessScope Weld1". A missing title or null value gives
    /// "ProcessScope " with a trailing space.
    /// </summary>
    protected override void UpdateDisplayName()
    {
      var title = GetProperty(TITLE);
      DisplayName = StatementNameForDescription + @" " + (title?.Value)?.ToString();
    }

    #region ProcessApplicationStatement and PathPattern Initialization

    /// <summary>
    /// Hooked to the process statement's PositionToApproachChanged. It re-reads both children on
    /// each call, so it always uses the current approach.
    /// </summary>
    private void HandleProcessStatementPositionToApproachChange(object sender, EventArgs e)
    {
      // Update reference pos for redraw in ApproachStatement
      var processApplicationStatementTmp = ProcessApplicationStatement;
      var approachStatementTmp = ApproachStatement;

      if (Utils.IsNotNullAndIsValid(processApplicationStatementTmp, approachStatementTmp))
      {
        approachStatementTmp.SetReferencePosRedrawStatement(processApplicationStatementTmp);
      }
    }

    private void HandleProcessStatementPositionToDepartFromChange(object sender, EventArgs e)
    {
      // Update reference pos for redraw in DepartStatement
      var processApplicationStatementTmp = ProcessApplicationStatement;
      var departStatementTmp = DepartStatement;
      if (Utils.IsNotNullAndIsValid(processApplicationStatementTmp, departStatementTmp))
      {
        departStatementTmp.SetReferencePosRedrawStatement(processApplicationStatementTmp);
      }
    }

    /// <summary>
    /// Does nothing if the pattern property named by the child is missing. Otherwise it sets the
    /// child's Pattern from the stored name and its reference when a valid process statement
    /// exists, then calls PatternChanged to redraw.
    /// </summary>
    private void InitializeApproachOrDepartStatement(ApproachDepartStatementBase approachOrDepartStatement)
    {
      var patternProperty = GetProperty(approachOrDepartStatement.PatternPropertyName);

      if (patternProperty != null)
      {
        var patternPropertyStr = patternProperty.Value.ToString();

        var processApplicationStatementTmp = ProcessApplicationStatement;
        approachOrDepartStatement.Pattern = ApproachDepartPattern.GetPattternByName(patternPropertyStr);

        if (Utils.IsNotNullAndIsValid(processApplicationStatementTmp))
        {
          approachOrDepartStatement.SetReferencePosRedrawStatement(processApplicationStatementTmp);
        }

        approachOrDepartStatement.PatternChanged();
      }
    }

    /// <summary>
    /// Hooks both position events so later moves redraw approach and depart. StatementRemoving
    /// unhooks them when this child is removed. The reference is also set now on any existing
    /// approach and depart.
    /// </summary>
    private void InitializeProcessApplicationStatement(IProcessApplicationStatement processApplicationStatementTmp)
    {
      processApplicationStatementTmp.PositionToApproachChanged += HandleProcessStatementPositionToApproachChange;
      processApplicationStatementTmp.PostitionToDepartFromChanged += HandleProcessStatementPositionToDepartFromChange;

      // triggers the redraw of the default Approach path
      var approachStatementTmp = ApproachStatement;
      if (Utils.IsNotNullAndIsValid(approachStatementTmp))
      {
        approachStatementTmp.SetReferencePosRedrawStatement(processApplicationStatementTmp);
      }

      // triggers the redraw of the default Depart path
      var departStatementTmp = DepartStatement;
      if (Utils.IsNotNullAndIsValid(departStatementTmp))
      {
        departStatementTmp.SetReferencePosRedrawStatement(processApplicationStatementTmp);
      }
    }

    /// <summary>
    /// &amp;&amp; binds tighter than ||, so ManagedProgram is only checked for null and
    /// synchronization when no layout is loading.
    /// </summary>
    private bool LayoutLoadingOrSynchronizing()
    {
      return SharedPlugin.IsLayoutLoading || ManagedProgram != null && ManagedProgram.IsSynchronizing; ;
    }

    #endregion

    #region EventListeners

    private void ProcessScopeStatement_LayoutLoaded(object sender, LayoutLoadedEventArgs e)
    {
      InitializeAllSubstatements();
    }

    /// <summary>
    /// Ignored while loading or synchronizing, since InitializeAllSubstatements covers those cases
    /// later. A process statement returns early, so the approach/depart branch only runs for
    /// children that are not process statements.
    /// </summary>
    private void ProcessScopeStatement_StatementAdded(object sender, StatementAddedEventArgs e)
    {
      if (LayoutLoadingOrSynchronizing()) return;

      var processApplicationStatement = e.Statement as IProcessApplicationStatement;
      if (processApplicationStatement != null)
      {
        InitializeProcessApplicationStatement(processApplicationStatement);
        return;
      }

      var approachAndDepartStatement = e.Statement as ApproachDepartStatementBase;
      if (approachAndDepartStatement != null)
      {
        InitializeApproachOrDepartStatement(approachAndDepartStatement);
      }
    }

    /// <summary>
    /// Unhooks what InitializeProcessApplicationStatement attached. For a removed approach or
    /// depart, it also unhooks the child's own removal handler and resets the matching pattern
    /// property to NONE.
    /// </summary>
    private void ProcessScopeStatement_StatementRemoving(object sender, StatementRemovingEventArgs e)
    {
      var processApplicationStatement = e?.Statement as IProcessApplicationStatement;

      if (processApplicationStatement != null)
      {
        processApplicationStatement.PositionToApproachChanged -= HandleProcessStatementPositionToApproachChange;
        processApplicationStatement.PostitionToDepartFromChanged -= HandleProcessStatementPositionToDepartFromChange;
      }

      var approach = e?.Statement as ApproachStatement;

      if (approach != null)
      {
        approach.StatementRemoving -= approach.ApproachDepartSegmentStatementRemoving;
        SetApproachPatternNone(approach);
      }

      var depart = e?.Statement as DepartStatement;

      if (depart != null)
      {
        depart.StatementRemoving -= depart.ApproachDepartSegmentStatementRemoving;
        SetDepartPatternNone(depart);
      }
    }

    /// <summary>
    /// Does nothing if the property is missing or already NONE. ApproachPatternChanged is detached
    /// while NONE is written, so this write does not run the handler's NONE branch for the approach
    /// being removed. It is reattached right after.
    /// </summary>
    private void SetApproachPatternNone(ApproachStatement approach)
    {
      if (Utils.IsNotNullAndIsValid(approach))
      {
        // get approach pattern property
        var approachProperty = GetProperty(APPROACH_PATTERN);
        if (approachProperty != null)
        {
          var approachPatternStr = approachProperty.Value?.ToString();

          if (approachPatternStr != ApproachDepartPattern.NONE)
          {
            approachProperty.PropertyChanged -= ApproachPatternChanged;
            approachProperty.Value = ApproachDepartPattern.NONE;
            approachProperty.PropertyChanged += ApproachPatternChanged;

            Synchronizer?.DeactivateSynchronisation();
          }
        }
      }
    }

    /// <summary>
    /// Same as SetApproachPatternNone, applied to the depart pattern property and
    /// DepartPatternChanged.
    /// </summary>
    private void SetDepartPatternNone(DepartStatement depart)
    {
      if (Utils.IsNotNullAndIsValid(depart))
      {
        // get depart pattern property
        var departProperty = GetProperty(DEPART_PATTERN);
        if (departProperty != null)
        {
          var departPatternStr = departProperty.Value.ToString();

          if (departPatternStr != ApproachDepartPattern.NONE)
          {
            departProperty.PropertyChanged -= DepartPatternChanged;
            departProperty.Value = ApproachDepartPattern.NONE;
            departProperty.PropertyChanged += DepartPatternChanged;

            Synchronizer?.DeactivateSynchronisation();
          }
        }
      }
    }
  #endregion
  }
}
