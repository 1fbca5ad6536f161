/*
 * Implements the shared behaviour of a motion statement that owns a destination point and, for
 * circular moves, a help point. Both are position frames in the statement's Positions collection,
 * told apart by their help and custom flags. Points are created in the routine's program and
 * filled from the robot controller through ReadFromController. When points are replaced or
 * dropped, they are unlinked from the statement, and a program position is deleted only when
 * nothing else references it. Tool, base and external-TCP settings live either in the base class's
 * Cartesian members or in joint-mode properties, picked by whether the destination holds joint
 * values. OnAdd relies on the IsRestored and OriginalStatement values set by Initialize to attach
 * a StatementObserver, and OnRemove detaches it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Landalia.Logging;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Programs.Observer;
using LanviTix.ProgrammingCore.Transformation;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.DataModel;
using static BelneVel.Krl2.Statements;
using TelveVo.Create3D;
using Antlr.Runtime.Misc;


namespace LanviTix.ProgrammingCore.Statements
{
    public abstract partial class LanviTixPositionStatement : CustomPositionStatementBase, ILanviTixPositionStatement
    {
        /// <summary>
        /// Property keys under which the help and destination point expressions are stored. The
        /// Set*Expression methods write them, and setting an explicit point removes them.
        /// </summary>
        protected const string HelpPointExpressionName = "HelpPointExpression";
        protected const string PointExpressionName = "PointExpression";

        private static readonly ILogger Logger = LoggerFactory.GetLogger<LanviTixPositionStatement>();
        /// <summary>
        /// Buffer reused by every LinePositions read, with room for a help point plus a
        /// destination. It is cleared and refilled on each read, so a previously returned
        /// ReadOnlyCollection wraps this same list and shows the new contents.
        /// </summary>
        private readonly List<Vector3> linePositions = new List<Vector3>(2);

        /// <summary>
        /// Makes OnAdd run its body, including base.OnAdd and the observer setup, at most once per
        /// instance.
        /// </summary>
        private bool addCalled;

        /// <summary>
        /// Backing field for Environment. It stays null until first read, when
        /// CreateStatementEnvironment supplies the value.
        /// </summary>
        private IStatementEnvironment environment;

        /// <summary>
        /// Cache for LineSpan. It is null until first read, and the setter updates it together with
        /// the stored value so the two stay in step.
        /// </summary>
        private LineSpan? lineSpan;
        /// <summary>
        /// Created in OnCreated or OnLoaded and disposed in OnRemove. It is null before the
        /// statement is added and after removal.
        /// </summary>
        private StatementObserver observer;

        #region abstract

        public abstract MotionKind MotionKind { get; }

        public abstract MotionStatementType MotionType { get; }

        protected abstract void OnCloned(CustomStatementBase originalStatement);

        #endregion

        public event EventHandler LinePositionsChanged;

        /// <summary>
        /// Recomputed on every access from the current help and destination points. See
        /// GetUpdatedLinePositions.
        /// </summary>
        public ReadOnlyCollection<Vector3> LinePositions => GetUpdatedLinePositions();

        public LineSpan LineSpan
        {
            get
            {
                if (!lineSpan.HasValue)
                    lineSpan = this.GetLineSpan();
                return lineSpan.Value;
            }
            set
            {
                lineSpan = value;
                this.SetLineSpan(value);
            }
        }

        public IStatementEnvironment Environment
        {
            // Assigning null makes the next read call CreateStatementEnvironment again.
            get { return environment ?? (environment = CreateStatementEnvironment()); }
            set { environment = value; }
        }

        /// <summary>
        /// The mode is re-evaluated on every access. Changing the destination between Cartesian and
        /// joint values switches which storage is read and written, here and for CurrentBase and
        /// CurrentExternalTcp.
        /// </summary>
        public IRobotFrame CurrentTool
        {
            get { return GetTool(IsCartesianMotion()); }
            set { SetTool(value, IsCartesianMotion()); }
        }

        public IRobotFrame CurrentBase
        {
            get { return GetBase(IsCartesianMotion()); }
            set { SetBase(value, IsCartesianMotion()); }
        }

        public bool CurrentExternalTcp
        {
            get { return GetExternalTcpFlag(IsCartesianMotion()); }
            set { SetExternalTcpFlag(value, IsCartesianMotion()); }
        }

        /// <summary>
        /// Refreshes the destination point from the controller and does nothing when there is none.
        /// Inside a path statement the parent's frame data is used. Standalone, the controller's
        /// current frame data is first pushed to the statements referencing the point, and then the
        /// point is read with it.
        /// </summary>
        public virtual void TouchUp()
        {
            var pointPosition = GetPoint();

            if (pointPosition == null)
                return;


            var parent = StatementWalker.GetParent<ILanviTixPathStatement>(this);
            if (parent != null)
            {
                ReadFromController(pointPosition, parent.ToFrameData());
            }
            else
            {
                var frameData = this.GetRobotController().ToFrameData();
                UpdateStatementFrameDataForPosition(pointPosition, frameData);
                ReadFromController(pointPosition, frameData);
            }
        }

        /// <summary>
        /// Refreshes one given position. It throws if the position is null or not in Positions.
        /// Without a path parent it uses this statement's own frame data, not the controller's, and
        /// unlike the parameterless TouchUp it updates no statement frame data.
        /// </summary>
        public void TouchUp(IPositionFrame position)
        {
            if (position == null)
                throw new ArgumentNullException(nameof(position));

            if (!Positions.Contains(position))
                throw new ArgumentException(@"The position " + position.Name + @" is not part of the statement.", nameof(position));

            Logger.Debug("Start TouchUp : " + position.Name);
            var parent = StatementWalker.GetParent<ILanviTixPathStatement>(this);
            if (parent != null)
            {
                ReadFromController(position, parent.ToFrameData());
            }
            else
            {
                ReadFromController(position, this.ToFrameData());
            }

            Logger.Debug("Finished TouchUp : " + position.Name);
        }

        /// <summary>
        /// True exactly when TouchUp would have a destination point to refresh.
        /// </summary>
        public bool CanTouchUp() => GetPoint() != null;

        /// <summary>
        /// Same flow as TouchUp(IPositionFrame) but for the help point, and a silent no-op when
        /// none exists.
        /// </summary>
        public virtual void TouchUpHelpPoint()
        {
            var pointPosition = GetHelpPoint();

            if (pointPosition == null)
                return;

            var parent = StatementWalker.GetParent<ILanviTixPathStatement>(this);
            if (parent != null)
            {
                ReadFromController(pointPosition, parent.ToFrameData());
            }
            else
            {
                ReadFromController(pointPosition, this.ToFrameData());
            }
        }

        public virtual bool CanTouchUpHelpPoint() => GetHelpPoint() != null;

        /// <summary>
        /// The destination is the first position flagged neither help nor custom. Returns null for
        /// an invalid statement or when no such position exists.
        /// </summary>
        public IPositionFrame GetPoint()
        {
            if (!IsValid)
                return null;

            return Positions.FirstOrDefault(p => !p.IsHelpOrCustomPoint());
        }

        /// <summary>
        /// Returns null when no expression property is stored.
        /// </summary>
        public string GetPointExpression() => this.GetPropertyValue(PointExpressionName, () => null);

        /// <summary>
        /// Drops the current destination positions, deleting them from the program when requested,
        /// and then stores the expression. A null expression is stored as an empty string.
        /// </summary>
        public void SetPointExpression(string expression, bool deleteOldPoint)
        {
            RemoveNormalPositions(deleteOldPoint);
            this.SetPropertyValue(PointExpressionName, expression ?? string.Empty);
        }

        /// <summary>
        /// Makes an explicit position the destination, replacing any stored expression. Local
        /// positions are rejected. The position is unflagged as help and made visible, and every
        /// other destination position is removed while this one is excluded. It is added only if
        /// not already present, so calling twice with the same position adds it once.
        /// </summary>
        public void SetPoint(IPositionFrame position, bool deleteOldPoint)
        {
            if (position == null)
                throw new ArgumentNullException(nameof(position));

            if (position.IsLocal)
                throw new ArgumentException(@"Local positions are not supported", nameof(position));

            //Delete the expression property, the position is set explicitly.
            this.RemoveProperty(PointExpressionName);

            position.SetIsHelpPoint(false);
            position.IsVisible = true;

            RemoveNormalPositions(deleteOldPoint, position);

            if (!Positions.Contains(position))
                AddPositionFromProgram(position);

            //Call propertiesChanged twice to ensure some observer detect the changes
            this.SetPropertyValue("PositionChanged", DateTime.Now.Ticks.ToString());
            // Setting a ticks-based value and removing it right away raises two property changes
            // and leaves no PositionChanged property on the statement.
            this.RemoveProperty("PositionChanged");
        }

        /// <summary>
        /// Adds a position while keeping the existing destination. The old destination is unlinked
        /// without deletion, the new position is added, and then the old destination is set again
        /// through SetPoint, mirroring the ordering step in SetHelpPoint. When there was no
        /// destination, the new position is simply added.
        /// </summary>
        public void SetCustomPoint(IPositionFrame position, bool deleteOldPoint)
        {
            if (position == null)
                throw new ArgumentNullException(nameof(position));

            if (position.IsLocal)
                throw new ArgumentException(@"Local positions are not supported", nameof(position));
            
            position.SetIsHelpPoint(false);
            position.IsVisible = true;

            var oldPointPosition = GetPoint();
            
            if (oldPointPosition != null)
                RemovePoint(false);

            if (!Positions.Contains(position))
                AddPositionFromProgram(position);

            if(oldPointPosition != null)
                SetPoint(oldPointPosition, true);

            //Call propertiesChanged twice to ensure some observer detect the changes
            this.SetPropertyValue("PositionChanged", DateTime.Now.Ticks.ToString());
            this.RemoveProperty("PositionChanged");
        }

        /// <summary>
        /// Clears both ways of specifying the destination, the linked positions and the expression
        /// property.
        /// </summary>
        public void RemovePoint(bool deleteFromProgram)
        {
            RemoveNormalPositions(deleteFromProgram);
            this.RemoveProperty(PointExpressionName);
        }

        /// <summary>
        /// Returns the first position flagged as help point, or null when the statement is invalid
        /// or has none.
        /// </summary>
        public IPositionFrame GetHelpPoint()
        {
            if (!IsValid)
                return null;

            return Positions.FirstOrDefault(p => p.IsHelpPoint());
        }

        public string GetHelpPointExpression() => this.GetPropertyValue(HelpPointExpressionName, () => null);

        /// <summary>
        /// Same rules as SetPointExpression, applied to the help point and its property.
        /// </summary>
        public void SetHelpPointExpression(string expression, bool deleteOldPoint)
        {
            RemoveHelpPositions(deleteOldPoint);
            this.SetPropertyValue(HelpPointExpressionName, expression ?? string.Empty);
        }

        /// <summary>
        /// Makes a position the help point. Local positions are rejected. When the position is new
        /// and a destination exists, the collection is cleared and the help point is added before
        /// the destination is re-added. Other help positions are removed first, excluding this one.
        /// </summary>
        public void SetHelpPoint(IPositionFrame position, bool deleteOldPoint)
        {
            if (position == null)
                throw new ArgumentNullException(nameof(position));

            if (position.IsLocal)
                throw new ArgumentException(@"Local positions are not supported", nameof(position));

            position.IsVisible = true;
            this.RemoveProperty(HelpPointExpressionName);

            position.SetIsHelpPoint(true);
            RemoveHelpPositions(deleteOldPoint, position);

            if (!Positions.Contains(position))
            {
                var point = GetPoint();
                if (point != null)
                    //Clear so that the help point is added before the destination point
                    ClearPositions();


                AddPositionFromProgram(position);
                if (point != null)
                    //Restore destination point
                    AddPositionFromProgram(point);
            }

            //Call propertiesChanged twice to ensure some observer detect the changes
            this.SetPropertyValue("PositionChanged", DateTime.Now.Ticks.ToString());
            this.RemoveProperty("PositionChanged");
        }

        /// <summary>
        /// Unlinks every custom point. See RemoveCustomPositions for when they are also deleted
        /// from the program.
        /// </summary>
        public void RemoveCustomPoints(bool deleteFromProgram) => RemoveCustomPositions(deleteFromProgram);


        /// <summary>
        /// Positions not flagged custom are ignored silently. This only unlinks the position and
        /// never deletes it from the program.
        /// </summary>
        public void RemoveCustomPoint(IPositionFrame position)
        {
            if (position == null)
                throw new ArgumentNullException(nameof(position));

            if (!position.IsCustomPoint())
                return;

            DeletePosition(position);
        }

        public IEnumerable<IPositionFrame> GetCustomPoints() => Positions.Where(p => p.IsCustomPoint());

        /// <summary>
        /// Clears both the linked help positions and the help-point expression property.
        /// </summary>
        public void RemoveHelpPoint(bool deleteFromProgram)
        {
            RemoveHelpPositions(deleteFromProgram);
            this.RemoveProperty(HelpPointExpressionName);
        }

        /// <summary>
        /// Without a destination this defaults to true. For example, with no point CurrentTool
        /// reads the Tool member and not the JointsToolIndex property.
        /// </summary>
        public bool IsCartesianMotion()
        {
            var point = GetPoint();

            if (point == null)
                return true;

            return !point.IsJointsPosition();
        }

        public IPositionFrame CreatePointFromCurrentPosition() => CreatePointFromCurrentPosition(GetNextPositionName());

        /// <summary>
        /// Returns null while the routine or program is unset. Otherwise it creates a program
        /// position with prefix X, makes it the destination with deleteOldPoint true, and fills it
        /// from the controller's current frame data. The position is already attached when
        /// ReadFromController runs, including when that call throws because no controller is
        /// assigned.
        /// </summary>
        public IPositionFrame CreatePointFromCurrentPosition(string name)
        {
            //Routine and program are not set while cloning, so the position can't be created. OnAdded is called later.
            if (Routine?.Program == null)
                return null;

            var position = Routine.Program.CreatePosition(name);
            position.SetPrefix("X");

            SetPoint(position, true);
            ReadFromController(position);

            return position;
        }

        public IPositionFrame CreatePointFromCurrentPosition(FrameData frameData) => CreatePointFromCurrentPosition(GetNextPositionName(), frameData);

        /// <summary>
        /// Same as the named overload, but fills the point using the supplied frame data instead of
        /// the controller's.
        /// </summary>
        public IPositionFrame CreatePointFromCurrentPosition(string name, FrameData frameData)
        {
            //Routine and program are not set while cloning, so the position can't be created. OnAdded is called later.
            if (Routine?.Program == null)
                return null;

            var position = Routine.Program.CreatePosition(name);
            position.SetPrefix("X");

            SetPoint(position, true);
            ReadFromController(position, frameData);

            return position;
        }

        public IPositionFrame CreateHelpPointFromCurrentPosition() => CreateHelpPointFromCurrentPosition(GetNextPositionName());

        /// <summary>
        /// Help-point counterpart of CreatePointFromCurrentPosition(string): the new position goes
        /// through SetHelpPoint, so it ends up ahead of the destination.
        /// </summary>
        public IPositionFrame CreateHelpPointFromCurrentPosition(string name)
        {
            //Routine and program are not set while cloning, so the position can't be created. OnAdded is called later.
            if (Routine?.Program == null)
                return null;

            var position = Routine.Program.CreatePosition(name);
            position.SetPrefix("X");

            SetHelpPoint(position, true);
            ReadFromController(position);

            return position;
        }

        public IPositionFrame CreateHelpPointFromCurrentPosition(FrameData frameData) => CreateHelpPointFromCurrentPosition(GetNextPositionName(), frameData);

        /// <summary>
        /// Help-point counterpart that fills the new position from the supplied frame data.
        /// </summary>
        public IPositionFrame CreateHelpPointFromCurrentPosition(string name, FrameData frameData)
        {
            //Routine and program are not set while cloning, so the position can't be created. OnAdded is called later.
            if (Routine?.Program == null)
                return null;

            var position = Routine.Program.CreatePosition(name);
            position.SetPrefix("X");

            SetHelpPoint(position, true);
            ReadFromController(position, frameData);

            return position;
        }

        /// <summary>
        /// Takes the nearest earlier position statement found by the walker. Its point is returned
        /// only when the walker marks it UnconditionalPrevious, and otherwise the result is null.
        /// SetDefaultHelpPoint and GetCircPoints depend on this.
        /// </summary>
        public IPositionFrame GetPreviousMotionPosition()
        {
            var previousCartMotion = StatementWalker.GetAllPreviousStatements(this).FirstOrDefault(p => p.Statement is ILanviTixPositionStatement);
            if (previousCartMotion?.PreviousType == PreviousStatementType.UnconditionalPrevious)
                return ((ILanviTixPositionStatement) previousCartMotion.Statement).GetPoint();
            return null;
        }

        #region ApplicationEvents

        /// <summary>
        /// Restored statements start as Loading and switch to Ready once the application reports it
        /// has loaded. OnRemove sets TakingDown or Removing.
        /// </summary>
        public StatementState State { get; private set; }

        #endregion

        /// <summary>
        /// True for statements loaded from storage and for clones. OnAdd uses it to choose between
        /// OnLoaded and OnCreated.
        /// </summary>
        protected bool IsRestored { get; private set; }

        /// <summary>
        /// Non-null only between Initialize(original) and the following OnAdd, which clears it
        /// after calling OnCloned.
        /// </summary>
        protected CustomStatementBase OriginalStatement { get; private set; }

        /// <summary>
        /// Creates the help point from the controller's current position when none exists.
        /// Otherwise nothing changes.
        /// </summary>
        public void EnsureHelpPoint()
        {
            if (GetHelpPoint() == null)
                CreateHelpPointFromCurrentPosition();
        }

        /// <summary>
        /// Creates the destination from the controller's current position when none exists.
        /// </summary>
        public void EnsurePoint()
        {
            if (GetPoint() == null)
                CreatePointFromCurrentPosition();
        }

        /// <summary>
        /// Both execution paths highlight the statement and then move the robot to the destination.
        /// </summary>
        public override void Execute(IExecutor executor)
        {
            ExecuteImmediate(executor);
        }

        public override void ExecuteImmediate(IExecutor executor)
        {
            HighlightAll(true);
            MoveRobotToPosition(executor);
        }

        /// <summary>
        /// Builds P plus the next free number reported by the program's position list. For example,
        /// a reported number of 4 gives P4. Without a routine or program it returns P1.
        /// </summary>
        public string GetNextPositionName()
        {
            var positions = Routine?.Program?.Positions;
            if (positions == null)
                return "P1";

            const string prefix = "P";

            var i = positions.GetNextPositionNumber(prefix);
            return prefix + i;
        }

        /// <summary>
        /// A fresh or restored statement is never a clone, so OriginalStatement is reset here.
        /// </summary>
        public override void Initialize(bool isRestored)
        {
            base.Initialize(isRestored);

            if (isRestored)
            {
                State = StatementState.Loading;

                ApplicationEvents.OnLoaded(() => { State = StatementState.Ready; });
            }

            IsRestored = isRestored;
            OriginalStatement = null;
        }

        /// <summary>
        /// A clone is treated as restored, and OriginalStatement keeps the source for the OnCloned
        /// call in OnAdd.
        /// </summary>
        public override void Initialize(CustomStatementBase original)
        {
            base.Initialize(original);

            IsRestored = true;
            OriginalStatement = original;
        }

        /// <summary>
        /// The first call runs base.OnAdd and then one lifecycle branch: a restored statement gets
        /// OnLoaded, preceded by the local-position cleanup and OnCloned when it is a clone, and a
        /// new one gets OnCreated. Later calls return at once.
        /// </summary>
        public override void OnAdd()
        {
            if (addCalled)
                return;
            addCalled = true;

            base.OnAdd();

            if (IsRestored)
            {
                if (OriginalStatement != null)
                {
                    FixWrongCopiedPositions();

                    OnCloned(OriginalStatement);
                }

                OnLoaded();
            }
            else
            {
                OnCreated();
            }

            OriginalStatement = null;
        }

        /// <summary>
        /// The observer is detached and disposed before any positions are deleted, so the deletions
        /// below raise no LinePositionsChanged through it. Program positions are deleted only in
        /// the Removing state and never while the layout is closing.
        /// </summary>
        public override void OnRemove()
        {
            State = ApplicationEvents.IsClosingLayout ? StatementState.TakingDown : StatementState.Removing;
            
            if (observer != null)
            {
                observer.PositionChanged -= OnPositionChanged;
                observer.PropertyChanged -= OnPropertyChanged;
                observer.Dispose();
                observer = null;
            }

            if (State == StatementState.Removing)
            {
                var positionsToDelete = Positions.Where(ShouldPositionBeDeleted).ToList();
                DeleteProgramPositions(positionsToDelete);
            }

            OnRemoving();
        }

        /// <summary>
        /// For Circ, a help point is created if it is missing, using the path parent's frame data
        /// when there is one. Any other motion type removes the help point and deletes it from the
        /// program. A missing destination is then created the same way. Only a help point created
        /// here is placed by SetDefaultHelpPoint, because that placement needs the destination,
        /// which exists only after the destination step.
        /// </summary>
        protected void CreateDefaultPoints(MotionStatementType motionType)
        {
            var parent = StatementWalker.GetParent<ILanviTixPathStatement>(this);
            var hasHelpPoint = false;

            if (motionType == MotionStatementType.Circ)
            {
                //If no help point exists and it's a CIRC move, create one
                if (GetHelpPoint() == null)
                {
                    if (parent != null)
                    {
                        CreateHelpPointFromCurrentPosition(parent.ToFrameData());
                    }
                    else
                    {
                        CreateHelpPointFromCurrentPosition();
                    }

                    hasHelpPoint = true;
                }
            }
            else
            {
                RemoveHelpPoint(true);
            }


            if (GetPoint() == null)
            {
                if (parent != null)
                {
                    CreatePointFromCurrentPosition(parent.ToFrameData());
                }
                else
                {
                    CreatePointFromCurrentPosition();
                }
            }

            if (hasHelpPoint)
                SetDefaultHelpPoint();
        }

        /// <summary>
        /// Default environment used by Environment when none is assigned. Subclasses may override
        /// it.
        /// </summary>
        protected virtual IStatementEnvironment CreateStatementEnvironment()
        {
            return StatementEnvironment.LanviTix;
        }

        /// <summary>
        /// Returns before touching Environment when the list is empty. Otherwise, inside one
        /// variable transaction, it removes each position's variables and then deletes the position
        /// from the routine's program. The transaction is committed after the loop.
        /// </summary>
        protected virtual void DeleteProgramPositions(ICollection<IPositionFrame> positionsToDelete)
        {
            if (positionsToDelete.Count == 0)
                return;

            var variables = Environment.ProgramVariableManager.GetVariables(this);

            using (var transaction = variables.CreateTransaction())
            {
                foreach (var position in positionsToDelete)
                {
                    variables.RemovePositionVariables(position);
                    Routine?.Program?.DeletePosition(position);
                }

                transaction.Commit();
            }
        }

        /// <summary>
        /// New statements start observing position and property changes here. OnLoaded sets up the
        /// same subscriptions for restored ones.
        /// </summary>
        protected virtual void OnCreated()
        {
            observer = new StatementObserver(this);
            observer.PositionChanged += OnPositionChanged;
            observer.PropertyChanged += OnPropertyChanged;
        }

        protected virtual void OnLoaded()
        {
            observer = new StatementObserver(this);
            observer.PositionChanged += OnPositionChanged;
            observer.PropertyChanged += OnPropertyChanged;
        }

        /// <summary>
        /// Invalidated changes are ignored, and every other position change is forwarded as
        /// LinePositionsChanged.
        /// </summary>
        protected virtual void OnPositionChanged(object sender, StatementPositionChangedEventArgs e)
        {
            if (e.ChangeType != PositionChangeType.Invalidated)
                LinePositionsChanged?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnPropertyChanged(PropertyEventArgs e)
        {
        }

        protected virtual void OnRemoving()
        {
        }

        /// <summary>
        /// True only for a valid, non-local, non-public position that is referenced by no statement
        /// or by this statement alone, and that belongs to the same program as this routine. For
        /// example, a point shared with a second statement is kept.
        /// </summary>
        protected virtual bool ShouldPositionBeDeleted(IPositionFrame position)
        {
            if (!position.IsValid)
                return false;

            if (position.Statements == null)
                return false;

            if (position.IsLocal)
                return false;

            if (position.Statements.Count == 0 || 
                position.Statements.Count == 1 && ReferenceEquals(position.Statements[0], this))
            {
                if (!position.IsPublicPosition())
                    return ReferenceEquals(position.Program, Routine?.Program);

                return false;
            }

            return false;
        }

        /// <summary>
        /// A missing or blank expression yields the next free name and true. Otherwise the
        /// expression is parsed as a KRL expression, and only a plain identifier reference yields
        /// its name. Any other expression gives false, and so does a parse exception, which is
        /// swallowed.
        /// </summary>
        protected bool TryGetPositionName(string expressionName, out string positionName)
        {
            positionName = null;

            var expression = this.GetPropertyValue(expressionName, () => null);
            if (string.IsNullOrWhiteSpace(expression))
            {
                positionName = GetNextPositionName();
                return true;
            }

            try
            {
                if (BelneVel.Krl2.Statements.FromString<IKrlExpression>(expression).TryGetIdentifierReference(out var reference))
                    positionName = reference.Name;

                return positionName != null;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Unlinks every local position a clone carried over, because local positions are rejected
        /// everywhere points are set. The array copy avoids changing Positions while iterating it.
        /// </summary>
        private void FixWrongCopiedPositions()
        {
            foreach (var position in Positions.Where(p => p.IsLocal).ToArray())
                DeletePosition(position);
        }

        /// <summary>
        /// Cartesian motion uses the Base member. Joint motion reads a 1-based index into the
        /// controller's Bases, where 0 means none: an index of 3 returns Bases[2].
        /// </summary>
        private IRobotFrame GetBase(bool isCartesianMotion)
        {
            if (!IsValid)
                return null;

            if (isCartesianMotion)
                return Base;


            var index = this.GetPropertyValue("JointsBaseIndex", 0);
            return index != 0 ? this.GetRobotController().Bases[index - 1] : null;
        }

        /// <summary>
        /// Yields the world positions of the help point and then the destination, skipping
        /// whichever is missing.
        /// </summary>
        private IEnumerable<Vector3> GetCircPoints()
        {
            var previousMotion = GetPreviousMotionPosition();
            var pointHelp = GetHelpPoint();
            var point = GetPoint();

            if (previousMotion != null && pointHelp != null && point != null)
            {
                yield return pointHelp.TransformationInWorld.GetP();
                yield return point.TransformationInWorld.GetP();
            }
            else
            {
                if (pointHelp != null)
                    yield return pointHelp.TransformationInWorld.GetP();
                        
                if (point != null)
                    yield return point.TransformationInWorld.GetP();
            }
        }

        /// <summary>
        /// Reads the mode-specific property, ExternalTCP for Cartesian and JointsIsExternalTcp for
        /// joint motion, and defaults to false.
        /// </summary>
        private bool GetExternalTcpFlag(bool isCartesianMotion)
        {
            return this.GetPropertyValue(isCartesianMotion ? "ExternalTCP" : "JointsIsExternalTcp", false);
        }

        /// <summary>
        /// Same 1-based scheme as GetBase but over the controller's Tools, stored in
        /// JointsToolIndex.
        /// </summary>
        private IRobotFrame GetTool(bool isCartesianMotion)
        {
            if (!IsValid)
                return null;

            if (isCartesianMotion)
                return Tool;

            var index = this.GetPropertyValue("JointsToolIndex", 0);
            return index != 0 ? this.GetRobotController().Tools[index - 1] : null;
        }

        /// <summary>
        /// With a help point the result follows GetCircPoints. Otherwise it holds just the
        /// destination position, or nothing when there is no destination.
        /// </summary>
        private ReadOnlyCollection<Vector3> GetUpdatedLinePositions()
        {
            linePositions.Clear();

            if (GetHelpPoint() != null)
            {
                linePositions.AddRange(GetCircPoints());
            }
            else
            {
                var point = GetPoint();

                if (point != null)
                    linePositions.Add(point.TransformationInWorld.GetP());
            }

            return new ReadOnlyCollection<Vector3>(linePositions);
        }

        /// <summary>
        /// Does nothing when there is no destination, the executor is not a robot executor, or its
        /// controller is not a robot controller. The move uses the base class's Base, Tool and
        /// ExternalTcp members.
        /// </summary>
        private void MoveRobotToPosition(IExecutor executor)
        {
            var position = GetPoint();
            if (position == null)
                return;

            if (!(executor is IRobotExecutor robotExecutor))
                return;

            if (!(robotExecutor.Controller is IRobotController robotController))
                return;
            
            robotController.MoveToPosition(position, Base, Tool, ExternalTcp);
        }

        /// <summary>
        /// Adapts the observer's event signature to the overridable single-argument handler.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyEventArgs e)
        {
            OnPropertyChanged(e);
        }

        /// <summary>
        /// Throws when no controller is assigned. Otherwise it reads using the controller's current
        /// frame data.
        /// </summary>
        private void ReadFromController(IPositionFrame targetFrame)
        {
            if (this.GetRobotController() == null)
                throw new InvalidOperationException(@"No controller assigned.");

            ReadFromController(targetFrame, this.GetRobotController().ToFrameData());
        }

        /// <summary>
        /// The mode is decided from the current destination before the target frame is written. The
        /// frame receives the frame data and is marked as carrying all position parts. Joint motion
        /// clears the base and tool names and the external-TCP flag on the controller target.
        /// Cartesian motion resolves them from the frame data, using an empty name when a frame
        /// cannot be resolved. The target's matrix, configuration and joint values are then copied,
        /// and the target is disposed afterwards.
        /// </summary>
        private void ReadFromController(IPositionFrame targetFrame, FrameData frameData)
        {
            var robotController = this.GetRobotController();
            if (robotController == null)
                throw new InvalidOperationException(@"No controller assigned.");

            var isCartesian = IsCartesianMotion();

            targetFrame.SetFrameDataInfo(frameData);
            targetFrame.SetPositionParts(PositionParts.All);

            using (var target = robotController.CreateTarget())
            {
                if(!isCartesian)
                {
                    target.BaseName = string.Empty;
                    target.ToolName = string.Empty;
                    target.ExternalTcp = false;
                }
                else
                {
                    target.BaseName = frameData.ToBase(robotController)?.Name ?? string.Empty;
                    target.ToolName = frameData.ToTool(robotController)?.Name ?? string.Empty;
                    target.ExternalTcp = frameData.IsExternalTcp;
                }
                
                targetFrame.TransformationInReference = target.TargetMatrix;
                targetFrame.Configuration = target.CurrentConfiguration;
                targetFrame.SetJoints(target.ToJointValues().AllJoints);
            }
        }

        /// <summary>
        /// Works on an array snapshot so that unlinking does not change the collection being
        /// iterated. Each custom position except the excluded one is unlinked. Positions that are
        /// still valid, non-local and now referenced by no statement are deleted from the program
        /// when requested and eligible, and otherwise hidden. Positions still used elsewhere stay
        /// visible.
        /// </summary>
        private void RemoveCustomPositions(bool deleteFromProgram, IPositionFrame exclude = null)
        {
            //Remove all custom points
            var positionsToDelete = new List<IPositionFrame>(2);

            //Don't remove positions while iterating positions collection
            foreach (var position in Positions.Where(p => p.IsCustomPoint()).ToArray())
            {
                if (exclude != null && ReferenceEquals(position, exclude))
                    continue;

                DeletePosition(position);

                if (!position.IsValid || position.Statements == null || position.Statements.Count != 0 || position.IsLocal)
                    continue;

                if (deleteFromProgram && ShouldPositionBeDeleted(position))
                    positionsToDelete.Add(position);
                else
                    position.IsVisible = false;
            }

            DeleteProgramPositions(positionsToDelete);
        }

        /// <summary>
        /// Same unlink, delete-or-hide rules as RemoveCustomPositions, applied to help-flagged
        /// positions.
        /// </summary>
        private void RemoveHelpPositions(bool deleteFromProgram, IPositionFrame exclude = null)
        {
            //Remove all help points
            var positionsToDelete = new List<IPositionFrame>(2);

            //Don't remove positions while iterating positions collection
            foreach (var position in Positions.Where(p => p.IsHelpPoint()).ToArray())
            {
                if (exclude != null && ReferenceEquals(position, exclude))
                    continue;

                DeletePosition(position);

                if (!position.IsValid || position.Statements == null || position.Statements.Count != 0 || position.IsLocal)
                    continue;

                if (deleteFromProgram && ShouldPositionBeDeleted(position))
                    positionsToDelete.Add(position);
                else
                    position.IsVisible = false;
            }

            DeleteProgramPositions(positionsToDelete);
        }

        /// <summary>
        /// Same unlink, delete-or-hide rules as RemoveCustomPositions, applied to positions flagged
        /// neither help nor custom.
        /// </summary>
        private void RemoveNormalPositions(bool deleteFromProgram, IPositionFrame exclude = null)
        {
            //Remove all normal points
            var positionsToDelete = new List<IPositionFrame>(2);

            //Don't remove positions while iterating positions collection
            foreach (var position in Positions.Where(position => !position.IsHelpOrCustomPoint()).ToArray())
            {
                if (exclude != null && ReferenceEquals(position, exclude))
                    continue;

                DeletePosition(position);

                if (!position.IsValid || position.Statements == null || position.Statements.Count != 0 || position.IsLocal)
                    continue;

                if (deleteFromProgram && ShouldPositionBeDeleted(position))
                    positionsToDelete.Add(position);
                else
                    position.IsVisible = false;
            }

            DeleteProgramPositions(positionsToDelete);
        }

        /// <summary>
        /// Cartesian motion sets the Base member and drops the joint index. Joint motion stores the
        /// 1-based controller index and clears Base. A null base stores 0. A base the controller
        /// does not list gets IndexOf -1, which is also stored as 0 and reads back as none.
        /// </summary>
        private void SetBase(IRobotFrame baseFrame, bool isCartesianMotion)
        {
            if (isCartesianMotion)
            {
                Base = baseFrame;
                this.RemoveProperty("JointsBaseIndex");
            }
            else
            {
                this.SetPropertyValue("JointsBaseIndex", baseFrame == null ? 0 : this.GetRobotController().Bases.IndexOf(baseFrame) + 1, false);
                Base = null;
            }
        }

        /// <summary>
        /// With a previous point, the help point goes to the midpoint of the previous and
        /// destination positions. Its orientation is the component-wise average of their
        /// quaternions. It is then pushed by half the chord length along the cross product of its N
        /// axis and the chord. For example, previous at (0,0,0) and destination at (200,0,0) give
        /// midpoint (100,0,0) and an offset of 100. When that cross product has zero length, the
        /// point stays at the midpoint. Without a previous point, it is moved relatively by (-300,
        /// -300, 0).
        /// </summary>
        private void SetDefaultHelpPoint()
        {
            var helpPos = GetHelpPoint();
            if (helpPos == null)
                return;

            var matrix = helpPos.TransformationInWorld;

            var previousMotion = GetPreviousMotionPosition();
            if (previousMotion != null)
            {
                var previous = previousMotion.TransformationInWorld;
                var current = GetPoint().TransformationInWorld;

                //Center
                var resultHelpPo = default(Matrix);
                resultHelpPo.SetP(((previous.GetP() + current.GetP()) / 2));

                //Middle Angle
                var qRoot = previous.GetQuaternion();
                var qCurrent = current.GetQuaternion();

                resultHelpPo.SetQuaternion(new Vector3((qRoot.X + qCurrent.X) / 2, (qRoot.Y + qCurrent.Y) / 2, (qRoot.Z + qCurrent.Z) / 2, (qRoot.W + qCurrent.W) / 2));

                //Compute direction
                var direction = Vector3.Cross(resultHelpPo.GetN(), current.GetP() - previous.GetP());
                if (direction.Length > 0)
                    direction.Normalize();

                //Offset
                resultHelpPo.SetP(resultHelpPo.GetP() + ((current.GetP() - previous.GetP()).Length / 2) * direction);
                matrix = resultHelpPo;
            }
            else
            {
                matrix.TranslateRelative(-300, -300, 0);
            }
            helpPos.TransformationInWorld = matrix;
        }

        /// <summary>
        /// Cartesian motion stores ExternalTCP and drops the joint key. Joint motion stores
        /// JointsIsExternalTcp and forces ExternalTCP to false.
        /// </summary>
        private void SetExternalTcpFlag(bool isExternalTcp, bool isCartesianMotion)
        {
            if (isCartesianMotion)
            {
                this.SetPropertyValue("ExternalTCP", isExternalTcp);
                this.RemoveProperty("JointsIsExternalTcp");
            }
            else
            {
                this.SetPropertyValue("JointsIsExternalTcp", isExternalTcp, false);
                this.SetPropertyValue("ExternalTCP", false);
            }
        }

        /// <summary>
        /// Same scheme as SetBase for the tool: Cartesian motion uses the Tool member, and joint
        /// motion stores a 1-based JointsToolIndex where 0 means none.
        /// </summary>
        private void SetTool(IRobotFrame tool, bool isCartesianMotion)
        {
            if (isCartesianMotion)
            {
                Tool = tool;
                this.RemoveProperty("JointsToolIndex");
            }
            else
            {
                this.SetPropertyValue("JointsToolIndex", tool == null ? 0 : this.GetRobotController().Tools.IndexOf(tool) + 1, false);
                Tool = null;
            }
        }

        /// <summary>
        /// Runs once for each statement referencing the position. When this statement has a path
        /// parent, the parent receives the frame data. Otherwise the referencing statement, cast to
        /// ILanviTixFrameDataStatement, receives it.
        /// </summary>
        private void UpdateStatementFrameDataForPosition(IPositionFrame positionFrame, FrameData newFrameData)
        {
            foreach (var statement in positionFrame.Statements)
            {
                var parent = StatementWalker.GetParent<ILanviTixPathStatement>(this);
                if (parent != null)
                {
                    parent.SetFrameData(newFrameData);
                }
                else
                {
                    (statement as ILanviTixFrameDataStatement).SetFrameData(newFrameData);
                }
            }
        }
    }
}
