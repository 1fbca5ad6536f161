/*
 * Builds the property-panel entries for an inline-form motion statement. These cover motion type,
 * motion kind and technology choice, point selection and conversion, tool/base/external-TCP frame
 * data, the inline form's own parameters, and debug entries for one robot name. Descriptors live
 * in four lists that are filled at construction and refilled each time GetProperties is enumerated
 * while the statement has an inline form; the old disposable descriptors are disposed first. Most
 * setters write back to the statement or its point, then schedule a jog of the active robot to the
 * current selection. PropertyCollectionChanged tells the panel to re-read after a cartesian/joint
 * switch, a rejected point assignment, or a position rename reported by the programs observer,
 * which is subscribed in the constructor and unsubscribed in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using Landalia.Logging;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Programs.Observer;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Programming.Statements;
using LanviTix.Programming.TechnologyCore.Properties;
using LanviTix.Properties;
using Landalia.TechnologyCore;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.TechnologyCore.Statements
{
    /// <summary>
    /// Property box for a single InlineFormMotionStatement. GetProperties hands descriptors to the
    /// panel in this order: motion identifiers, point, frame data, inline-form parameters, then
    /// debug.
    /// </summary>
    internal class InlineFormMotionStatementProperties : IPropertyBox
    {
        private readonly ILogger logger = LoggerFactory.GetLogger<InlineFormMotionStatementProperties>();
        private readonly InlineFormMotionStatement statement;
        private readonly IProgramsObserver programObserver;

        /// <summary>
        /// These lists are never reassigned after construction; RebuildProperties clears and
        /// refills them in place.
        /// </summary>
        private readonly List<IPropertyDescriptor> motionIdentifierProperties;
        private readonly List<IPropertyDescriptor> pointProperties;
        private readonly List<IPropertyDescriptor> frameDataProperties;

        private readonly List<IPropertyDescriptor> inlineFormProperties;
        /// <summary>
        /// Set by the first Dispose call so that any later call skips unsubscribing and disposing.
        /// </summary>
        private bool disposed;

        public InlineFormMotionStatementProperties(InlineFormMotionStatement statement, IProgramsObserver programObserver)
        {
            this.statement = statement ?? throw new ArgumentNullException(nameof(statement));
            this.programObserver = programObserver ?? throw new ArgumentNullException(nameof(programObserver));
            // The observer holds a reference to this box through this handler until Dispose
            // removes it.
            this.programObserver.PositionChanged += OnPositionChanged;

            // Without an inline form all four lists stay empty and GetProperties never rebuilds
            // them, so at most the debug entries appear.
            if (statement.InlineForm == null)
            {
                motionIdentifierProperties = new List<IPropertyDescriptor>(0);
                pointProperties = new List<IPropertyDescriptor>(0);
                frameDataProperties = new List<IPropertyDescriptor>(0);
                inlineFormProperties = new List<IPropertyDescriptor>(0);
            }
            else
            {
                // Each descriptor sequence is materialized here. GetProperties rebuilds these
                // lists, so later changes to point type or motion show up when the panel
                // refreshes via PropertyCollectionChanged.
                motionIdentifierProperties = new List<IPropertyDescriptor>(CreateMotionIdentifierPropertyDescriptors());
                pointProperties = new List<IPropertyDescriptor>(CreatePointPropertyDescriptors());
                frameDataProperties = new List<IPropertyDescriptor>(CreateFrameDataPropertyDescriptors());
                inlineFormProperties = new List<IPropertyDescriptor>(CreateInlineFormPropertyDescriptors());
            }

            logger.Trace("Created property box of statement " + statement.InlineForm?.DisplayText);
        }

        public event EventHandler? PropertyCollectionChanged;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// As an iterator, this method runs the rebuild only when enumeration starts, and every new
        /// enumeration rebuilds again. Descriptors handed out by an earlier enumeration are then
        /// disposed and replaced.
        /// </summary>
        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            if (statement.InlineForm != null)
                RebuildProperties();

            foreach (var p in motionIdentifierProperties)
                yield return p;

            foreach (var p in pointProperties)
                yield return p;

            foreach (var p in frameDataProperties)
                yield return p;

            foreach (var p in inlineFormProperties)
                yield return p;

            // Debug descriptors are created fresh on each enumeration and are not kept in any of
            // the lists.
            if (IsDebugEnabled())
                foreach (var p in GetDebugProperties())
                    yield return p;
        }

        /// <summary>
        /// True only when a parent spline block exists and its block type is set; a parent block
        /// with a null type counts as no block.
        /// </summary>
        private bool IsSplineBlockElement => statement.ParentSplineBlock?.SplineBlockType != null;

        /// <summary>
        /// Old descriptors are disposed before the lists are cleared. The lists are refilled in the
        /// same order that GetProperties yields them.
        /// </summary>
        private void RebuildProperties()
        {
            foreach (var disposable in motionIdentifierProperties.Concat(pointProperties)
                         .Concat(frameDataProperties).Concat(inlineFormProperties).OfType<IDisposable>().ToList())
                disposable.Dispose();

            motionIdentifierProperties.Clear();
            motionIdentifierProperties.AddRange(CreateMotionIdentifierPropertyDescriptors());
            pointProperties.Clear();
            pointProperties.AddRange(CreatePointPropertyDescriptors());
            frameDataProperties.Clear();
            frameDataProperties.AddRange(CreateFrameDataPropertyDescriptors());
            inlineFormProperties.Clear();
            inlineFormProperties.AddRange(CreateInlineFormPropertyDescriptors());
        }


        #region Dispose

        /// <summary>
        /// Work is done only on the explicit Dispose path, but disposed is set either way, so a
        /// later call with disposing true also does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed && disposing)
            {
                logger.Trace("Disposing property box of statement " + statement.InlineForm?.DisplayText);
                programObserver.PositionChanged -= OnPositionChanged;

                // GetProperties rebuilds and enumerates the lists, plus the debug descriptors when
                // debug is enabled. All of these descriptors are created fresh on each call.
                foreach (var disposable in GetProperties().OfType<IDisposable>())
                    disposable.Dispose();
            }

            disposed = true;
        }

        #endregion

        #region MotionIdentifier properties

        /// <summary>
        /// Values for the MotionKind entry, each pairing the enum member with the label shown.
        /// </summary>
        private static IEnumerable<AllowedValue> GetAllowedMotionKinds()
        {
            yield return new AllowedValue(MotionKind.Classic, "Classic");
            yield return new AllowedValue(MotionKind.Spline, "Spline");
        }

        /// <summary>
        /// Forms a Motion member name by putting "S" before the motion type name for spline kind.
        /// Spline + Lin gives "SLin" and Classic + Ptp gives "Ptp". Spl is forced to "Spl" whatever
        /// the kind, so Spline + Spl does not become "SSpl". Enum.Parse throws ArgumentException if
        /// the built name is not a Motion member.
        /// </summary>
        private static Motion ComputeMotion(MotionKind motionKind, MotionStatementType motionType)
        {
            var name = $"{(motionKind == MotionKind.Spline ? "S" : string.Empty)}{motionType}";
            if (motionType == MotionStatementType.Spl)
            {
                name = "Spl";
            }

            return (Motion) Enum.Parse(typeof(Motion), name);
        }

        /// <summary>
        /// The choices depend on the parent spline block. With no block type they are Ptp, Lin and
        /// Circ; an Aux block allows only Ptp; any other block type allows Lin, Circ and Spl.
        /// </summary>
        private IEnumerable<AllowedValue> GetAllowedMotionTypes()
        {
            var splineBlockType = statement.ParentSplineBlock?.SplineBlockType;

            if (splineBlockType == null)
            {
                yield return new AllowedValue(MotionStatementType.Ptp, "Ptp");
                yield return new AllowedValue(MotionStatementType.Lin, "Lin");
                yield return new AllowedValue(MotionStatementType.Circ, "Circ");
            }
            else if (splineBlockType == MotionSplineBlockType.Aux)
            {
                yield return new AllowedValue(MotionStatementType.Ptp, "Ptp");
            }
            else
            {
                yield return new AllowedValue(MotionStatementType.Lin, "Lin");
                yield return new AllowedValue(MotionStatementType.Circ, "Circ");
                yield return new AllowedValue(MotionStatementType.Spl, "Spl");
            }
        }

        /// <summary>
        /// A statement whose form has Motion.None gets no identifier entries. Motion type is
        /// offered in every other case, while motion kind and technology are offered only outside a
        /// spline block.
        /// </summary>
        private IEnumerable<IPropertyDescriptor> CreateMotionIdentifierPropertyDescriptors()
        {
            if (statement.InlineForm.Motion == Motion.None)
                yield break;

            yield return PropertySetup.For("MotionType",
                    () => statement.MotionType,
                    SetMotionType)
                .WithDisplayName(Resources.MotionTypeDisplayName)
                .SetAllowedValues(GetAllowedMotionTypes());

            if (!IsSplineBlockElement)
            {
                yield return PropertySetup.For("MotionKind",
                        () => statement.MotionKind,
                        SetMotionKind)
                    .WithDisplayName(Resources.MotionKindDisplayName)
                    .SetAllowedValues(GetAllowedMotionKinds());

                // Wraps the statement's own InlineFormIdentifier property, with its choices
                // limited to the technology/form pairs built by ComputeAllowedIdentifiers.
                yield return new SimPropertyDescriptor(statement.GetProperty("InlineFormIdentifier"))
                    .WithDisplayName(Resources.Techology)
                    .SetVisibility(true)
                    .SetAllowedValues(ComputeAllowedIdentifiers());
            }
        }

        /// <summary>
        /// Picks the inline form that best matches the new kind combined with the current type; for
        /// example, Classic to Spline with type Lin looks up SLin. The robot's executor, if one
        /// exists, is then given the same kind.
        /// </summary>
        private void SetMotionKind(MotionKind value)
        {
            statement.InlineFormIdentifier = GetBestMatchingInlineForm(ComputeMotion(value, statement.MotionType));
            var executor = statement.GetRobot()?.GetKrlExecutor();
            if (executor != null)
                executor.ActiveMotionKind = value;
        }

        /// <summary>
        /// Keeps the current motion kind and swaps only the type, so Spline + Ptp changed to Lin
        /// looks up SLin.
        /// </summary>
        private void SetMotionType(MotionStatementType value)
        {
            statement.InlineFormIdentifier = GetBestMatchingInlineForm(ComputeMotion(statement.MotionKind, value));
        }

        private string GetBestMatchingInlineForm(Motion motion)
        {
            return statement.GetBestMatchingInlineFormName(motion);
        }

        /// <summary>
        /// Each value has the form "technology/form" and each label "form (technology)"; technology
        /// "T" with form "F" gives value "T/F" and label "F (T)". Technologies that are not motion
        /// inline-form converters add nothing.
        /// </summary>
        private IEnumerable<AllowedValue> ComputeAllowedIdentifiers()
        {
            var technologies = statement.GetAvailableTechnologies();

            foreach (var technology in technologies)
            {
                var inlineFormConverter = GetMotionInlineFormConverter(technology);
                if (inlineFormConverter == null)
                    continue;

                var availableInlineForms =
                    inlineFormConverter.GetTargetInlineFormNames(statement.InlineForm, statement.InlineForm.Motion);

                foreach (var inlineFormName in availableInlineForms)
                {
                    yield return new AllowedValue(
                        technology.Name + "/" + inlineFormName,
                        inlineFormName + " (" + technology.Name + ")");
                }
            }
        }

        /// <summary>
        /// The as-cast yields null for a technology that does not implement the converter
        /// interface; the caller skips such technologies.
        /// </summary>
        private static IMotionInlineFormConverter? GetMotionInlineFormConverter(ITechnology technology)
        {
            return technology as IMotionInlineFormConverter;
        }

        #endregion

        #region Point properties

        /// <summary>
        /// Yields nothing, not even conversion entries, when the statement has no point or its form
        /// has no PointName parameter. The category comes from the PointName parameter's group and
        /// falls back to an empty string.
        /// </summary>
        private IEnumerable<AdaptablePropertyDescriptor> CreatePointPropertyDescriptors()
        {
            var pointNameParameter = statement.InlineForm.GetParameter("PointName");
            var helpPointNameParameter = statement.InlineForm.GetParameter("HelpPointName");
            var pointCategory = statement.InlineForm.GetParameter("PointName")?.GetGroup() ?? string.Empty;

            var point = statement.GetPoint();
            if (point == null)
                yield break;

            if (pointNameParameter == null)
                yield break;

            if (statement.MotionType == MotionStatementType.Circ)
            {
                // Circ statements show the point and help point names with a null setter. Only
                // other motion types get a selectable point list.
                yield return new SpecialInlineFormPropertyDescriptor<string>("Point",
                    () => point.Name ?? string.Empty,
                    null,
                    pointNameParameter).WithCategory(pointCategory);

                // helpPointNameParameter is passed as found and can be null if the form lacks
                // HelpPointName.
                yield return new SpecialInlineFormPropertyDescriptor<string>("HelpPoint",
                    () => statement.GetHelpPoint()?.Name ?? string.Empty,
                    null,
                    helpPointNameParameter).WithCategory(pointCategory);
            }
            else
            {
                // The chosen value goes through SetNewPoint, which can refuse it; the choices come
                // from GetAllowedExistingPositions.
                yield return new SpecialInlineFormPropertyDescriptor<IPositionFrame>("Point",
                        () => point,
                        SetNewPoint,
                        pointNameParameter)
                    .SetAllowedValues(GetAllowedExistingPositions()).WithCategory(pointCategory);
            }

            foreach (var propertyDescriptor in CreatePointConversionPropertyDescriptors())
                yield return propertyDescriptor;
        }

        /// <summary>
        /// The point is dereferenced without a null check. This method is only reached after
        /// CreatePointPropertyDescriptors has confirmed that a point exists.
        /// </summary>
        private IEnumerable<AdaptablePropertyDescriptor> CreatePointConversionPropertyDescriptors()
        {
            var pointNameParameter = statement.InlineForm.GetParameter("PointName");
            var pointCategory = pointNameParameter?.GetGroup() ?? string.Empty;
            var point = statement.GetPoint();

            if (statement.InlineForm.ContainsParameter("IsGlobal"))
            {
                var isGlobalParameter = statement.InlineForm.GetParameter("IsGlobal");
                yield return new SpecialInlineFormPropertyDescriptor<bool>("IsGlobalPoint",
                    () => point.IsGlobalPointsDatPoint(),
                    SetIsGlobalPoint, isGlobalParameter).WithCategory(pointCategory);
            }

            // The cartesian/joint toggle exists only for Ptp outside a spline block. It is
            // read-only while the point is shared by more than one statement.
            if (statement.MotionType == MotionStatementType.Ptp && !IsSplineBlockElement)
            {
                yield return PropertySetup.For("IsCartesianPoint",
                        () => !point.IsJointsPosition(),
                        SetIsCartesianPoint)
                    .WithDisplayName(Resources.IsCartesianPosition)
                    .WithCategory(pointCategory)
                    .SetIsReadOnly(!CanChangePointType(point));
            }
        }

        /// <summary>
        /// For a null point, Count &lt;= 1 on a null int? is false, so the point type cannot
        /// change. A point used by 0 or 1 statements gives true; one used by 2 gives false.
        /// </summary>
        private static bool CanChangePointType(IPositionFrame? point)
        {
            return point?.Statements.Count <= 1;
        }
        #endregion

        #region FrameData properties

        /// <summary>
        /// A point that exists and is not a joints position gets tool, base and external-TCP
        /// entries. A joints position or a missing point gets only the tool entry. Each entry also
        /// needs its parameter to be present on the form.
        /// </summary>
        private IEnumerable<IPropertyDescriptor> CreateFrameDataPropertyDescriptors()
        {
            var toolParameter = statement.InlineForm.GetParameter("ToolIndex");
            var baseIndexParameter = statement.InlineForm.GetParameter("BaseIndex");
            var isExternalTcpParameter = statement.InlineForm.GetParameter("IsExternalTcp");

            if (statement.GetPoint() != null && !statement.GetPoint().IsJointsPosition())
            {
                if (toolParameter != null)
                    yield return new SpecialInlineFormPropertyDescriptor<IRobotFrame>("ToolIndex",
                        () => statement.CurrentTool,
                        SetTool, toolParameter).SetAllowedValues(GetTools());

                if (baseIndexParameter != null)
                    yield return new SpecialInlineFormPropertyDescriptor<IRobotFrame>("BaseIndex",
                        () => statement.CurrentBase,
                        SetBase, baseIndexParameter).SetAllowedValues(GetBases());

                if (isExternalTcpParameter != null)
                    yield return new SpecialInlineFormPropertyDescriptor<bool>("IsExternalTcpIdentifier",
                        () => statement.CurrentExternalTcp,
                        SetIsExternalTcp, isExternalTcpParameter);
            }
            else
            {
                if (toolParameter != null)
                    yield return new SpecialInlineFormPropertyDescriptor<IRobotFrame>("ToolIndex",
                        () => statement.CurrentTool,
                        SetTool, toolParameter).SetAllowedValues(GetTools());
            }
        }

        /// <summary>
        /// The leading null entry with an empty label lets the user clear the base. The remaining
        /// entries mirror the statement's "Base" property choices, using Name when LocalizedName is
        /// empty.
        /// </summary>
        private IEnumerable<AllowedValue> GetBases()
        {
            yield return new AllowedValue(null, string.Empty);

            var properties = statement.GetProperty("Base");

            foreach (var pav in properties.AllowedValues)
            {
                yield return new AllowedValue(pav.Value, string.IsNullOrEmpty(pav.LocalizedName) ? pav.Name : pav.LocalizedName);
            }
        }

        /// <summary>
        /// Same pattern as GetBases, read from the statement's "Tool" property: a null entry first,
        /// then each choice labelled by LocalizedName or Name.
        /// </summary>
        private IEnumerable<AllowedValue> GetTools()
        {
            yield return new AllowedValue(null, string.Empty);

            var properties = statement.GetProperty("Tool");

            foreach (var pav in properties.AllowedValues)
            {
                yield return new AllowedValue(pav.Value, string.IsNullOrEmpty(pav.LocalizedName) ? pav.Name : pav.LocalizedName);
            }
        }

        /// <summary>
        /// A null frame clears the tool index; otherwise the index is the frame's position in the
        /// controller's Tools list. Base index, base type and external TCP are copied from the
        /// current frame data, so only the tool changes.
        /// </summary>
        private void SetTool(IRobotFrame obj)
        {
            var currentFrameData = statement.ToFrameData();

            var toolIndex = obj != null ? statement.GetRobotController().Tools.IndexOf(obj) : (int?) null;
            var newFrameData = new FrameData(toolIndex, currentFrameData.BaseIndex, currentFrameData.BaseType, currentFrameData.IsExternalTcp);

            AssignNewFrameData(newFrameData);
        }

        /// <summary>
        /// Mirrors SetTool for the base: the index comes from the controller's Bases list or is
        /// null, and every other field is copied.
        /// </summary>
        private void SetBase(IRobotFrame obj)
        {
            var currentFrameData = statement.ToFrameData();

            var baseIndex = obj != null ? statement.GetRobotController().Bases.IndexOf(obj) : (int?) null;
            var newFrameData = new FrameData(currentFrameData.ToolIndex, baseIndex, currentFrameData.BaseType, currentFrameData.IsExternalTcp);

            AssignNewFrameData(newFrameData);
        }

        /// <summary>
        /// Copies tool, base and base type unchanged and replaces only the external-TCP flag.
        /// </summary>
        private void SetIsExternalTcp(bool obj)
        {
            var currentFrameData = statement.ToFrameData();

            var newFrameData = new FrameData(currentFrameData.ToolIndex, currentFrameData.BaseIndex,
                currentFrameData.BaseType, obj);

            AssignNewFrameData(newFrameData);
        }

        /// <summary>
        /// Writes the new frame data to the point, to every position statement that uses the point,
        /// and to each of those statements' enclosing path statement. This keeps all users of the
        /// shared point consistent before the jog is scheduled.
        /// </summary>
        private void AssignNewFrameData(FrameData newFrameData)
        {
            var point = statement.GetPoint();
            point.SetFrameDataInfo(newFrameData);

            foreach (var pointStatement in point.Statements.OfType<ILanviTixPositionStatement>())
            {
                pointStatement.SetFrameData(newFrameData);

                var parent = pointStatement.GetParent<ILanviTixPathStatement>();
                parent?.SetFrameData(newFrameData);
            }

            DelayedJogToSelectedPosition();
        }

        #endregion

        #region InlineForm properties

        /// <summary>
        /// For a form that is an ICustomPositionHandler, IsPositionRelatedParameter is given to the
        /// resolver. Other forms have all their parameters resolved without that predicate.
        /// </summary>
        private IEnumerable<IPropertyDescriptor> CreateInlineFormPropertyDescriptors()
        {
            if (statement.InlineForm is ICustomPositionHandler)
            {
                foreach (var descriptor in PropertiesResolverLogic.ResolveProperties(statement.InlineForm.Parameters,
                             IsPositionRelatedParameter))
                    yield return descriptor;
            }
            else
            {
                foreach (var descriptor in PropertiesResolverLogic.ResolveProperties(statement.InlineForm.Parameters))
                    yield return descriptor;
            }
        }

        /// <summary>
        /// Recursive test. The point and help-point names match directly, and a reference is judged
        /// by the parameter it refers to. A group counts when every parameter in its container
        /// qualifies, so a group whose container has no parameters also counts.
        /// </summary>
        private bool IsPositionRelatedParameter(ICommandParameter parameter)
        {
            if (parameter.Name == "Point" || parameter.Name == "PointName")
                return true;

            if (parameter.Name == "HelpPoint" || parameter.Name == "HelpPointName")
                return true;

            if (parameter.IsGroupParameter())
            {
                if (parameter.Value is IParameterContainer parameterContainer)
                {
                    if (parameterContainer.Parameters.All(IsPositionRelatedParameter))
                        return true;
                }
            }

            return parameter is VariableCommandParameter v && v.IsPositionParameter() ||
                   parameter is CommandParameterReference r && IsPositionRelatedParameter(r.ReferencedParameter);
        }

        #endregion

        #region Point conversion action methods

        /// <summary>
        /// Passes the flag to the statement's MovePosition, then schedules a jog to the selection.
        /// </summary>
        private void SetIsGlobalPoint(bool value)
        {
            statement.MovePosition(value);
            DelayedJogToSelectedPosition();
        }

        /// <summary>
        /// The collection is reported as changed because point type decides the frame-data entries:
        /// joints positions only get a tool entry.
        /// </summary>
        private void SetIsCartesianPoint(bool isCartesian)
        {
            statement.SetIsCartesianPoint(isCartesian);
            DelayedJogToSelectedPosition();
            PropertyCollectionChanged?.Invoke(this, EventArgs.Empty);
        }

        private void SetNewPoint(IPositionFrame value)
        {
            // On refusal the point stays as it was, and the raised event makes the panel re-read
            // the statement.
            if (!IsSetPointAllowed(value))
            {
                PropertyCollectionChanged?.Invoke(this, EventArgs.Empty);
                return;
            }

            statement.UsePoint(value);
            DelayedJogToSelectedPosition();
        }

        /// <summary>
        /// The point is accepted when the statement has no enclosing path statement, when the new
        /// point gives no frame data info, or when that info equals the statement's frame data.
        /// Otherwise a message box is shown and the point is refused.
        /// </summary>
        private bool IsSetPointAllowed(IPositionFrame newPoint)
        {
            if (statement.GetParent<ILanviTixPathStatement>() == null)
                return true;
            
            if (!newPoint.TryGetFrameDataInfo(true, out var frameData))
                return true;
            
            if (frameData == statement.ToFrameData())
                return true;
            
            IoC.Get<IMessageBoxService>().Show(Resources.PointNotAssignable, Resources.AssignPoint,
                MessageBoxButton.OK, MessageBoxImage.Exclamation);
            return false;

        }

        /// <summary>
        /// Only a value change to a modified position's Name triggers a refresh, because point
        /// entries and their choice labels show position names.
        /// </summary>
        private void OnPositionChanged(object sender, PositionChangedEventArgs e)
        {
            if (e.ChangeType == PositionChangeType.Modified &&
                e.PropertyChangeType == PropertyChangeType.ValueChanged &&
                e.Property.Name == "Name")
            {
                PropertyCollectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Jog

        /// <summary>
        /// Choices come in three groups, each sorted by name. First are this program's assignable
        /// positions with plain names. Next are public positions of the global points program, in
        /// angle brackets. Last are public positions of other public programs, where position P1 in
        /// program Main shows as "&lt;P1&gt; (Main)".
        /// </summary>
        private IEnumerable<AllowedValue> GetAllowedExistingPositions()
        {
            foreach (var p in statement.Routine.Program.Positions
                .Where(IsPositionAssignable).OrderBy(p => p.Name))
                yield return new AllowedValue(p, p.Name);

            var globalPoints = GetGlobalPointsProgram();
            if (globalPoints != null)
            {
                foreach (var p in globalPoints.Positions.Where(p => IsPositionAssignable(p) && p.IsPublicPosition())
                    .OrderBy(p => p.Name))
                {
                    yield return new AllowedValue(p, $"<{p.Name}>");
                }
            }

            var currentProgram = statement.Routine?.Program;
            // The current program and the global points program are excluded here so their
            // positions are not listed twice.
            var otherPrograms = GetPublicPrograms().Where(p => p != currentProgram && p != globalPoints);
            foreach (var program in otherPrograms)
            {
                foreach (var p in program.Positions.Where(p => IsPositionAssignable(p) && p.IsPublicPosition())
                    .OrderBy(p => p.Name))
                {
                    yield return new AllowedValue(p, $"<{p.Name}> ({program.Name})");
                }
            }
        }

        /// <summary>
        /// Help and custom points are never offered. Joints positions are offered only to Ptp
        /// statements.
        /// </summary>
        private bool IsPositionAssignable(IPositionFrame position)
        {
            if (position.IsHelpOrCustomPoint())
                return false;

            if (statement.MotionType != MotionStatementType.Ptp && position.IsJointsPosition())
                return false;

            return true;
        }

        /// <summary>
        /// Yields nothing when the statement has no routine or program; otherwise it yields the
        /// public programs among GetAllPrograms.
        /// </summary>
        private IEnumerable<IProgram> GetPublicPrograms()
        {
            var program = statement.Routine?.Program;
            if (program != null)
            {
                foreach (var p in program.GetAllPrograms().Where(p => p.IsPublic))
                    yield return p;
            }
        }

        private IProgram GetGlobalPointsProgram()
        {
            return statement.GetProgram()?.GetGlobalPointsProgram();
        }

        /// <summary>
        /// The jog runs about 20 ms later on the caller's synchronization context.
        /// TaskScheduler.FromCurrentSynchronizationContext throws InvalidOperationException when
        /// the calling thread has no context.
        /// </summary>
        private static void DelayedJogToSelectedPosition()
        {
            Task.Delay(20).ContinueWith(_ => JogToSelectedPosition(), TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Does nothing unless the manipulation mode is TeachPoint and the active robot target has
        /// a controller. It prefers the last selected position frame, then the last selected
        /// statement. After moving, it updates the simulation and requests a render.
        /// </summary>
        private static void JogToSelectedPosition()
        {
            var teachContext = IoC.Get<ITeachContext>();
            var selectionManager = IoC.Get<ISelectionManager>();

            var manipulateViewModel = IoC.Get<IManipulateViewModel>();
            var isJogSelectedItemAllowed = manipulateViewModel.ActiveManipulationMode == ManipulationMode.TeachPoint;

            if (!isJogSelectedItemAllowed || teachContext.ActiveRobotTarget?.RobotController == null)
                return;

            object selectedItem;
            if (selectionManager.GetSelected<IPositionFrame>() != null)
            {
                selectedItem = selectionManager.GetSelection<IPositionFrame>().LastOrDefault();
            }
            else
            {
                selectedItem = selectionManager.GetSelected<IStatement>() != null
                    ? selectionManager.GetSelection<IStatement>().LastOrDefault()
                    : null;
            }

            if (selectedItem != null)
            {
                teachContext.ActiveRobotTarget.MoveToItem(selectedItem);
                IoC.Get<IApplication>().Simulation.Update();
                IoC.Get<IRenderService>().RequestRender();
            }
        }

        #endregion

        #region Debugging

        /// <summary>
        /// Debug entries appear only for a valid statement whose robot is named "DebugRig"; an
        /// invalid statement or one with no robot gets none.
        /// </summary>
        private bool IsDebugEnabled()
        {
            if (statement.IsValid)
                return statement.GetRobot()?.Name == "DebugRig";

            return false;
        }

        /// <summary>
        /// Yields one entry per statement property in the "DEBUG" group. Non-persistent properties
        /// get " (Temp)" after their name.
        /// </summary>
        private IEnumerable<IPropertyDescriptor> GetDebugProperties()
        {
            foreach (var p in ((IPropertyContainer)statement).Properties)
            {
                yield return
                    new SimPropertyDescriptor(p)
                        .WithGroup("DEBUG")
                        .WithCategory("Statement Properties")
                        .WithDisplayName(p.IsPersistent ? p.Name : p.Name + " (Temp)")
                        .SetVisible(true);
            }
        }


        #endregion
    }
}
