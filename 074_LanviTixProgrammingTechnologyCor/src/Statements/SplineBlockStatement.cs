/*
 * Models a spline block: a statement that holds child motion statements and runs in one of four
 * modes. In the two inline-form modes, Spline and PtpSpline, an inline form object owns the
 * parameters, and its events are kept in step with the statement's stored properties. In the two
 * expert modes, values live in statement properties and in an Assignments text that names program
 * variables. A StatementObserver reports property changes to OnPropertyChanged, which converts the
 * block when StatementType or InlineFormIdentifier changes, and otherwise synchronizes values and
 * frame data. A nestable editing counter masks the statement's own writes from these handlers, and
 * a reader/writer lock guards the lazy loading and replacing of the inline form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using LanviTix.Programming.Statements;
using LanviTix.Programming.TechnologyCore.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Programs.Observer;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Properties;
using Landalia.TechnologyCore;
using Landalia.TechnologyCore.InlineForms;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.DataModel;
using TelveVo.Create3D;
using IconNames = LanviTix.Programming.Statements.Icons.IconNames;

namespace LanviTix.Programming.TechnologyCore.Statements
{
    /// <summary>
    /// Represents a technology statement that forms a collaborative workspace for path statements.
    /// </summary>
    [PythonIdentifier("SplineBlock", "PtpSplineBlock")]
    public class SplineBlockStatement : LanviTixScopeStatement, ITechnologyStatement, ISplineBlockStatement
    {
        #region Fields
        /// <summary>
        /// The default path type.
        /// </summary>
        private const SplineBlockStatementType DefaultPathType = SplineBlockStatementType.ExpertPtpSpline;

        /// <summary>
        /// Provides concurrent access to <see cref="currentInlineForm"/>.
        /// </summary>
        private readonly ReaderWriterLockSlim inlineFormAccess;

        /// <summary>
        /// The current reference synchronizations.
        /// </summary>
        private readonly List<VariableReferenceSynchronization> currentReferenceSynchronizations;

        /// <summary>
        /// The current inline form.
        /// </summary>
        private IInlineForm currentInlineForm;

        /// <summary>
        /// The editing counter.
        /// </summary>
        private int editingCounter;

        /// <summary>
        /// The observer.
        /// </summary>
        private StatementObserver observer;

        /// <summary>
        /// see <see cref="TechnologyEnvironment"/>.
        /// </summary>
        private ITechnologyStatementEnvironment technologyEnvironment;
        #endregion

        #region Construction and Destruction
        /// <summary>
        /// Initializes a new instance of the <see cref="SplineBlockStatement"/> class.
        /// </summary>
        public SplineBlockStatement()
        {
            // With NoRecursion, a thread may not re-enter a lock it already holds. The one
            // exception is the upgrade from upgradeable read to write, which GetInlineForm relies
            // on when it calls EnsureLoadedInlineForm.
            this.inlineFormAccess = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
            this.currentInlineForm = null;
            // Holds one synchronization per variable parameter of the current inline form. The
            // list is filled in Assign and LoadInlineForm, and its entries are disposed and
            // removed in ClearCurrentInlineForm.
            this.currentReferenceSynchronizations = new List<VariableReferenceSynchronization>(0);
            this.editingCounter = 0;
            // IsEditing stays true while editingCounter is above zero. BeginEdit and EndEdit keep
            // the two in step.
            this.IsEditing = false;
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised when the display name of a statement changed.
        /// </summary>
        public event EventHandler DisplayNameChanged;
        #endregion

        #region Properties

        #region State
        /// <inheritdoc />
        public string DisplayName
        {
            // Stored in the statement's property store under the property's own name, and read as
            // an empty string when absent.
            get => this.GetPropertyValue(nameof(this.DisplayName), string.Empty);
            private set
            {
                // Skipping an unchanged value avoids an Update round and a DisplayNameChanged
                // event when nothing differs.
                if (this.DisplayName == value)
                {
                    return;
                }

                // The write runs inside Update, so IsEditing is true during it and
                // OnPropertyChanged ignores it. The event is raised only after EndEdit has run.
                this.Update(() => this.SetPropertyValue(nameof(this.DisplayName), value));
                this.DisplayNameChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <inheritdoc />
        public string IconName
        {
            // Stored under the key "icon" rather than under the property's name.
            get => this.GetPropertyValue("icon", string.Empty);
            private set
            {
                if (this.IconName == value)
                {
                    return;
                }

                // Wrapped in Update for the same reason as DisplayName, so the observer does not
                // treat this internal write as a user change.
                this.Update(() => this.SetPropertyValue("icon", value, false));
            }
        }

        /// <inheritdoc />
        public IPropertyBox GetProperties() => new SplineBlockStatementProperties(this);

        /// <inheritdoc />
        public MotionSplineBlockType? SplineBlockType
        {
            get
            {
                // Maps the four statement types onto two block shapes. The expert and non-expert
                // variants of the same shape share a result, and any other value gives null.
                switch (this.StatementType)
                {
                    case SplineBlockStatementType.Spline:
                    case SplineBlockStatementType.ExpertSpline:
                        return MotionSplineBlockType.Spline;
                    case SplineBlockStatementType.PtpSpline:
                    case SplineBlockStatementType.ExpertPtpSpline:
                        return MotionSplineBlockType.PtpSpline;
                    default:
                        return null;
                }
            }
        }

        /// <inheritdoc />
        public IEnumerable<PathElementType> GetSupportedPathElementTypes()
        {
            // Each known type returns its own lazily yielded sequence. An undefined enum value
            // gives an empty array.
            switch (this.StatementType)
            {
                case SplineBlockStatementType.Spline:
                    return GetSupportedSplinePathElementTypes();
                case SplineBlockStatementType.PtpSpline:
                    return GetSupportedPtpSplinePathElementTypes();
                case SplineBlockStatementType.ExpertSpline:
                    return GetSupportedExpertSplinePathElementTypes();
                case SplineBlockStatementType.ExpertPtpSpline:
                    return GetSupportedExpertPtpSplinePathElementTypes();
                default:
                    return Array.Empty<PathElementType>();
            }
        }

        /// <inheritdoc />
        public IRobotFrame CurrentTool
        {
            get
            {
                // Inline-form types keep the tool under "ToolIndex", a property mirrored from the
                // form, and expert types keep it under ExpertToolIndex. The stored index is
                // 1-based, with 0 meaning no tool: a stored 3 returns Tools[2], and 0 returns
                // null.
                var propertyName = this.IsInlineFormStatement() ? "ToolIndex" : nameof(this.ExpertToolIndex);
                var index = this.GetPropertyValue(propertyName, 0);
                return index == 0 ? null : this.GetRobotController().Tools[index - 1];
            }
            set
            {
                // This is the inverse of the getter: null stores 0, and a frame at position 2
                // stores 3. A frame for which IndexOf yields -1 is stored as 0, the same as null.
                var index = value == null ? 0 : this.GetRobotController().Tools.IndexOf(value) + 1;
                var propertyName = this.IsInlineFormStatement() ? "ToolIndex" : nameof(this.ExpertToolIndex);
                // Not wrapped in Update. Unlike DisplayName, the write is therefore not masked by
                // the editing counter, and OnPropertyChanged treats this name as a frame data
                // property.
                this.SetPropertyValue(propertyName, index);
            }
        }

        /// <inheritdoc />
        public IRobotFrame CurrentBase
        {
            get
            {
                // Same 1-based scheme as CurrentTool, with 0 meaning no base, applied to the
                // controller's Bases and the "BaseIndex" or ExpertBaseIndex property.
                var propertyName = this.IsInlineFormStatement() ? "BaseIndex" : nameof(this.ExpertBaseIndex);
                var index = this.GetPropertyValue(propertyName, 0);
                return index == 0 ? null : this.GetRobotController().Bases[index - 1];
            }
            set
            {
                var index = value == null ? 0 : this.GetRobotController().Bases.IndexOf(value) + 1;
                var propertyName = this.IsInlineFormStatement() ? "BaseIndex" : nameof(this.ExpertBaseIndex);
                this.SetPropertyValue(propertyName, index);
            }
        }

        /// <inheritdoc />
        public bool CurrentExternalTcp
        {
            get
            {
                // Same choice of property key by mode as for tool and base. The value defaults to
                // false when absent.
                var propertyName = this.IsInlineFormStatement() ? "IsExternalTcp" : nameof(this.ExpertExternalTcp);
                return this.GetPropertyValue(propertyName, false);
            }
            set
            {
                var propertyName = this.IsInlineFormStatement() ? "IsExternalTcp" : nameof(this.ExpertExternalTcp);
                this.SetPropertyValue(propertyName, value);
            }
        }

        /// <inheritdoc />
        public ITechnologyManager TechnologyManager => this.TechnologyEnvironment.TechnologyManager;

        /// <inheritdoc />
        public IInlineForm GetInlineForm()
        {
            // Only the Spline and PtpSpline types have an inline form. A statement that is being
            // removed or has been removed returns null, so no form is loaded again after
            // OnRemoving has cleared it.
            if (!this.IsInlineFormStatement() || this.State == StatementState.Removing || this.State == StatementState.Removed)
            {
                return null;
            }

            // Set while the lock is held but acted on only after it is released, in the finally
            // block.
            var isVariablesChanged = false;

            // Only one thread at a time can hold the upgradeable read lock, so two callers cannot
            // both load the form. The upgrade to the write lock happens inside
            // EnsureLoadedInlineForm.
            this.inlineFormAccess.EnterUpgradeableReadLock();
            try
            {
                // Loads lazily only when no form is present and an identifier exists. With an
                // empty identifier the result stays null.
                if (this.currentInlineForm == null && !string.IsNullOrEmpty(this.InlineFormIdentifier))
                {
                    isVariablesChanged = this.EnsureLoadedInlineForm();
                }

                return this.currentInlineForm;
            }
            finally
            {
                // The lock must be released before UpdateNameAndIcon runs, because that method
                // reaches GetInlineForm again. Entering the lock a second time on the same thread
                // would throw under NoRecursion.
                this.inlineFormAccess.ExitUpgradeableReadLock();
                if (isVariablesChanged)
                {
                    this.UpdateNameAndIcon();
                }
            }
        }

        /// <inheritdoc />
        public ITechnologyStatementEnvironment TechnologyEnvironment
        {
            // Created on first access from CreateTechnologyStatementEnvironment. The setter
            // replaces it, and every later InlineFormHandler and TechnologyManager lookup goes
            // through the new value.
            get => this.technologyEnvironment ?? (this.technologyEnvironment = this.CreateTechnologyStatementEnvironment());
            set => this.technologyEnvironment = value;
        }

        /// <inheritdoc />
        public void LoadingCompleted() => this.GetInlineForm();

        /// <summary>
        /// Gets or sets the current statement type version number. This property is only relevant in the
        /// context of program converter versions.
        /// </summary>
        public int StatementVersion
        {
            // Reads 0 when the property is absent. EnsureProperties creates the property with the
            // value 1.
            get => this.GetPropertyValue(nameof(this.StatementVersion), 0);
            private set => this.SetPropertyValue(nameof(this.StatementVersion), value);
        }

        /// <inheritdoc />
        public bool IsEditing { get; private set; }

        /// <inheritdoc />
        public string ShortName
        {
            // ShortName is stored in the base statement's Name.
            get => this.Name;
            private set
            {
                if (this.Name == value)
                {
                    return;
                }

                // Written inside Update so the observer does not react to the rename.
                this.Update(() => this.Name = value);
            }
        }
        #endregion

        #region Statement
        /// <inheritdoc />
        public SplineBlockStatementType StatementType
        {
            // Stored as an enum property. When the property is absent the value is
            // DefaultPathType, ExpertPtpSpline.
            get => this.GetEnumPropertyValue(nameof(this.StatementType), DefaultPathType);
            set
            {
                if (this.StatementType == value)
                {
                    return;
                }

                // Not wrapped in Update. When the statement is not editing, the observer passes
                // this change to OnPropertyChanged, which runs ConvertTo for the new type.
                // Internal callers set it during an edit to avoid that.
                this.SetEnumPropertyValue(nameof(this.StatementType), value);
            }
        }

        /// <inheritdoc />
        public bool IsExpertStatement => this.StatementType == SplineBlockStatementType.ExpertSpline
                                         || this.StatementType == SplineBlockStatementType.ExpertPtpSpline;

        /// <summary>
        /// Gets the inline form identifier to represent different inline forms.
        /// </summary>
        public string InlineFormIdentifier => this.GetPropertyValue(nameof(this.InlineFormIdentifier), string.Empty);

        /// <inheritdoc />
        public BlendingParameters ExpertBlending
        {
            // Off when absent. GetExpertDisplayName uses this value to add a blending suffix to
            // the display name.
            get => this.GetEnumPropertyValue(nameof(this.ExpertBlending), BlendingParameters.Off);
            set => this.SetEnumPropertyValue(nameof(this.ExpertBlending), value);
        }

        /// <summary>
        /// Gets or sets the assignments.
        /// </summary>
        /// <value>
        /// The assignments.
        /// </value>
        public string Assignments
        {
            // Expert-mode assignment text that names the movement data and frame data variables. A
            // user change to it is handled by WriteFrameDataFromAssignments.
            get => this.GetPropertyValue(nameof(this.Assignments), string.Empty);
            set => this.SetPropertyValue(nameof(this.Assignments), value);
        }

        /// <summary>
        /// Gets or sets the expert comment.
        /// </summary>
        /// <value>
        /// The expert comment.
        /// </value>
        public string ExpertComment
        {
            get => this.GetPropertyValue(nameof(this.ExpertComment), string.Empty);
            set => this.SetPropertyValue(nameof(this.ExpertComment), value);
        }

        /// <summary>
        /// Gets or sets the expert end comment.
        /// </summary>
        /// <value>
        /// The expert end comment.
        /// </value>
        public string ExpertEndComment
        {
            get => this.GetPropertyValue(nameof(this.ExpertEndComment), string.Empty);
            set => this.SetPropertyValue(nameof(this.ExpertEndComment), value);
        }

        /// <summary>
        /// Gets or sets the expert tool index.
        /// </summary>
        /// <value>
        /// The expert tool index.
        /// </value>
        public int ExpertToolIndex
        {
            // A 1-based index into the controller's Tools, with 0 meaning none. CurrentTool reads
            // it in the expert modes.
            get => this.GetPropertyValue(nameof(this.ExpertToolIndex), 0);
            set => this.SetPropertyValue(nameof(this.ExpertToolIndex), value);
        }

        /// <summary>
        /// Gets or sets the expert base index.
        /// </summary>
        /// <value>
        /// The expert base index.
        /// </value>
        public int ExpertBaseIndex
        {
            // A 1-based index into the controller's Bases, with 0 meaning none. CurrentBase reads
            // it in the expert modes.
            get => this.GetPropertyValue(nameof(this.ExpertBaseIndex), 0);
            set => this.SetPropertyValue(nameof(this.ExpertBaseIndex), value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether expert external TCP is used.
        /// </summary>
        /// <value>
        /// The expert external TCP.
        /// </value>
        public bool ExpertExternalTcp
        {
            // Read by CurrentExternalTcp in the expert modes, and by GetPreviousFrameData as a
            // fallback when no form is loaded.
            get => this.GetPropertyValue(nameof(this.ExpertExternalTcp), false);
            set => this.SetPropertyValue(nameof(this.ExpertExternalTcp), value);
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Gets the inline form handler.
        /// </summary>
        /// <value>
        /// The inline form handler.
        /// </value>
        private IInlineFormHandler InlineFormHandler => this.TechnologyEnvironment.InlineFormHandler;

        /// <summary>
        /// Gets the inline form initialization value provider.
        /// </summary>
        /// <value>
        /// The inline form initialization value provider.
        /// </value>
        private IInlineFormInitializationValueProvider InitializationValueProvider => InlineFormInitializationValueProvider.ForStatement(this);

        /// <summary>
        /// Gets the inline form variable provider.
        /// </summary>
        /// <value>
        /// The inline form variable provider.
        /// </value>
        private IInlineFormVariablesProvider VariablesProvider => InlineFormVariablesProvider.ForStatement(this);
        #endregion
        #endregion

        #region Methods
        /// <inheritdoc />
        public void Initialize(SplineBlockStatementType splineBlockStatementType)
        {
            // Non-expert types build an inline form, and expert types build properties and
            // variables. An undefined value does nothing.
            switch (splineBlockStatementType)
            {
                case SplineBlockStatementType.Spline:
                    this.InitializeSpline(MotionSplineBlockType.Spline);
                    break;
                case SplineBlockStatementType.PtpSpline:
                    this.InitializeSpline(MotionSplineBlockType.PtpSpline);
                    break;
                case SplineBlockStatementType.ExpertSpline:
                    this.InitializeExpertSpline(MotionSplineBlockType.Spline);
                    break;
                case SplineBlockStatementType.ExpertPtpSpline:
                    this.InitializeExpertSpline(MotionSplineBlockType.PtpSpline);
                    break;
            }
        }

        /// <inheritdoc />
        public void Initialize(IInlineForm inlineForm)
        {
            // A null form skips handler initialization, but Assign(null) still runs. That clears
            // any current form and sets the type to ExpertPtpSpline.
            if (inlineForm != null)
            {
                this.InlineFormHandler.Initialize(inlineForm, this.InitializationValueProvider, this.VariablesProvider);
            }
            this.Assign(inlineForm);
        }

        /// <inheritdoc />
        public void InitializeSpline(MotionSplineBlockType splineBlockType)
        {
            // The form name decides the type later: Assign turns "PTPSPLINE" into PtpSpline and
            // "SPLINE" into Spline.
            var inlineFormName = splineBlockType == MotionSplineBlockType.PtpSpline ? "PTPSPLINE" : "SPLINE";

            // Creates a form of the "BasisTech" technology for this statement's robot.
            var inlineForm = this.InlineFormHandler.Create(this.GetRobot(), "BasisTech", inlineFormName);
            this.Initialize(inlineForm);

            // Adds one inline-form motion child, a Ptp motion for a PtpSpline block and a Lin
            // motion otherwise, both of spline kind.
            var statement = this.AddStatement<InlineFormMotionStatement>();
            statement.Initialize(splineBlockType == MotionSplineBlockType.PtpSpline ? MotionStatementType.Ptp : MotionStatementType.Lin, kind: MotionKind.Spline);
        }

        /// <inheritdoc />
        public void InitializeExpertSpline(MotionSplineBlockType splineBlockType)
        {
            try
            {
                // BeginEdit masks the StatementType write below from OnPropertyChanged, so it does
                // not start a second conversion. The matching EndEdit is in the finally block.
                this.BeginEdit();
                // Expert types keep their values in properties, so any current form is detached
                // and its variable synchronizations are disposed.
                this.ClearCurrentInlineForm();

                this.StatementType = splineBlockType == MotionSplineBlockType.PtpSpline
                    ? SplineBlockStatementType.ExpertPtpSpline
                    : SplineBlockStatementType.ExpertSpline;

                var robotController = this.GetRobotController();
                // Variables are fetched once and shared by both helpers below, which each create a
                // new variable and return its name.
                var variables = this.Environment.ProgramVariableManager.GetVariables(this);

                var splineMovementDataName = InitializeHelper.CreateNewSplineMovementDataVariable(variables, splineBlockType);

                // The controller's current frame data is stored both in this statement's
                // properties and in a newly created frame data variable.
                var frameData = robotController.ToFrameData();
                this.SetFrameData(frameData);
                var frameDataName = InitializeHelper.CreateNewFrameDataVariable(variables, frameData);

                // The Assignments text ties the block to the two variables just created.
                this.Assignments = InitializeHelper.GetDefaultSplineAssignments(splineBlockType, splineMovementDataName, frameDataName);

                // Adds one expert motion child, Ptp or Lin to match the block type, in the same
                // way InitializeSpline adds an inline-form motion.
                var statement = this.AddStatement<MotionStatement>();
                statement.Initialize(splineBlockType == MotionSplineBlockType.PtpSpline ? MotionStatementType.Ptp : MotionStatementType.Lin, kind: MotionKind.Spline);
            }
            finally
            {
                // EndEdit sits in finally so the editing counter stays balanced even when a helper
                // throws.
                this.EndEdit();
            }
        }

        /// <inheritdoc />
        public void ConvertTo(SplineBlockStatementType newStatementType)
        {
            // Wrapped in Update so OnPropertyChanged does not call ConvertTo again. When this call
            // comes from OnPropertyChanged, the value already matches and the setter returns
            // early.
            this.Update(() => this.StatementType = newStatementType);

            // Must run before the conversion, because both conversion paths replace or clear
            // currentInlineForm, which this method reads. It reads the field directly: a form that
            // has not been loaded yet counts as absent, and the expert properties are used
            // instead.
            this.GetPreviousFrameData(out var frameData, out var frameDataName);

            switch (newStatementType)
            {
                case SplineBlockStatementType.Spline:
                    this.ConvertToSpline(MotionSplineBlockType.Spline, frameDataName, frameData);
                    break;
                case SplineBlockStatementType.PtpSpline:
                    this.ConvertToSpline(MotionSplineBlockType.PtpSpline, frameDataName, frameData);
                    break;
                case SplineBlockStatementType.ExpertSpline:
                    this.ConvertToExpertSpline(MotionSplineBlockType.Spline, frameDataName, frameData);
                    break;
                case SplineBlockStatementType.ExpertPtpSpline:
                    this.ConvertToExpertSpline(MotionSplineBlockType.PtpSpline, frameDataName, frameData);
                    break;
                default:
                    // Throws only for values outside the four defined types.
                    throw new ArgumentOutOfRangeException(nameof(newStatementType), newStatementType, null);
            }
        }

        /// <inheritdoc />
        public void ConvertTo(string inlineFormIdentifier)
        {
            // A null or empty identifier means the block leaves inline-form mode. ConvertTo(null)
            // removes the old parameter properties, and Assign(null) then sets ExpertPtpSpline.
            if (string.IsNullOrEmpty(inlineFormIdentifier))
            {
                this.ConvertTo((IInlineForm)null);
                return;
            }

            // When the handler cannot create a form, a NotAvailableInlineForm holding the
            // identifier is used instead, so the block still has a form object.
            IInlineForm inlineForm = this.InlineFormHandler.Create(this.GetRobot(), inlineFormIdentifier, true) ??
                new NotAvailableInlineForm(inlineFormIdentifier);
            this.ConvertTo(inlineForm);
        }

        /// <inheritdoc />
        public void ConvertTo(IInlineForm targetInlineForm)
        {
            // GetInlineForm may load the current form lazily, so its parameters are known before
            // they are removed.
            var currentIlf = this.GetInlineForm();

            // Removes the statement properties that mirror the old form's parameters, matched by
            // parameter name, before the new form's values arrive.
            this.RemoveIlfParameters(currentIlf);

            if (targetInlineForm == null)
            {
                this.Assign(null);
                return;
            }

            // With no previous form the target is initialized fresh. Otherwise Convert carries
            // values across from the old form.
            if (currentIlf == null)
            {
                this.InlineFormHandler.Initialize(targetInlineForm, this.InitializationValueProvider, this.VariablesProvider);
            }
            else
            {
                this.InlineFormHandler.Convert(currentIlf, targetInlineForm, this.InitializationValueProvider, this.VariablesProvider);
            }
            this.Assign(targetInlineForm);
        }

        /// <inheritdoc />
        public void CopyFrom(IInlineForm sourceIlf)
        {
            // Creates a new form with the same technology name and form name for this statement's
            // robot, so the source form is never shared. sourceIlf is dereferenced and so must not
            // be null.
            var ilf = this.InlineFormHandler.Create(this.GetRobot(), sourceIlf.Technology.Name, sourceIlf.Name);
            this.InlineFormHandler.Copy(sourceIlf, ilf, this.VariablesProvider);
            this.Assign(ilf);
        }

        /// <inheritdoc />
        public void Assign(IInlineForm inlineForm)
        {
            try
            {
                // Order matters. BeginEdit comes first so the writes below are masked. In the
                // finally block the lock is released before EndEdit, and UpdateNameAndIcon runs
                // last because it re-enters GetInlineForm.
                this.BeginEdit();
                this.inlineFormAccess.EnterWriteLock();
                this.ClearCurrentInlineForm();
                if (inlineForm == null)
                {
                    // A null form means expert mode. The return still passes through the finally
                    // block, so the name and icon are refreshed.
                    this.StatementType = SplineBlockStatementType.ExpertPtpSpline;
                    return;
                }

                // A case-insensitive prefix check: a name starting with "PTP", such as
                // "PTPSPLINE", gives PtpSpline, and any other name, such as "SPLINE", gives
                // Spline.
                this.StatementType = inlineForm.Name.StartsWith("PTP", StringComparison.InvariantCultureIgnoreCase)
                    ? SplineBlockStatementType.PtpSpline
                    : SplineBlockStatementType.Spline;

                // Copies the form's parameter values onto the statement while editing, so the
                // observer ignores these writes.
                this.InlineFormHandler.Synchronize(inlineForm, this, InlineFormSynchronizationDirection.IlfToStatement);

                // One synchronization for each variable parameter of the form.
                // ClearCurrentInlineForm disposes them.
                this.currentReferenceSynchronizations.AddRange(this.CreateVariableReferenceSynchronizations(inlineForm));

                this.currentInlineForm = inlineForm;
                // Events are subscribed only after the form is fully synchronized. The four
                // subscriptions must stay paired with the unsubscriptions in
                // ClearCurrentInlineForm.
                this.currentInlineForm.PropertyChanged += this.OnInlineFormPropertyChanged;
                this.currentInlineForm.ParameterChanged += this.OnInlineFormParameterChanged;
                this.currentInlineForm.ParameterAdded += this.OnInlineFormParameterAdded;
                this.currentInlineForm.ParameterRemoved += this.OnInlineFormParameterRemoved;
            }
            finally
            {
                this.inlineFormAccess.ExitWriteLock();
                this.EndEdit();
                this.UpdateNameAndIcon();
            }
        }

        /// <inheritdoc />
        public void Update(Action updateAction)
        {
            // Rejects a null action before the editing counter is touched.
            if (updateAction == null)
            {
                throw new ArgumentNullException(nameof(updateAction));
            }

            try
            {
                // Calls nest: inner Update calls inside other edits keep IsEditing true until the
                // outermost EndEdit brings the counter back to zero.
                this.BeginEdit();
                updateAction();
            }
            finally
            {
                this.EndEdit();
            }
        }

        /// <summary>
        /// In special cases, the relation between SplineBlockInlineForm and its child motion element inline forms can get lost.
        /// This method helps to restore these relations.
        /// </summary>
        public void RefreshChildInlineFormRelations()
        {
            // Only a form that is an ISplineBlockInlineForm is repaired. Expert types, whose
            // GetInlineForm returns null, return here as well.
            if (!(this.GetInlineForm() is ISplineBlockInlineForm splineBlockInlineForm))
            {
                return;
            }

            // Collects the forms of the descendant technology statements in statement order,
            // keeping only those that are spline block elements.
            var childSplineElements = this
                .GetAllStatements()
                .OfType<ITechnologyStatement>()
                .Select(s => s.GetInlineForm())
                .OfType<ISplineBlockElement>()
                .ToArray();

            // Compares order and identity. Both lists must have the same count and the same
            // element at each position, so [a, b] against [b, a] gives false. The operands are
            // interface-typed, so != compares references.
            bool AreEqual(IList<ISplineBlockElement> list1, ICollection<ISplineBlockElement> list2)
            {
                if (list1.Count != list2.Count)
                {
                    return false;
                }

                var idx = 0;
                foreach (var i1 in list2)
                {
                    if (i1 != list1[idx])
                    {
                        return false;
                    }

                    ++idx;
                }

                return true;
            }

            // When the form's elements already match the children exactly, nothing is changed.
            if (AreEqual(childSplineElements, splineBlockInlineForm))
            {
                return;
            }

            // The form's element list is rebuilt in full from the children instead of being
            // patched.
            splineBlockInlineForm.Clear();
            foreach (var splineElement in childSplineElements)
            {
                splineBlockInlineForm.Add(splineElement);
            }
        }

        /// <inheritdoc />
        public override string ToString() => $"PathStatement: {this.DisplayName}";

        /// <inheritdoc />
        public void UpdateNameAndIcon()
        {
            // Names are refreshed only in the Created state. During loading or removal this
            // returns at once, and that also keeps it from loading a form.
            if (this.State != StatementState.Created)
            {
                return;
            }

            // Each setter compares first and skips values that have not changed, so
            // DisplayNameChanged fires only when the text really differs.
            this.ShortName = this.GetShortName();
            this.IconName = this.IsInlineFormStatement() ? this.GetInlineFormIconName() : this.GetExpertIconName();
            this.DisplayName = this.IsInlineFormStatement() ? this.GetInlineFormDisplayName() : this.GetExpertDisplayName();
        }

        /// <inheritdoc />
        protected override void OnCreated()
        {
            base.OnCreated();

            // EnsureProperties runs before UpdateNameAndIcon so that StatementType and the other
            // values exist. The observer is attached afterwards, so these initial writes never
            // reach OnPropertyChanged.
            this.EnsureProperties();

            this.UpdateNameAndIcon();
            this.observer = new StatementObserver(this);
            this.observer.PropertyChanged += this.OnPropertyChanged;
        }

        /// <inheritdoc />
        protected override void OnCloned()
        {
            // Only a clone of another SplineBlockStatement that has an inline form gets extra
            // work. Expert clones return here.
            if (!(this.OriginalStatement is SplineBlockStatement source))
            {
                return;
            }

            var ilf = source.GetInlineForm();
            if (ilf == null)
            {
                return;
            }

            // CopyFrom builds a new form and copies the values into it, so the clone does not
            // share the source's form instance.
            this.CopyFrom(ilf);
        }

        /// <inheritdoc />
        protected override void OnLoaded()
        {
            base.OnLoaded();

            // Same order as OnCreated: properties first, then names, then the observer, so the
            // defaults written by EnsureProperties are not handled as changes.
            this.EnsureProperties();

            this.UpdateNameAndIcon();
            this.observer = new StatementObserver(this);
            this.observer.PropertyChanged += this.OnPropertyChanged;
        }

        /// <inheritdoc />
        protected override void OnRemoving()
        {
            // The observer is null if the statement is removed before OnCreated or OnLoaded has
            // run.
            if (this.observer != null)
            {
                this.observer.PropertyChanged -= this.OnPropertyChanged;
                this.observer.Dispose();
            }

            // Unsubscribes from the form and disposes the variable synchronizations. After this,
            // GetInlineForm returns null in the Removing and Removed states.
            this.ClearCurrentInlineForm();
        }

        /// <summary>
        /// Creates new instance of <see cref="TechnologyStatementEnvironment"/> with default settings.
        /// </summary>
        /// <returns>The new instance.</returns>
        protected virtual ITechnologyStatementEnvironment CreateTechnologyStatementEnvironment() =>
            TechnologyStatementEnvironment.Default;

        /// <summary>
        /// Gets the supported path element types for <see cref="SplineBlockStatementType.Spline"/>.
        /// </summary>
        /// <returns>The supported path element types.</returns>
        private static IEnumerable<PathElementType> GetSupportedSplinePathElementTypes()
        {
            // A Spline block accepts only the three motion elements SLIN, SCIRC and SPL.
            yield return new PathElementType("MOTION", "SLIN");
            yield return new PathElementType("MOTION", "SCIRC");
            yield return new PathElementType("MOTION", "SPL");
        }

        /// <summary>
        /// Gets the supported path element types for <see cref="SplineBlockStatementType.PtpSpline"/>.
        /// </summary>
        /// <returns>The supported path element types.</returns>
        private static IEnumerable<PathElementType> GetSupportedPtpSplinePathElementTypes()
        {
            // A PtpSpline block accepts only SPTP motion.
            yield return new PathElementType("MOTION", "SPTP");
        }

        /// <summary>
        /// Gets the supported path element types for <see cref="SplineBlockStatementType.ExpertSpline"/>.
        /// </summary>
        /// <returns>The supported path element types.</returns>
        private static IEnumerable<PathElementType> GetSupportedExpertSplinePathElementTypes()
        {
            // Unlike the inline-form Spline list, the expert variant also allows comments, folds,
            // path triggers, stop conditions and constant velocity elements alongside expert
            // motions.
            yield return new PathElementType("COMMENT");
            yield return new PathElementType("FOLD");
            yield return new PathElementType("TRIGGER", "PATH");
            yield return new PathElementType("STOPWHEN");
            yield return new PathElementType("CONSTANTVELOCITY");
            yield return new PathElementType("EXPERTMOTION", "SLIN");
            yield return new PathElementType("EXPERTMOTION", "SCIRC");
            yield return new PathElementType("EXPERTMOTION", "SPL");
        }

        /// <summary>
        /// Gets the supported path element types for <see cref="SplineBlockStatementType.ExpertPtpSpline"/>.
        /// </summary>
        /// <returns>The supported path element types.</returns>
        private static IEnumerable<PathElementType> GetSupportedExpertPtpSplinePathElementTypes()
        {
            // The expert PTP variant has the same extra elements as expert Spline, except constant
            // velocity, and only SPTP motion.
            yield return new PathElementType("COMMENT");
            yield return new PathElementType("FOLD");
            yield return new PathElementType("TRIGGER", "PATH");
            yield return new PathElementType("STOPWHEN");
            yield return new PathElementType("EXPERTMOTION", "SPTP");
        }

        /// <summary>
        /// Checks whether the given property is one of the statement's
        /// ball joint frame data properties.
        /// </summary>
        /// <param name="propertyName">The name of the property.</param>
        /// <returns></returns>
        private static bool IsFrameDataProperty(string propertyName) =>
            propertyName == "ExpertToolIndex" ||
            propertyName == "ExpertBaseIndex" ||
            propertyName == "ExpertExternalTcp" ||
            propertyName == "ToolIndex" ||
            propertyName == "BaseIndex" ||
            propertyName == "IsExternalTcp";

        /// <summary>
        /// Gets conversion details of the current spline statement.
        /// </summary>
        private void GetPreviousFrameData(out FrameData frameData, out string frameDataName)
        {
            // Uses the loaded form's parameters when currentInlineForm is set. Otherwise the
            // null-conditional result falls back to the expert property.
            var toolIndex = this.currentInlineForm?.GetParameterValue<int>("ToolIndex") ?? this.ExpertToolIndex;
            var baseIndex = this.currentInlineForm?.GetParameterValue<int>("BaseIndex") ?? this.ExpertBaseIndex;
            var isExternalTcp = this.currentInlineForm?.GetParameterValue<bool>("IsExternalTcp") ?? this.ExpertExternalTcp;

            // Converts from 1-based storage to 0-based nullable: a tool index of 3 becomes 2, and
            // 0 becomes null.
            var tool = toolIndex != 0 ? toolIndex - 1 : (int?)null;
            var @base = baseIndex != 0 ? baseIndex - 1 : (int?)null;
            // The resulting frame data always uses BaseType.BasedOn.
            frameData = new FrameData(tool, @base, BaseType.BasedOn, isExternalTcp);

            // With a form, the name comes from its "FrameData" parameter, which is cast to a
            // variable parameter. Without one, the name is searched for in Assignments, and the
            // callers handle an empty result.
            frameDataName = this.currentInlineForm != null
                ? ((IVariableCommandParameter)this.currentInlineForm.GetParameter("FrameData")).VariableName
                : this.Assignments.FindFrameDataNameInSplineAssignments();
        }

        /// <summary>
        /// Nestable and thread-safe begin of editing.
        /// </summary>
        private void BeginEdit()
        {
            // The counter is changed atomically. IsEditing is then set as a plain write.
            Interlocked.Increment(ref this.editingCounter);
            this.IsEditing = true;
        }

        /// <summary>
        /// Nestable and thread-safe end of editing.
        /// </summary>
        private void EndEdit()
        {
            // Example: two nested BeginEdit calls give 2. The first EndEdit gives 1, so editing
            // stays on, and the second gives 0, so IsEditing becomes false.
            var editCounter = Interlocked.Decrement(ref this.editingCounter);
            this.IsEditing = editCounter > 0;
        }

        /// <summary>
        /// Converts from any spline statement to regular spline.
        /// </summary>
        /// <param name="splineBlockType">Type of the movement spline block.</param>
        /// <param name="frameDataName">Name of the previously defined frame data.</param>
        /// <param name="frameData">Previously defined frame data.</param>
        private void ConvertToSpline(MotionSplineBlockType splineBlockType, string frameDataName, FrameData frameData)
        {
            // Same form names as InitializeSpline, so Assign picks PtpSpline or Spline from the
            // name prefix.
            var inlineFormName = splineBlockType == MotionSplineBlockType.PtpSpline ? "PTPSPLINE" : "SPLINE";

            var newIlf = this.InlineFormHandler.Create(this.GetRobot(), "BasisTech", inlineFormName);
            // Coming from an expert mode there is no form to carry values from, so the new form is
            // initialized fresh. Otherwise Convert moves the old form's values into it.
            if (this.currentInlineForm == null)
            {
                this.InlineFormHandler.Initialize(newIlf, this.InitializationValueProvider, this.VariablesProvider, false);
            }
            else
            {
                this.InlineFormHandler.Convert(this.currentInlineForm, newIlf, this.InitializationValueProvider, this.VariablesProvider, false);
            }

            // Reuses the variable name found before conversion when one exists, so the existing
            // frame data variable stays referenced. The parameter value is always overwritten with
            // the previous frame data.
            var fd = (IVariableCommandParameter)newIlf.GetParameter("FrameData");
            if (!string.IsNullOrEmpty(frameDataName))
            {
                fd.VariableName = frameDataName;
            }

            fd.Value = frameData.ToKrlModelFrameData();

            // The variables the new form refers to are ensured before Assign subscribes to the
            // form.
            this.InlineFormHandler.VariablesHandler.EnsureVariables(newIlf, this.VariablesProvider);
            this.Assign(newIlf);

            // Runs after Assign, which has already set StatementType from the form name.
            // ConvertChildrenToInlineForm chooses SPTP or SLIN from that type.
            this.ConvertChildrenToInlineForm();
        }

        /// <summary>
        /// Converts child statements from expert motion to inline form motion.
        /// </summary>
        private void ConvertChildrenToInlineForm()
        {
            // Walks backwards because a replacement is inserted at the same index and the old
            // statement is then deleted. Indices below the current one are unaffected, so later
            // steps stay valid.
            for (var index = this.Statements.Count - 1; index >= 0; index--)
            {
                IStatement statement = this.Statements[index];
                switch (statement)
                {
                    case InlineFormMotionStatement inlineFormMotionStatement:
                        // Existing inline-form motions are retargeted to "BasisTech/SPTP" for
                        // PtpSpline blocks and to "BasisTech/SLIN" otherwise.
                        inlineFormMotionStatement.ConvertTo(this.StatementType == SplineBlockStatementType.PtpSpline ? "BasisTech/SPTP" : "BasisTech/SLIN");
                        break;
                    case MotionStatement motionStatement:
                        // An expert motion is replaced in place: a new inline-form motion is
                        // inserted at its index, initialized from it, and the old statement is
                        // deleted.
                        var otherStatement = this.AddStatement<InlineFormMotionStatement>(index);
                        this.ConvertToInlineFormMotionStatement(motionStatement, otherStatement);
                        this.DeleteStatement(motionStatement);
                        break;
                    default:
                        // Any other child, such as a comment, fold or trigger from an expert
                        // block, is deleted, because the inline-form types do not list those
                        // elements.
                        this.DeleteStatement(statement);
                        break;
                }
            }
        }

        /// <summary>
        /// Converts from any spline statement to expert spline.
        /// </summary>
        /// <param name="type">The new spline type.</param>
        /// <param name="frameDataName">Name of a previously defined frame data.</param>
        /// <param name="frameData">The frame data extracted from previously defined frame data.</param>
        private void ConvertToExpertSpline(MotionSplineBlockType type, string frameDataName, FrameData frameData)
        {
            try
            {
                // The edit masks the property writes below from OnPropertyChanged. The inline form
                // is cleared because expert types keep values in properties.
                this.BeginEdit();
                this.ClearCurrentInlineForm();

                var variables = this.Environment.ProgramVariableManager.GetVariables(this);

                // A new movement data variable is always created. The frame data variable is
                // reused when a name was found before conversion and created only otherwise.
                var movementDataName = InitializeHelper.CreateNewSplineMovementDataVariable(variables, type);

                // The previous frame data is written into the expert tool, base and external TCP
                // properties.
                this.SetFrameData(frameData);

                if (string.IsNullOrEmpty(frameDataName))
                {
                    frameDataName = InitializeHelper.CreateNewFrameDataVariable(variables, frameData);
                }

                this.Assignments = InitializeHelper.GetDefaultSplineAssignments(type, movementDataName, frameDataName);
            }
            finally
            {
                // EndEdit comes before the child conversion. The children are converted in the
                // finally block, so this happens even if building the variables throws.
                this.EndEdit();
                this.ConvertChildrenToExpert();
            }
        }

        /// <summary>
        /// Converts child statements from inline form motion to expert motion.
        /// </summary>
        private void ConvertChildrenToExpert()
        {
            // Backwards for the same index reason as ConvertChildrenToInlineForm. Children of
            // other kinds are kept, since expert blocks allow them.
            for (var index = this.Statements.Count - 1; index >= 0; index--)
            {
                IStatement statement = this.Statements[index];
                switch (statement)
                {
                    case MotionStatement motionStatement:
                        // Existing expert motions get Ptp for ExpertPtpSpline and Lin for any
                        // other type.
                        motionStatement.SetMotionType(this.StatementType == SplineBlockStatementType.ExpertPtpSpline ? MotionStatementType.Ptp : MotionStatementType.Lin);
                        break;
                    case InlineFormMotionStatement inlineFormMotionStatement:
                        // An inline-form motion is replaced in place by an expert motion inserted
                        // at the same index. The old statement is then deleted.
                        var otherStatement = this.AddStatement<MotionStatement>(index);
                        this.ConvertToExpertMotionStatement(inlineFormMotionStatement, otherStatement);
                        this.DeleteStatement(inlineFormMotionStatement);
                        break;
                }
            }
        }

        /// <summary>
        /// Converts source statement to <see cref="InlineFormMotionStatement"/> technology inline form.
        /// </summary>
        /// <param name="sourceStatement">Source statement.</param>
        /// <param name="targetStatement">Target statement.</param>
        private void ConvertToInlineFormMotionStatement(MotionStatement sourceStatement, InlineFormMotionStatement targetStatement)
        {
            // Ptp only for a PtpSpline block type. Lin otherwise, including when SplineBlockType
            // is null.
            var motionType = this.SplineBlockType == MotionSplineBlockType.PtpSpline
                ? MotionStatementType.Ptp
                : MotionStatementType.Lin;

            targetStatement.Initialize(motionType, kind: MotionKind.Spline, template: sourceStatement);
        }

        /// <summary>
        /// Converts source statement to expert motion statement.
        /// </summary>
        /// <param name="sourceStatement">Source statement.</param>
        /// <param name="targetStatement">Target statement.</param>
        private void ConvertToExpertMotionStatement(InlineFormMotionStatement sourceStatement, MotionStatement targetStatement)
        {
            var motionType = this.SplineBlockType == MotionSplineBlockType.PtpSpline ? MotionStatementType.Ptp : MotionStatementType.Lin;
            // The target takes the source's frame data as its template and the source's point as
            // its position.
            targetStatement.Initialize(motionType, kind: MotionKind.Spline, template: sourceStatement.ToFrameData(), position: sourceStatement.GetPoint());
        }

        /// <summary>
        /// Creates variable references synchronizations for each child and sibling statement.
        /// </summary>
        /// <param name="ilf">The inline form.</param>
        private IEnumerable<VariableReferenceSynchronization> CreateVariableReferenceSynchronizations(IInlineForm ilf)
        {
            IModuleVariables moduleVariables = null;
            foreach (var parameter in ilf.Parameters.OfType<IVariableCommandParameter>())
            {
                if (moduleVariables == null)
                {
                    moduleVariables = this.Environment.ProgramVariableManager.GetVariables(this);
                }

                // Yields one synchronization per variable parameter. The sequence is lazy, so the
                // callers' AddRange is what creates them.
                yield return new VariableReferenceSynchronization(parameter, this);
            }
        }

        /// <summary>
        /// Ensures that the current inline form has been loaded if an inline form identifier was given.
        /// </summary>
        /// <returns>True if variables have been changed, false otherwise.</returns>
        private bool EnsureLoadedInlineForm()
        {
            var variablesChanged = false;

            try
            {
                // The write lock is held for the whole load, so Assign, which also takes it,
                // cannot swap the form during loading.
                this.inlineFormAccess.EnterWriteLock();

                // Checked again under the write lock. The method returns true only when this call
                // did the load.
                if (this.currentInlineForm == null)
                {
                    this.LoadInlineForm();
                    variablesChanged = true;
                }
            }
            finally
            {
                this.inlineFormAccess.ExitWriteLock();
            }

            return variablesChanged;
        }

        /// <summary>
        /// Clears the current inline form.
        /// </summary>
        private void ClearCurrentInlineForm()
        {
            // With no form loaded, only the synchronization list is processed.
            if (this.currentInlineForm != null)
            {
                this.currentInlineForm.PropertyChanged -= this.OnInlineFormPropertyChanged;
                this.currentInlineForm.ParameterChanged -= this.OnInlineFormParameterChanged;
                this.currentInlineForm.ParameterAdded -= this.OnInlineFormParameterAdded;
                this.currentInlineForm.ParameterRemoved -= this.OnInlineFormParameterRemoved;
            }

            // Disposed before the list is cleared, so each synchronization of the old form is
            // released exactly once.
            foreach (var synchronization in this.currentReferenceSynchronizations)
            {
                synchronization.Dispose();
            }

            this.currentInlineForm = null;
            this.currentReferenceSynchronizations.Clear();
        }

        /// <summary>
        /// Ensures that all of the properties are set with correct values.
        /// </summary>
        private void EnsureProperties()
        {
            // Each call declares a property with its constraint and initial value. Every later
            // getter in this class reads these names through GetPropertyValue.
            this.EnsureProperty<int>(
                nameof(this.ExpertBaseIndex),
                PropertyConstraintType.NotNull,
                p => p.Value = 0);

            this.EnsureProperty<int>(
                nameof(this.ExpertToolIndex),
                PropertyConstraintType.NotNull,
                p => p.Value = 0);
            this.EnsureProperty<bool>(
                nameof(this.ExpertExternalTcp),
                PropertyConstraintType.NotNull,
                p => p.Value = false);

            // The allowed values are taken from the enum. The initial value is the string form of
            // ExpertPtpSpline, which matches DefaultPathType.
            this.EnsureProperty<SplineBlockStatementType>(
                nameof(this.StatementType),
                PropertyConstraintType.AllowedValues | PropertyConstraintType.NotNull,
                p =>
                {
                    p.SetAllowedValuesFromEnum<SplineBlockStatementType>();
                    p.Value = SplineBlockStatementType.ExpertPtpSpline.ToString();
                });

            this.EnsureProperty<string>(
                nameof(this.InlineFormIdentifier),
                PropertyConstraintType.NotNull,
                p => p.Value = string.Empty);

            // Blending is limited to the enum values and starts as Off, the same default the
            // ExpertBlending getter uses.
            this.EnsureProperty<BlendingParameters>(
                nameof(this.ExpertBlending),
                PropertyConstraintType.AllowedValues | PropertyConstraintType.NotNull,
                p =>
                {
                    p.SetAllowedValuesFromEnum<BlendingParameters>();
                    p.Value = BlendingParameters.Off.ToString();
                });

            this.EnsureProperty<string>(
                nameof(this.Assignments),
                PropertyConstraintType.NotNull,
                p => p.Value = string.Empty);

            this.EnsureProperty<string>(
                nameof(this.ExpertComment),
                PropertyConstraintType.NotNull,
                p => p.Value = string.Empty);

            this.EnsureProperty<string>(
                nameof(this.ExpertEndComment),
                PropertyConstraintType.NotNull,
                p => p.Value = string.Empty);

            // StatementVersion starts at 1 and is hidden from view. The getter's default of 0
            // applies only where the property is missing.
            this.EnsureProperty<int>(
                nameof(this.StatementVersion),
                PropertyConstraintType.NotNull,
                p =>
                {
                    p.Value = 1;
                    p.IsVisible = false;
                });
        }

        /// <summary>
        /// Called when a property was changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyEventArgs"/> instance containing the event data.</param>
        private void OnPropertyChanged(object sender, PropertyEventArgs e)
        {
            // Changes made while IsEditing is true are the statement's own writes and are ignored.
            // Changes other than value changes are ignored too.
            if (this.IsEditing || e.ChangeType != PropertyChangeType.Value)
            {
                return;
            }

            // A type change runs the full conversion, a new identifier swaps the inline form, and
            // new Assignments text is parsed for frame data.
            if (e.Property.Name == nameof(this.StatementType))
            {
                this.ConvertTo(this.StatementType);
            }
            else if (e.Property.Name == nameof(this.InlineFormIdentifier))
            {
                this.ConvertTo(this.InlineFormIdentifier);
            }
            else if (e.Property.Name == nameof(this.Assignments))
            {
                this.WriteFrameDataFromAssignments();
            }
            else
            {
                // Any other property is pushed into the current form. This runs inside Update so
                // the handler's writes are not handled here again.
                this.Update(() => this.InlineFormHandler.SynchronizeProperty(e.Property, this.GetInlineForm()));

                // Tool, base and external TCP changes also update names, variables and child frame
                // data.
                if (IsFrameDataProperty(e.Property.Name))
                {
                    this.SynchronizeFrameData();
                }
            }

            // Runs after every handled change, since type, form or frame data may all affect the
            // name and icon.
            this.UpdateNameAndIcon();
        }

        /// <summary>
        /// Called when an inline form's parameter has changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event data.</param>
        private void OnInlineFormParameterChanged(object sender, ParameterChangedEventArgs e)
        {
            // Ignored while editing, so changes the statement itself pushes into the form are not
            // echoed back.
            if (this.IsEditing)
            {
                return;
            }

            // Copies the changed parameter onto the matching statement property inside Update, so
            // OnPropertyChanged does not send it back.
            this.Update(() => this.InlineFormHandler.SynchronizeParameter(e.Parameter, this));

            if (IsFrameDataProperty(e.Parameter.Name))
            {
                this.SynchronizeFrameData();
            }
        }

        /// <summary>
        /// Called when an inline form's parameter has been added.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event data.</param>
        private void OnInlineFormParameterAdded(object sender, ParameterEventArgs e)
        {
            if (this.IsEditing)
            {
                return;
            }

            this.Update(() =>
            {
                // Adds a mirroring property for the new parameter, then resynchronizes positions
                // from the form to the statement.
                this.InlineFormHandler.AddParameter(e.Parameter, this, this.currentInlineForm);
                this.InlineFormHandler.SynchronizePositions(this.currentInlineForm, this, InlineFormSynchronizationDirection.IlfToStatement);
            });
        }

        /// <summary>
        /// Called when an inline form's parameter has been removed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event data.</param>
        private void OnInlineFormParameterRemoved(object sender, ParameterEventArgs e)
        {
            if (this.IsEditing)
            {
                return;
            }

            // Removal and position resync run as two separate Update calls, each masked from
            // OnPropertyChanged.
            this.Update(() => this.InlineFormHandler.RemoveParameter(e.ParameterFullName, this));
            this.Update(() =>
            {
                this.InlineFormHandler.SynchronizePositions(this.currentInlineForm, this, InlineFormSynchronizationDirection.IlfToStatement);
            });
        }

        /// <summary>
        /// Called when an inline form's property has changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">A <see cref="PropertyChangedEventArgs" /> that contains the event data.</param>
        private void OnInlineFormPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only DisplayText changes on the form affect this statement, through its display
            // name.
            if (e.PropertyName == nameof(IInlineForm.DisplayText))
            {
                this.UpdateNameAndIcon();
            }
        }

        /// <summary>
        /// Gets the display name for spline statements. It can cause variable access.
        /// </summary>
        private string GetInlineFormDisplayName()
        {
            // Outside the Created state the form is not touched. The label is PtpSplineBlock when
            // the block type is PtpSpline or null, and SplineBlock otherwise.
            if (this.State != StatementState.Created)
            {
                return (this.SplineBlockType ?? MotionSplineBlockType.PtpSpline) == MotionSplineBlockType.PtpSpline
                    ? Resources.PtpSplineBlock : Resources.SplineBlock;
            }

            var inlineForm = this.GetInlineForm();
            // Without a form, the result is the identifier followed by the NotAvailable resource
            // text in brackets. Otherwise it is the form's DisplayText.
            return inlineForm == null ? this.InlineFormIdentifier + $" [{Resources.NotAvailable}]" : inlineForm.DisplayText;
        }

        /// <summary>
        /// Gets the display name for spline expert statements.
        /// </summary>
        private string GetExpertDisplayName()
        {
            // Off adds nothing, and On adds the Blending resource in parentheses. Any other value
            // adds its enum name in parentheses.
            string GetBlendingDescription() =>
                this.ExpertBlending == BlendingParameters.Off
                    ? string.Empty
                    : this.ExpertBlending == BlendingParameters.On
                        ? $" ({Resources.Blending})"
                        : $" ({Enum.GetName(typeof(BlendingParameters), this.ExpertBlending)})";

            // Only reached for non-inline-form types. A value outside the two expert types falls
            // back to the enum's name.
            switch (this.StatementType)
            {
                case SplineBlockStatementType.ExpertSpline:
                    return $"{Resources.SplineBlock}{GetBlendingDescription()}";
                case SplineBlockStatementType.ExpertPtpSpline:
                    return $"{Resources.PtpSplineBlock}{GetBlendingDescription()}";
                default:
                    return this.StatementType.ToString();
            }
        }

        /// <summary>
        /// Gets the image source for icon property of <see cref="SplineBlockStatement"/> with inline form.
        /// </summary>
        /// <returns>Returns the image source as string.</returns>
        /// <remarks>Can cause variable access.</remarks>
        private string GetInlineFormIconName()
        {
            // Outside the Created state the default icon is chosen without loading the form.
            if (this.State != StatementState.Created)
            {
                return (this.SplineBlockType ?? MotionSplineBlockType.PtpSpline) == MotionSplineBlockType.PtpSpline
                    ? IconNames.PtpSplineBlockStatementIcon : IconNames.SplineBlockStatementIcon;
            }

            // The form's "IconName" parameter wins when it is non-empty. The fallback lambda
            // yields an empty string when the parameter is missing.
            var iconName = this.GetInlineForm()?.GetParameterValue<string>("IconName", p => string.Empty);
            if (!string.IsNullOrEmpty(iconName))
            {
                return iconName;
            }

            return (this.SplineBlockType ?? MotionSplineBlockType.PtpSpline) == MotionSplineBlockType.PtpSpline
                ? IconNames.PtpSplineBlockStatementIcon : IconNames.SplineBlockStatementIcon;
        }

        /// <summary>
        ///  Gets the display name for spline statements.
        /// </summary>
        private string GetShortName()
        {
            // Each of the four types has its own resource name. An undefined value shows its enum
            // name.
            switch (this.StatementType)
            {
                case SplineBlockStatementType.Spline:
                    return Resources.SplineBlock;
                case SplineBlockStatementType.PtpSpline:
                    return Resources.PtpSplineBlock;
                case SplineBlockStatementType.ExpertSpline:
                    return Resources.SplineBlockExpert;
                case SplineBlockStatementType.ExpertPtpSpline:
                    return Resources.PtpSplineBlockExpert;
                default:
                    return this.StatementType.ToString();
            }
        }

        /// <summary>
        ///  Gets the icon name for statements of spline expert type.
        /// </summary>
        private string GetExpertIconName()
        {
            // The expert types have dedicated icons. Any other type gets the plain spline block
            // icon.
            switch (this.StatementType)
            {
                case SplineBlockStatementType.ExpertSpline:
                    return IconNames.SplineBlockExpertStatementIcon;
                case SplineBlockStatementType.ExpertPtpSpline:
                    return IconNames.PtpSplineBlockExpertStatementIcon;
                default:
                    return IconNames.SplineBlockStatementIcon;
            }
        }

        /// <summary>
        /// Synchronizes frame data from properties or parameters to the variables
        /// and sub-statements.
        /// </summary>
        private void SynchronizeFrameData()
        {
            // In inline-form mode, the names of the tool and base found through CurrentTool and
            // CurrentBase are written into "ToolName" and "BaseName", but only if the form has
            // those parameters.
            if (this.IsInlineFormStatement())
            {
                var ilf = this.GetInlineForm();
                if (ilf.ContainsParameter("ToolName"))
                {
                    ilf.SetParameterValue("ToolName", this.CurrentTool?.Name ?? string.Empty);
                }

                if (ilf.ContainsParameter("BaseName"))
                {
                    ilf.SetParameterValue("BaseName", this.CurrentBase?.Name ?? string.Empty);
                }
            }
            else if (this.Assignments.GetFrameDataVariableFromSplineAssignments(this.Environment.ProgramVariableManager.GetVariables(this)) is IVariable frameDataVariable)
            {
                frameDataVariable.Value = this.ToFrameData().ToKrlModelFrameData();
            }

            // Children get the new frame data in both modes.
            this.UpdateChildFrameData();
        }

        /// <summary>
        /// Extracts frame data from the spline assignments and writes it to the statement properties.
        /// Updates child statements.
        /// </summary>
        private void WriteFrameDataFromAssignments()
        {
            // Runs inside Update, so the property writes from SetFrameData do not reach
            // OnPropertyChanged and trigger SynchronizeFrameData, which would write back into the
            // variable.
            this.Update(() =>
            {
                // FrameData.World is used when no frame data can be taken from the assignments.
                var frameData = this.Assignments.GetFrameDataFromSplineAssignments(this.Environment.ProgramVariableManager.GetVariables(this)) ?? FrameData.World;
                this.SetFrameData(frameData);

                this.UpdateChildFrameData();
            });
        }

        /// <summary>
        /// Updates the frame data of child statements.
        /// </summary>
        private void UpdateChildFrameData()
        {
            // One frame data value is computed once and applied to every statement from
            // GetAllStatements that implements ILanviTixFrameDataStatement.
            var frameData = this.ToFrameData();
            foreach (var statement in this.GetAllStatements().OfType<ILanviTixFrameDataStatement>())
            {
                statement.SetFrameData(frameData);
            }
        }

        /// <summary>
        /// Loads an inline form based on the <see cref="InlineFormIdentifier" />.
        /// </summary>
        /// <exception cref="InvalidOperationException">Access is not allowed when current state is loading or inline form is already initialized.</exception>
        private void LoadInlineForm()
        {
            // Loading is refused during layout loading. LoadingCompleted calls GetInlineForm once
            // loading has finished.
            if (this.State == StatementState.Loading)
            {
                throw new InvalidOperationException("Access to inline form is not allowed when layout is loading.");
            }

            // Precondition: EnsureLoadedInlineForm calls this only after finding no form while
            // holding the write lock.
            if (this.currentInlineForm != null)
            {
                throw new InvalidOperationException("Inline form already initialized.");
            }

            try
            {
                this.BeginEdit();
                this.ClearCurrentInlineForm();

                // If the identifier cannot be created, a NotAvailableInlineForm placeholder keeps
                // the identifier.
                IInlineForm newIlf = this.InlineFormHandler.Create(this.GetRobot(), this.InlineFormIdentifier, true) ??
                    new NotAvailableInlineForm(this.InlineFormIdentifier);

                // The form first receives the values stored on the statement. The synchronizations
                // are created next, and the form's parameters are then written back to the
                // statement. All of this happens while editing, so none of it reaches the
                // handlers.
                this.InlineFormHandler.Synchronize(newIlf, this, InlineFormSynchronizationDirection.StatementToIlf);

                this.currentReferenceSynchronizations.AddRange(this.CreateVariableReferenceSynchronizations(newIlf));

                this.InlineFormHandler.Synchronize(newIlf, this, InlineFormSynchronizationDirection.IlfToStatement);

                // Events are subscribed last, so the synchronization writes above are not handled
                // as parameter changes.
                this.currentInlineForm = newIlf;
                this.currentInlineForm.PropertyChanged += this.OnInlineFormPropertyChanged;
                this.currentInlineForm.ParameterChanged += this.OnInlineFormParameterChanged;
                this.currentInlineForm.ParameterAdded += this.OnInlineFormParameterAdded;
                this.currentInlineForm.ParameterRemoved += this.OnInlineFormParameterRemoved;
            }
            finally
            {
                this.EndEdit();
            }
        }

        /// <summary>
        /// Determines if the given <see cref="StatementType"/> is based on an inline form.
        /// </summary>
        private bool IsInlineFormStatement() =>
            this.StatementType == SplineBlockStatementType.Spline ||
            this.StatementType == SplineBlockStatementType.PtpSpline;

        /// <summary>
        /// For each parameter of the given form, removes the statement property with the same name,
        /// inside Update so OnPropertyChanged does not handle the removals. A null form does
        /// nothing.
        /// </summary>
        private void RemoveIlfParameters(IInlineForm currentIlf)
        {
            if (currentIlf == null)
            {
                return;
            }

            this.Update(() =>
            {
                foreach (ICommandParameter commandParameter in currentIlf.Parameters)
                {
                    this.RemoveProperty(commandParameter.Name);
                }
            });
        }

        #endregion
    }
}
