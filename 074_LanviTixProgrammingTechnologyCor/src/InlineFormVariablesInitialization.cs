/*
 * Prepares the variables of an inline form: it gives unique names to parameters whose name value
 * is still empty, copies the current tool and base frame data into the form, and then names and
 * fills the point and help point. Execute runs these steps in that fixed order. Names are checked
 * against case-insensitive sets of existing variable names, which are built once from the
 * variables provider and then cached on the instance. Frame data is read from a "FrameData"
 * variable parameter, from the parent spline block, or from the ToolIndex, BaseIndex and
 * IsExternalTcp parameters. Name generation itself is left to the handler passed to Execute.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using LanviTix.ProgrammingCore.Conversion;
using Landalia.TechnologyCore;
using Landalia.TechnologyCore.InlineForms;
using Landalia.TechnologyCore.ParameterAttributes;
using BelneVel.Krl2.DataModel;

namespace LanviTix.Programming.TechnologyCore
{
    /// <summary>
    /// Provides methods to initialize variables used inside technology inline forms.
    /// </summary>
    [SuppressMessage("ReSharper", "LocalizableElement", Justification = "No localization needed yet")]
    public class InlineFormVariablesInitialization
    {
        /// <summary>
        /// All three dependencies are null-checked in the constructor, so the later
        /// `initializationValueProvider != null` tests always pass.
        /// </summary>
        private readonly IInlineFormInitializationValueProvider initializationValueProvider;
        private readonly IInlineForm inlineForm;
        private readonly IInlineFormVariablesProvider variablesProvider;
        /// <summary>
        /// Built on first access and then reused, so variables added to the module later are not
        /// re-read by this instance unless the handler adds them to this same set.
        /// </summary>
        private HashSet<string> existingNames;
        private HashSet<string> globalExistingNames;

        /// <summary>
        /// Initializes a new instance of the <see cref="InlineFormVariablesInitialization"/> class.
        /// </summary>
        /// <param name="inlineForm">The related inline form.</param>
        /// <param name="variablesProvider">The variables provider.</param>
        /// <param name="initializationValueProvider">The provider for the initial values.</param>
        public InlineFormVariablesInitialization(
            IInlineForm inlineForm,
            IInlineFormVariablesProvider variablesProvider,
            IInlineFormInitializationValueProvider initializationValueProvider)
        {
            this.inlineForm = inlineForm ?? throw new ArgumentNullException(nameof(inlineForm));
            this.variablesProvider = variablesProvider ?? throw new ArgumentNullException(nameof(variablesProvider));
            this.initializationValueProvider =
                initializationValueProvider ?? throw new ArgumentNullException(nameof(initializationValueProvider));
        }

        /// <summary>
        /// Gets the existing names.
        /// </summary>
        public HashSet<string> ExistingNames => existingNames ?? (existingNames = ToNameHash(variablesProvider.GetModuleVariables()));

        /// <summary>
        /// Used only for the main point name, and only when the form's IsGlobal parameter is true;
        /// every other name is checked against the module names.
        /// </summary>
        private HashSet<string> GlobalExistingNames =>
            globalExistingNames ?? (globalExistingNames = ToNameHash(variablesProvider.GetGlobalPointVariables()));

        /// <summary>
        /// Initializes the variables for the inline form.
        /// </summary>
        /// <param name="variablesHandler">The variables handler.</param>
        public void Execute(IInlineFormVariablesHandler variablesHandler)
        {
            // With force false, only parameters whose name value is null or empty are picked. The
            // recursion already skips parameters whose referenced parameter is a position; the
            // Where clause also drops parameters that are themselves positions, because those are
            // named in InitializePointValueVariables.
            var parametersToSet = GetUniqueNameVariablesToSet(inlineForm, force: false)
                // filter parameters used for positions to avoid duplicated creation of data points
                .Where(p => !p.IsPositionParameter())
                .ToArray();

            // Plain names are assigned before the point step, and both steps use the same cached
            // ExistingNames set.
            variablesHandler.SetUniqueName(parametersToSet, inlineForm, ExistingNames);

            if (ContainsFrameData(inlineForm))
            {
                // The tool and base name resolvers are passed as method groups, so they are called
                // only if the form has ToolName or BaseName parameters.
                SetFrameDataToInlineForm(
                    inlineForm,
                    initializationValueProvider.GetCurrentFrameData(),
                    initializationValueProvider.GetToolName,
                    initializationValueProvider.GetBaseName);
            }

            // Runs last, so the point names are chosen after the other unique names have been
            // assigned.
            InitializePointValueVariables(variablesHandler, forceNewName: false);
        }

        internal static bool ContainsFrameData(IInlineForm inlineForm)
            => GetFrameData(inlineForm).HasValue;

        internal static FrameData? GetFrameData(IInlineForm inlineForm)
        {
            // `as` gives null for a missing or non-variable parameter, which falls through to the
            // spline and index-based checks.
            var frameDataParameter = inlineForm.GetParameter("FrameData") as IVariableCommandParameter;

            if (frameDataParameter != null)
            {
                // Casts the value directly, so a value that is not IKrlFDat throws
                // InvalidCastException instead of returning null.
                return ((IKrlFDat)frameDataParameter.Value).ToFrameData();
            }

            // A spline segment without its own frame data takes the frame data of its spline
            // block, resolved recursively by the same rules.
            if (inlineForm is ISplineBlockElement splineSegment && splineSegment.SplineBlock != null)
            {
                return GetFrameData(splineSegment.SplineBlock);
            }

            // All three parameters must be present. If any one is missing, the form is treated as
            // having no frame data and ContainsFrameData returns false.
            var hasIndexBasedFrameData = inlineForm.ContainsParameter("ToolIndex") &&
                                         inlineForm.ContainsParameter("BaseIndex") &&
                                         inlineForm.ContainsParameter("IsExternalTcp");

            if (!hasIndexBasedFrameData)
            {
                return null;
            }

            // The lambdas supply fallbacks of 0, 0 and false.
            int toolIndexFromRoutine = inlineForm.GetParameterValue("ToolIndex", p => 0);
            int baseIndexFromRoutine = inlineForm.GetParameterValue("BaseIndex", p => 0);
            bool isExternalTcp = inlineForm.GetParameterValue("IsExternalTcp", p => false);

            // Routine indices are one-based and 0 means unset. For example, ToolIndex 3 becomes
            // tool index 2, and BaseIndex 0 becomes null. The base type is always left at its
            // default.
            return
                new FrameData(
                    toolIndexFromRoutine != 0 ? toolIndexFromRoutine - 1 : null,
                    baseIndexFromRoutine != 0 ? baseIndexFromRoutine - 1 : null,
                    default(BaseType),
                    isExternalTcp);
        }

        internal static void SetFrameDataToInlineForm(IInlineForm ilf, FrameData frameData, Func<FrameData, string> toolNameResolver, Func<FrameData, string> baseNameResolver)
        {
            // A FrameData parameter takes precedence. The index parameters are written only when
            // that parameter is absent, which mirrors the read order in GetFrameData.
            if (ilf.GetParameter("FrameData") is IVariableCommandParameter frameDataParameter)
            {
                var frameDataInParameter = ((IKrlFDat)frameDataParameter.Value).ToFrameData();

                // The new value is written only if it differs from the stored frame data, so an
                // unchanged form is not touched.
                if (frameDataInParameter != frameData)
                {
                    frameDataParameter.Value = frameData.ToKrlModelFrameData();
                }
            }
            else
            {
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

            // Tool and base names are refreshed in both branches, whenever the form has these
            // parameters.
            if (ilf.ContainsParameter("ToolName"))
            {
                ilf.SetParameterValue("ToolName", toolNameResolver(frameData));
            }

            if (ilf.ContainsParameter("BaseName"))
            {
                ilf.SetParameterValue("BaseName", baseNameResolver(frameData));
            }
        }

        /// <summary>
        /// The literal text "null" counts as an empty name, the same as a null or empty string.
        /// </summary>
        private static bool IsEmptyPointName(string name) =>
            string.IsNullOrEmpty(name) || "null" == name;

        private static HashSet<string> ToNameHash(BelneVel.Krl2.DataModel.IModuleVariables moduleVariables)
        {
            // Case-insensitive, so "P1" and "p1" count as the same existing name.
            var result = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
            if (moduleVariables == null)
            {
                return result;
            }

            foreach (var variable in moduleVariables.Variables)
            {
                if (!result.Contains(variable.Name))
                {
                    result.Add(variable.Name);
                }
            }

            return result;
        }

        private static bool TryGetPointData(
            IInlineForm inlineForm,
            out ICommandParameter point,
            out ICommandParameter pointName,
            out ICommandParameter helpPoint,
            out ICommandParameter helpPointName)
        {
            point = null;
            pointName = null;
            helpPoint = null;
            helpPointName = null;

            // Only motion inline forms have point data. Any other form returns false, and all four
            // outputs stay null.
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

            // Success depends only on Point. A help point without a Point still returns false.
            return point != null;
        }

        private IEnumerable<ICommandParameter> GetUniqueNameVariablesToSet(IInlineForm ilf, bool force) =>
            GetUniqueNameVariablesToSet(ilf.Parameters, force);

        private IEnumerable<ICommandParameter> GetUniqueNameVariablesToSet(IEnumerable<ICommandParameter> parameters, bool force)
        {
            foreach (ICommandParameter parameter in parameters)
            {
                // A group's inner parameters are yielded first. The group parameter itself is then
                // checked like any other parameter.
                if (IsParameterGroup(parameter, out IParameterContainer container) && container != null)
                {
                    foreach (ICommandParameter containerParameter in GetUniqueNameVariablesToSet(container.Parameters, force))
                    {
                        yield return containerParameter;
                    }
                }

                if (RequiresUniqueName(parameter, out IUniqueVariableNameBehaviour variableNameBehaviour))
                {
                    if (variableNameBehaviour.ReferencedParameter.IsPositionParameter())
                    {
                        continue;
                    }

                    // With force true, a parameter is yielded even if it already has a name. The
                    // value is cast to string, so a value of another type throws.
                    if (force || string.IsNullOrEmpty((string)parameter.Value))
                    {
                        yield return parameter;
                    }
                }
            }
        }

        private IEnumerable<ICommandParameter> GetUniquePositionsNameToSet(IEnumerable<ICommandParameter> parameters, bool force)
        {
            foreach (ICommandParameter parameter in parameters)
            {
                if (IsParameterGroup(parameter, out IParameterContainer container) && container != null)
                {
                    foreach (ICommandParameter containerParameter in GetUniquePositionsNameToSet(container.Parameters, force))
                    {
                        yield return containerParameter;
                    }
                }

                if (RequiresUniqueName(parameter, out IUniqueVariableNameBehaviour variableNameBehaviour))
                {
                    // This is the mirror of the filter in GetUniqueNameVariablesToSet: only names
                    // whose referenced parameter is a position are yielded here.
                    if (!variableNameBehaviour.ReferencedParameter.IsPositionParameter())
                    {
                        continue;
                    }

                    if (force || string.IsNullOrEmpty((string)parameter.Value))
                    {
                        yield return parameter;
                    }
                }
            }
        }

        private void InitializePointValueVariables(IInlineFormVariablesHandler variablesHandler, bool forceNewName)
        {
            if (!TryGetPointData(
                inlineForm,
                out ICommandParameter point,
                out ICommandParameter pointName,
                out ICommandParameter helpPoint,
                out ICommandParameter helpPointName))
            {
                return;
            }

            // The fallback is false when IsGlobal is absent.
            bool isGlobal = inlineForm.GetParameterValue("IsGlobal", p => false);

            if (helpPoint != null)
            {
                string name = helpPointName.GetValue<string>();
                bool isHelpPointNamePredefined = !IsEmptyPointName(name);

                // forceNewName renames a predefined help point but keeps its stored value. The
                // value is replaced only when the name was empty.
                if (!isHelpPointNamePredefined || forceNewName)
                {
                    variablesHandler.SetUniqueName(helpPointName, inlineForm, ExistingNames);
                }

                // For example, an empty or "null" name gets both a new unique name and the current
                // help point value from the provider.
                if (!isHelpPointNamePredefined && initializationValueProvider != null)
                {
                    helpPoint.Value = initializationValueProvider.GetCurrentHelpPoint();
                }
            }

            {
                string name = pointName.GetValue<string>();
                bool isPointNamePredefined = !IsEmptyPointName(name);

                // Same rule as for the help point, except that the name set switches to the global
                // point names when IsGlobal is true.
                if (!isPointNamePredefined || forceNewName)
                {
                    variablesHandler.SetUniqueName(
                        pointName,
                        inlineForm,
                        isGlobal ? GlobalExistingNames : ExistingNames);
                }

                if (!isPointNamePredefined && initializationValueProvider != null)
                {
                    point.Value = initializationValueProvider.GetCurrentPoint();
                }
            }

            // find all parameters, which need a unique name even in their placeholder value context
            IEnumerable<ICommandParameter> parametersRequiringUniqueReferenceName =
                GetUniquePositionsNameToSet(inlineForm.Parameters, forceNewName);

            // forceNewName is passed as force, so a forced run also renames position-referencing
            // names that are already set.
            variablesHandler.SetUniqueName(parametersRequiringUniqueReferenceName, inlineForm, ExistingNames);
        }

        private static bool IsParameterGroup(ICommandParameter commandParameter, out IParameterContainer container)
        {
            // Returns true for every group parameter, even when its value is not an
            // IParameterContainer. That is why callers also check that container is not null.
            if (commandParameter.IsGroupParameter())
            {
                container = commandParameter.Value as IParameterContainer;
                return true;
            }

            container = null;
            return false;
        }

        private bool RequiresUniqueName(
            ICommandParameter parameter,
            out IUniqueVariableNameBehaviour uniqueVariableNameBehaviour)
        {
            uniqueVariableNameBehaviour = null;

            // Variable parameters never take part in unique naming.
            if (parameter is IVariableCommandParameter)
            {
                return false;
            }

            if (!parameter.TryGetUniqueNamingBehaviour(out uniqueVariableNameBehaviour))
            {
                return false;
            }

            // A naming behaviour alone is not enough: the referenced parameter must also require a
            // variable.
            if (!uniqueVariableNameBehaviour.ReferencedParameter.VariableRequired)
            {
                return false;
            }

            return true;
        }
    }
}
