/*
 * Implements a program-editor scope statement that groups statements and exposes its position
 * statements as an ordered list, with index-based and bulk property access. It reports changes in
 * the statements it contains through its own events. The constructor hooks this scope's add,
 * removing, removed and move events, so each added or moved-in statement gets property, container
 * and transformation listeners, and spline blocks get the same scope listeners one level deeper.
 * Property, transformation and statement-list notifications fire at once while BatchLevel is zero
 * and are queued otherwise; the bulk setters wrap their loops in BeginBatchUpdate and
 * EndBatchUpdate, so the outermost EndBatchUpdate releases one combined notification per event.
 * SetStatement adds reactive subscriptions for Tool and Base changes and keeps the display name up
 * to date from title, tool, base, position count and external joint count, and OnRemove disposes
 * those subscriptions.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Text;
using System.Threading.Tasks;

using Caliburn.Micro;

using TelveVo.Create3D;
using TelveVo.UX.Shared;

using LanviTix.Programming.Statements;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Programs.Observer;
using LanviTix.ProgrammingCore.Statements;

using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.LandaliaStatementInterfaces;
using UX.LanviTix.ProcessLayer.Shared;
using UX.LanviTix.ProcessLayer.Shared.Enums;
using UX.LanviTix.ProcessLayer.Shared.Extensions;
using UX.LanviTix.ProcessLayer.Shared.Utilities;

using UX.LanviTix.ProcessLayer.Common.General.Extensions;
using UX.LanviTix.ProcessLayer.Common.General.Properties;

namespace UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.EnhancedCustomScopeStatement
{
    /// <summary>
    /// A Scope Statement. Can contain subroutines (additonal statements).
    /// The title can be (re)defined in the property container.
    /// </summary>
    public class EnhancedCustomScopeStatement : EnhancedCustomScopeStatementBase, IProcessApplicationStatement, IApproachAxis, IEnhancedCustomScopeStatement
    {
        #region Events

        /// <summary>
        /// gets triggered when <see cref="IPositionFrame"/> of the first <see cref="IPositionStatement"/> changed
        /// </summary>
        public event EventHandler PositionToApproachChanged;

        /// <summary>
        /// gets triggered when <see cref="IPositionFrame"/> of the last <see cref="IPositionStatement"/> changed
        /// </summary>
        public event EventHandler PostitionToDepartFromChanged;

        /// <summary>
        /// gets triggered when a property of either this or a contained statement changed.
        /// </summary>
        public event EventHandler<MultiPropertyChangedEventArgs> PropertiesInStatementChanged;

        /// <summary>
        /// gets triggered when a statement of the list of this sceop statement changed
        /// </summary>
        public event EventHandler<EventArgs> StatementListChanged;

        /// <summary>
        /// gets triggered when a transformtion changed
        /// </summary>
        public event EventHandler<MultiTransformationChangedEventArgs> TransformationChanged;

        #endregion Events


        #region Fields

        /// <summary>
        /// queue of properties that changed during batch update
        /// </summary>
        private readonly Queue<Tuple<IPropertyContainer, string>> propertiesInStatementChangedQueue = new Queue<Tuple<IPropertyContainer, string>>();

        /// <summary>
        /// queue of statements that changed during batch update
        /// </summary>
        private readonly Queue<Tuple<IPositionStatement, IPositionFrame>> transformationChangedQueue = new Queue<Tuple<IPositionStatement, IPositionFrame>>();

        /// <summary>
        /// visibility state, this variable is used to store the state when all postion staements do not exist
        /// </summary>
        private bool isVisisble = true;

        /// <summary>
        /// Handles for the reactive subscriptions created in SetStatement. The first two watch Tool
        /// and Base on direct child position statements, and the SplineBlock pair watches them one
        /// nesting level down; OnRemove disposes all four.
        /// </summary>
        private IDisposable _statementPropertyChangedObservableForTool;
        private IDisposable _statementPropertyChangedObservableForBase;
        private IDisposable _statementPropertyChangedObservableForToolSplineBlock;
        private IDisposable _statementPropertyChangedObservableForBaseSplineBlock;

        #endregion Fields



        /// <summary>
        /// ctor
        /// </summary>
        public EnhancedCustomScopeStatement()
        {
            // Subscribes to this scope's own statement add, removing, removed and move events, so
            // statements placed into the block get their listeners from then on. Spline blocks
            // added later are hooked through the same method.
            AttachScopeHandlers(this);
        }

        #region Properties

        /// <inheritdoc />
        public int ExternalJointCount
        {
            get
            {
                // Each step is null-conditional, so a missing executor, controller or joint list
                // yields 0 instead of throwing. The value also appears in the display name built
                // by UpdateDisplayName.
                return this.GetRobotExecutor()?.Controller?.ExternalJoints?.Count ?? 0;
            }
        }

        /// <summary>
        /// first position statement in this block
        /// </summary>
        public IPositionStatement FirstPositionStatement
        {
            get
            {
                // Returns null for a block without position statements, which Tool, Base,
                // ExternalTcp and PositionToApproach turn into null or false through their
                // null-conditional access.
                if (!PositionStatments.Any())
                    return null;
                return PositionStatments.First();
            }
        }

        /// <summary>
        /// gets or sets the visible state of this block
        /// </summary>
        public bool IsVisible
        {
            get
            {
                // Returns the stored flag rather than reading the frames, so the state survives
                // while the block holds no position statements and reflects what the setter last
                // applied.
                return isVisisble;
            }

            set
            {
                isVisisble = value;
                // Pushes the value to every frame of every position statement present at the time
                // of the call; statements added afterwards are not touched by this setter.
                foreach (IPositionStatement statement in this.PositionStatments)
                    foreach (IPositionFrame position in statement.Positions)
                        position.IsVisible = value;
            }
        }

        /// <summary>
        /// last position statement in this block.
        /// </summary>
        public IPositionStatement LastPositionStatement
        {
            get
            {
                // Null for an empty block; PositionToDepartFrom and PositionStatementToDepartFrom
                // pass that null on.
                if (!PositionStatments.Any())
                    return null;
                return PositionStatments.Last();
            }
        }

        /// <inheritdoc />
        public IEnumerable<IPositionStatement> PositionStatments
        {
            get
            {
                // Computed on every access by an extension method, so each read walks the
                // statements again. Methods that look up several indexes read it once into a local
                // and pass that to the private GetPositionStatment overload.
                return this.GetPositionStatementsIn();
            }
        }

        /// <inheritdoc />
        public void SetPropertyInAllPositionStatements(string propertyName, object value)
        {
            // Batching turns the per-statement property notifications into one combined
            // PropertiesInStatementChanged, raised when EndBatchUpdate brings BatchLevel back to
            // zero.
            BeginBatchUpdate();
            foreach (IPositionStatement position in this.PositionStatments)
            {
                position.SetPropertyValue(propertyName, value);
            }
            EndBatchUpdate();
        }

        /// <inheritdoc />
        public void SetPropertyInAllStatements(string propertyName, object value)
        {
            BeginBatchUpdate();
            // Unlike SetPropertyInAllPositionStatements, this walks Statements, so non-position
            // statements directly in the block are set as well.
            foreach (IStatement statement in Statements)
            {
                statement.SetPropertyValue(propertyName, value);
            }
            EndBatchUpdate();
        }

        /// <inheritdoc />
        public void TransformAllPositions(Matrix transformation)
        {
            BeginBatchUpdate();
            // Each frame's TransformContent raises a transformation change that
            // HandlePositionTransformationChangedEvent queues while the batch is open. They all
            // arrive as one TransformationChanged carrying every statement and frame pair.
            foreach (IPositionStatement position in this.PositionStatments)
                foreach (IPositionFrame frame in position.Positions)
                    frame.TransformContent(transformation);
            EndBatchUpdate();
        }

        /// <summary>
        /// increase the batch count.
        /// </summary>
        public void BeginBatchUpdate()
        {
            // Calls nest: two BeginBatchUpdate calls need two EndBatchUpdate calls before any
            // queued notification is released.
            BatchLevel++;
        }

        /// <summary>
        /// decrease the batch count.
        /// </summary>
        public void EndBatchUpdate()
        {
            // An unmatched EndBatchUpdate at level 0 is ignored, so the counter never goes
            // negative and nothing is released twice.
            if (BatchLevel <= 0)
                return;
            BatchLevel--;
            if (BatchLevel == 0)
            {
                // Release order is transformations, then property changes, then the statement-list
                // change, and only the call that brings the level to 0 gets here. Example: Begin,
                // Begin, End leaves level 1 and keeps the queues; the next End drops the level to
                // 0 and flushes them.
                ReleaseTransformationChangedEvent();
                ReleasePropertiesInStatementChangedEvent();
                ReleaseStatementsListChangedEvent();
            }
        }

        /// <summary>
        /// gets the stored batch count.
        /// </summary>
        public int BatchLevel { get; private set; }

        /// <summary>
        /// gets or sets the statement name placed at the start of the display name.
        /// </summary>
        protected virtual string StatementNameForDescription { get; set; }

        /// <inheritdoc />
        public void ClearStatements()
        {
            // The busy scope is stored in a field because ClearStatementsInTask reports its
            // progress through it. The deletion itself runs in the task that ShowDialog receives.
            busyScope = new BusyScope(true, Resources.PathClearingProgressTitle, IoC.Get<IApplication>());
            // Disposes the task of an earlier clear before replacing it; the current task is also
            // disposed in OnRemove.
            task?.Dispose();
            task = new Task(ClearStatementsInTask);
            busyScope.ShowDialog(task);
        }

        #endregion Methods

        /// <inheritdoc />
        public IPositionStatement GetPositionStatment(int index)
        {
            // Out-of-range indexes give null instead of throwing; the bounds check is in the
            // private overload.
            return GetPositionStatment(index, PositionStatments);
        }

        /// <inheritdoc />
        public IPositionStatement GetNextPositionStatement(IPositionStatement reference)
        {
            var statements = PositionStatments;
            // The reference is located by list position. A statement that is not among the
            // position statements yields -1 and therefore null.
            var referenceIndex = statements.ToList()
                .IndexOf(reference);
            if (referenceIndex == -1)
                return null;
            // Example: with three position statements and the reference at index 2, index 3 is out
            // of range, so the last statement has no next one and null is returned.
            return GetPositionStatment(referenceIndex + 1, statements);
        }

        /// <inheritdoc />
        public IPositionStatement GetPreviousPositionStatement(IPositionStatement reference)
        {
            var statements = PositionStatments;
            var referenceIndex = statements.ToList()
                .IndexOf(reference);
            if (referenceIndex == -1)
                return null;
            // For the first statement the index becomes -1, which the private overload rejects, so
            // null is returned.
            return GetPositionStatment(referenceIndex - 1, statements);
        }

        /// <inheritdoc />
        public IList<object> GetPropertyValuesFromPostionStatements(IEnumerable<IPositionStatement> posStatements, string propertyName)
        {
            return GetPropertyValuesFromPostionStatements<object>(posStatements, propertyName);
        }

        /// <inheritdoc />
        public IList<T> GetPropertyValuesFromPostionStatements<T>(IEnumerable<IPositionStatement> posStatements, string propertyName)
        {
            // The result has one entry per input statement, in the same order, so callers can
            // match values to statements by index.
            List<T> valuesList = new List<T>();

            if (posStatements == null)
            {
                return valuesList;
            }

            foreach (IPositionStatement position in posStatements)
            {
                // A null statement, or one that throws ArgumentException for the name, contributes
                // default(T) rather than being skipped: null for reference types, and 0 or false
                // for value types.
                if (position == null)
                    valuesList.Add(default(T));
                else
                {
                    try
                    {
                        valuesList.Add(position.GetPropertyValue<T>(propertyName));
                    }
                    catch (ArgumentException)
                    {
                        valuesList.Add(default(T));
                    }
                }
            }

            return valuesList;
        }

        /// <inheritdoc />
        public object GetPropertyValueFromPostionStatement(int positionIndex, string propertyName)
        {
            return GetPropertyValueFromPostionStatement<object>(positionIndex, propertyName);
        }

        /// <inheritdoc />
        public T GetPropertyValueFromPostionStatement<T>(int positionIndex, string propertyName)
        {
            // An index out of range yields null here, which becomes default(T) below.
            IPositionStatement position = GetPositionStatment(positionIndex);
            if (position == null)
                return default(T);
            try
            {
                // ArgumentException from the lookup is mapped to default(T); other exceptions
                // still propagate to the caller.
                return position.GetPropertyValue<T>(propertyName);
            }
            catch (ArgumentException)
            {
                return default(T);
            }
        }

        /// <inheritdoc />
        public IList<object> GetPropertyValueFromPostionStatements(int[] positionIndizes, string propertyName)
        {
            return GetPropertyValueFromPostionStatements<object>(positionIndizes, propertyName);
        }

        /// <inheritdoc />
        public IList<T> GetPropertyValueFromPostionStatements<T>(int[] positionIndizes, string propertyName)
        {
            // As with the statement-list overload, the result has one entry per index, and an
            // index with no statement or no readable property adds default(T).
            List<T> valuesList = new List<T>();

            if (positionIndizes == null)
            {
                return valuesList;
            }
            // Read once, so every index is resolved against the same snapshot instead of
            // re-enumerating the statements for each index.
            IEnumerable<IPositionStatement> positionStatements = this.PositionStatments;
            foreach (int index in positionIndizes)
            {
                IPositionStatement position = GetPositionStatment(index, positionStatements);
                if (position == null)
                    valuesList.Add(default(T));
                else
                {
                    try
                    {
                        valuesList.Add(position.GetPropertyValue<T>(propertyName));
                    }
                    catch (ArgumentException)
                    {
                        valuesList.Add(default(T));
                    }
                }
            }
            return valuesList;
        }

        /// <inheritdoc />
        public void SetPropertyValue(int positionIndex, string propertyName, object value)
        {
            // Not batched, so the change reaches listeners immediately through
            // HandlePropertyChangedEvent.
            IPositionStatement position = GetPositionStatment(positionIndex);
            position.SetPropertyValue(propertyName, value);
        }

        /// <inheritdoc />
        public void SetPropertyValue(int[] positionIndizes, string propertyName, object value)
        {
            if (positionIndizes == null)
            {
                return;
            }
            // Batching collects the notifications from all indexed statements into one
            // PropertiesInStatementChanged. A null index array returns before any batch is opened,
            // so the level stays balanced.
            BeginBatchUpdate();
            IEnumerable<IPositionStatement> positionStatements = this.PositionStatments;


            foreach (int index in positionIndizes)
            {
                IPositionStatement position = this.GetPositionStatment(index, positionStatements);
                position.SetPropertyValue(propertyName, value);
            }
            EndBatchUpdate();
        }

        /// <inheritdoc />
        public void SetPropertyValues(IEnumerable<IPositionStatement> posList, string propertyName, object value)
        {
            if (posList == null)
            {
                return;
            }
            // The statements are used as given, without checking that they belong to this block;
            // the batch bundles the resulting notifications.
            BeginBatchUpdate();
            foreach (IPositionStatement position in posList)
            {
                position.SetPropertyValue(propertyName, value);
            }
            EndBatchUpdate();

        }

        /// <inheritdoc />
        public void SetPropertyValues(IEnumerable<IPositionStatement> posList, IEnumerable<string> propertyNames, IEnumerable<object> values)
        {
            if (posList == null)
            {
                return;
            }
            BeginBatchUpdate();
            foreach (IPositionStatement position in posList)
            {
                // The same name and value sequences are passed to every statement in the list.
                position.SetPropertyValues(propertyNames, values);
            }
            EndBatchUpdate();
        }

        /// <inheritdoc />
        public void SetPropertyValues(int positionIndex, IEnumerable<string> propertyNames, IEnumerable<object> values)
        {
            IPositionStatement position = this.GetPositionStatment(positionIndex);
            // Not batched, unlike the overloads that touch several statements.
            position.SetPropertyValues(propertyNames, values);
        }

        /// <inheritdoc />
        public void SetPropertyValues(IPositionStatement position, IEnumerable<string> propertyNames, IEnumerable<object> values)
        {
            // Begin and End stay balanced even when position is null, so BatchLevel is unchanged
            // after the call.
            BeginBatchUpdate();
            if (position != null)
                position.SetPropertyValues(propertyNames, values);
            EndBatchUpdate();
        }

        /// <inheritdoc />
        public void SetPropertyValues(int[] positionIndizes, IEnumerable<string> propertyNames, IEnumerable<object> values)
        {
            if (positionIndizes == null)
            {
                return;
            }
            BeginBatchUpdate();
            IEnumerable<IPositionStatement> positionStatements = PositionStatments;
            foreach (int index in positionIndizes)
            {
                IPositionStatement position = this.GetPositionStatment(index, positionStatements);
                position.SetPropertyValues(propertyNames, values);
            }
            EndBatchUpdate();
        }

        /// <inheritdoc />
        public IList<IProperty> GetPropertiesFromPostionStatements(IEnumerable<IPositionStatement> posStatements, string propertyName)
        {
            // A null statement contributes a null entry, keeping the list aligned with the input
            // sequence.
            List<IProperty> properties = new List<IProperty>();

            if (posStatements == null)
            {
                return properties;
            }

            foreach (IPositionStatement position in posStatements)
            {
                properties.Add(position?.GetProperty(propertyName));
            }

            return properties;
        }

        /// <inheritdoc />
        public IProperty GetPropertyFromPostionStatement(int positionIndex, string propertyName)
        {
            IPositionStatement position = this.GetPositionStatment(positionIndex);
            // Null when the index is out of range.
            return position?.GetProperty(propertyName);
        }

        /// <inheritdoc />
        public IList<IProperty> GetPropertyFromPostionStatements(int[] positionIndizes, string propertyName)
        {
            List<IProperty> properties = new List<IProperty>();

            if (positionIndizes == null)
            {
                return properties;
            }
            IEnumerable<IPositionStatement> positionStatements = PositionStatments;
            foreach (int index in positionIndizes)
            {
                IPositionStatement position = this.GetPositionStatment(index, positionStatements);
                properties.Add(position?.GetProperty(propertyName));
            }

            return properties;
        }

        /// <inheritdoc />
        public bool ExternalTcp
        {
            get
            {
                // Reads only the first position statement and treats an empty block as false, so
                // differing values in later statements are not reflected.
                return FirstPositionStatement?.ExternalTcp ?? false;
            }

            set
            {
                BeginBatchUpdate();
                foreach (IPositionStatement position in this.PositionStatments)
                {
                    // The setter keeps the world position (second argument true); SetExternalTcp
                    // lets the caller choose otherwise.
                    position.SetExternalTcp(value, true);
                }

                EndBatchUpdate();
            }
        }

        /// <inheritdoc />
        public void SetExternalTcp(bool value, bool keepWorldPosition)
        {
            BeginBatchUpdate();
            foreach (IPositionStatement position in this.PositionStatments)
            {
                position.SetExternalTcp(value, keepWorldPosition);
            }
            EndBatchUpdate();
        }

        /// <inheritdoc />
        public IRobotFrame Tool => FirstPositionStatement?.Tool;

        /// <inheritdoc />
        public IRobotFrame Base => FirstPositionStatement?.Base;

        /// <inheritdoc />
        public ToolDirection ApproachAxis
        {
            get
            {
                // The approach axis is stored as an int property. When it has never been set, the
                // getter returns ToolDirection.Undefined.
                var property = GetProperty(SnapperPropertyNames.APROACHAXIS);
                return (ToolDirection)(property?.Value ?? ToolDirection.Undefined);
            }
            protected set
            {
                var property = GetProperty(SnapperPropertyNames.APROACHAXIS);
                if (property == null)
                {
                    // Created lazily on the first set and marked persistent and invisible, so
                    // later sets reuse the same property.
                    property = this.AddProp(typeof(int), SnapperPropertyNames.APROACHAXIS);
                    property.IsPersistent = true;
                    property.IsVisible = false;
                }

                property.Value = (int)value;
            }
        }

        /// <inheritdoc />
        public IPositionStatement PositionStatementToApproach => FirstPositionStatement;

        /// <inheritdoc />
        public IPositionStatement PositionStatementToDepartFrom => LastPositionStatement;

        /// <inheritdoc />
        public IPositionFrame PositionToApproach => FirstPositionStatement?.Positions?.FirstOrDefault();

        /// <inheritdoc />
        public IPositionFrame PositionToDepartFrom => LastPositionStatement?.Positions?.LastOrDefault();

        /// <inheritdoc />
        public double SpeedForApproachPoint
        {
            get
            {
                // Reads the PathVelocity property of the first position statement; when it does
                // not exist, the default speed 20 is returned.
                IProperty property = FirstPositionStatement.GetProperty("PathVelocity");
                if (property != null)
                    return (double)property.Value;
                return 20;
            }
            set
            {
                IProperty property = FirstPositionStatement.GetProperty("PathVelocity");
                if (property == null)
                    property = FirstPositionStatement.CreateProperty(typeof(double), PropertyConstraintType.Limits, "PathVelocity");

                property.Value = value;
            }
        }

        #region Methods protected

        /// <inheritdoc />
        public override void OnRemove()
        {
            base.OnRemove();
            task?.Dispose();
            // Disposing the four subscriptions stops HandleToolChange and HandleBaseChange from
            // running for a removed statement. The null-conditional calls cover fields left null
            // when ProgramsObserver was null in SetStatement.
            _statementPropertyChangedObservableForTool?.Dispose();
            _statementPropertyChangedObservableForBase?.Dispose();
            _statementPropertyChangedObservableForToolSplineBlock?.Dispose();
            _statementPropertyChangedObservableForBaseSplineBlock?.Dispose();
        }

        /// <inheritdoc />
        public override void SetStatement(IStatement statement)
        {
            base.SetStatement(statement);

            // Direct-child subscriptions come first, then the ones for statements inside nested
            // blocks; both filter the property-changed stream of ProgramsObserver.
            SingleStatementSubscriptions();
            ScopeStatementSubscriptions();

            // Removing before adding keeps one subscription per handler when SetStatement runs
            // more than once. StatementCountChanged also hooks nested scopes as they are added.
            StatementAdded -= StatementCountChanged;
            StatementAdded += StatementCountChanged;

            StatementRemoved -= StatementCountChanged;
            StatementRemoved += StatementCountChanged;

            StatementMoved -= StatementCountChanged;
            StatementMoved += StatementCountChanged;

            // Lets this block react to its own aggregated notifications, which
            // PropertiesChangedEventHandler uses to refresh the display name after a title change.
            PropertiesInStatementChanged -= PropertiesChangedEventHandler;
            PropertiesInStatementChanged += PropertiesChangedEventHandler;
        }

        #endregion Methods protected


        #region Methods private

        /// <summary>
        /// handle to changed events of parent scope statements (statments addition, removal, ...)
        /// </summary>
        /// <param name="scopeStatement"></param>
        private void AttachScopeHandlers(ILanviTixScopeStatement scopeStatement)
        {
            // Each subscription is removed first, so attaching the same scope a second time leaves
            // a single handler per event.
            scopeStatement.StatementAdded -= HandleStatementAddedEvent;
            scopeStatement.StatementAdded += HandleStatementAddedEvent;

            scopeStatement.StatementRemoving -= HandleStatementRemovingEvent;
            scopeStatement.StatementRemoving += HandleStatementRemovingEvent;

            scopeStatement.StatementRemoved -= HandleStatementRemovedEvent;
            scopeStatement.StatementRemoved += HandleStatementRemovedEvent;

            scopeStatement.StatementMoved -= HandleStatementMovedEvent;
            scopeStatement.StatementMoved += HandleStatementMovedEvent;
        }

        /// <summary>
        /// remove handle to scope events
        /// </summary>
        /// <param name="scopeStatement"></param>
        private void DetatchScopeHandlers(ILanviTixScopeStatement scopeStatement)
        {
            // Counterpart used when a spline block is about to be removed, so its later events no
            // longer reach this block.
            scopeStatement.StatementAdded -= HandleStatementAddedEvent;
            scopeStatement.StatementRemoving -= HandleStatementRemovingEvent;
            scopeStatement.StatementRemoved -= HandleStatementRemovedEvent;
            scopeStatement.StatementMoved -= HandleStatementMovedEvent;
        }

        /// <summary>
        /// handler for base changes. Adjusts the orientation of the path, if parent program is locked.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void HandleBaseChange(StatementPropertyChangedEventArgs e)
        {
            // ValidOrDefault at both steps makes the program null when the routine or its program
            // is missing or invalid, and then only the display name is updated.
            IProgram program = this.Routine.ValidOrDefault()?.Program.ValidOrDefault();
            if (e != null && program != null && program.IsPositionsLockedToWorld)
            {
                // With positions locked to world, a position statement's surface normals are
                // converted to the new base, passing the previous base taken from e.OldValue.
                if (e.Statement is IPositionStatement posStatement)
                    posStatement.ConvertSurfaceNormalsToNewBase((IRobotFrame)e.OldValue);
            }

            // Runs in every case, because the base name is part of the display name.
            UpdateDisplayName();
        }

        /// <summary>
        /// called when the postions and endpoint changed
        /// </summary>
        protected void HandleStatementListChange(object sender, EventArgs e)
        {
            // Compares by reference with the frame stored on the previous call. Only a different
            // first frame of the first statement raises PositionToApproachChanged, and the stored
            // frame is then updated.
            IPositionFrame newPositionToApproach = this.FirstPositionStatement?.Positions?.FirstOrDefault();
            if (newPositionToApproach != previousPositionToApproach)
            {
                PositionToApproachChanged?.Invoke(this, new EventArgs());
                this.previousPositionToApproach = newPositionToApproach;
            }

            // Same check for the last frame of the last position statement, raising
            // PostitionToDepartFromChanged.
            IPositionFrame newPositionToApproachFrom = this.LastPositionStatement?.Positions?.LastOrDefault();
            if (newPositionToApproachFrom != previousPositionToDepartFrom)
            {
                this.PostitionToDepartFromChanged?.Invoke(this, new EventArgs());
                this.previousPositionToDepartFrom = newPositionToApproachFrom;
            }
        }

        /// <summary>
        /// handler for tool changes.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void HandleToolChange(StatementPropertyChangedEventArgs e)
        {
            // The tool name is part of the display name, so a tool change only needs a rebuild.
            UpdateDisplayName();
        }

        /// <summary>
        /// called when the title was changed
        /// </summary>
        protected virtual void PropertiesChangedEventHandler(object sender, MultiPropertyChangedEventArgs e)
        {
            // A batched notification can carry several entries. The display name is rebuilt for
            // each entry that names TITLE on this statement itself, while titles of contained
            // statements are ignored.
            if (e == null)
                return;
            foreach (Tuple<IPropertyContainer, string> pc in e.PropertyContainersAndNames)
            {
                if (pc.Item2.Equals(TITLE, StringComparison.Ordinal) && pc.Item1.Equals(this))
                {
                    UpdateDisplayName();
                }
            }
        }

        /// <summary>
        /// update the name and the description of this
        /// </summary>
        protected override void UpdateDisplayName()
        {
            // Falls back to Name when the TITLE property is missing, is not a string, or is empty.
            string titel = GetProperty(TITLE)?.Value as string;
            if (string.IsNullOrEmpty(titel))
                titel = Name;

            // Missing or invalid frames are shown as *NULL* in the description.
            string toolName = Utils.IsNotNullAndIsValid(Tool) ? Tool.Name : "*NULL*";
            string baseName = Utils.IsNotNullAndIsValid(Base) ? Base.Name : "*NULL*";

            IEnumerable<IPositionStatement> posList = this.PositionStatments;
            int postCount = posList.Count();
            // A single invalid entry counts as zero positions, so a block whose only position
            // statement is not valid shows pos 0.
            if (postCount == 1 && !Utils.IsNotNullAndIsValid(posList.FirstOrDefault()))
            {
                postCount = 0;
            }

            // Example: StatementNameForDescription Weld, title Seam, tool T1, base B1, three
            // positions and two external joints give Weld Seam T1 B1 (pos 3 ext 2).
            StringBuilder description = new StringBuilder(60);
            description.Append(this.StatementNameForDescription);
            description.Append(" ");
            description.Append(titel);
            description.Append(" ");
            description.Append(toolName);
            description.Append(" ");
            description.Append(baseName);
            description.Append(" (pos ");
            description.Append(postCount);
            description.Append(" ext ");
            description.Append(ExternalJointCount);
            description.Append(")");
            DisplayName = description.ToString();
        }

        private void ClearStatementsInTask()
        {
            // The whole deletion runs inside one batch, so listeners get a single statement-list
            // change and the queued notifications when EndBatchUpdate is reached.
            BeginBatchUpdate();
            int count = 1;
            // The total is read before deleting, so the progress text and percentage keep a fixed
            // denominator: with four statements, the second deletion reports 2 of 4 and 50
            // percent.
            var statementCount = Statements.Count;
            foreach (IStatement statements in Statements)
            {
                DeleteStatement(statements);
                busyScope?.UpdateProgress(string.Format(Resources.PathClearingProgressStatus2, count, statementCount), ((double)count / statementCount) * 100);
                count++;
            }

            EndBatchUpdate();
        }

        /// <summary>
        /// gets the position at the given index from the collecion.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private IPositionStatement GetPositionStatment(int index, IEnumerable<IPositionStatement> positionStatments)
        {
            // Bounds check against the given snapshot: with three entries, indexes 0 to 2 return a
            // statement, while -1 or 3 return null.
            if (index >= 0 && index < positionStatments.Count())
                return positionStatments.ElementAt(index);
            return null;
        }

        /// <summary>
        /// called when a position changed its transformation
        /// </summary>
        private void HandlePositionTransformationChangedEvent(object sender, PositionFrameTransformationChangedEventArgs e)
        {
            IPositionFrame position = e.Position;
            IPositionStatement statement = position.Statement;
            // Frames whose statement is no longer directly in this block, or one level nested, are
            // not reported. The leftover subscriptions on that statement are removed on the spot.
            if (!IsInThisBlock(statement))
            {
                this.UnsubscribeFromStatementEvents(statement);
                return;
            }

            Tuple<IPositionStatement, IPositionFrame> event_args = new Tuple<IPositionStatement, IPositionFrame>(statement, position);
            // Outside a batch, the change goes out at once as a one-element list; inside a batch,
            // it waits in the queue until ReleaseTransformationChangedEvent.
            if (BatchLevel == 0)
            {
                MultiTransformationChangedEventArgs ma = new MultiTransformationChangedEventArgs(new List<Tuple<IPositionStatement, IPositionFrame>>() { event_args });
                this.TransformationChanged?.Invoke(this, ma);
            }
            else
                transformationChangedQueue.Enqueue(event_args);
        }

        /// <summary>
        /// true when the statement is directly in this block or in a nested block of this block.
        /// </summary>
        private bool IsInThisBlock(IStatement statement)
        {
            // Only two levels are recognised: a direct child, or a child of a statement whose own
            // parent scope is this block, such as a position statement inside a spline block
            // attached here. Deeper nesting counts as outside.
            return Equals(statement?.ParentScope, this)
                || Equals(statement?.ParentScope?.ParentStatement?.ParentScope, this);
        }

        /// <summary>
        /// called when a property of a contained statement changes.
        /// </summary>
        private void HandlePropertyChangedEvent(object sender, PropertyChangedEventArgs e)
        {
            // The sender is a property, and its container is the statement that owns it.
            IPropertyContainer pc = (sender as IProperty).Container;
            if (!IsInThisBlock(pc as IStatement))
            {
                this.UnsubscribeFromStatementEvents(pc);
                return;
            }
            string name = e.PropertyName;
            Tuple<IPropertyContainer, string> event_args = new Tuple<IPropertyContainer, string>(pc, name);
            // Same immediate-or-queued rule as for transformation changes, with one container and
            // property name per entry.
            if (BatchLevel == 0)
            {
                MultiPropertyChangedEventArgs ma = new MultiPropertyChangedEventArgs(new List<Tuple<IPropertyContainer, string>>() { event_args });
                this.PropertiesInStatementChanged?.Invoke(this, ma);
            }
            else
                propertiesInStatementChangedQueue.Enqueue(event_args);
        }

        /// <summary>
        /// called when a new property is added to a contained statement.
        /// </summary>
        private void HandlePropertyContainerChangedEvent(object sender, PropertyContainerChangedEventArgs e)
        {
            IProperty property = e.Property;
            IPropertyContainer pc = sender as IPropertyContainer;
            if (!IsInThisBlock(pc as IStatement))
            {
                this.UnsubscribeFromStatementEvents(pc);
                return;
            }
            // Keeps per-property listeners in step with the statement: added properties are
            // subscribed, with a removal first to avoid doubles, and removed properties are
            // released.
            if (e.ChangeType == PropertyContainerChangeType.PropertyAdded)
            {
                property.PropertyChanged -= HandlePropertyChangedEvent;
                property.PropertyChanged += HandlePropertyChangedEvent;
            }
            else if (e.ChangeType == PropertyContainerChangeType.PropertyRemoved)
                property.PropertyChanged -= HandlePropertyChangedEvent;
        }

        /// <summary>
        /// called when a new statement is added.
        /// </summary>
        private void HandleStatementAddedEvent(object sender, StatementAddedEventArgs e)
        {
            // Listeners are attached first; then the list change is raised, or flagged if a batch
            // is open.
            this.HandleStatementAddedOrMovedInto(e.Statement);
            this.TriggerStatementListChangedEvent();
        }

        /// <summary>
        /// sets the right listeners either if a statement is added or moved to this scope.
        /// </summary>
        private void HandleStatementAddedOrMovedInto(IPropertyContainer statement)
        {
            // Remove-then-add keeps one subscription when a statement comes back into the block.
            statement.PropertyContainerChanged -= HandlePropertyContainerChangedEvent;
            statement.PropertyContainerChanged += HandlePropertyContainerChangedEvent;

            // Existing properties are hooked here; properties added later are hooked by
            // HandlePropertyContainerChangedEvent.
            foreach (IProperty p in statement.Properties)
            {
                INotifyPropertyChanged inp = p;
                inp.PropertyChanged -= HandlePropertyChangedEvent;
                inp.PropertyChanged += HandlePropertyChangedEvent;
            }
            // Position statements report frame changes, while spline blocks instead get the scope
            // handlers, so statements added into them are wired the same way.
            if (statement is IPositionStatement positionStatement)
            {
                positionStatement.PositionTransformationChanged -= HandlePositionTransformationChangedEvent;
                positionStatement.PositionTransformationChanged += HandlePositionTransformationChangedEvent;
            }
            else if (statement is global::LanviTix.Programming.Statements.ISplineBlockStatement newSplineBlock)
            {
                AttachScopeHandlers(newSplineBlock);
            }
        }

        /// <summary>
        /// called when a statement is moved to this scope.
        /// </summary>
        private void HandleStatementMovedEvent(object sender, StatementMovedEventArgs e)
        {
            // A move within this block keeps its existing subscriptions, so they are only set up
            // when the statement comes from another scope. The list change is raised either way.
            if (!e.OldScope.Equals(this))
                this.HandleStatementAddedOrMovedInto(e.Statement);
            this.TriggerStatementListChangedEvent();
        }

        /// <summary>
        /// called when a statement is removed from the list, from this scope or moved from this scope to another scope.
        /// </summary>
        private void HandleStatementRemovedEvent(object sender, StatementRemovedEventArgs e)
        {
            // Subscriptions were already removed in HandleStatementRemovingEvent, so only the list
            // change remains.
            TriggerStatementListChangedEvent();
        }

        /// <summary>
        /// called when  a statement is removed from the list.
        /// </summary>

        private void HandleStatementRemovingEvent(object sender, StatementRemovingEventArgs e)
        {
            // Runs before removal and undoes what HandleStatementAddedOrMovedInto attached,
            // including the scope handlers of a spline block.
            IStatement statement = e.Statement;
            statement.PropertyContainerChanged -= HandlePropertyContainerChangedEvent;
            foreach (IProperty prop in statement.Properties)
                prop.PropertyChanged -= HandlePropertyChangedEvent;
            if (statement is IPositionStatement positionStatement)
                positionStatement.PositionTransformationChanged -= HandlePositionTransformationChangedEvent;
            else if (statement is global::LanviTix.Programming.Statements.ISplineBlockStatement scope)
                DetatchScopeHandlers(scope);
        }

        /// <summary>
        /// trigger the properties in statements changed event when batch update has ended.
        /// </summary>
        private void ReleasePropertiesInStatementChangedEvent()
        {
            // Drains the queue completely and drops entries whose container is no longer valid;
            // the event is raised only when something is left.
            List<Tuple<IPropertyContainer, string>> queued = new List<Tuple<IPropertyContainer, string>>();
            while (propertiesInStatementChangedQueue.Count > 0)
            {
                Tuple<IPropertyContainer, string> property = propertiesInStatementChangedQueue.Dequeue();
                if (Utils.IsNotNullAndIsValid(property.Item1))
                    queued.Add(property);
            }
            if (queued.Count > 0)
            {
                var args = new MultiPropertyChangedEventArgs(queued);
                this.PropertiesInStatementChanged?.Invoke(this, args);
            }
        }

        /// <summary>
        /// trigger the statement list event when the batch update has ended.
        /// </summary>
        private void ReleaseStatementsListChangedEvent()
        {
            //copy the flag and then reset it to handle transformation changed events that might get triggered when trigger the statement list changed event.
            if (statementListChangedDuringBatchUpdate)
            {
                statementListChangedDuringBatchUpdate = false;
                this.TriggerStatementListChangedEvent();
            }
        }

        /// <summary>
        /// trigger the transformation changed event when the batch update has ended.
        /// </summary>
        private void ReleaseTransformationChangedEvent()
        {
            // Same drain-and-filter as for properties, but it checks both the statement and the
            // frame.
            List<Tuple<IPositionStatement, IPositionFrame>> queued = new List<Tuple<IPositionStatement, IPositionFrame>>();
            while (transformationChangedQueue.Count > 0)
            {
                Tuple<IPositionStatement, IPositionFrame> changes = transformationChangedQueue.Dequeue();
                if (Utils.IsNotNullAndIsValid(changes.Item1, changes.Item2))
                    queued.Add(changes);
            }
            if (queued.Count > 0)
            {
                var args = new MultiTransformationChangedEventArgs(queued);
                this.TransformationChanged?.Invoke(this, args);
            }
        }

        private void ScopeStatementSubscriptions()
        {
            // Without an observer there are no nested-block subscriptions, and the SplineBlock
            // fields stay null.
            if (ProgramsObserver is null)
            {
                return;
            }

            // Matches Tool changes of position statements whose parent scope's owning statement
            // sits directly in this block, which is one nesting level down.
            _statementPropertyChangedObservableForToolSplineBlock = ProgramsObserver.StatementPropertyChangedObservable
                .Where(e => e.Statement is IPositionStatement && Equals(e.Statement.ParentScope?.ParentStatement?.ParentScope, this) && e.Property.Name == "Tool")
                .Subscribe(HandleToolChange);

            _statementPropertyChangedObservableForBaseSplineBlock = ProgramsObserver.StatementPropertyChangedObservable
                .Where(e => e.Statement is IPositionStatement && Equals(e.Statement.ParentScope?.ParentStatement?.ParentScope, this) && e.Property.Name == "Base")
                .Subscribe(HandleBaseChange);
        }

        private void SingleStatementSubscriptions()
        {
            // Null-conditional: without an observer, the fields stay null and Tool or Base changes
            // of direct children are not handled. The filter matches position statements whose
            // ParentScope is this block.
            this._statementPropertyChangedObservableForTool = ProgramsObserver?.StatementPropertyChangedObservable
                .Where(e => e.Statement is IPositionStatement && e.Statement.ParentScope.Equals(this) && e.Property.Name == "Tool")
                .Subscribe(HandleToolChange);

            this._statementPropertyChangedObservableForBase = ProgramsObserver?.StatementPropertyChangedObservable
                .Where(e => e.Statement is IPositionStatement && e.Statement.ParentScope.Equals(this) && e.Property.Name == "Base")
                .Subscribe(HandleBaseChange);
        }

        /// <summary>
        /// called when a statement is removed or added
        /// </summary>
        private void StatementCountChanged(object sender, EventArgs e)
        {
            // Every add or remove in this block, or in a hooked nested scope, rebuilds the display
            // name, which includes the position count.
            UpdateDisplayName();
            // Nested scopes added to this block are hooked too, so adds and removes inside them
            // also refresh the name; removing the scope unhooks it again. Only Added and Removed
            // are hooked on nested scopes, not moves.
            if (e is StatementAddedEventArgs statementAddedEventArgs && statementAddedEventArgs.Statement is IStatementScope)
            {
                IStatementScope statementScope = (IStatementScope)statementAddedEventArgs.Statement;
                statementScope.StatementAdded -= StatementCountChanged;
                statementScope.StatementAdded += StatementCountChanged;
                statementScope.StatementRemoved -= StatementCountChanged;
                statementScope.StatementRemoved += StatementCountChanged;
            }
            else if (e is StatementRemovedEventArgs statementRemovedEventArgs && statementRemovedEventArgs.Statement is IStatementScope)
            {
                IStatementScope statementScope = (IStatementScope)statementRemovedEventArgs.Statement;
                statementScope.StatementAdded -= StatementCountChanged;
                statementScope.StatementRemoved -= StatementCountChanged;
            }
        }

        /// <summary>
        /// trigger the statements changed event. If we are in batch update then stor the information till we end batch update
        /// </summary>
        private void TriggerStatementListChangedEvent()
        {
            // Outside a batch, the event fires immediately. Inside one, repeated changes collapse
            // into a single flag released by EndBatchUpdate.
            if (BatchLevel == 0)
                this.StatementListChanged?.Invoke(this, new EventArgs());
            else
                statementListChangedDuringBatchUpdate = true;
        }

        /// <summary>
        /// unsubscribes from all events of a statement
        /// </summary>
        /// <param name="statement"></param>
        private void UnsubscribeFromStatementEvents(IPropertyContainer statement)
        {
            // Removes every listener this block put on the statement and raises a list change,
            // because a statement found outside the block means the list has changed.
            if (statement is IPositionStatement positionStatement) positionStatement.PositionTransformationChanged -= HandlePositionTransformationChangedEvent;
            statement.PropertyContainerChanged -= HandlePropertyContainerChangedEvent;

            foreach (IProperty p in statement.Properties)
            {
                INotifyPropertyChanged inp = p;
                inp.PropertyChanged -= HandlePropertyChangedEvent;
            }

            TriggerStatementListChangedEvent();
        }

        #endregion Methods private

        #region Fields private

        /// <summary>
        /// Set by TriggerStatementListChangedEvent during a batch and cleared by
        /// ReleaseStatementsListChangedEvent.
        /// </summary>
        private bool statementListChangedDuringBatchUpdate;

        /// <summary>
        /// The task created by ClearStatements, kept so it can be disposed on the next clear or in
        /// OnRemove.
        /// </summary>
        private Task task;

        /// <summary>
        /// Last first and last frames seen by HandleStatementListChange. They start null, so the
        /// first call with positions raises both events.
        /// </summary>
        private IPositionFrame previousPositionToApproach;
        private IPositionFrame previousPositionToDepartFrom;
        /// <summary>
        /// Set by ClearStatements and read by ClearStatementsInTask for its progress updates.
        /// </summary>
        private BusyScope busyScope;

        #endregion Fields private

    }
}
