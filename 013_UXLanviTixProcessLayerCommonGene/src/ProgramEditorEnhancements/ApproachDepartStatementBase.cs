/*
 * Builds and maintains the motion sub-statements of an approach or depart scope, derived from a
 * reference position and a pattern of segments. SetReferencePosRedrawStatement takes the reference
 * position from a process statement, records its location, base, tool, external TCP and external
 * joint values, subscribes change handlers and calls Fill. Fill resizes the sub-statements to the
 * pattern with CreatePositionStatementsForPattern and lets the derived class place them through
 * FillWithPattern, CommonPartOfFill and FillMotionStatementWithBasicInformation. It then chooses
 * robot configurations. Change events reach CheckFillOnEvent, which refills only when the recorded
 * reference values differ and otherwise verifies, and a failed verification switches the parent's
 * pattern property to the user-defined pattern. Each segment's length and velocity are mirrored as
 * persistent properties of the statement and kept in step in both directions.
 */
namespace UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.ComponentModel;
  using System.Linq;
  using System.Reactive.Linq;
  using Caliburn.Micro;
  using TelveVo.Create3D;
  using TelveVo.UX.Shared;
  using global::Landalia.Logging;
  using global::LanviTix.Programming;
  using global::LanviTix.Programming.TechnologyCore.Statements;
  using global::LanviTix.Properties;
  using global::LanviTix.ProgrammingCore;
  using global::LanviTix.ProgrammingCore.Programs.Observer;
  using global::LanviTix.ProgrammingCore.Statements;
  using global::Landalia.TechnologyCore;
  using UX.LanviTix.ProcessLayer.Common.General.Extensions;
  using UX.LanviTix.ProcessLayer.Common.General.Utilities;
  using UX.LanviTix.ProcessLayer.Shared;
  using UX.LanviTix.ProcessLayer.Shared.Enums;
  using UX.LanviTix.ProcessLayer.Shared.Extensions;
  using PropertyContainerExtensions = UX.LanviTix.ProcessLayer.Shared.Extensions.PropertyContainerExtensions;
  using UX.LanviTix.ProcessLayer.Shared.Utilities;
  using UX.LanviTix.ProcessLayer;

  public abstract class ApproachDepartStatementBase
    : EnhancedCustomScopeStatementBase, ICustomIcon
  {
    /// <summary>
    /// Tolerance for matrix, rotation, direction and length comparisons during verification; it
    /// also serves as the lower bound of every segment velocity property created in
    /// CreatePatternProperties.
    /// </summary>
    protected const double verificationTolerance = 0.001;

    protected static readonly ILogger Logger = LoggerFactory.GetLogger<ApproachDepartStatementBase>();

    protected string _patternName;

    /// <summary>
    /// Set only while Fill is rebuilding and placing sub-statements; OnToolOrBaseChanged skips
    /// verification while it is true, so the statement's own edits are not judged as user changes.
    /// </summary>
    protected bool fillInProgress;

    /// <summary>
    /// Segment property names are the segment name, or "Segment" plus a counter when the name is
    /// blank, followed by this suffix; for example "Segment0.Length".
    /// </summary>
    private const string lengthPropertySuffix = ".Length";

    private const string segmentLiteral = "Segment";

    private const string velocityPropertySuffix = ".Velocity";

    /// <summary>
    /// Starts as the user-defined pattern, which VerifyInitAndPreChecks reports as not verified and
    /// for which no sub-statements are generated from segments.
    /// </summary>
    private ApproachDepartPattern _pattern =
      ApproachDepartPattern.GetPattternByName(ApproachDepartPattern.USER_DEFINED);

    /// <summary>
    /// This and the following _old fields hold the reference position state captured at the last
    /// fill. CheckFillOnEvent compares them with the current state to choose between a refill and a
    /// plain verification.
    /// </summary>
    private IRobotFrame _oldBase;

    private ICollection<double> _oldExternalJointsValues;

    private bool _oldExternalTcp;

    private MotionKind _oldMotionKind;

    private Matrix _oldRefPos;

    private IRobotFrame _oldTool;

    /// <summary>
    /// Both subscriptions are created in SetStatement and released in OnRemove through
    /// DisposeObservables; they stay null when no programs observer is present.
    /// </summary>
    private IDisposable _statementMovedObservable;

    private IDisposable _statementPropertyChangedObservable;

    public abstract string IconName { get; }

    public abstract string PatternPropertyName
    { get; }

    public abstract string StatementText
    { get; }

    /// <summary>
    /// The result drives VerifyAndCheckForPatternUserDefined: false switches the parent's pattern
    /// property to the user-defined pattern.
    /// </summary>
    public abstract bool Verify();

    /// <summary>
    /// Called by Fill after the sub-statements have been resized to the pattern's segment count, so
    /// positionStatements has one entry per segment.
    /// </summary>
    protected abstract void FillWithPattern(
      ApproachDepartPattern pattern,
      IList<InlineFormMotionStatement> positionStatements,
      IPositionFrame refrerencePosition);

    /// <summary>
    /// Used by InitMotion to choose the motion for a generated statement from the reference
    /// statement's motion kind.
    /// </summary>
    protected abstract Motion GetMotion(MotionKind motionKind, bool firstPosition);

    /// <summary>
    /// Detached from a sub-statement's "PathVelocity" property when that statement is removed or
    /// moved out of this scope.
    /// </summary>
    protected abstract void StatementSpeedChanged(object sender, PropertyChangedEventArgs e);

    /// <summary>
    /// Updated from the process statement in SetReferencePosRedrawStatement;
    /// RotateAccordingToApproachAxis uses it to orient offsets for segments that are not
    /// base-relative.
    /// </summary>
    public UX.LanviTix.ProcessLayer.Shared.Enums.ToolDirection ApproachAxis
    { get; set; }

    /// <summary>
    /// Taken from the first position statement in the scope, so it is null while the scope holds no
    /// position statements.
    /// </summary>
    public IRobotFrame Base
    {
      get
      {
        return this.Statements?.OfType<IPositionStatement>()?.FirstOrDefault()?.Base;
      }
    }

    public ApproachDepartPattern Pattern
    {
      get
      {
        return this._pattern;
      }

      // Assigning the same instance does nothing. Otherwise listeners are notified first, then
      // Verify runs, which can copy edited lengths into the new pattern's segments, and finally
      // Fill rebuilds the sub-statements; the result of Verify is not used here.
      set
      {
        if (this._pattern == value)
        {
          return;
        }

        this._pattern = value;
        this.Synchronize(this, new EventArgs());
        this.Verify();
        this.Fill();
      }
    }

    /// <summary>
    /// Set together with ReferencePosition in SetReferencePosRedrawStatement; it is the statement
    /// that owns the reference frame.
    /// </summary>
    public IPositionStatement ReferencePositionStatement
    { get; private set; }

    /// <summary>
    /// Raised by Synchronize, always with this statement as the sender.
    /// </summary>
    public EventHandler SynchronisationEvent
    { get; set; }

    public IRobotFrame Tool
    {
      get
      {
        return this.Statements?.OfType<IPositionStatement>()?.FirstOrDefault()?.Tool;
      }
    }

    public IPositionFrame ReferencePosition
    { get; private set; }

    /// <summary>
    /// Can be replaced, for example with a different finder; ApplyBestConfig sets its allowed
    /// initial configurations before each search.
    /// </summary>
    public UX.LanviTix.ProcessLayer.Shared.Utilities.IPathConfigFinder PathConfigFinder
    {
      get;
      set;
    }
      = new UX.LanviTix.ProcessLayer.Shared.Utilities.PathConfigFinder();

    /// <summary>
    /// Restricts the finder's starting configuration to the reference position's "Configuration"
    /// value, or passes an empty list when that value is null. For an approach statement the
    /// sub-statements are handed over in reverse order, a departure keeps scope order.
    /// </summary>
    public void ApplyBestConfig()
    {
      string referencePositionConfiguration = (string)this.ReferencePosition.GetProperty("Configuration")?.Value;
      var configurationArray = new List<string>();
      if (referencePositionConfiguration != null)
      {
        configurationArray.Add(referencePositionConfiguration);
      }

      this.PathConfigFinder.AllowedInitialConfigValues = configurationArray;
      var statementsList = this.Statements.ToList();
      if (this is ApproachStatement)
      {
        statementsList.Reverse();
      }

      this.PathConfigFinder.ApplyBestConfig(statementsList);
    }

    /// <summary>
    /// Fill detaches this handler while it edits the scope, so only additions made elsewhere switch
    /// the parent's pattern to user-defined.
    /// </summary>
    public void ApproachDepartSegmentStatementAdded(object sender, StatementAddedEventArgs e)
    {
      IStatementScope parentScope = this.ParentScope;
      if (parentScope != null)
      {
        IProperty patternProperty = parentScope.ParentStatement?.GetProperty(this.PatternPropertyName);
        this.SetApproachDepartPatternUserDefinedWhenApplicable(patternProperty);
      }
    }

    public void ApproachDepartSegmentStatementRemoving(object sender, StatementRemovingEventArgs e)
    {
      // The null-conditional chain yields null when e is null, so no handler is detached in that
      // case.
      var speedProperty = e?.Statement.GetProperty("PathVelocity");
      if (speedProperty != null)
      {
        speedProperty.PropertyChanged -= this.StatementSpeedChanged;
      }

      // An InvalidCastException from reaching the parent statement or its pattern property is
      // ignored, so the removal itself still proceeds.
      try
      {
        IStatementScope parentScope = this.ParentScope;
        if (parentScope != null)
        {
          IProperty patternProperty = parentScope.ParentStatement?.GetProperty(this.PatternPropertyName);
          this.SetApproachDepartPatternUserDefinedWhenApplicable(patternProperty);
        }
      }
      catch (InvalidCastException)
      {
      }
    }

    public void FillOnEvent(object sender, EventArgs e)
    {
      this.Fill();
    }

    /// <summary>
    /// Undoes the registrations made by SetStatement and SetReferencePosRedrawStatement. The
    /// transformation handler on the reference position and the change handlers on its properties
    /// named after each external joint are removed only while the reference position is still set
    /// and this statement is valid.
    /// </summary>
    public override void OnRemove()
    {
      base.OnRemove();
      if (this.ParentScope.TransformationHasChanged() == null)
      {
      }
      else
      {
        this.ParentScope.TransformationHasChanged().Remove(this.VerifyOnEvent);
      }

      if (this.ReferencePosition != null && this.IsValid)
      {
        this.ReferencePosition.TransformationChanged -= this.CheckFillOnEvent;
        IRobotController robotController = this.GetRobotController();
        if (robotController == null)
        {
        }
        else
        {
          var robotControllerExternalJoints = ((IServoController)robotController).ExternalJoints;
          if (robotControllerExternalJoints == null)
          {
          }
          else
          {
            robotControllerExternalJoints.ForEach(
              joint =>
              {
                var property = this.ReferencePosition?.ValidOrDefault()?.GetProperty(joint.Name);
                if (property != null)
                {
                  property.PropertyChanged -= this.CheckFillOnEvent;
                }
              });
          }
        }
      }

      this.DisposeObservables();
    }

    /// <summary>
    /// Reads the pattern name held in the parent statement's pattern property and rebuilds the
    /// segment properties for that pattern; nothing happens when there is no parent statement or no
    /// such property.
    /// </summary>
    public void PatternChanged()
    {
      IProperty prop = this.ParentScope?.ParentStatement?.GetProperty(this.PatternPropertyName);
      if (prop == null)
      {
        return;
      }

      this.SetPatternProperties(
        ApproachDepartPattern.GetPattternByName(prop.Value.ToString()));
    }

    /// <summary>
    /// Invalid or null statements are ignored. When the approach axis, reference position and
    /// reference statement are all unchanged instances the call returns without refilling, so
    /// repeated redraw requests are cheap.
    /// </summary>
    public void SetReferencePosRedrawStatement(LandaliaStatementInterfaces.IProcessApplicationStatement statement)
    {
      if (!Utils.IsNotNullAndIsValid(statement))
      {
        return;
      }

      IPositionFrame newReferencePosition;
      var referencePositionStatement = this.RetrieveReferencePositionFromStatement(statement, out newReferencePosition);

      if (this.ApproachAxis == statement.ApproachAxis &&
          ReferenceEquals(this.ReferencePosition, newReferencePosition)
          && ReferenceEquals(this.ReferencePositionStatement, referencePositionStatement))
      {
        return;
      }

      this.ApproachAxis = statement.ApproachAxis;
      this.ReferencePosition = newReferencePosition;
      this.ReferencePositionStatement = referencePositionStatement;
      // Detaching from the new reference position first keeps AddCheckFillOnEvent from registering
      // CheckFillOnEvent twice when the same frame comes back.
      if (this.ReferencePosition != null)
      {
        this.ReferencePosition.TransformationChanged -= this.CheckFillOnEvent;
      }

      if (Utils.IsNotNullAndIsValid(this.ReferencePosition))
      {
        var referencePositionProperties = this.ReferencePosition.Properties;
        if (referencePositionProperties == null)
        {
        }
        else
        {
          referencePositionProperties.ForEach(
            property => property.PropertyChanged -= this.CheckFillOnEvent);
        }

        // The snapshot is taken before filling so later events compare against the state this fill
        // was built from.
        this._oldRefPos = this.ReferencePosition.TransformationInReference;
        this._oldBase = this.ReferencePositionStatement.Base;
        this._oldExternalTcp = this.ReferencePositionStatement.ExternalTcp;
        this._oldTool = this.ReferencePositionStatement.Tool;
        this._oldExternalJointsValues = this.ReferencePosition.ExternalJointValues?.ToList();
        this.AddCheckFillOnEvent();
        this.Fill();
      }
      else
      {
        // Without a valid reference position the generated sub-statements are removed through
        // DeleteSubStatements.
        this.DeleteSubStatements();
      }
    }

    public override void SetStatement(IStatement statement)
    {
      base.SetStatement(statement);
      // Removing before adding keeps VerifyOnEvent registered at most once when SetStatement is
      // called again.
      if (this.ParentScope.TransformationHasChanged() == null)
      {
      }
      else
      {
        this.ParentScope.TransformationHasChanged().Remove(this.VerifyOnEvent);
      }

      if (this.ParentScope.TransformationHasChanged() == null)
      {
      }
      else
      {
        this.ParentScope.TransformationHasChanged().Add(this.VerifyOnEvent);
      }

      // Reports moves where the statement leaves this scope or ends up in it. The second
      // subscription reports changes of Base, Tool or IsExternalTcp on any position statement;
      // OnToolOrBaseChanged narrows those down.
      this._statementMovedObservable =
        this.ProgramsObserver?.StatementMovedObservable
          .Where(e => Equals(e.OldScope, this) || Equals(e.Statement.ParentScope, this))
          .Subscribe(this.ApproachDepartSegmentStatementMoved);
      this._statementPropertyChangedObservable =
        this.ProgramsObserver?.StatementPropertyChangedObservable.Where(
            e => e.Statement is IPositionStatement &&
                 (e.Property.Name == "Base" ||
                  e.Property.Name == "Tool" ||
                  e.Property.Name == "IsExternalTcp"))
          .Subscribe(this.OnToolOrBaseChanged);
    }

    /// <summary>
    /// Verification runs only when this statement, its parent scope and the parent statement are
    /// all valid. A failed Verify switches the parent's pattern to user-defined.
    /// </summary>
    public void VerifyAndCheckForPatternUserDefined()
    {
      IStatement stat = this.Statement;
      if (!Utils.IsNotNullAndIsValid(stat))
      {
        return;
      }

      IStatementScope parentScope = stat.ParentScope;
      if (!Utils.IsNotNullAndIsValid(parentScope))
      {
        return;
      }

      if (!Utils.IsNotNullAndIsValid(parentScope.ParentStatement))
      {
        return;
      }

      IProperty patternProperty = this.ParentScope?.ParentStatement?.GetProperty(this.PatternPropertyName);
      if (this.Verify() == false)
      {
        this.SetApproachDepartPatternUserDefinedWhenApplicable(patternProperty);
      }
    }

    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, the early return covers a null argument or a move
    /// that keeps both scope and index. Every other move touching this scope, including reordering
    /// inside it, marks the pattern user-defined.
    /// </summary>
    protected void ApproachDepartSegmentStatementMoved(StatementMovedEventArgs e)
    {
      if (e == null || Equals(e.OldScope, e.Statement.ParentScope) &&
          e.OldIndex == e.NewIndex)
      {
        return;
      }

      IProperty speedProperty;
      IProperty patternProperty;
      // Only a statement that left this scope loses the speed handler; one moved in or reordered
      // keeps it.
      if (Equals(e.OldScope, this) && !Equals(e.OldScope, e.Statement.ParentScope))
      {
        speedProperty = e.Statement.GetProperty("PathVelocity");
        if (speedProperty != null)
        {
          speedProperty.PropertyChanged -= this.StatementSpeedChanged;
        }
      }

      patternProperty = ((IPropertyContainer)this.ParentScope.ParentStatement)?.GetProperty(this.PatternPropertyName);
      this.SetApproachDepartPatternUserDefinedWhenApplicable(patternProperty);
    }

    /// <summary>
    /// Ignored while a layout loads or the program synchronizes. Senders that are neither position
    /// frames nor properties, such as parent transformation events, only cause verification and
    /// synchronisation.
    /// </summary>
    protected void CheckFillOnEvent(object o, EventArgs ea)
    {
      if (this.LayoutLoadingOrSynchronizing())
      {
        return;
      }

      if (!(o is IPositionFrame) && !(o is IProperty))
      {
        this.VerifyAndCheckForPatternUserDefined();
        this.Synchronize(o, ea);
        return;
      }

      // A refill is needed when the reference location moved beyond 0.001, the base or tool
      // instance changed, the external TCP flag flipped, any external joint value changed, or the
      // reference statement's motion kind differs from the recorded one.
      if (!this._oldRefPos.EqualsThreshold(
            this.ReferencePosition.TransformationInReference, verificationTolerance) ||
          this.CheckIfToolOrBaseValuesChanged() || this.CheckIfExternalJointValuesChanged() ||
          (((this.ReferencePositionStatement as InlineFormMotionStatement)?.MotionKind ?? MotionKind.Null) != this._oldMotionKind))
      {
        this.FillOnEvent(o, ea);
        // The snapshot is refreshed after the fill, so a failure inside Fill leaves the old values
        // for the next comparison.
        this._oldRefPos = this.ReferencePosition.TransformationInReference;
        this._oldBase = this.ReferencePositionStatement.Base;
        this._oldExternalTcp = this.ReferencePositionStatement.ExternalTcp;
        this._oldTool = this.ReferencePositionStatement.Tool;
        this._oldExternalJointsValues = this.ReferencePosition.ExternalJointValues?.ToList();
        this._oldMotionKind = (this.ReferencePositionStatement as InlineFormMotionStatement)?.MotionKind ?? MotionKind.Null;
      }
      else
      {
        this.VerifyAndCheckForPatternUserDefined();
        this.Synchronize(o, ea);
        // Nothing was rebuilt, but the scene is still redrawn so it reflects the verified state.
        Caliburn.Micro.IoC.Get<IRenderService>(null)?.RequestRender();
      }
    }

    /// <summary>
    /// Computes the location one segment further from previousLocation. For Base and
    /// BaseAndAlignment the offset direction times length is applied in an axis frame placed at the
    /// previous position. That frame takes the base's orientation for Base with a valid base,
    /// otherwise the identity orientation. Then the previous orientation is restored and the
    /// segment's relative rotation appended. Example: direction (0,0,1) and length 50 give an
    /// offset of (0,0,50); a length of -50 gives (0,0,-50).
    /// </summary>
    protected Matrix CommonPartOfFill(
      ApproachDepartPatternSegment patternSegment,
      Matrix previousLocation,
      IPositionFrame refrerencePosition)
    {
      if (patternSegment == null)
      {
        throw new ArgumentNullException("patternSegment");
      }

      if (!Utils.IsNotNullAndIsValid(refrerencePosition))
      {
        throw new ArgumentNullException("refrerencePosition");
      }

      var directionRotation = patternSegment.RelativeDirectionAndRotation;

      var newLocation = new Matrix();
      if (patternSegment.SystemOfReference == SystemOfReference.Base ||
          patternSegment.SystemOfReference == SystemOfReference.BaseAndAlignment)
      {
        newLocation = Matrix.Identity;
        newLocation.SetP(previousLocation.GetP());
        if (patternSegment.SystemOfReference == SystemOfReference.Base &&
            Utils.IsNotNullAndIsValid(refrerencePosition.Base))
        {
          newLocation.SetWPR(refrerencePosition.Base.TransformationInReference.GetWPR());
        }

        var translationMatrix = new Matrix();
        translationMatrix.SetP(directionRotation.GetP() * patternSegment.Length);

        newLocation *= translationMatrix;

        newLocation.SetWPR(previousLocation.GetWPR());
        var relativeRotationMatrix = Matrix.Identity;
        relativeRotationMatrix.SetWPR(directionRotation.GetWPR());
        newLocation *= relativeRotationMatrix;
      }
      else
      {
        // In the tool-relative branch the offset is post-multiplied onto the previous location, so
        // it is expressed in that location's own axes.
        newLocation.SetWPR(previousLocation.GetWPR());
        newLocation.SetP(previousLocation.GetP());
        var relTransformation = Matrix.Identity;
        relTransformation.SetP(directionRotation.GetP() * patternSegment.Length);
        // The approach-axis rotation is applied before SetWPR replaces the orientation with the
        // segment's relative rotation.
        this.RotateAccordingToApproachAxis(ref relTransformation);
        relTransformation.SetWPR(directionRotation.GetWPR());
        newLocation *= relTransformation;
      }

      return newLocation;
    }

    /// <summary>
    /// Checks whether an existing sub-statement still matches its segment. Its first position is
    /// compared with the location CommonPartOfFill would produce, both taken relative to
    /// previousLocation. Invalid input returns false with a null statement and Matrix.Zero.
    /// </summary>
    protected bool CommonPartOfVerify(
      IStatement existingStatement,
      ApproachDepartPatternSegment patternSegment,
      Matrix previousLocation,
      IPositionFrame refrerencePosition,
      out IPositionStatement existingLinStatement,
      out Matrix existingLocation)
    {
      if (!Utils.IsNotNullAndIsValid(patternSegment, existingStatement as IPositionStatement))
      {
        existingLinStatement = null;
        existingLocation = Matrix.Zero;
        return false;
      }

      var statement = (IPositionStatement)existingStatement;
      existingLinStatement = statement;

      Matrix newLocation = this.CommonPartOfFill(patternSegment, previousLocation, refrerencePosition);
      existingLocation = statement.Positions.First().TransformationInReference;

      var existingVector = (previousLocation.Inverse() * existingLocation).GetP();
      var newVector = (previousLocation.Inverse() * newLocation).GetP();
      bool opposingDirections;
      // Rotation must agree within tolerance and the offset must be parallel or antiparallel to
      // the expected one; any distance along that line is accepted.
      if (!this.CommonPartOfVerify_CheckRotation(existingLocation, newLocation) ||
          !this.CommonPartOfVerify_CheckDirection(existingVector, newVector, patternSegment, out opposingDirections))
      {
        return false;
      }

      // Copies the measured distance into the segment, so user-moved points along the pattern
      // direction are adopted rather than rejected. This happens before the base, tool and
      // external TCP check, so the segment can change even when the method then returns false.
      this.CommonPartOfVerify_CheckLength(existingVector, patternSegment, opposingDirections);

      if (!ReferenceEquals(existingLinStatement.Base, this.ReferencePositionStatement.Base) ||
          !ReferenceEquals(existingLinStatement.Tool, this.ReferencePositionStatement.Tool) ||
          existingLinStatement.ExternalTcp != this.ReferencePositionStatement.ExternalTcp)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Both vectors are normalised; they count as aligned when their difference is within tolerance
    /// and as opposite when their sum is. opposingDirections means the measured length must carry a
    /// negative sign. Example: segment length -20 and an existing point 25 along the expected
    /// vector give aligned directions, so opposingDirections is true and CheckLength stores -25.
    /// </summary>
    private bool CommonPartOfVerify_CheckDirection(
      Vector3 existingVector,
      Vector3 newVector,
      ApproachDepartPatternSegment patternSegment,
      out bool opposingDirections)
    {
      opposingDirections = false;
      var existingDirection = existingVector;
      existingDirection.Normalize();
      var newDirection = newVector;
      newDirection.Normalize();
      var difference = existingDirection - newDirection;
      var sum = existingDirection + newDirection;
      if (difference.Length > verificationTolerance && sum.Length > verificationTolerance)
      {
        return false;
      }

      // With a segment length of zero neither case applies, so the measured length is stored as
      // positive.
      opposingDirections = (difference.Length > sum.Length && patternSegment.Length > 0d) ||
                           (difference.Length < sum.Length && patternSegment.Length < 0d);
      return true;
    }

    /// <summary>
    /// Stores the signed measured length when it differs from the segment length by more than
    /// 0.001. FillOnEvent is detached around the write so adopting a measured value does not
    /// trigger a refill.
    /// </summary>
    private void CommonPartOfVerify_CheckLength(
      Vector3 existingVector,
      ApproachDepartPatternSegment patternSegment,
      bool opposingDirections)
    {
      double existingLength = existingVector.Length;
      if (opposingDirections)
      {
        existingLength = -existingLength;
      }

      if (Math.Abs(existingLength - patternSegment.Length) > verificationTolerance)
      {
        patternSegment.LengthOrVelocityValuesChanged -= this.FillOnEvent;
        patternSegment.Length = existingLength;
        patternSegment.LengthOrVelocityValuesChanged += this.FillOnEvent;
      }
    }

    /// <summary>
    /// Compares the WPR triples as a vector, so the summed difference across all three angles must
    /// stay within 0.001.
    /// </summary>
    private bool CommonPartOfVerify_CheckRotation(Matrix existingLocation, Matrix newLocation)
    {
      var existingRotation = existingLocation.GetWPR();
      var newRotation = newLocation.GetWPR();
      if ((existingRotation - newRotation).Length > verificationTolerance)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// First deletes every sub-statement that is not a T, then grows or shrinks the scope to the
    /// pattern's segment count and returns the T statements in scope order. Example: with 3
    /// segments, 5 statements are cut to 3 from the end, and 1 statement gets new ones added at
    /// indexes 1 and 2.
    /// </summary>
    protected void CreatePositionStatementsForPattern<T>(
      out Collection<T> positionStatemens)
        where T : ILanviTixPositionStatement
    {
      var statementsToDelete = new Collection<IStatement>();
      foreach (IStatement statement in this.Statements)
      {
        if (!(statement is T))
        {
          statementsToDelete.Add(statement);
        }
      }

      foreach (IStatement statement in statementsToDelete)
      {
        this.DeleteStatement(statement);
      }

      // resize
      int patternCount = this.Pattern.Count;
      // Read after the deletions above, so it counts only T statements.
      int statementsCount = this.StatementCount;
      if (patternCount > statementsCount)
      {
        for (int i = statementsCount; i < patternCount; i++)
        {
          this.AddStatement<T>(i);
        }
      }
      else
      {
        var selectionManager = Caliburn.Micro.IoC.Get<ISelectionManager>(null);
        while (this.Statements.Count > patternCount)
        {
          // In case when the selected object is the same as the one we are going to delete, but it is not the only thing that is selected
          // At moving one by one deselected all points in path that is why it is needed to select them after every deletition
          this.CheckForSelectionChange(selectionManager);
          this.DeleteStatement(this.Statements.Last());
        }
      }

      positionStatemens = new Collection<T>();
      foreach (T statement in
        (from IStatement statement in this.Statements
         where statement is T
         select statement).ToList())
      {
        positionStatemens.Add(statement);
      }
    }

    /// <summary>
    /// Derived classes can override how generated sub-statements are discarded when there is no
    /// valid reference position.
    /// </summary>
    protected virtual void DeleteSubStatements()
    {
      this.Clear();
    }

    /// <summary>
    /// Rebuilds the sub-statements from the pattern. The add and remove handlers and the parent's
    /// VerifyOnEvent are detached first so the statement's own edits neither mark the pattern
    /// user-defined nor trigger verification. They are reattached only when a fill completes;
    /// patterns with ShouldFill false leave the existing sub-statements untouched.
    /// </summary>
    public virtual void Fill()
    {
      if (this.LayoutLoadingOrSynchronizing())
      {
        return;
      }

      this.StatementAdded -= this.ApproachDepartSegmentStatementAdded;
      this.StatementRemoving -= this.ApproachDepartSegmentStatementRemoving;
      ApproachDepartPattern pattern = this.Pattern;
      IPositionFrame refrerencePosition = this.ReferencePosition;
      if (!Utils.IsNotNullAndIsValid(pattern, refrerencePosition, this))
      {
        return;
      }

      if (this.ParentScope.TransformationHasChanged() == null)
      {
      }
      else
      {
        this.ParentScope.TransformationHasChanged().Remove(this.VerifyOnEvent);
      }

      if (!pattern.ShouldFill)
      {
        return;
      }

      this.fillInProgress = true;
      Collection<InlineFormMotionStatement> positionStatemens;
      // The type argument is inferred as InlineFormMotionStatement from the declared collection.
      this.CreatePositionStatementsForPattern(out positionStatemens);

      this.FillWithPattern(pattern, positionStatemens, refrerencePosition);
      Caliburn.Micro.IoC.Get<IRenderService>(null)?.RequestRender();

      this.StatementAdded += this.ApproachDepartSegmentStatementAdded;
      this.StatementRemoving += this.ApproachDepartSegmentStatementRemoving;
      // Configurations are chosen only after all positions are placed, because the finder works on
      // the whole sequence.
      this.ApplyBestConfig();
      if (this.ParentScope.TransformationHasChanged() == null)
      {
      }
      else
      {
        this.ParentScope.TransformationHasChanged().Add(this.VerifyOnEvent);
      }

      this.fillInProgress = false;
    }

    /// <summary>
    /// Convenience overload for statements that are not the first position of the pattern.
    /// </summary>
    protected void FillMotionStatementWithBasicInformation(
      ApproachDepartPatternSegment patternSegment,
      ref Matrix previousLocation,
      IPositionFrame refrerencePosition,
      InlineFormMotionStatement linStatement)
    {
      this.FillMotionStatementWithBasicInformation(
        patternSegment,
        ref previousLocation,
        refrerencePosition,
        linStatement,
        false);
    }

    /// <summary>
    /// Places one generated statement: computes its location, initialises its motion, copies
    /// external TCP, base and tool from the reference statement, and sets its point and external
    /// joint values. previousLocation is advanced by reference so successive calls chain segment
    /// after segment; null input leaves it unchanged.
    /// </summary>
    protected void FillMotionStatementWithBasicInformation(
      ApproachDepartPatternSegment patternSegment,
      ref Matrix previousLocation,
      IPositionFrame refrerencePosition,
      InlineFormMotionStatement linStatement,
      bool firstPosition)
    {
      if (linStatement == null || refrerencePosition == null)
      {
        return;
      }

      var newLocation = this.CommonPartOfFill(patternSegment, previousLocation, refrerencePosition);

      this.InitMotion(linStatement, firstPosition);

      linStatement.ExternalTcp = this.ReferencePosition.Statement.ExternalTcp;
      linStatement.Base = this.ReferencePosition.Statement.Base;
      linStatement.Tool = this.ReferencePosition.Statement.Tool;
      var helpPoint = linStatement.GetPoint();

      helpPoint.TransformationInReference = newLocation;
      helpPoint.SetExternalJoints(refrerencePosition.ExternalJointValues);

      previousLocation = newLocation;
    }

    /// <summary>
    /// Returns the property value clamped to its allowed range, for example 3.5 becomes 2 and 0
    /// becomes 0.001 for properties created by CreatePatternProperties; the property itself is not
    /// written.
    /// </summary>
    protected double GetVelocityAndSetMinMax(string name)
    {
      var property = this.GetProperty(name + ApproachDepartStatementBase.velocityPropertySuffix);
      if (property.AllowedMaximum.CompareTo(property.Value) == -1)
      {
        return (double)property.AllowedMaximum;
      }

      if (property.AllowedMinimum.CompareTo(property.Value) == 1)
      {
        return (double)property.AllowedMinimum;
      }

      return (double)property.Value;
    }

    /// <summary>
    /// Uses MotionKind.Null when the reference statement is not an inline form. A statement without
    /// an inline form is initialised to the motion, one with a different motion is converted. An
    /// InvalidOperationException is logged as a warning and the statement is left as it was.
    /// </summary>
    protected void InitMotion(InlineFormMotionStatement linStatement, bool firstPosition)
    {
      if (linStatement == null)
      {
        return;
      }

      var motionKind = (this.ReferencePositionStatement as InlineFormMotionStatement)?.MotionKind ?? MotionKind.Null;
      var motion = this.GetMotion(motionKind, firstPosition);
      try
      {
        if (linStatement.InlineForm == null)
        {
          linStatement.InitializeTo(motion);
        }
        else if (linStatement.InlineForm.Motion != motion)
        {
          linStatement.ConvertTo(motion);
        }
      }
      catch (InvalidOperationException exception)
      {
        ApproachDepartStatementBase.Logger.Log(
          LogLevel.Warn,
          "Failed to access inline form motion. InlineFormMotionStatement " + linStatement + " in ApproachDepartStatementBase " + this,
          exception);
      }
    }

    /// <summary>
    /// Maps the approach axis to a fixed rotation: Left is -90° about Y, Right +90° about Y, Up
    /// +90° about X, Backward -90° about X, Down 180° about Y, and Forward none. Any other value
    /// throws NotSupportedException.
    /// </summary>
    protected void RotateAccordingToApproachAxis(ref Matrix transform)
    {
      switch (this.ApproachAxis)
      {
        case UX.LanviTix.ProcessLayer.Shared.Enums.ToolDirection.Left:
          transform.RotateAbsY(-90d);
          break;
        case UX.LanviTix.ProcessLayer.Shared.Enums.ToolDirection.Right:
          transform.RotateAbsY(90d);
          break;
        case UX.LanviTix.ProcessLayer.Shared.Enums.ToolDirection.Up:
          transform.RotateAbsX(90d);
          break;
        case UX.LanviTix.ProcessLayer.Shared.Enums.ToolDirection.Backward:
          transform.RotateAbsX(-90d);
          break;
        case UX.LanviTix.ProcessLayer.Shared.Enums.ToolDirection.Down:
          transform.RotateAbsY(180d);
          break;
        case UX.LanviTix.ProcessLayer.Shared.Enums.ToolDirection.Forward:
          break;
        default:
          throw new NotSupportedException(this.ApproachAxis + " was not expected in enum ToolDirection");
      }
    }

    /// <summary>
    /// User-defined and collision-free patterns are kept as they are; any other pattern is replaced
    /// by user-defined, and only while a valid reference position exists.
    /// </summary>
    private void SetApproachDepartPatternUserDefinedWhenApplicable(IProperty patternProperty)
    {
      if (Utils.IsNotNullAndIsValid(this.ReferencePosition) && patternProperty != null &&
                patternProperty.Value.ToString() != ApproachDepartPattern.USER_DEFINED &&
                patternProperty.Value.ToString() != ApproachDepartPattern.COLLISIONFREE)
      {
        patternProperty.Value = ApproachDepartPattern.USER_DEFINED;
      }
    }

    protected void Synchronize(object sender, EventArgs e)
    {
      this.SynchronisationEvent?.Invoke(this, e);
    }

    protected override void UpdateDisplayName()
    {
      // With no pattern the name becomes the statement text followed by a space.
      this.DisplayName = this.StatementText + " " + this.Pattern?.Name;
    }

    /// <summary>
    /// Returns true when verification is already decided, with the result in verify, and false when
    /// the caller must compare statements one by one. statementsCount stays -1 unless the
    /// statements were counted. Example: a pattern with 3 segments and 2 sub-statements returns
    /// true with verify false.
    /// </summary>
    protected bool VerifyInitAndPreChecks(
      out ReadOnlyCollection<IStatement> statements,
      out ApproachDepartPattern pattern,
      out IPositionFrame refrerencePosition,
      out int statementsCount,
      out bool? verify)
    {
      statementsCount = -1;
      verify = null;
      try
      {
        // Any SystemException while reading the statements is treated as having no statements,
        // which leads to a failed verification below.
        statements = this.Statements;
      }
      catch (SystemException)
      {
        statements = null;
      }

      pattern = this.Pattern;
      refrerencePosition = this.ReferencePosition;

      // verification done when pattern or referenz pos is not fitting
      if (!Utils.IsNotNullAndIsValid(pattern, refrerencePosition))
      {
        verify = true;
        return true;
      }

      // no validation for user_defined, because it does not fill sub statements
      if (pattern.Name == ApproachDepartPattern.USER_DEFINED)
      {
        verify = false;
        return true;
      }

      if (statements == null)
      {
        verify = false;
        return true;
      }

      statementsCount = statements.Count;

      int patterCount = pattern.Count;
      if (statementsCount != patterCount)
      {
        verify = false;
        return true;
      }

      return false;
    }

    /// <summary>
    /// Event-handler adapter so parent transformation changes can trigger verification.
    /// </summary>
    protected void VerifyOnEvent(object sender, EventArgs e)
    {
      this.VerifyAndCheckForPatternUserDefined();
    }

    /// <summary>
    /// Subscribes to the reference frame's transformation and to its properties named E1, E2 and so
    /// on, stopping at the first missing index. Example: E1 and E2 exist, E3 does not, so two
    /// properties are watched. Each handler is removed before being added to avoid duplicates.
    /// </summary>
    private void AddCheckFillOnEvent()
    {
      this.ReferencePosition.TransformationChanged -= this.CheckFillOnEvent;
      this.ReferencePosition.TransformationChanged += this.CheckFillOnEvent;
      for (int index = 1; index < int.MaxValue; index++)
      {
        var prop = this.ReferencePosition.GetProperty($"E{index}");
        if (prop == null)
        {
          break;
        }

        prop.PropertyChanged -= this.CheckFillOnEvent;
        prop.PropertyChanged += this.CheckFillOnEvent;
      }
    }

    /// <summary>
    /// Acts only when the last sub-statement is a position statement and more than one object is
    /// selected. Each of its positions that is selected is passed alone to SetSelection.
    /// </summary>
    private void CheckForSelectionChange(ISelectionManager selectionManager)
    {
      var selectedStatements = selectionManager?.GetAllSelected();
      if (!(this.Statements.Last() is IPositionStatement pointStatement) || selectedStatements == null ||
          selectedStatements.Length <= 1)
      {
        return;
      }

      foreach (IPositionFrame positionFrame in from IPositionFrame position in pointStatement.Positions
                                               where selectedStatements.Contains(position)
                                               select position)
      {
        // Program editor view needs to be refreshed.
        selectionManager?.SetSelection(
          new List<object>
          {
            positionFrame
          },
          true,
          true,
          true);
      }
    }

    /// <summary>
    /// Different counts count as a change. Otherwise values are compared with double.Epsilon, so
    /// any numeric difference counts, for example 0.5 against 0.5000001.
    /// </summary>
    private bool CheckIfExternalJointValuesChanged()
    {
      if (this._oldExternalJointsValues.Count ==
          this.ReferencePosition.ExternalJointValues.Count)
      {
        for (int i = 0; i < this._oldExternalJointsValues.Count; i++)
        {
          if (Math.Abs(
                this._oldExternalJointsValues.ElementAtOrDefault(i) -
                this.ReferencePosition.ExternalJointValues.ElementAtOrDefault(i)) > double.Epsilon)
          {
            return true;
          }
        }

        return false;
      }

      return true;
    }

    /// <summary>
    /// Base and tool are compared by instance, not by value, so replacing a frame with an equal
    /// copy still counts as a change.
    /// </summary>
    private bool CheckIfToolOrBaseValuesChanged()
    {
      return !ReferenceEquals(this.ReferencePosition.Base, this._oldBase) ||
             !ReferenceEquals(this.ReferencePositionStatement.Tool, this._oldTool) ||
             this.ReferencePositionStatement.ExternalTcp != this._oldExternalTcp;
    }

    /// <summary>
    /// Creates or reuses a Length and a Velocity property for each segment, walking segments from
    /// last to first. The blank-name counter follows that walk: with three unnamed segments, index
    /// 2 becomes Segment0 and index 0 becomes Segment2. Existing properties keep their persisted
    /// values; new velocity properties are limited to 0.001 through 2. The final assignment to
    /// Pattern triggers synchronisation, verification and a fill.
    /// </summary>
    private void CreatePatternProperties(ApproachDepartPattern patternToSet)
    {
      if (patternToSet == null)
      {
        return;
      }

      ApproachDepartPattern tmpPattern = patternToSet;
      int i = 0;
      for (int segmentIndex = tmpPattern.Count - 1; segmentIndex >= 0; segmentIndex--)
      {
        ApproachDepartPatternSegment segment = tmpPattern[segmentIndex];
        string tmpName = string.IsNullOrWhiteSpace(segment.Name) ? ApproachDepartStatementBase.segmentLiteral + i : segment.Name;
        string lengthPropName = tmpName + lengthPropertySuffix;
        var prop = this.GetProperty(lengthPropName);

        if (prop == null)
        {
          prop = this.AddProp<double>(lengthPropName).AddValue(segment.DefaultLength);
          prop.IsPersistent = true;
        }

        // A new handler bound to this segment is attached each time the properties are created.
        prop.PropertyChanged += this.OnPropertyLengthChanged(segment, tmpName);

        string velPropName = tmpName + velocityPropertySuffix;
        prop = this.GetProperty(velPropName);

        if (prop == null)
        {
          prop = this.AddProp<double>(velPropName, null, null, segment.DefaultVelocity);
          prop.AllowedMaximum = 2d;
          prop.AllowedMinimum = ApproachDepartStatementBase.verificationTolerance;
          prop.IsPersistent = true;
        }

        prop.PropertyChanged += this.OnPropertyVelocityChanged(segment, tmpName);
        segment.LengthOrVelocityValuesChanged += this.HandlePatternLengthOrVelocityValueChange;
        i++;
      }

      this.Pattern = tmpPattern;
    }

    private void DisposeObservables()
    {
      this._statementMovedObservable?.Dispose();
      this._statementPropertyChangedObservable?.Dispose();
    }

    /// <summary>
    /// Writes a segment's current length and velocity back into the statement's properties. For a
    /// blank segment name the property name uses the segment's index in Pattern.
    /// </summary>
    private void HandlePatternLengthOrVelocityValueChange(object sender, EventArgs e)
    {
      var approachDepartPatternSegment = sender as ApproachDepartPatternSegment;
      var tmpName = string.IsNullOrWhiteSpace(approachDepartPatternSegment.Name)
                      ? ApproachDepartStatementBase.segmentLiteral + this.Pattern.IndexOf(approachDepartPatternSegment)
                      : approachDepartPatternSegment.Name;
      this.GetProperty(tmpName + ApproachDepartStatementBase.lengthPropertySuffix).Value =
        approachDepartPatternSegment.Length;
      this.GetProperty(tmpName + ApproachDepartStatementBase.velocityPropertySuffix).Value =
        approachDepartPatternSegment.Velocity;
    }

    /// <summary>
    /// Fills and reactions to change events are suppressed during either phase.
    /// </summary>
    private bool LayoutLoadingOrSynchronizing()
    {
      return UX.LanviTix.ProcessLayer.Shared.SharedPlugin.IsLayoutLoading ||
             (this.ManagedProgram != null && this.ManagedProgram.IsSynchronizing);
    }

    /// <summary>
    /// Returns a handler bound to one segment. On a change of "Value" it copies the property's
    /// length into the segment and raises SynchronisationEvent.
    /// </summary>
    private PropertyChangedEventHandler OnPropertyLengthChanged(
      ApproachDepartPatternSegment approachDepartPatternSegment,
      string name)
    {
      return (sender, args) =>
       {
         if (args.PropertyName == "Value")
         {
           approachDepartPatternSegment.Length =
             (double)this.GetProperty(name + ApproachDepartStatementBase.lengthPropertySuffix).Value;
           this.Synchronize(this, new EventArgs());
         }
       };
    }

    /// <summary>
    /// Same as the length handler, except the velocity goes through GetVelocityAndSetMinMax, so the
    /// segment receives the clamped value.
    /// </summary>
    private PropertyChangedEventHandler OnPropertyVelocityChanged(
      ApproachDepartPatternSegment approachDepartPatternSegment,
      string name)
    {
      return (sender, args) =>
       {
         if (args.PropertyName == "Value")
         {
           approachDepartPatternSegment.Velocity = this.GetVelocityAndSetMinMax(name);
           this.Synchronize(this, new EventArgs());
         }
       };
    }

    private void OnToolOrBaseChanged(StatementPropertyChangedEventArgs e)
    {
      // The reference position is passed as sender so CheckFillOnEvent takes the comparison path
      // and can refill.
      if (ReferenceEquals(e.Statement, this.ReferencePositionStatement))
      {
        this.CheckFillOnEvent(this.ReferencePosition, EventArgs.Empty);
      }

      // A base, tool or TCP change on one of the generated sub-statements counts as a user edit
      // and is verified, unless it came from a fill or from loading.
      if (Equals(e.Statement.ParentScope, this) && !this.fillInProgress && !this.LayoutLoadingOrSynchronizing())
      {
        this.VerifyAndCheckForPatternUserDefined();
      }
    }

    /// <summary>
    /// Removes the Length and Velocity properties of the current pattern, deriving names with the
    /// same last-to-first counter as CreatePatternProperties.
    /// </summary>
    private void RemovePatternProperties()
    {
      if (this.Pattern == null)
      {
        return;
      }

      ApproachDepartPattern tmpPattern = this.Pattern;
      int i = 0;
      for (int segmentIndex = tmpPattern.Count - 1; segmentIndex >= 0; segmentIndex--)
      {
        ApproachDepartPatternSegment segment = tmpPattern[segmentIndex];
        string tmpName = (string.IsNullOrWhiteSpace(segment.Name))
                           ? ApproachDepartStatementBase.segmentLiteral + i
                           : segment.Name;
        string lengthPropName = tmpName + ApproachDepartStatementBase.lengthPropertySuffix;
        var prop = this.GetProperty(lengthPropName);
        if (Utils.IsNotNullAndIsValid(prop))
        {
          this.DeleteProperty(prop);
        }

        string velPropName = tmpName + ApproachDepartStatementBase.velocityPropertySuffix;
        prop = this.GetProperty(velPropName);
        if (prop != null)
        {
          this.DeleteProperty(prop);
        }

        i++;
      }
    }

    /// <summary>
    /// Departures use the statement to depart from, approaches the statement to approach. For a
    /// circular inline form a departure uses its main point and an approach its help point. Other
    /// inline forms use their point, and other position statements their last position for a
    /// departure or first for an approach.
    /// </summary>
    private IPositionStatement RetrieveReferencePositionFromStatement(
      LandaliaStatementInterfaces.IProcessApplicationStatement statement, out IPositionFrame referencePosition)
    {
      var referencePositionStatement = this is DepartStatement
                                         ? statement.PositionStatementToDepartFrom
                                         : statement.PositionStatementToApproach;
      if (referencePositionStatement == null)
      {
        referencePosition = null;
        return null;
      }

      referencePosition = referencePositionStatement is InlineFormMotionStatement inlineForm
                            ? inlineForm.MotionType == MotionStatementType.Circ
                                ? this is DepartStatement
                                    ? inlineForm.GetPoint()
                                    : inlineForm.GetHelpPoint()
                                : inlineForm.GetPoint()
                            : this is DepartStatement
                                ? referencePositionStatement.Positions.Last()
                                : referencePositionStatement.Positions.First();
      return referencePositionStatement;
    }

    private void SetPatternProperties(ApproachDepartPattern patternToSet)
    {
      if (patternToSet == null)
      {
        return;
      }

      // Removal must come first: it derives property names from the current Pattern, which
      // CreatePatternProperties replaces at its end.
      this.RemovePatternProperties();
      this.CreatePatternProperties(patternToSet);
      this.UpdateDisplayName();
    }
  }
}
