/*
 * Creates or updates the KRL variables behind an inline form's parameters, and gives naming
 * parameters values that do not clash with existing variables. EnsureVariables opens an edit on
 * the provider, handles a motion form's help point, point, frame data and custom points, and then
 * walks every variable parameter, including those nested in group parameters. Each lookup goes
 * through EnsureVariable: it searches the first variable set, then the remaining ones, and creates
 * the variable in the first set when none fits. The sync behaviour decides whether the parameter
 * value overwrites the variable or the variable's value flows back into the parameter. The
 * SetUniqueName overloads fill a name set and add each name they assign to it, so later parameters
 * in the same call avoid it.
 */
namespace LanviTix.Programming.TechnologyCore
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using LanviTix.ProgrammingCore.Conversion;
    using Landalia.TechnologyCore;
    using Landalia.TechnologyCore.InlineForms;
    using Landalia.TechnologyCore.ParameterAttributes;
    using BelneVel.Krl2.DataModel;

    /// <summary>
    /// Stateless apart from its arguments: every name set and variable list is built per call or
    /// passed in by the caller.
    /// </summary>
    internal class InlineFormVariablesHandler : IInlineFormVariablesHandler
    {
        /// <summary>
        /// Defaults to UseValueFromKrlVariable, so existing variables keep their values and those
        /// values are written back into the parameters.
        /// </summary>
        public void EnsureVariables(IInlineForm inlineForm, IInlineFormVariablesProvider variablesProvider)
        {
            this.EnsureVariables(inlineForm, variablesProvider, InlineFormVariableSyncBehavior.UseValueFromKrlVariable);
        }

        public void EnsureVariables(
            IInlineForm inlineForm,
            IInlineFormVariablesProvider variablesProvider,
            InlineFormVariableSyncBehavior syncBehavior)
        {
            // EndEdit sits in the finally block, so the provider's edit is closed even when an
            // ensure step throws.
            try
            {
                variablesProvider.BeginEdit();

                // Motion forms get their point-specific variables first; the generic pass below
                // then runs for every form, motion or not.
                var ilfMotion = inlineForm as IMotionInlineForm;
                if (ilfMotion != null)
                {
                    EnsureMotionVariables(ilfMotion, variablesProvider, syncBehavior);
                }

                EnsureIlfVariables(inlineForm, variablesProvider, syncBehavior);
            }
            finally
            {
                variablesProvider.EndEdit();
            }
        }

        public void SetUniqueName(ICommandParameter parameter, IInlineForm inlineForm, IInlineFormVariablesProvider variablesProvider)
        {
            this.SetUniqueName(new[] { parameter }, inlineForm, variablesProvider);
        }

        public void SetUniqueName(ICommandParameter parameter, IInlineForm inlineForm, HashSet<string> existingNames)
        {
            this.SetUniqueName(new[] { parameter }, inlineForm, existingNames);
        }

        /// <summary>
        /// Two separate name sets are built lazily: one for point names (X/F names) and one for all
        /// other parameters. Each is reused across the loop, so two parameters in the same call
        /// cannot receive the same name.
        /// </summary>
        public void SetUniqueName(IEnumerable<ICommandParameter> parameters, IInlineForm inlineForm, IInlineFormVariablesProvider variablesProvider)
        {
            HashSet<string> existingNames = null;
            HashSet<string> existingPointNames = null;
            foreach (var parameter in parameters)
            {
                if (parameter.Name == "PointName" || parameter.Name == "HelpPointName")
                {
                    // The first point parameter builds the point set from the provider; later
                    // point parameters in the same call reuse it. For example, PointName receives
                    // P2 and HelpPointName then skips XP2.
                    if (existingPointNames == null)
                    {
                        existingPointNames = this.SetUniquePointName(parameter, inlineForm, variablesProvider);
                    }
                    else
                    {
                        this.SetUniquePointName(parameter, inlineForm, existingPointNames);
                    }
                }
                else
                {
                    // Non-point parameters need a unique-naming behaviour; without one the whole
                    // call stops with an exception, and earlier parameters keep the names already
                    // assigned to them.
                    if (!parameter.TryGetUniqueNamingBehaviour(out var uniqueNamingBehaviour))
                    {
                        throw new InvalidOperationException(
                            "Parameter " + parameter.Name + " does not have an unique name behaviour.");
                    }

                    if (existingNames == null)
                    {
                        // Filled only from the module variables, not the config or global ones,
                        // and only when a non-point parameter appears.
                        existingNames = ToNameHash(variablesProvider.GetModuleVariables());
                    }

                    this.SetUniqueName(parameter, uniqueNamingBehaviour, existingNames);
                }
            }
        }

        /// <summary>
        /// Point names and other names share the caller's set here. The set is mutated, so the
        /// caller sees every name taken.
        /// </summary>
        public void SetUniqueName(IEnumerable<ICommandParameter> parameters, IInlineForm inlineForm, HashSet<string> existingNames)
        {
            if (existingNames == null)
            {
                throw new ArgumentNullException("existingNames");
            }

            foreach (var parameter in parameters)
            {
                if (parameter.Name == "PointName" || parameter.Name == "HelpPointName")
                {
                    this.SetUniquePointName(parameter, inlineForm, existingNames);
                }
                else
                {
                    if (!parameter.TryGetUniqueNamingBehaviour(out var uniqueNamingBehaviour))
                    {
                        throw new InvalidOperationException(
                            "Parameter " + parameter.Name + " does not have an unique name behaviour.");
                    }

                    this.SetUniqueName(parameter, uniqueNamingBehaviour, existingNames);
                }
            }
        }

        /// <summary>
        /// string.Format throws FormatException for a pattern with an index above zero, such as
        /// "{1}". "P{0}" with 3 gives "P3", and "Hi0" with 3 gives "Hi03".
        /// </summary>
        internal static string ComputeCandidate(string pattern, int cnt)
        {
            var candidate = string.Format(pattern, cnt);

            // Since for each pattern we receive, the count is at least 1 the format will behave normally and not just return
            // the same pattern. ("P"+5 => "P5", '{0}'+5 => '5' "P{0}"+5 => "P5"). Nevertheless we check because we can not
            // be sure if someone someday uses a formatstring like "Hi0", as opposed to "Hi{0}" which would just be returned.
            // In that case we just concat the pattern with the count.
            if (string.Equals(pattern, candidate))
            {
                candidate = string.Format("{0}{1}", pattern, cnt);
            }

            return candidate;
        }

        /// <summary>
        /// Counts up from initialStep and returns the first candidate the parameter's own
        /// validation accepts. It does not check existing variables; SetUniqueName does that.
        /// </summary>
        internal string GetNextValidName(
            ICommandParameter parameter, 
            IUniqueVariableNameBehaviour behaviour,
            int initialStep)
        {
            var nameCounter = initialStep;
            string lastCandidate = null;

            while (true)
            {
                var candidate = ComputeCandidate(behaviour.NamePattern, nameCounter);

                // The computation of the next candidate might not yield a new different candidate, in this case 
                // it does not make sense to continue and the method returns null.
                if (string.Equals(candidate, lastCandidate))
                {
                    return null;
                }

                // As a rule we obviously ensure in any regular case that the new candidate has become different
                // monotonously after a step.
                if (IsValidName(parameter, candidate))
                {
                    return candidate;
                }

                lastCandidate = candidate;
                nameCounter++;
            }
        }

        /// <summary>
        /// Each pass writes a valid candidate into parameter.Value and then checks the referenced
        /// parameter's VariableName against the set. The loop therefore depends on that variable
        /// name following the value just written.
        /// </summary>
        internal void SetUniqueName(
            ICommandParameter parameter,
            IUniqueVariableNameBehaviour behaviour,
            HashSet<string> existingNames)
        {
            // The start grows by one per retry. If step 1 yields a name whose variable already
            // exists, the search restarts at 2, then 3, and so on.
            var stepIndex = 1;
            do
            {
                // Get a new candidate beginning from the stepIndex
                var candidate = this.GetNextValidName(parameter, behaviour, stepIndex++);
                if (candidate == null)
                {
                    throw new InvalidOperationException(
                        "A unique name for the parameter " + parameter.Name + " could not be computed.");
                }

                parameter.Value = candidate;
            }
            while (existingNames.Contains(behaviour.ReferencedParameter.VariableName));

            // We want to give a name to this parameter with the new candidate.
            existingNames.Add(behaviour.ReferencedParameter.VariableName);
        }

        /// <summary>
        /// Reserves both the point name and the frame-data name of the sibling point, because a new
        /// point's X and F names must both be free. For example, local "P4" adds "XP4" and "FP4".
        /// </summary>
        private static void AddPointNameToHash(string pointName, bool isGlobal, HashSet<string> existingNames)
        {
            // An empty sibling name reserves nothing; the surrounding code passes string.Empty
            // when the sibling parameter has no value.
            if (string.IsNullOrEmpty(pointName))
            {
                return;
            }

            var krlPointName = GetKrlPointNameFromPointName(pointName, isGlobal);
            if (!existingNames.Contains(krlPointName))
            {
                existingNames.Add(krlPointName);
            }

            var krlFramePointName = GetKrlFrameDataNameFromPointName(pointName, isGlobal);
            if (!existingNames.Contains(krlFramePointName))
            {
                existingNames.Add(krlFramePointName);
            }
        }

        /// <summary>
        /// The value's runtime type wins; the fallback, IKrlE6Pos at every call here, is used only
        /// for a null value.
        /// </summary>
        private static Type ComputeVariableType(object value, Type type)
        {
            if (value != null)
            {
                return value.GetType();
            }

            return type;
        }

        /// <summary>
        /// Creates the variable in the given set and returns the created variable's value, which
        /// callers store back into the parameter.
        /// </summary>
        private static object CreateVariable(
            string name,
            Type variableType,
            object value,
            IModuleVariables first)
        {
            // Without an explicit type, the type is taken from the value; a null type with a null
            // value has nothing to go on and throws.
            if (variableType == null)
            {
                if (value == null)
                {
                    throw new InvalidOperationException("Can not compute variable type from null value, and the variable type was not specified");
                }

                variableType = value.GetType();
            }

            var variable = first.CreateVariable(name, variableType, value);
            if (variable == null)
            {
                throw new InvalidOperationException("Could not create variable with name " + name + ".");
            }

            return variable.Value;
        }

        /// <summary>
        /// Takes the variable set list through a delegate, so the provider is queried only for
        /// parameters that actually name a variable and carry a value.
        /// </summary>
        private static void EnsureIlfVariable(
            IVariableCommandParameter variableCommandParameter,
            InlineFormVariableSyncBehavior syncBehavior,
            Func<IModuleVariables[]> getVariables)
        {
            // Parameters without a variable name or with a null value are left untouched; no
            // variable is created for them.
            if (string.IsNullOrEmpty(variableCommandParameter.VariableName))
            {
                return;
            }

            var value = variableCommandParameter.Value;

            if (value == null)
            {
                return;
            }

            var variableType = value.GetType();
            variableCommandParameter.Value = EnsureVariable(variableCommandParameter.VariableName, variableType, value, getVariables(), syncBehavior);
        }

        /// <summary>
        /// Walks the parameter tree depth-first with an explicit stack, so sub-parameters of group
        /// parameters are covered at any depth. Pushing reverses the order, so parameters are
        /// handled last to first.
        /// </summary>
        private static void EnsureIlfVariables(IInlineForm inlineForm, IInlineFormVariablesProvider variablesProvider, InlineFormVariableSyncBehavior syncBehavior)
        {
            // Shared by the closure below: module and config variables are fetched at most once
            // per call, on the first parameter that needs them.
            IModuleVariables[] variables = null;
            var stack = new Stack<ICommandParameter>(inlineForm.Parameters);
            while (stack.Count > 0)
            {
                var parameter = stack.Pop();
                var commandParameter = parameter as IVariableCommandParameter;
                if (commandParameter != null)
                {
                    EnsureIlfVariable(
                        commandParameter,
                        syncBehavior,
                        () =>
                        {
                            if (variables == null)
                            {
                                variables = new[]
                                {
                                    variablesProvider.GetModuleVariables(),
                                    variablesProvider.GetConfigVariables()
                                };
                            }

                            return variables;
                        });
                    // A variable parameter is not searched for sub-parameters, even if it is also
                    // a group.
                    continue;
                }

                // Only group parameters whose value is a parameter container add sub-parameters;
                // other parameters are skipped.
                if (!parameter.IsGroupParameter())
                {
                    continue;
                }

                var container = parameter.Value as IParameterContainer;
                if (container == null)
                {
                    continue;
                }

                foreach (var subParameter in container.Parameters)
                {
                    stack.Push(subParameter);
                }
            }
        }

        /// <summary>
        /// Derives variable names from the point-name parameters: local "P3" maps to "XP3" and
        /// "FP3", global "P3" to "gXP3" and "gFP3". Position variables default to IKrlE6Pos when
        /// the parameter value is null.
        /// </summary>
        private static void EnsureMotionVariables(
            IMotionInlineForm motionInlineForm,
            IInlineFormVariablesProvider variablesProvider,
            InlineFormVariableSyncBehavior syncBehavior)
        {
            // The resulting pos and the point/helppoint can be a global or a module point.
            var isGlobal = motionInlineForm.GetParameterValue("IsGlobal", p => false);
            var pointVariablePrefix = isGlobal ? "gX" : "X";
            var frameDataVariablePrefix = isGlobal ? "gF" : "F";

            // Order matters: EnsureVariable creates missing variables in the first set, so global
            // points go to the global set and local ones to the module set, with config variables
            // only searched.
            var variables = isGlobal ?
                new[] { variablesProvider.GetGlobalPointVariables() } :
                new[]
                {
                    variablesProvider.GetModuleVariables(),
                    variablesProvider.GetConfigVariables()
                };

            var helpPointParameter = motionInlineForm.GetParameter("HelpPoint");
            if (helpPointParameter != null)
            {
                var helpPointVariableName = pointVariablePrefix + motionInlineForm.GetParameterValue<string>("HelpPointName");
                var variableType = ComputeVariableType(helpPointParameter.Value, typeof(IKrlE6Pos));
                helpPointParameter.Value = EnsureVariable(helpPointVariableName, variableType, helpPointParameter.Value, variables, syncBehavior);
            }

            var pointParameter = motionInlineForm.GetParameter("Point");
            if (pointParameter != null)
            {
                var pointVariableName = pointVariablePrefix + motionInlineForm.GetParameterValue<string>("PointName");
                var variableType = ComputeVariableType(pointParameter.Value, typeof(IKrlE6Pos));
                pointParameter.Value = EnsureVariable(pointVariableName, variableType, pointParameter.Value, variables, syncBehavior);

                // Frame data is stored only alongside a point, and not for spline block elements.
                // Its returned value is not written back into any parameter.
                var frameData = GetFrameData(motionInlineForm);
                if (frameData != null && !IsSplineBlockElement(motionInlineForm))
                {
                    var frameDataVariableName = frameDataVariablePrefix + motionInlineForm.GetParameterValue<string>("PointName");
                    var krlFrameData = frameData.Value.ToKrlModelFrameData();
                    EnsureVariable(frameDataVariableName, krlFrameData.GetType(), krlFrameData, variables, syncBehavior);
                }
            }

            // Custom points carry their own variable names, so no prefix is added to them.
            foreach (var customPoint in GetCustomPoints(motionInlineForm))
            {
                var variableType = ComputeVariableType(customPoint.Value, typeof(IKrlE6Pos));
                customPoint.Value = EnsureVariable(customPoint.VariableName, variableType, customPoint.Value, variables, syncBehavior);
            }
        }

        /// <summary>
        /// Resolves one variable by name. A match in the first set is reused; if the value is an
        /// E6Pos or E6Axis and the variable's type differs, the variable is retyped with its
        /// modifiers kept. Otherwise the remaining sets are searched. A match there is used only if
        /// it needs no retyping; failing that, a new variable is created in the first set. The
        /// returned value is what the caller stores in the parameter.
        /// </summary>
        private static object EnsureVariable(
            string name,
            Type variableType,
            object value,
            IModuleVariables[] variables,
            InlineFormVariableSyncBehavior syncBehavior)
        {
            // First throws InvalidOperationException on an empty array, so callers must pass at
            // least one set.
            var firstVar = variables.First();
            var variable = firstVar.GetVariable(name);
            if (variable != null)
            {
                IKrlType typeToUse;
                if (IsPosChangeTypeRequired(value, variable.Type, out typeToUse))
                {
                    variable.Change(typeToUse, value, variable.Modifiers);
                }

                // Only the parameter-wins behaviour writes the value; with the default behaviour
                // the variable's current value is returned as is.
                if (syncBehavior == InlineFormVariableSyncBehavior.UseValueFromIlfParameter)
                {
                    // Trigger variable change.
                    variable.Value = value;
                }

                return variable.Value;
            }

            // KRL variable with specified name was not found, if a variablesprovider for the technology is specified,
            // it will be queried for a module/config/override with this variable.
            // If for example configFile modules are tested in the context of an inlineform, the configprovider
            // must provide variables, since resolving through module is not possible.
            var existingVariable = variables.Skip(1)
                .Select(v => v == null ? null : v.GetVariable(name))
                .FirstOrDefault(v => v != null);
            IKrlType requiredType;
            // A later-set match with the wrong position type is not retyped; a new variable is
            // created in the first set instead.
            if (existingVariable != null && !IsPosChangeTypeRequired(value, existingVariable.Type, out requiredType))
            {
                if (syncBehavior == InlineFormVariableSyncBehavior.UseValueFromIlfParameter)
                {
                    // Trigger variable change.
                    existingVariable.Value = value;
                }
                
                return existingVariable.Value;
            }

            return CreateVariable(name, variableType, value, firstVar);
        }

        /// <summary>
        /// Forms that do not handle custom positions yield an empty sequence, so the loop above
        /// does nothing for them.
        /// </summary>
        private static IEnumerable<IVariableCommandParameter> GetCustomPoints(IMotionInlineForm motionInlineForm)
        {
            var customPositionHandler = motionInlineForm as ICustomPositionHandler;
            return customPositionHandler != null ? customPositionHandler.GetPositions() : Enumerable.Empty<IVariableCommandParameter>();
        }

        /// <summary>
        /// Local point names are checked against module variables only; global ones only against
        /// global point variables.
        /// </summary>
        private static HashSet<string> GetExistingPointNames(
            bool isGlobal,
            IInlineFormVariablesProvider variablesProvider)
        {
            if (!isGlobal)
            {
                return ToNameHash(variablesProvider.GetModuleVariables());
            }

            return ToNameHash(variablesProvider.GetGlobalPointVariables());
        }

        /// <summary>
        /// Takes frame data from the first source present: an explicit FrameData parameter, then
        /// tool/base/external-TCP parameters, then the enclosing spline block, searched
        /// recursively. Returns null when none applies.
        /// </summary>
        private static FrameData? GetFrameData(IInlineForm ilf)
        {
            var frameDataParameter = ilf.GetParameter("FrameData") as IVariableCommandParameter;
            if (frameDataParameter != null)
            {
                // The cast throws InvalidCastException if the parameter holds anything other than
                // an IKrlFDat.
                return ((IKrlFDat)frameDataParameter.Value).ToFrameData();
            }

            if (ilf.ContainsParameter("ToolIndex") && 
                ilf.ContainsParameter("BaseIndex") && 
                ilf.ContainsParameter("IsExternalTcp"))
            {
                var toolIndex = ilf.GetParameterValue("ToolIndex", p => 0);
                var baseIndex = ilf.GetParameterValue("BaseIndex", p => 0);
                var isExternalTcp = ilf.GetParameterValue("IsExternalTcp", p => false);
                // An index of 0 means none and becomes null; other indices shift down by one, so
                // ToolIndex 3 gives 2 and BaseIndex 1 gives 0.
                return new FrameData(
                    toolIndex == 0 ? null : toolIndex - 1,
                    baseIndex == 0 ? null : baseIndex - 1,
                    BaseType.World,
                    isExternalTcp);
            }

            var splineBlockInlineForm = ilf as ISplineBlockElement;
            return splineBlockInlineForm?.SplineBlock != null ? GetFrameData(splineBlockInlineForm.SplineBlock) : null;
        }

        private static string GetKrlFrameDataNameFromPointName(string name, bool isGlobal)
        {
            return isGlobal ? "gF" + name : "F" + name;
        }

        private static string GetKrlPointNameFromPointName(string name, bool isGlobal)
        {
            return isGlobal ? "gX" + name : "X" + name;
        }

        /// <summary>
        /// Only E6Pos and E6Axis values can trigger a retype: true when the variable's managed type
        /// differs from the value's kind. typeToUse is set even when false is returned. Any other
        /// value gives false and null.
        /// </summary>
        private static bool IsPosChangeTypeRequired(object value, IKrlType variableType, out IKrlType typeToUse)
        {
            if (value is IKrlE6Pos)
            {
                typeToUse = KrlType.FromType(typeof(IKrlE6Pos));
                return variableType.ManagedType != typeof(IKrlE6Pos);
            }

            if (value is IKrlE6Axis)
            {
                typeToUse = KrlType.FromType(typeof(IKrlE6Axis));
                return variableType.ManagedType != typeof(IKrlE6Axis);
            }

            typeToUse = null;
            return false;
        }

        private static bool IsSplineBlockElement(IInlineForm inlineForm)
        {
            var splineBlockInlineForm = inlineForm as ISplineBlockElement;
            return splineBlockInlineForm?.SplineBlock != null;
        }

        /// <summary>
        /// A null or empty result from the parameter's validation counts as valid.
        /// </summary>
        private static bool IsValidName(ICommandParameter parameter, string candidate)
        {
            var validationResult = parameter.ValidateValue(candidate);
            return validationResult == null || validationResult.Length == 0;
        }

        /// <summary>
        /// Comparison ignores case under the invariant culture, so "XP1" and "xp1" count as the
        /// same name; duplicate variable names are added once.
        /// </summary>
        private static HashSet<string> ToNameHash(IModuleVariables moduleVariables)
        {
            var existingNames = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
            foreach (var variable in moduleVariables.Variables)
            {
                if (!existingNames.Contains(variable.Name))
                {
                    existingNames.Add(variable.Name);
                }
            }

            return existingNames;
        }

        /// <summary>
        /// Builds a fresh set from the provider, reserves the sibling point's names, then tries P1,
        /// P2, and so on until both the X and F names are free. For example, with {XP1, FP2}: P1
        /// fails on XP1, P2 fails on FP2, and P3 is taken, adding XP3. The set is returned so the
        /// caller can reuse it.
        /// </summary>
        private HashSet<string> SetUniquePointName(
            ICommandParameter parameter,
            IInlineForm inlineForm,
            IInlineFormVariablesProvider variablesProvider)
        {
            var isGlobal = inlineForm.GetParameterValue("IsGlobal", p => false);

            var existingNames = GetExistingPointNames(isGlobal, variablesProvider);

            if (parameter.Name == "PointName")
            {
                AddPointNameToHash(inlineForm.GetParameterValue("HelpPointName", p => string.Empty), isGlobal, existingNames);
            }

            if (parameter.Name == "HelpPointName")
            {
                AddPointNameToHash(inlineForm.GetParameterValue("PointName", p => string.Empty), isGlobal, existingNames);
            }

            int i = 0;
            string krlPointName;
            string krlFrameDataName;
            do
            {
                i++;

                // Construct a new candidate
                krlPointName = GetKrlPointNameFromPointName(string.Format("P{0}", i), isGlobal);
                krlFrameDataName = GetKrlFrameDataNameFromPointName(string.Format("P{0}", i), isGlobal);
            } while (existingNames.Contains(krlPointName) || existingNames.Contains(krlFrameDataName));

            // Only the X name is recorded, not the F name, so a later search in this set rejects
            // this point through its X name.
            parameter.Value = string.Format("P{0}", i);

            if (!existingNames.Contains(krlPointName))
            {
                existingNames.Add(krlPointName);
            }

            return existingNames;
        }

        /// <summary>
        /// Same search as the provider overload, but it mutates the caller's set, so the taken X
        /// name stays reserved for later parameters.
        /// </summary>
        private void SetUniquePointName(
            ICommandParameter parameter,
            IInlineForm inlineForm,
            HashSet<string> existingVariableNames)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }

            if (inlineForm == null)
            {
                throw new ArgumentNullException("inlineForm");
            }

            if (existingVariableNames == null)
            {
                throw new ArgumentNullException("existingVariableNames");
            }

            // IsGlobal defaults to false, so forms without that parameter get local "X"/"F" names.
            var isGlobal = inlineForm.GetParameterValue("IsGlobal", p => false);

            if (parameter.Name == "PointName")
            {
                AddPointNameToHash(inlineForm.GetParameterValue("HelpPointName", p => string.Empty), isGlobal, existingVariableNames);
            }

            if (parameter.Name == "HelpPointName")
            {
                AddPointNameToHash(inlineForm.GetParameterValue("PointName", p => string.Empty), isGlobal, existingVariableNames);
            }

            int i = 0;
            string krlPointName;
            string krlFrameDataName;
            do
            {
                i++;

                // Construct a new candidate
                krlPointName = GetKrlPointNameFromPointName(string.Format("P{0}", i), isGlobal);
                krlFrameDataName = GetKrlFrameDataNameFromPointName(string.Format("P{0}", i), isGlobal);
            } while (existingVariableNames.Contains(krlPointName) || existingVariableNames.Contains(krlFrameDataName));

            parameter.Value = string.Format("P{0}", i);

            if (!existingVariableNames.Contains(krlPointName))
            {
                existingVariableNames.Add(krlPointName);
            }
        }
    }
}
