/*
 * Keeps a program statement and its inline form, a parameterised form object made by the
 * technology environment's inline form handler, in step with each other. The form is either loaded
 * lazily by GetInlineForm under a reader/writer lock or replaced through Assign, which Initialize,
 * ConvertTo and CopyFrom reach. Both paths detach the old form, run the handler's synchronization
 * and subscribe to the new form's events. After that, statement property changes reach the form
 * through OnPropertyChanged and form parameter changes reach the statement through the parameter
 * handlers. A shared edit counter, raised by Update, BeginEdit and EndEdit, makes each side ignore
 * the echoes of writes the other side is making. Short name, icon and display name are recomputed
 * from the form when it is loaded, assigned, or its display text changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Programs.Observer;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Programming.TechnologyCore.Properties;
using LanviTix.Properties;
using LanviTix.Utils.Utilities;
using BelneVel.Krl2.DataModel;
using TelveVo.Create3D;
using Landalia.TechnologyCore;

namespace LanviTix.Programming.TechnologyCore.Statements
{
    /// <summary>
    /// The state gates the form: it is unreachable in the Created and Deleted states, must not be
    /// loaded while Loading, and names are only derived when Ready.
    /// </summary>
    public class InlineFormStatement : LanviTixStatement, ICustomDisplayName, ICustomIcon, IPropertyBoxProvider, ITechnologyStatement
    {
        public InlineFormStatement()
        {
            // NoRecursion forbids a thread from re-entering this lock, so UpdateNameAndIcon, which
            // calls GetInlineForm, runs only after the lock is released. Entering the write lock
            // while holding the upgradeable read lock counts as an upgrade, which NoRecursion
            // still permits.
            this.inlineFormAccess = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
            this.currentInlineForm = null;
            currentReferenceSynchronizations = new List<VariableReferenceSynchronization>(0);
            editingCounter = 0;
            IsEditing = false;
        }

        public event EventHandler DisplayNameChanged;

        public string DisplayName
        {
            get
            {
                return this.GetPropertyValue("DisplayName", string.Empty);
            }

            // Private setter fed by UpdateNameAndIcon. The write goes through Update so
            // OnPropertyChanged sees IsEditing and does not push this derived value back into the
            // inline form.
            private set
            {
                if (DisplayName == value)
                {
                    return;
                }
                // Setting the DisplayText to the exact same value will clear it, thus try to avoid this
                Update(() => this.SetPropertyValue("DisplayName", value));
                // Raised only when the stored value really changed, because of the early return
                // above.
                DisplayNameChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public string IconName
        {
            get
            {
                return this.GetPropertyValue("icon", string.Empty);
            }

            // Stores the path from IconsHelper.GetAdjustedIconPath for the form's type, not the
            // raw value. The write is wrapped in Update for the same echo reason as DisplayName.
            private set
            {
                if (IconName == value)
                {
                    return;
                }
                Update(() => this.SetPropertyValue("icon",
                    IconsHelper.GetAdjustedIconPath(value, InlineForm?.GetType()), false));
            }
        }

        /// <summary>
        /// Forces the lazy load once loading has finished, since LoadInlineForm refuses to run
        /// while the state is Loading.
        /// </summary>
        public void LoadingCompleted()
        {
            GetInlineForm(); // ensure that the inline form of the statement is loaded
        }

        public ILanviTixPathStatement ParentPath
        {
            get
            {
                return this.GetParent<ILanviTixPathStatement>();
            }
        }
        
        public PathElementType ElementType
        {
            get
            {
                // Only the identifier BasisTech/Comment, compared ignoring case so that
                // basistech/COMMENT matches too, maps to a COMMENT element. Every other statement
                // gets null.
                if ("BasisTech/Comment".Equals(InlineFormIdentifier, StringComparison.InvariantCultureIgnoreCase))
                {
                    return new PathElementType("COMMENT");
                }
                return null;
            }
        }
        
        public IPropertyBox GetProperties()
        {
            // Each call builds a new box, and each box stays subscribed to a property monitor on
            // this statement until it is disposed.
            return new InlineFormStatementProperties(this);
        }

        public ITechnologyManager TechnologyManager
        {
            get { return TechnologyEnvironment.TechnologyManager; }
        }

        /// <summary>
        /// Returns null in the Created or Deleted state and when InlineFormIdentifier is empty.
        /// Otherwise it loads the form on first use and then returns the cached instance.
        /// </summary>
        public IInlineForm GetInlineForm()
        {
            if (State == StatementState.Created || State == StatementState.Deleted)
            {
                return null;
            }
            // Set only when this call performed the load, so names are refreshed once per load
            // rather than on every read.
            bool updateText = false;
            // allow multiple concurrent read access
            this.inlineFormAccess.EnterUpgradeableReadLock();
            try
            {
                // Only a caller that finds no cached form and a non-empty identifier loads. Later
                // calls return the cached form without taking the write lock.
                if (this.currentInlineForm == null && !string.IsNullOrEmpty(InlineFormIdentifier))
                {
                    // initialize ilf only on demand, allow only one writer
                    updateText = this.EnsureLoadedInlineForm();
                }
                return this.currentInlineForm;
            }
            finally
            {
                this.inlineFormAccess.ExitUpgradeableReadLock();
                // The refresh runs after the lock is released because UpdateNameAndIcon calls
                // GetInlineForm again, and re-entering the lock would throw. The nested call finds
                // the form loaded, so it does not refresh again.
                if (updateText)
                {
                    this.UpdateNameAndIcon();
                }
            }
        }

        public ITechnologyStatementEnvironment TechnologyEnvironment
        {
            // Created lazily through the virtual factory. Assigning null makes the next read
            // create the default again.
            get { return technologyEnvironment ?? (technologyEnvironment = CreateTechnologyStatementEnvironment()); }
            set { technologyEnvironment = value; }
        }

        /// <summary>
        /// Increments with each statement change to distinguish different old statements.
        /// </summary>
        public int StatementVersion
        {
            get
            {
                return this.GetPropertyValue("StatementVersion", 0);
            }

            private set
            {
                this.SetPropertyValue("StatementVersion", value);
            }
        }

        /// <summary>
        /// True while editingCounter is above zero. The counter belongs to the instance rather than
        /// to a thread, so an edit on one thread also suppresses synchronization events raised on
        /// another.
        /// </summary>
        public bool IsEditing { get; private set; }

        public IInlineForm InlineForm
        {
            get { return GetInlineForm(); }
        }

        /// <summary>
        /// A value change seen by OnPropertyChanged converts the statement to the form with the new
        /// identifier.
        /// </summary>
        public string InlineFormIdentifier
        {
            get { return this.GetPropertyValue("InlineFormIdentifier", string.Empty); }
            set { this.SetPropertyValue("InlineFormIdentifier", value); }
        }

        /// <summary>
        /// Maps to the statement's Name. The setter skips equal values and writes through Update so
        /// the change is not echoed into the form.
        /// </summary>
        public string ShortName
        {
            get
            {
                return Name;
            }

            private set
            {
                if (Name == value)
                {
                    return;
                }
                Update(() => Name = value);
            }
        }

        #region protected functions

        protected virtual ITechnologyStatementEnvironment CreateTechnologyStatementEnvironment()
        {
            return TechnologyStatementEnvironment.Default;
        }

        /// <summary>
        /// Declares the read-only identifier, empty by default, and a hidden StatementVersion
        /// starting at 1. It derives names and only then attaches the observer, so these initial
        /// writes never reach OnPropertyChanged.
        /// </summary>
        protected override void OnCreated()
        {
            base.OnCreated();
            this.EnsureProperty<string>("InlineFormIdentifier", PropertyConstraintType.ReadOnly, p => p.Value = string.Empty);
            this.EnsureProperty<int>("StatementVersion", PropertyConstraintType.ReadOnly,
                p =>
                {
                    p.Value = 1;
                    p.IsVisible = false;
                });
            this.UpdateNameAndIcon();

            observer = new StatementObserver(this);
            observer.PropertyChanged += OnPropertyChanged;
        }

        protected override void OnCloned()
        {
            // We have to call Assign explicitly for statements that are addititions of existing ones (e.g. clones, imports).
            // This is because only updates on the statement are triggering the synchronizations.
            InlineFormStatement source = this.OriginalStatement as InlineFormStatement;
            if (source == null)
            {
                // Handles cases in which the statement was not cloned from an InlineFormStatement
                return;
            }
            // Reading the source form may load it lazily. A source with an empty identifier, or
            // one in the Created or Deleted state, yields null here.
            IInlineForm sourceIlf = source.GetInlineForm();
            if (sourceIlf == null)
            {
                // Handles cases in which the source statement does not have element information
                return;
            }
            // CopyFrom creates a separate form from the source's technology and form name, copies
            // the values into it and assigns it.
            CopyFrom(sourceIlf);
        }

        protected override void OnLoaded()
        {
            base.OnLoaded();
            this.UpdateNameAndIcon();

            // The observer is attached after the base load and the name refresh, matching
            // OnCreated.
            observer = new StatementObserver(this);
            observer.PropertyChanged += OnPropertyChanged;
        }

        protected override void OnRemoving()
        {
            // The handler is unsubscribed before the observer is disposed. The form is then
            // dropped and its reference synchronizations disposed.
            if (observer != null)
            {
                observer.PropertyChanged -= OnPropertyChanged;
                observer.Dispose();
            }
            this.ClearCurrentInlineForm();
        }

        #endregion

        #region private functions

        private void BeginEdit()
        {
            Interlocked.Increment(ref editingCounter);
            IsEditing = true;
        }

        private void EndEdit()
        {
            // Interlocked keeps the count correct under concurrent edits. Nested edits, for
            // example Update inside LoadInlineForm, take it from 1 to 2 and back to 1, so
            // IsEditing stays true until the outermost edit ends.
            int counterValue = Interlocked.Decrement(ref editingCounter);
            IsEditing = counterValue > 0;
        }

        /// <summary>
        /// Lazy iterator that yields one synchronization per variable parameter of the form.
        /// Nothing runs until AddRange enumerates it, and a form with no variable parameters yields
        /// none and never queries the variable manager.
        /// </summary>
        private IEnumerable<VariableReferenceSynchronization> CreateVariableReferenceSynchronizations(IInlineForm ilf)
        {
            IModuleVariables variables = null;
            foreach (IVariableCommandParameter varParam in ilf.Parameters.OfType<IVariableCommandParameter>())
            {
                if (variables == null)
                {
                    // Create a snapshot of the current program variables. For this purpose use statement rather than instance as the statement
                    // is not invalidated when the synchronization itself changes the instance of the program variables.
                    variables = Environment.ProgramVariableManager.GetVariables(this);
                }

                yield return new VariableReferenceSynchronization(varParam, this);
            }            
        }
       
        /// <summary>
        /// Ensures that the inline form of the instruction is loaded and synchronized. Throws if called in the StatementState.Loading state.
        /// </summary>
        private bool EnsureLoadedInlineForm()
        {
            // Returns true only if this call loaded the form, which tells GetInlineForm to refresh
            // names after releasing its lock.
            bool updateText = false;
            try
            {
                // Reached only while GetInlineForm holds the upgradeable read lock, so this is an
                // upgrade.
                this.inlineFormAccess.EnterWriteLock();
                // between releasing the read and acquiring the write lock another thread could have initialized the ilf.
                if (this.currentInlineForm == null)
                {
                    this.LoadInlineForm();
                    updateText = true;
                }
            }
            finally
            {
                this.inlineFormAccess.ExitWriteLock();
            }

            return updateText;
        }

        /// <summary>
        /// Clears the current inline form if it exists.
        /// </summary>
        private void ClearCurrentInlineForm()
        {
            // remove property synchronizations
            if (this.currentInlineForm != null)
            {
                this.currentInlineForm.PropertyChanged -=
                    this.OnInlineFormPropertyChanged;
                // detach from parameter events
                this.currentInlineForm.ParameterChanged -=
                    this.OnInlineFormParameterChanged;
                this.currentInlineForm.ParameterAdded -=
                    this.OnInlineFormParameterAdded;
                this.currentInlineForm.ParameterRemoved -=
                    this.OnInlineFormParameterRemoved;
            }
            // Runs whether or not a form is set, so reference synchronizations are disposed in
            // either case. The list is then emptied and reused.
            foreach (VariableReferenceSynchronization synchronization in currentReferenceSynchronizations)
            {
                synchronization.Dispose();
            }
            this.currentInlineForm = null;
            currentReferenceSynchronizations.Clear();
        }

        private void UpdateNameAndIcon()
        {
            // Names are derived only in the Ready state. In any other state the stored names stay
            // as they are.
            if (State != StatementState.Ready)
            {
                return;
            }

            string shortName;
            if (State == StatementState.Ready)
            {
                // Uses the form's name and falls back to the identifier when no form is available.
                // GetInlineForm may load the form here.
                shortName = GetInlineForm()?.Name ?? InlineFormIdentifier;
            }
            else
            {
                // Since the initializing is problematic lets leave it for now
                shortName = InlineFormIdentifier;
            }
            // Each setter returns early on an unchanged value, so repeated refreshes, such as the
            // nested one triggered by a load, do not raise DisplayNameChanged again.
            ShortName = shortName;
            IconName = GetInlineFormIconName();
            DisplayName = GetInlineFormDisplayName();
        }

        private string GetInlineFormIconName()
        {
            if (State != StatementState.Ready)
            {
                return @"Statement/InlineForms";
            }

            IInlineForm currentInlineForm = GetInlineForm();
            if (currentInlineForm != null)
            {
                return currentInlineForm.GetIconName();
            }

            // Reached in the Ready state when GetInlineForm gives null, for example with an empty
            // identifier.
            return @"Statement/NotSpecifiedInlineForm";
        }

        private string GetInlineFormDisplayName()
        {
            if (State != StatementState.Ready)
            {
                return InlineFormIdentifier;
            }

            IInlineForm currentInlineForm = GetInlineForm();
            if (currentInlineForm != null)
            {
                return currentInlineForm.DisplayText;
            }

            // Shown in the Ready state when no form exists, for example when the identifier is
            // empty.
            return "[" + Resources.NoInlineFormSpecified + "]";
        }

        /// <summary>
        /// Initializes the statement from the inline form. If no inline form name is set the old statement text is kept.
        /// </summary>
        private void LoadInlineForm()
        {
            if (State == StatementState.Loading)
            {
                throw new InvalidOperationException("Access to inline form is not allowed when layout is loading.");
            }
            if (this.currentInlineForm != null)
            {
                // this should never happen
                throw new InvalidOperationException("Inline form already initialized.");
            }
            // assume that the property change comes from the statement itself -> synchronize everything between both representations
            try
            {
                // The edit counter is raised so property writes from the synchronizations below
                // are not echoed back by OnPropertyChanged.
                BeginEdit();

                // currentInlineForm is null at this point, so this only disposes leftover
                // reference synchronizations.
                this.ClearCurrentInlineForm(); // clean-up old variable synchronizations and property events
                // An unresolved identifier yields a NotAvailableInlineForm placeholder, so a null
                // from Create does not leave the cache empty and trigger a reload on every read.
                IInlineForm ilf = this.InlineFormHandler.Create(this.GetRobot(), InlineFormIdentifier, true) ??
                                  new NotAvailableInlineForm(InlineFormIdentifier);
                // The statement's stored values are pushed into the new form first, and the form's
                // resulting state is then written back to the statement.
                this.InlineFormHandler.Synchronize(ilf, this, InlineFormSynchronizationDirection.StatementToIlf);
                this.InlineFormHandler.Synchronize(ilf, this, InlineFormSynchronizationDirection.IlfToStatement);
                // put synchronizations in place
                currentReferenceSynchronizations.AddRange(CreateVariableReferenceSynchronizations(ilf));
                // The form is cached and subscribed only after synchronization, so events it
                // raised during synchronization reached none of this statement's handlers.
                this.currentInlineForm = ilf;
                this.currentInlineForm.PropertyChanged += this.OnInlineFormPropertyChanged;
                this.currentInlineForm.ParameterChanged += this.OnInlineFormParameterChanged;
                this.currentInlineForm.ParameterAdded += this.OnInlineFormParameterAdded;
                this.currentInlineForm.ParameterRemoved += this.OnInlineFormParameterRemoved;
            }
            finally
            {
                EndEdit();
            }
        }

        private void OnInlineFormParameterRemoved(object sender, ParameterEventArgs e)
        {
            // Ignored while an edit runs, since such changes come from synchronizing in the other
            // direction. Otherwise the removal is applied inside Update, so the resulting property
            // change is not sent back to the form.
            if (IsEditing)
            {
                return;
            }
            Update(() => InlineFormHandler.RemoveParameter(e.ParameterFullName, this));
        }

        private void OnInlineFormParameterAdded(object sender, ParameterEventArgs e)
        {
            if (IsEditing)
            {
                return;
            }
            // The added parameter is written into the statement inside Update, so
            // OnPropertyChanged ignores the resulting property change.
            Update(() => this.InlineFormHandler.SynchronizeParameter(e.Parameter, this));
        }

        private void OnInlineFormParameterChanged(object sender, ParameterChangedEventArgs e)
        {
            if (IsEditing)
            {
                return;
            }
            // Same echo guard as for added parameters. Only the changed parameter is synchronized.
            Update(() => this.InlineFormHandler.SynchronizeParameter(e.Parameter, this));
        }

        private void OnInlineFormPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a DisplayText change refreshes names. This handler is not gated by IsEditing.
            if (e.PropertyName == "DisplayText")
            {
                this.UpdateNameAndIcon();
            }
        }

        private void OnPropertyChanged(object sender, PropertyEventArgs e)
        {
            // Skips changes made during an edit and every change type other than ValueChanged.
            if (IsEditing || e.ChangeType != PropertyChangeType.ValueChanged)
            {
                return;
            }
            // Pushes the changed property into the current form. GetInlineForm may load the form
            // first.
            Update(() => this.InlineFormHandler.SynchronizeProperty(e.Property, this.GetInlineForm()));

            if (e.Property.Name == "InlineFormIdentifier")
            {
                // Runs outside Update, so ConvertTo opens its own edit scopes through Update and
                // Assign.
                ConvertTo(InlineFormIdentifier);
            }
        }

        /// <summary>
        /// Removes the statement property named after each parameter of the given form, so the old
        /// form's values do not remain after a conversion. A null form does nothing.
        /// </summary>
        private void RemoveIlfParameters(IInlineForm currentIlf)
        {
            if (currentIlf == null)
            {
                return;
            }
            Update(() =>
            {
                foreach (ICommandParameter parameter in currentIlf.Parameters)
                {
                    this.RemoveProperty(parameter.Name);
                }
            });
        }

        private IInlineFormHandler InlineFormHandler
        {
            get { return TechnologyEnvironment.InlineFormHandler; }
        }

        private IInlineFormInitializationValueProvider InitializationValueProvider
        {
            // A provider is obtained from ForStatement(this) on every access, here and for
            // VariablesProvider below.
            get { return InlineFormInitializationValueProvider.ForStatement(this); }
        }

        private IInlineFormVariablesProvider VariablesProvider
        {
            get { return InlineFormVariablesProvider.ForStatement(this); }
        }

        #endregion

        #region public functions

        /// <summary>
        /// A null form skips initialization and goes to Assign, which leaves the statement without
        /// a form until GetInlineForm loads one from the identifier.
        /// </summary>
        public void Initialize(IInlineForm inlineForm)
        {
            if (inlineForm != null)
            {
                this.InlineFormHandler.Initialize(inlineForm, this.InitializationValueProvider, this.VariablesProvider, true);
            }
            Assign(inlineForm);
        }

        public void ConvertTo(string inlineFormIdentifier)
        {
            if (string.IsNullOrEmpty(inlineFormIdentifier))
            {
                // A null or empty identifier ends in Initialize(null), which removes the current
                // parameters and clears the form.
                ConvertTo((IInlineForm)null);
            }
            else
            {
                IInlineForm targetInlineForm = InlineFormHandler.Create(this.GetRobot(), inlineFormIdentifier, true) ??
                                               new NotAvailableInlineForm(inlineFormIdentifier);
                ConvertTo(targetInlineForm);
            }
        }

        /// <summary>
        /// Example: converting from loaded form A to form B removes A's parameter properties, lets
        /// the handler carry A's values into B, then assigns B. With no current form or a null
        /// target, the target is initialized fresh and assigned instead.
        /// </summary>
        public void ConvertTo(IInlineForm targetInlineForm)
        {
            IInlineForm currentIlf = this.GetInlineForm();
            this.RemoveIlfParameters(currentIlf);

            // In case that the current instruction is incomplete, we can start with a 'fresh' instruction
            if (currentIlf == null || targetInlineForm == null)
            {
                Initialize(targetInlineForm);
            }
            else
            {
                InlineFormHandler.Convert(currentIlf, targetInlineForm, this.InitializationValueProvider, this.VariablesProvider,
                    true);
                Assign(targetInlineForm);
            }
        }

        public void CopyFrom(IInlineForm sourceIlf)
        {
            // sourceIlf must not be null, since its Technology is read directly. A separate form
            // is created from its technology and form name, and the values are then copied into
            // it.
            IInlineForm currentIlf = InlineFormHandler.Create(this.GetRobot(), sourceIlf.Technology.Name, sourceIlf.Name);
            InlineFormHandler.Copy(sourceIlf, currentIlf, this.VariablesProvider, true);
            Assign(currentIlf);
        }

        public void Assign(IInlineForm inlineForm)
        {
            // We need to write inline form and synchronization atomically to avoid
            // initial GetInlineForm calls that need the synchronization to run ahead.
            try
            {
                // BeginEdit comes before the lock so that synchronization writes below are ignored
                // by OnPropertyChanged. That handler would otherwise call GetInlineForm and try to
                // enter the lock this thread already holds.
                this.BeginEdit();
                this.inlineFormAccess.EnterWriteLock();
                this.ClearCurrentInlineForm(); // clean-up old variable synchronizations and property events

                // A null form leaves currentInlineForm null after the clear. The next
                // GetInlineForm call then loads from the identifier again if it is non-empty.
                if (inlineForm != null)
                {
                    // synchronize new inline form
                    InlineFormHandler.Synchronize(inlineForm, this, InlineFormSynchronizationDirection.IlfToStatement);

                    // put synchronizations in place
                    currentReferenceSynchronizations.AddRange(CreateVariableReferenceSynchronizations(inlineForm));

                    this.currentInlineForm = inlineForm;
                    this.currentInlineForm.PropertyChanged += this.OnInlineFormPropertyChanged;
                    this.currentInlineForm.ParameterChanged += this.OnInlineFormParameterChanged;
                    this.currentInlineForm.ParameterAdded += this.OnInlineFormParameterAdded;
                    this.currentInlineForm.ParameterRemoved += this.OnInlineFormParameterRemoved;
                }
            }
            finally
            {
                this.inlineFormAccess.ExitWriteLock();
                EndEdit();
                // Names are refreshed only after the lock is released and the edit closed, because
                // UpdateNameAndIcon calls GetInlineForm and writes properties through Update.
                UpdateNameAndIcon();
            }
        }


        /// <summary>
        /// Runs the action in an edit scope so the changes it causes are ignored by the statement
        /// and form handlers. The scope closes even if the action throws, and a null action throws
        /// ArgumentNullException.
        /// </summary>
        public void Update(Action updateAction)
        {
            if (updateAction == null)
            {
                throw new ArgumentNullException(nameof(updateAction));
            }
            try
            {
                BeginEdit();
                updateAction();
            }
            finally
            {
                EndEdit();
            }
        }

        #endregion

        public override string ToString()
        {
            return "InlineFormStatement: " + DisplayName;
        }

        /// <summary>
        /// Guards currentInlineForm: reads use the upgradeable mode and loading or assigning uses
        /// the write mode.
        /// </summary>
        private readonly ReaderWriterLockSlim inlineFormAccess;
        /// <summary>
        /// Owned by this statement and disposed and emptied whenever the form is cleared or
        /// replaced.
        /// </summary>
        private readonly List<VariableReferenceSynchronization> currentReferenceSynchronizations;

        private IInlineForm currentInlineForm;
        private StatementObserver observer;
        /// <summary>
        /// Counts open edit scopes and is changed only through Interlocked.
        /// </summary>
        private int editingCounter;
        private ITechnologyStatementEnvironment technologyEnvironment;
        
    }
}
