/*
 * Synchronizes an inline form's parameters with the variables that already exist. It gives unique
 * names to empty variable-name parameters, copies the current tool and base frame data into the
 * form, and names and fills in motion points. Both Execute bodies run the same three steps in this
 * order: plain variable names, then frame data, then point, help-point and custom-position names
 * and values. The module and global name sets are built from the variables provider on first use,
 * stored in fields, and passed to the variables handler for every renaming. Group parameters are
 * searched recursively for names to set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanviTix.ProgrammingCore.Conversion;
using Landalia.TechnologyCore;
using Landalia.TechnologyCore.InlineForms;
using Landalia.TechnologyCore.ParameterAttributes;
using BelneVel.Krl2.DataModel;

namespace LanviTix.Programming.TechnologyCore
{
    /// <summary>Represents a parameter synchronization that will be used for all parameters.</summary>
    public class ParameterSynchronization : ISingleParameterSynchronization
    {
        /// <summary>
        /// Supplies the current frame data, tool and base names, and point and help-point values
        /// used to fill the form.
        /// </summary>
        private readonly IInlineFormInitializationValueProvider initializationValueProvider;

        /// <summary>ILF for which the synchronization is done.</summary>
        private readonly IInlineForm inlineForm;

        private readonly IInlineFormVariablesProvider variablesProvider;
        private HashSet<string> existingNames;
        private HashSet<string> globalExistingNames;

        public ParameterSynchronization(IInlineForm inlineForm, IInlineFormVariablesProvider variablesProvider,
            IInlineFormInitializationValueProvider initializationValueProvider)
        {
            this.inlineForm = inlineForm ?? throw new ArgumentNullException(nameof(inlineForm));
            this.variablesProvider = variablesProvider ?? throw new ArgumentNullException(nameof(variablesProvider));
            this.initializationValueProvider = initializationValueProvider
                                               ?? throw new ArgumentNullException(nameof(initializationValueProvider));
        }

        /// <summary>
        /// Built on first access from the module variables and then reused by this instance. A null
        /// module-variables result gives an empty set.
        /// </summary>
        public HashSet<string> ExistingNames => this.existingNames ?? (this.existingNames = ToNameHash(this.variablesProvider.GetModuleVariables()));

        /// <summary>
        /// Used only for the main point name, and only when the form's IsGlobal parameter is true.
        /// </summary>
        private HashSet<string> GlobalExistingNames => this.globalExistingNames ?? (this.globalExistingNames = ToNameHash(this.variablesProvider.GetGlobalPointVariables()));

        /// <inheritdoc />
        public void Execute(IInlineFormVariablesHandler variablesHandler)
        {
            // With force false, only name parameters whose value is null or empty are picked.
            // Position names are left to InitializePointValueVariables, which also sets their
            // values.
            var variablesToSet = GetUniqueNameVariablesToSet(this.inlineForm, false).Where(p => !p.IsPositionParameter()).ToArray();

            // set unique variable names for the used variables in the ilf
            variablesHandler.SetUniqueName(variablesToSet, this.inlineForm, this.ExistingNames);

            // True when the form has a FrameData parameter, a spline block with frame data, or all
            // three of ToolIndex, BaseIndex and IsExternalTcp.
            if (ContainsFrameData(this.inlineForm))
            {
                SetFrameDataToInlineForm(this.inlineForm, this.initializationValueProvider.GetCurrentFrameData(), this.initializationValueProvider.GetToolName,
                                         this.initializationValueProvider.GetBaseName);
            }

            // forceNewName false renames only points whose name is empty or "null", so points that
            // already have names are kept.
            InitializePointValueVariables(variablesHandler, false);
        }

        internal static bool ContainsFrameData(IInlineForm inlineForm)
        {
            return GetFrameData(inlineForm).HasValue;
        }

        /// <summary>
        /// Tried in order: a FrameData variable parameter, then the enclosing spline block
        /// (recursively), then the three index parameters. If none of these apply, the result is
        /// null.
        /// </summary>
        internal static FrameData? GetFrameData(IInlineForm inlineForm)
        {
            var frameDataParameter = inlineForm.GetParameter("FrameData") as IVariableCommandParameter;
            if (frameDataParameter != null)
            {
                // The parameter value must be an IKrlFDat, otherwise this cast throws.
                return ((IKrlFDat) frameDataParameter.Value).ToFrameData();
            }

            if (inlineForm is ISplineBlockElement splineBlockElement && splineBlockElement.SplineBlock != null)
            {
                return GetFrameData(splineBlockElement.SplineBlock);
            }

            if (!inlineForm.ContainsParameter("ToolIndex")
                || !inlineForm.ContainsParameter("BaseIndex")
                || !inlineForm.ContainsParameter("IsExternalTcp"))
                return null;

            var tool = inlineForm.GetParameterValue("ToolIndex", (ICommandParameter p) => 0);
            var @base = inlineForm.GetParameterValue("BaseIndex", (ICommandParameter p) => 0);
            var isExternalTcp = inlineForm.GetParameterValue("IsExternalTcp", (ICommandParameter p) => false);
            // Index 0 becomes null and any other index is shifted down by one. For example,
            // ToolIndex 3 with BaseIndex 0 gives tool 2 and base null. On this path the base type
            // is always RobotEntity.
            return new FrameData(tool == 0 ? null : tool - 1, @base == 0 ? null : @base - 1,
                                 BaseType.RobotEntity, isExternalTcp);
        }

        /// <summary>
        /// Writes the frame data either into the FrameData parameter or into whichever index
        /// parameters exist. In both cases it then refreshes ToolName and BaseName.
        /// </summary>
        internal static void SetFrameDataToInlineForm(IInlineForm ilf, FrameData frameData, Func<FrameData, string> toolNameResolver, Func<FrameData, string> baseNameResolver)
        {
            if (ilf.GetParameter("FrameData") is IVariableCommandParameter frameDataParameter)
            {
                // update value only if has changed
                if (((IKrlFDat)frameDataParameter.Value).ToFrameData() != frameData)
                {
                    frameDataParameter.Value = frameData.ToKrlModelFrameData();
                }
            }
            else
            {
                // Each index parameter is written only if present, so a form that has only some of
                // them is updated partially.
                if (ilf.ContainsParameter("ToolIndex"))
                {
                    ilf.SetParameterValue("ToolIndex", frameData.ToToolKrlIndex());
                }

                if (ilf.ContainsParameter("BaseIndex"))
                {
                    ilf.SetParameterValue("BaseIndex", frameData.ToBaseKrlIndex());
                }

                if (ilf.ContainsParameter("IsExternalTcp"))
                {
                    ilf.SetParameterValue("IsExternalTcp", frameData.IsExternalTcp);
                }
            }

            // The name resolvers are called with the new frame data, so the names follow the
            // values that were just written.
            if (ilf.ContainsParameter("ToolName"))
            {
                ilf.SetParameterValue("ToolName", toolNameResolver(frameData));
            }

            if (ilf.ContainsParameter("BaseName"))
            {
                ilf.SetParameterValue("BaseName", baseNameResolver(frameData));
            }
        }

        private static bool IsEmptyPointName(string name)
        {
            // The comparison is exact and case-sensitive, so "null" counts as empty but "NULL" is
            // treated as a real name.
            return string.IsNullOrEmpty(name) || "null" == name;
        }

        private static HashSet<string> ToNameHash(IModuleVariables moduleVariables)
        {
            // Names are compared ignoring case, so "P1" and "p1" collide, and duplicate names end
            // up as a single entry.
            var nameHash = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
            if (moduleVariables == null)
            {
                return nameHash;
            }

            foreach (var variable in moduleVariables.Variables)
            {
                if (!nameHash.Contains(variable.Name))
                {
                    nameHash.Add(variable.Name);
                }
            }

            return nameHash;
        }

        /// <summary>
        /// Only motion inline forms qualify, and the result is true only when a Point parameter
        /// exists. PointName and HelpPointName are fetched without an existence check, so callers
        /// read them as given.
        /// </summary>
        private static bool TryGetPointData(IInlineForm inlineForm, out ICommandParameter point, out ICommandParameter pointName, out ICommandParameter helpPoint, out ICommandParameter helpPointName)
        {
            point = null;
            pointName = null;
            helpPoint = null;
            helpPointName = null;

            if (!(inlineForm is IMotionInlineForm))
            {
                return false;
            }

            if (inlineForm.ContainsParameter("Point"))
            {
                point = inlineForm.GetParameter("Point");
                pointName = inlineForm.GetParameter("PointName");
            }

            // The help point is looked up independently, so it can be set even when the method
            // returns false.
            if (inlineForm.ContainsParameter("HelpPoint"))
            {
                helpPoint = inlineForm.GetParameter("HelpPoint");
                helpPointName = inlineForm.GetParameter("HelpPointName");
            }

            return point != null;
        }

        private IEnumerable<ICommandParameter> GetUniqueNameVariablesToSet(IInlineForm ilf, bool force)
        {
            return GetUniqueNameVariablesToSet(ilf.Parameters, force);
        }

        /// <summary>
        /// Yields name parameters whose unique-naming behaviour references a variable-required,
        /// non-position parameter. Contents of a group are yielded before the group parameter
        /// itself is checked.
        /// </summary>
        private IEnumerable<ICommandParameter> GetUniqueNameVariablesToSet(IEnumerable<ICommandParameter> parameters, bool force)
        {
            foreach (ICommandParameter commandParameter in parameters)
            {
                if (IsParameterGroup(commandParameter, out var groupParameters) && groupParameters != null)
                {
                    foreach (var groupItem in GetUniqueNameVariablesToSet(groupParameters.Parameters, force))
                    {
                        yield return groupItem;
                    }
                }

                if (RequiresUniqueName(commandParameter, out var uniqueVariableNameBehaviour) && !uniqueVariableNameBehaviour.ReferencedParameter.IsPositionParameter())
                {
                    // The parameter value is cast to string, so these name parameters must hold
                    // strings or null.
                    if (force || string.IsNullOrEmpty((string) commandParameter.Value))
                    {
                        yield return commandParameter;
                    }
                }
            }
        }

        /// <summary>
        /// Same selection as above but for references to position parameters. Each name is paired
        /// with its position parameter so the caller can set both the name and the position value.
        /// </summary>
        private IEnumerable<(ICommandParameter, IVariableCommandParameter)> GetUniquePositionsNameToSet(IEnumerable<ICommandParameter> parameters, bool force)
        {
            foreach (ICommandParameter commandParameter in parameters)
            {
                if (IsParameterGroup(commandParameter, out var groupParameters) && groupParameters != null)
                {
                    foreach (var groupItem in GetUniquePositionsNameToSet(groupParameters.Parameters, force))
                    {
                        yield return groupItem;
                    }
                }

                if (RequiresUniqueName(commandParameter, out var p) && p.ReferencedParameter.IsPositionParameter())
                {
                    if (force || string.IsNullOrEmpty((string) commandParameter.Value))
                    {
                        yield return (commandParameter, p.ReferencedParameter);
                    }
                }
            }
        }

        private IEnumerable<ICommandParameter> GetUniquePositionsNameToSetOld(IEnumerable<ICommandParameter> parameters, bool force)
        {
            foreach (ICommandParameter commandParameter in parameters)
            {
                if (IsParameterGroup(commandParameter, out var groupParameters) && groupParameters != null)
                {
                    foreach (var groupItem in GetUniquePositionsNameToSetOld(groupParameters.Parameters, force))
                    {
                        yield return groupItem;
                    }
                }

                if (RequiresUniqueName(commandParameter, out var uniqueVariableNameBehaviour) && uniqueVariableNameBehaviour.ReferencedParameter.IsPositionParameter())
                {
                    if (force || string.IsNullOrEmpty((string) commandParameter.Value))
                    {
                        yield return commandParameter;
                    }
                }
            }
        }

        /// <summary>
        /// Handles the help point first, then the main point, then the custom positions. A name
        /// that is missing gets a unique name and a value from the provider. A forced rename
        /// changes only the name and keeps the existing value.
        /// </summary>
        private void InitializePointValueVariables(IInlineFormVariablesHandler variablesHandler, bool forceNewName)
        {
            if (!TryGetPointData(this.inlineForm, out var point, out var pointName, out var helpPoint, out var helpPointName))
            {
                return;
            }

            // Falls back to false when the form has no usable IsGlobal value.
            bool isGlobalVariable = this.inlineForm.GetParameterValue("IsGlobal", (ICommandParameter p) => false);

            if (helpPoint != null)
            {
                var isHPNameValid = !IsEmptyPointName(helpPointName.GetValue<string>());

                if (!isHPNameValid || forceNewName)
                {
                    variablesHandler.SetUniqueName(helpPointName, this.inlineForm, this.ExistingNames);
                }

                // The value is overwritten only when the name was empty, so forced renaming never
                // discards a stored position.
                if (!isHPNameValid && this.initializationValueProvider != null)
                {
                    helpPoint.Value = this.initializationValueProvider.GetCurrentHelpPoint();
                }
            }

            var isPointNameValid = !IsEmptyPointName(pointName.GetValue<string>());
            if (!isPointNameValid || forceNewName)
            {
                // Global point names are checked against the global point variables, and all other
                // names are checked against the module variables.
                variablesHandler.SetUniqueName(pointName, this.inlineForm, isGlobalVariable ? this.GlobalExistingNames : this.ExistingNames);
            }

            if (!isPointNameValid && this.initializationValueProvider != null)
            {
                point.Value = this.initializationValueProvider.GetCurrentPoint();
            }

            InitializeCustomPoints(variablesHandler, forceNewName);
        }

        private void InitializeCustomPoints(IInlineFormVariablesHandler variablesHandler, bool forceNewName)
        {
            // The whole selection is taken before any name changes. With force false, only empty
            // names are picked, so a "null" name is reached here only when forceNewName is true.
            var positions = GetUniquePositionsNameToSet(this.inlineForm.Parameters, forceNewName).ToArray();

            foreach (var (nameParameter, positionParameter) in positions)
            {
                var isNameValid = !IsEmptyPointName(nameParameter.GetValue<string>());
                // For example, with force true a name of "P5" is replaced by a unique name, while
                // the position parameter's value is kept.
                if (!isNameValid || forceNewName)
                {
                    variablesHandler.SetUniqueName(nameParameter, this.inlineForm, this.ExistingNames);
                }

                if (!isNameValid && this.initializationValueProvider != null)
                {
                    positionParameter.Value = this.initializationValueProvider.GetCurrentPoint();
                }
            }
        }

        /// <summary>Determines wether a parameter is a parameter group or not.</summary>
        private static bool IsParameterGroup(ICommandParameter commandParameter, out IParameterContainer container)
        {
            // A group whose value is not an IParameterContainer still returns true with a null
            // container, which callers check for before recursing.
            if (commandParameter.IsGroupParameter())
            {
                container = commandParameter.Value as IParameterContainer;
                return true;
            }

            container = null;
            return false;
        }

        private bool RequiresUniqueName(ICommandParameter parameter, out IUniqueVariableNameBehaviour uniqueVariableNameBehaviour)
        {
            uniqueVariableNameBehaviour = null;

            // Variable parameters are targets of naming, never name holders. Only non-variable
            // parameters whose unique-naming behaviour references a variable-required parameter
            // qualify.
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
        /// Calls made through ISingleParameterSynchronization reach this body, not the public
        /// Execute. The two run the same steps, so a change to one has to be mirrored in the other.
        /// </summary>
        void ISingleParameterSynchronization.Execute(IInlineFormVariablesHandler variablesHandler)
        {
            var variablesToSet = this.GetUniqueNameVariablesToSet(this.inlineForm, false).Where(p => !p.IsPositionParameter()).ToArray();

            variablesHandler.SetUniqueName(variablesToSet, this.inlineForm, this.ExistingNames);

            if (ContainsFrameData(this.inlineForm))
            {
                SetFrameDataToInlineForm(this.inlineForm, this.initializationValueProvider.GetCurrentFrameData(), this.initializationValueProvider.GetToolName,
                                         this.initializationValueProvider.GetBaseName);
            }

            this.InitializePointValueVariables(variablesHandler, false);
        }
    }
}
