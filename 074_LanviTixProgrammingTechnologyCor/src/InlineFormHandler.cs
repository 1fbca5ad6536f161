/*
 * Moves data between technology inline forms (ILFs) and program statements, and creates, copies
 * and converts inline forms for a simulated component. Inline form parameters become statement
 * properties, with group parameters flattened into separator-joined names. Statement properties,
 * frame data and point frames are written back the other way. Point and custom-position parameters
 * are tied to position frames in the routine's program or the global points program. Create, Copy
 * and Convert give variable and point parameters unique names through the shared VariablesHandler,
 * and can then ensure that the variables exist.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Landalia.Logging;
using LanviTix.Programming.TechnologyCore.Statements;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Statements;
using Landalia.TechnologyCore;
using Landalia.TechnologyCore.InlineForms;
using Landalia.TechnologyCore.ParameterAttributes;
using BelneVel.Krl2.DataModel;
using TelveVo.Create3D;

namespace LanviTix.Programming.TechnologyCore
{
    /// <summary>
    /// Exported through MEF as the IInlineFormHandler; the composition container supplies the
    /// ITechnologyManager through the importing constructor.
    /// </summary>
    [Export(typeof(IInlineFormHandler))]
    public class InlineFormHandler : IInlineFormHandler
	{
        /// <summary>
        /// One logger shared by all instances, used for debug traces of each synchronization step
        /// and for warnings.
        /// </summary>
        private static readonly ILogger Logger = LoggerFactory.GetLogger<InlineFormHandler>();
        /// <summary>
        /// Resolves technologies and inline forms for a component; it is never null once
        /// construction succeeds.
        /// </summary>
        private readonly ITechnologyManager technologyManager;

        [ImportingConstructor]
        public InlineFormHandler(ITechnologyManager technologyManager)
        {
            this.technologyManager = technologyManager ?? throw new ArgumentNullException(nameof(technologyManager));
            // Each handler instance owns its own variables handler, and every naming and
            // variable-creation step in this class goes through it.
            VariablesHandler = new InlineFormVariablesHandler();
        }

        public IInlineFormVariablesHandler VariablesHandler { get; }

        /// <summary>
        /// Looks up the technology by name for the component and asks it for the inline form named
        /// ilfName.
        /// </summary>
        public IInlineForm Create(ISimComponent component, string technologyName, string ilfName)
        {
            return technologyManager.GetTechnology(component, technologyName).GetInlineForm(ilfName);
        }

        /// <summary>
        /// Resolves the form from a single identifier string; allowNull is passed through, so
        /// whether a missing form yields null or fails is decided by the technology manager.
        /// </summary>
        public IInlineForm Create(ISimComponent component, string inlineFormIdentifier, bool allowNull)
        {
            return technologyManager.GetInlineFormFromIdentifier(inlineFormIdentifier, component, allowNull);
        }

        public void Initialize(
            IInlineForm inlineForm,
            IInlineFormInitializationValueProvider initializationValueProvider,
            IInlineFormVariablesProvider variablesProvider,
            bool createVariables)
        {
            // Parameter values are synchronized from the providers first, so that EnsureVariables
            // sees the initialized values when createVariables is set.
            var synchronization = new ParameterSynchronization(inlineForm, variablesProvider, initializationValueProvider);
            synchronization.Execute(VariablesHandler);

            if (createVariables)
            {
                VariablesHandler.EnsureVariables(inlineForm, variablesProvider);
            }
        }

        public void Convert(
            IInlineForm sourceInlineForm,
            IInlineForm targetInlineForm,
            IInlineFormInitializationValueProvider initializationValueProvider,
            IInlineFormVariablesProvider variablesProvider,
            bool createVariables)
        {
            // Existing names are kept (force is false): only empty unique-name parameters and
            // empty point names get new names, and empty points take their value from
            // initializationValueProvider.
            targetInlineForm.ConvertFrom(sourceInlineForm);
            InitializeUniqueNameVariables(targetInlineForm, variablesProvider, false);
            InitializePointValueVariables(targetInlineForm, initializationValueProvider, variablesProvider, false);

            if (createVariables)
            {
                // Unlike Initialize and Copy, variable creation here uses
                // UseValueFromIlfParameter, so the values already in the converted form are kept
                // for the variables.
                VariablesHandler.EnsureVariables(targetInlineForm, variablesProvider, InlineFormVariableSyncBehavior.UseValueFromIlfParameter);
            }
        }

        public void Copy(
            IInlineForm sourceInlineForm,
            IInlineForm targetInlineForm,
            IInlineFormVariablesProvider variablesProvider,
            bool createVariables)
        {
            // Naming is forced, so the copy gets fresh unique names for every unique-name
            // parameter and point instead of sharing the source's names; no initialization
            // provider is passed, so point values stay as copied.
            targetInlineForm.InitializeWith(sourceInlineForm);
            InitializeUniqueNameVariables(targetInlineForm, variablesProvider, true);
            InitializePointValueVariables(targetInlineForm, null, variablesProvider, true);

            if (createVariables)
            {
                VariablesHandler.EnsureVariables(targetInlineForm, variablesProvider);
            }
        }

        public IInlineForm Copy(ISimComponent component, IInlineForm sourceInlineForm, IInlineFormVariablesProvider variablesProvider)
        {
            // Builds a fresh form of the same technology and form name for the target component,
            // then copies the parameter values into it.
            var ilfCopy = Create(component, sourceInlineForm.Technology.Name, sourceInlineForm.Name);

            foreach (var p in sourceInlineForm.Parameters)
            {
                // ICloneable values are cloned so the copy does not share mutable instances with
                // the source; values that are not ICloneable are assigned as they are, so such
                // reference values end up shared.
                var clonedValue = p.Value is ICloneable cloneable ? cloneable.Clone() : p.Value;
                ilfCopy.SetParameterValue(p.Name, clonedValue);
            }

            // As in the other Copy, names are forced to be unique; variables are not created here.
            InitializeUniqueNameVariables(ilfCopy, variablesProvider, true);
            InitializePointValueVariables(ilfCopy, null, variablesProvider, true);

            return ilfCopy;
        }

        public void Synchronize(IInlineForm inlineForm, ITechnologyStatement statement, InlineFormSynchronizationDirection direction)
        {
            Logger.Debug($"Synchronizing {direction} for {inlineForm.DisplayText}");

            // Only the direction decides whether parameters flow into properties or properties
            // into parameters; frame data and positions are handled for both directions below.
            if (direction == InlineFormSynchronizationDirection.IlfToStatement)
            {
                foreach (var parameter in inlineForm.Parameters)
                {
                    SynchronizeParameter(parameter, statement);
                }

                // A hidden property records which form produced the statement; for technology "A"
                // and form "B" it holds "A/B".
                var p = statement.EnsureProperty<string>("InlineFormIdentifier", PropertyConstraintType.Modifiable, prop =>
                {
                    prop.IsVisible = false;
                });

                p.Value = inlineForm.Technology.Name + "/" + inlineForm.Name;
            }
            else
            {
                // Every statement property is offered to the form; properties with no matching
                // parameter are ignored by SynchronizeProperty.
                foreach (var property in statement.Properties)
                {
                    SynchronizeProperty(property, inlineForm);
                }
            }

            SynchronizeFrameData(inlineForm, statement, direction);
            SynchronizePositions(inlineForm, statement, direction);

            // (re)synchronize from inline form (frame data fix-up is performed when writing to statement)
            if (direction == InlineFormSynchronizationDirection.IlfToStatement)
            {
                // In the IlfToStatement direction frame data runs once before and once after the
                // positions, so the statement's frame-related properties are written again from
                // the inline form after SetStatementPointValuesFromInlineForm has run.
                SynchronizeFrameData(inlineForm, statement, direction);
            }
        }

        public void SynchronizeFrameData(IInlineForm inlineForm, ITechnologyStatement statement, InlineFormSynchronizationDirection direction)
        {
            // The inline form's frame data is nullable; a form without frame data skips frame
            // synchronization in both directions.
            var inlineFormFrameData = ParameterSynchronization.GetFrameData(inlineForm);

            if (inlineFormFrameData == null)
            {
                // Do not go throug all the expensive sync will null-values
                return;
            }

            if (!(statement is ILanviTixFrameDataStatement frameDataStatement))
            {
                // Abort if the statement does not support frames, as we can not synchronize that future data.
                return;
            }

            // Direction only picks the source: IlfToStatement uses the form's frame data and
            // StatementToIlf uses the statement's. The chosen value is then written to both sides,
            // so the form and the statement end up with the same frame data.
            var frameData = direction == InlineFormSynchronizationDirection.IlfToStatement
                ? inlineFormFrameData.Value
                : frameDataStatement.ToFrameData();

            // The robot controller maps frame data to tool and base names, which are resolved
            // lazily through the delegates below.
            var robotController = frameDataStatement.GetRobotController();

            ParameterSynchronization.SetFrameDataToInlineForm(
                inlineForm,
                frameData,
                f => f.ToToolName(robotController),
                f => f.ToBaseName(robotController));

            SetFrameDataToStatement(
                frameDataStatement,
                frameData,
                f => f.ToToolName(robotController),
                f => f.ToBaseName(robotController));
        }

        public void SynchronizePositions(IInlineForm inlineForm, ITechnologyStatement statement, InlineFormSynchronizationDirection direction)
        {
            // Positions are only exchanged when the form is a motion form and the statement holds
            // positions; otherwise the call does nothing.
            if (!(inlineForm is IMotionInlineForm motionForm))
            {
                return;
            }

            if (!(statement is ILanviTixPositionStatement positionStatement))
            {
                return;
            }

            if (direction == InlineFormSynchronizationDirection.IlfToStatement)
            {
                SetStatementPointValuesFromInlineForm(positionStatement, motionForm);
                return;
            }

            SetInlineFormPointValuesFromStatement(motionForm, positionStatement);
        }

        public void SynchronizeProperty(IProperty statementProperty, IInlineForm inlineForm)
        {
            // A null inline form or an unknown property name returns without changes.
            var commandParameter = inlineForm?.GetParameter(statementProperty.Name, true);
            if (commandParameter == null)
            {
                return;
            }

            // For a unique-name parameter an empty string property is skipped, so a blank name in
            // the statement never wipes a generated variable or point name in the form.
            if (statementProperty.PropertyType == typeof(string)
                && string.IsNullOrEmpty((string) statementProperty.Value)
                && commandParameter.TryGetUniqueNamingBehaviour(out _))
            {
                //do not synchronize the value: An empty point/variablename should not overwrite the parameters value
                return;
            }

            Logger.Debug("Synchronizing " + statementProperty.Name + " Property => Parameter");
            commandParameter.Value = statementProperty.Value;
        }


        public void SynchronizeParameter(ICommandParameter parameter, ITechnologyStatement statement)
        {
            // The parameter's full name is used as the root property name; group children are
            // appended to it recursively.
            SynchronizeParameterInternal(parameter, parameter.GetFullName(), statement);
        }

        public void AddParameter(ICommandParameter parameter, ITechnologyStatement statement, IInlineForm inlineForm)
        {
            // With a form present the new parameter first gets unique names, but only if its value
            // is empty (force is false). Plain variables and position names are handled in two
            // separate passes, because each collector keeps only one kind.
            if (inlineForm != null)
            {
                var provider = InlineFormVariablesProvider.ForStatement(statement);

                var variablesToSet = GetUniqueNameVariablesToSet(new[] { parameter }, false).ToArray();
                VariablesHandler.SetUniqueName(variablesToSet, inlineForm, provider);

                var pointParametersToSet = GetUniquePositionsNameToSet(new[] { parameter }, false).ToArray();
                VariablesHandler.SetUniqueName(pointParametersToSet, inlineForm, provider);
            }

            SynchronizeParameterInternal(parameter, parameter.GetFullName(), statement);
        }

        public void RemoveParameter(string parameterName, ITechnologyStatement statement)
        {
            // Prefix match: this removes the property named parameterName and every property whose
            // name starts with it, which includes the child properties that
            // SynchronizeParameterInternal builds as name + separator + child name.
            var statementProperties = statement.Properties.Where(p => p.Name.StartsWith(parameterName)).ToArray();
            foreach(var property in statementProperties)
            {
                statement.RemoveProperty(property.Name);
            }
        }

        #region Synchronize

        private void SynchronizeParameterInternal(ICommandParameter parameter, string propertyName, ITechnologyStatement statement)
        {
            // A group parameter whose value is not a container cannot be flattened, so any
            // properties left from earlier syncs under its name are removed.
            if (IsParameterGroup(parameter, out var container))
            {
                if (container == null)
                {
                    RemoveParameter(propertyName, statement);
                }
                else
                {
                    foreach (var p in container.Parameters)
                    {
                        // Child property names are chained with the container's separator; a child
                        // "Speed" under a group "Motion" becomes "Motion" + separator + "Speed",
                        // and deeper groups repeat this.
                        var childPropertyName = propertyName + container.NameSeparator + p.Name;
                        SynchronizeParameterInternal(p, childPropertyName, statement);
                    }
                }
            }
            else
            {
                if (!IsSupportedPropertyType(parameter.Type))
                {
                    // do not show parameters that can not be shown in property editor
                    return;
                }
                Logger.Debug("Synchronizing " + parameter.Name + " Parameter => Property");

                // EnsureProperty creates the property with the parameter's type if needed;
                // persistence is set from the parameter inside the configuration callback.
                var property = statement.EnsureProperty(parameter.Type, propertyName, PropertyConstraintType.Modifiable,
                    p =>
                    {
                        p.IsPersistent = parameter.IsPersistent();
                    });

                // The value is copied on every sync, whether the property was just created or
                // already existed.
                property.Value = parameter.Value;
            }
        }

        private bool IsParameterGroup(ICommandParameter commandParameter, out IParameterContainer container)
        {
            if (commandParameter.IsGroupParameter())
            {
                // A group parameter returns true even when its value is not an
                // IParameterContainer; in that case container is null and callers must handle it.
                container = commandParameter.Value as IParameterContainer;
                return true;
            }

            container = null;
            return false;
        }

        /// <summary>
        /// Walks the parameter tree depth first: a group's children are yielded before the group
        /// itself is checked. Only unique-name parameters whose referenced parameter is not a
        /// position are kept, and unless force is set only those whose current value is empty.
        /// </summary>
        private IEnumerable<ICommandParameter> GetUniqueNameVariablesToSet(IEnumerable<ICommandParameter> parameters, bool force)
        {
            foreach (var parameter in parameters)
            {
                if (IsParameterGroup(parameter, out var container) && container != null)
                {
                    foreach (var childParameter in GetUniqueNameVariablesToSet(container.Parameters, force))
                    {
                        yield return childParameter;
                    }
                }
                // Position-referencing parameters are left for GetUniquePositionsNameToSet, so the
                // two collectors never return the same parameter.
                if (RequiresUniqueName(parameter, out IUniqueVariableNameBehaviour b) && !b.ReferencedParameter.IsPositionParameter())
                {
                    if (force || string.IsNullOrEmpty((string) parameter.Value))
                    {
                        yield return parameter;
                    }
                }
            }
        }

        /// <summary>
        /// True only when the parameter is not itself a variable parameter, has a unique naming
        /// behaviour, and that behaviour's referenced parameter requires a variable; the behaviour
        /// is returned for the caller's position check.
        /// </summary>
        private bool RequiresUniqueName(ICommandParameter parameter, out IUniqueVariableNameBehaviour uniqueVariableNameBehaviour)
        {
            uniqueVariableNameBehaviour = null;
            if (parameter is IVariableCommandParameter)
            {
                return false;
            }

            if (!parameter.TryGetUniqueNamingBehaviour(out uniqueVariableNameBehaviour))
            {
                return false;
            }

            if (!uniqueVariableNameBehaviour.ReferencedParameter.VariableRequired)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Mirrors GetUniqueNameVariablesToSet but keeps only parameters whose referenced parameter
        /// is a position parameter.
        /// </summary>
        private IEnumerable<ICommandParameter> GetUniquePositionsNameToSet(IEnumerable<ICommandParameter> parameters, bool force)
        {
            foreach (var parameter in parameters)
            {
                if (IsParameterGroup(parameter, out var container) && container != null)
                {
                    foreach (var childParameter in GetUniquePositionsNameToSet(container.Parameters, force))
                    {
                        yield return childParameter;
                    }
                }

                if (RequiresUniqueName(parameter, out IUniqueVariableNameBehaviour b) && b.ReferencedParameter.IsPositionParameter())
                {
                    if (force || string.IsNullOrEmpty((string) parameter.Value))
                    {
                        yield return parameter;
                    }
                }
            }
        }

        private IEnumerable<ICommandParameter> GetUniqueNameVariablesToSet(IInlineForm ilf, bool force)
        {
            return GetUniqueNameVariablesToSet(ilf.Parameters, force);
        }

        private static void SetFrameDataToStatement(
            ILanviTixFrameDataStatement statement,
            FrameData frameData,
            Func<FrameData, string> toolNameResolver,
            Func<FrameData, string> baseNameResolver)
        {
            // The frame data is stored first; the named properties below are then updated only if
            // the statement defines them.
            statement.SetFrameData(frameData);

            SetPropertyIfExists(statement, "ToolName", toolNameResolver.Invoke(frameData));
            SetPropertyIfExists(statement, "BaseName", baseNameResolver.Invoke(frameData));
            // Tool and base indexes come from the frame data itself, while the names need the
            // robot controller passed in through the resolvers.
            SetPropertyIfExists(statement, "ToolIndex", frameData.ToToolKrlIndex());
            SetPropertyIfExists(statement, "BaseIndex", frameData.ToBaseKrlIndex());
            SetPropertyIfExists(statement, "IsExternalTcp", frameData.IsExternalTcp);
        }

        /// <summary>
        /// Decides which parameter types get a statement property; other types are skipped.
        /// </summary>
        private static bool IsSupportedPropertyType(Type parameterType)
        {
            var typeCode = Type.GetTypeCode(parameterType);

            // seee https://msdn.microsoft.com/de-de/library/system.type.gettypecode(v=vs.110).aspx
            if (typeCode >= TypeCode.Boolean && typeCode <= TypeCode.Decimal || typeCode == TypeCode.String)
            {
                return true;
            }
            return parameterType.IsEnum;
        }

        #endregion



        #region Statement -> ILF

        private void SetInlineFormPointValuesFromStatement(IMotionInlineForm inlineForm, ILanviTixPositionStatement statement)
        {
            // A statement without a point writes the literal "null" name and an empty KrlE6Pos;
            // IsEmptyPointName later treats "null" as no name.
            if (inlineForm.ContainsParameter("Point"))
            {
                var point = statement.GetPoint();
                if (point == null)
                {
                    inlineForm.GetParameter("PointName").Value = "null";
                    inlineForm.GetParameter("Point").Value = new KrlE6Pos();
                }
                else
                {
                    inlineForm.GetParameter("PointName").Value = point.Name;
                    inlineForm.GetParameter("Point").Value = point.ToKrlModelPoint();
                }
                if (inlineForm.ContainsParameter("IsGlobal"))
                {
                    // IsGlobal is false when the statement has no point.
                    inlineForm.GetParameter("IsGlobal").Value = point?.IsGlobalPointsDatPoint() ?? false;
                }
            }

            if (inlineForm.ContainsParameter("HelpPoint"))
            {
                var helpPoint = statement.GetHelpPoint();
                if (helpPoint == null)
                {
                    inlineForm.GetParameter("HelpPointName").Value = "null";
                    inlineForm.GetParameter("HelpPoint").Value = new KrlE6Pos();
                }
                else
                {
                    inlineForm.GetParameter("HelpPointName").Value = helpPoint.Name;
                    inlineForm.GetParameter("HelpPoint").Value = helpPoint.ToKrlModelPoint();
                }
            }

            SetCustomPositionValues(inlineForm, statement);
        }

        private void SetCustomPositionValues(IMotionInlineForm inlineForm, ILanviTixPositionStatement statement)
        {
            // Forms that do not implement ICustomPositionHandler have no custom positions, so only
            // Point and HelpPoint were synchronized.
            if (!(inlineForm is ICustomPositionHandler handler))
            {
                // custom points not supported by this inline form
                return;
            }

            var ilfPositions = handler.GetPositions().ToArray();
            var statementPositions = statement.GetCustomPoints().ToArray();

            // With equal counts, positions are paired by index: the form's i-th position takes the
            // statement's i-th name and value.
            if (ilfPositions.Length == statementPositions.Length) // compare all - simple case
            {
                for (int i = 0; i < ilfPositions.Length; i++)
                {
                    ilfPositions[i].SetPositionName(statementPositions[i].Name);
                    SynchronizePosition(ilfPositions[i], statementPositions[i]);
                }
            }
            else
            {
                //brute force - recreate the parameters for every existing position
                foreach (var parameter in ilfPositions)
                {
                    // When the counts differ, all the form's positions are removed and then
                    // rebuilt in statement order. For example, with 2 form positions and 3
                    // statement positions, both are removed and the form ends up with up to 3.
                    handler.RemovePosition(parameter);
                }

                foreach (var position in statementPositions)
                {
                    // A position the handler still returns by name is reused; otherwise a new one
                    // is created, and if the handler cannot create one that statement position is
                    // skipped.
                    var handlerPositionParameter = handler.GetPosition(position.Name);
                    if (handlerPositionParameter != null)
                    {
                        SynchronizePosition(handlerPositionParameter, position);
                    }
                    else
                    {
                        handlerPositionParameter = handler.CreatePosition();
                        if (handlerPositionParameter != null)
                        {
                            handlerPositionParameter.SetPositionName(position.Name);
                            SynchronizePosition(handlerPositionParameter, position);
                        }
                    }
                }
            }
        }

        public void SynchronizePosition(IVariableCommandParameter targetParameter, IPositionFrame sourcePositionFrame)
        {
            Logger.Debug("Synchronizing position " + sourcePositionFrame.Name + " Statement => InlineForm");
            // Only the value is written here; callers set the position name separately where
            // needed.
            targetParameter.Value = sourcePositionFrame.ToKrlModelPoint();
        }

        #endregion

        #region ILF -> Statement



        private void SetStatementPointValuesFromInlineForm(ILanviTixPositionStatement statement, IMotionInlineForm inlineForm)
        {
            // A form without an IsGlobal parameter counts as local.
            var isGlobal = inlineForm.GetParameterValue("IsGlobal", (ICommandParameter _) => false);
            // Custom positions are written first, then the help point and then the main point.
            SetCustomPositions(statement, inlineForm, isGlobal);

            if (inlineForm.ContainsParameter("HelpPoint"))
            {
                var helpPointName = inlineForm.GetParameterValue<string>("HelpPointName");
                var helpPoint = GetOrCreatePoint(statement, helpPointName, isGlobal);
                SetPointFromInlineForm(helpPoint, isGlobal, true, inlineForm);
                statement.SetHelpPoint(helpPoint, true);
            }
            else
            {
                // A form without a HelpPoint parameter removes any help point from the statement.
                statement.RemoveHelpPoint(true);
            }

            // Without a Point parameter the statement's main point is left untouched.
            if (inlineForm.ContainsParameter("Point"))
            {
                var pointName = inlineForm.GetParameterValue<string>("PointName");
                var point = GetOrCreatePoint(statement, pointName, isGlobal);
                SetPointFromInlineForm(point, isGlobal, false, inlineForm);
                statement.SetPoint(point, true);
            }
        }

        private void SetCustomPositions(ILanviTixPositionStatement statement, IMotionInlineForm inlineForm, bool isGlobal)
        {
            // The list is a copy, so that matched entries can be struck off while the statement's
            // own collection is later changed by RemoveCustomPoint.
            var existingCustomPoints = statement.GetCustomPoints().ToList(); // make a copy
            foreach (var parameter in GetPositionParameters(inlineForm))
            {
                var position = SetCustomPosition(statement, inlineForm, isGlobal, parameter);
                if (position != null)
                {
                    Logger.Debug("Synchronizing " + position.Name + " InlineForm => PositionFrame");
                    // Whatever remains in the list after this loop has no matching form parameter.
                    existingCustomPoints.Remove(position);
                }
            }

            // lets just say that this is also a synchronization
            foreach (var point in existingCustomPoints)
            {
                Logger.Debug("Synchronizing " + point.Name + " InlineForm => PositionFrame (removed position frame)");
                // A statement point that no form position refers to is removed, so the statement
                // ends up with exactly the form's custom positions.
                statement.RemoveCustomPoint(point);
            }
        }

        private IPositionFrame SetCustomPosition(
            ILanviTixPositionStatement statement,
            IMotionInlineForm inlineForm,
            bool isGlobal,
            IVariableCommandParameter parameter)
        {
            var pointName = parameter.GetPositionName();
            var position = GetOrCreatePoint(statement, pointName, isGlobal);
            // Custom positions are treated like help points, so their frame data is not marked as
            // persisted.
            SetPointFromInlineForm(position, isGlobal, true, inlineForm, parameter.GetValue<IKrlStruct>());
            position.SetPropertyValue("IsCustomPoint", true);
            statement.SetCustomPoint(position, true);
            return position;
        }

        private static IEnumerable<IVariableCommandParameter> GetPositionParameters(IMotionInlineForm inlineForm)
        {
            if (inlineForm is ICustomPositionHandler handler)
            {
                return handler.GetPositions();
            }

            return Enumerable.Empty<IVariableCommandParameter>();
        }

        private static IPositionFrame GetOrCreatePoint(IStatement statement, string name, bool isGlobal)
        {
            // The global points program is looked up for both cases; the local lookup also
            // receives it.
            var globalPointsProgram = statement.GetProgram().GetGlobalPointsProgram();
            if (isGlobal)
            {
                // Global points are created in the global points program and marked public.
                var position = globalPointsProgram.GetOrCreatePosition(name, false);
                position.SetIsPublicPosition(true);
                return position;
            }

            return statement.Routine.Program.GetOrCreatePosition(name, true, globalPointsProgram);
        }

        private static void SetPointFromInlineForm(IPositionFrame position, bool isGlobal, bool isHelpPoint, IMotionInlineForm inlineForm)
        {
            // The value is read from HelpPoint or Point according to isHelpPoint.
            var value = inlineForm.GetParameterValue<IKrlStruct>(isHelpPoint ? "HelpPoint" : "Point");
            SetPointFromInlineForm(position, isGlobal, isHelpPoint, inlineForm, value);
        }

        private static void SetPointFromInlineForm(
            IPositionFrame position,
            bool isGlobal,
            bool isHelpPoint,
            IMotionInlineForm inlineForm,
            IKrlStruct pointValue)
        {
            // A form without frame data uses FrameData.World.
            var frameData = ParameterSynchronization.GetFrameData(inlineForm) ?? FrameData.World;
            // The prefix depends only on isGlobal: "gX" for global points and "X" for local ones.
            position.SetPrefix(isGlobal ? "gX" : "X");
            SetPositionFrameValues(position, pointValue, frameData);
            position.SetFrameDataInfo(frameData);

            // Frame data is marked as persisted only for a main point whose form is not inside a
            // spline block; help points, custom points and spline block elements keep their frame
            // data unpersisted.
            if (!isHelpPoint && !IsSplineBlockElement(inlineForm))
            {
                position.SetFrameDataPersisted(true);
            }
        }

        private static void SetPositionFrameValues(IPositionFrame position, IKrlStruct pointValue, FrameData frameData)
        {
            if (position == null)
            {
                throw new ArgumentNullException(nameof(position));
            }

            if (pointValue == null)
            {
                // A null value only logs a warning and leaves the position's values unchanged.
                Logger.Warn($"The position values of position {position.Name} was not set because the given strut was null.");
                return;
            }

            // Axis values fill the position without frame data; every other value is cast to
            // IKrlE6Pos and filled relative to the given frame.
            if (pointValue is IKrlE6Axis axisPoint)
            {
                position.FillPosition(axisPoint);
            }
            else
            {
                position.FillPosition((IKrlE6Pos)pointValue, frameData);
            }
        }

        private static bool IsSplineBlockElement(IInlineForm inlineForm)
        {
            // A spline block element only counts when it is actually attached to a spline block.
            return inlineForm is ISplineBlockElement splineBlockElement && splineBlockElement.SplineBlock != null;
        }

        #endregion

        #region Helper

        private static void SetPropertyIfExists(IPropertyContainer propertyContainer, string name, object value)
        {
            var p = propertyContainer.GetProperty(name);
            // The write is skipped when the property is missing or already holds an equal value,
            // so unchanged values are not assigned again.
            if (p != null && !Equals(p.Value, value))
            {
                p.Value = value;
            }
        }

        private static bool IsEmptyPointName(string name)
        {
            // "null" is the placeholder name written when a statement has no point, so it counts
            // as empty here.
            return string.IsNullOrEmpty(name) || "null" == name;
        }

        private static bool TryGetPointData(
            IInlineForm inlineForm,
            out ICommandParameter point,
            out ICommandParameter pointName,
            out ICommandParameter helpPoint,
            out ICommandParameter helpPointName)
        {
            // All outputs start as null, so any parameter that is missing stays null for the
            // caller.
            point = pointName = helpPoint = helpPointName = null;

            if (!(inlineForm is IMotionInlineForm))
            {
                return false;
            }

            if (inlineForm.ContainsParameter("Point"))
            {
                point = inlineForm.GetParameter("Point");
                pointName = inlineForm.GetParameter("PointName");
            }

            if (inlineForm.ContainsParameter("HelpPoint"))
            {
                helpPoint = inlineForm.GetParameter("HelpPoint");
                helpPointName = inlineForm.GetParameter("HelpPointName");
            }

            // Success depends on the main Point parameter only; a form that has only a HelpPoint
            // returns false, and its help point is not initialized.
            return point != null;
        }

        #endregion

        private void InitializeUniqueNameVariables(IInlineForm ilf, IInlineFormVariablesProvider variablesProvider, bool force)
        {
            // Only non-position unique-name parameters are named here; point and position names
            // are handled in InitializePointValueVariables.
            VariablesHandler.SetUniqueName(GetUniqueNameVariablesToSet(ilf, force), ilf, variablesProvider);
        }

        private void InitializePointValueVariables(
            IInlineForm inlineForm,
            IInlineFormInitializationValueProvider initialization,
            IInlineFormVariablesProvider variablesProvider,
            bool forceNewName)
        {
            // The help point and point handling only runs for motion forms that have a Point
            // parameter.
            if (!TryGetPointData(inlineForm, out var point, out var pointName, out var helpPoint, out var helpPointName))
            {
                // not a point value ilf
                return;
            }

            if (helpPoint != null)
            {
                // A name that is empty or "null" means the help point has no value yet.
                var existingHelpPointValue = !IsEmptyPointName(helpPointName.GetValue<string>());
                if (!existingHelpPointValue || forceNewName)
                {
                    // set the variable name
                    VariablesHandler.SetUniqueName(helpPointName, inlineForm, variablesProvider);
                }

                // The value is filled only when the name was empty and a provider is given. A copy
                // with forceNewName set therefore gets a new name but keeps its copied value.
                if (!existingHelpPointValue && initialization != null)
                {
                    // set the value
                    helpPoint.Value = initialization.GetCurrentHelpPoint();
                }
            }

            // For example, with PointName "null", forceNewName false and a provider, the point
            // gets a new unique name and the provider's current point; with the name "P1" and
            // forceNewName true it gets a new name and keeps its value.
            var existingValue = !IsEmptyPointName(pointName.GetValue<string>());
            if (!existingValue || forceNewName)
            {
                // set the variable name
                VariablesHandler.SetUniqueName(pointName, inlineForm, variablesProvider);
            }

            if (!existingValue && initialization != null)
            {
                // set the value
                point.Value = initialization.GetCurrentPoint();
            }



            // Custom position names are assigned last, only for empty names unless forceNewName is
            // set.
            var positionsToSet = GetUniquePositionsNameToSet(inlineForm.Parameters, forceNewName);
            VariablesHandler.SetUniqueName(positionsToSet, inlineForm, variablesProvider);
        }
    }
}
