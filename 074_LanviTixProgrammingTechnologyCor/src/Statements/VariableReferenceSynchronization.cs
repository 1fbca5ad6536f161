/*
 * Keeps a technology command parameter bound to a module variable. On construction it finds the
 * variable named by the parameter, in the module given by its module path or else the statement's
 * own module. It creates the variable from the parameter's value if it is absent, then loads the
 * variable's value into the parameter. Afterwards, VariableChanged either rebinds or assigns a
 * unique name, and ParameterChanged writes the parameter value back into the variable. The
 * ignoreNextChange flag stops the parameter update made while binding from being written straight
 * back. Dispose removes both handlers.
 */
using System;
using Landalia.Logging;
using Landalia.TechnologyCore;
using Landalia.TechnologyCore.ParameterAttributes;
using LanviTix.ProgrammingCore.Programs;
using BelneVel.Krl2.DataModel;
using Create3D = TelveVo.Create3D;

namespace LanviTix.Programming.TechnologyCore.Statements
{
    internal class VariableReferenceSynchronization : IDisposable
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger(typeof(VariableReferenceSynchronization));

        private bool disposed;
        /// <summary>
        /// Set just before EnsureVariableReference copies the variable value into the parameter.
        /// OnParameterChanged clears it and skips that one event, so the value is not written back
        /// into the variable it came from.
        /// </summary>
        private bool ignoreNextChange;

        public VariableReferenceSynchronization(IVariableCommandParameter variableCommandParameter,
                                                ITechnologyStatement statement)
        {
            VariableCommandParameter = variableCommandParameter ?? throw new System.ArgumentNullException(nameof(variableCommandParameter));
            Statement = statement ?? throw new System.ArgumentNullException(nameof(statement));

            var logEntry = Logger.CreateLogEntry(LogLevel.Trace);
            logEntry.AppendLine($"## VariableReferenceSynchronization for {variableCommandParameter.Name} created ##");

            // Binding runs before the handlers are attached, so its Value assignment reaches no
            // handler here. That is why the flag is reset next; otherwise the first real parameter
            // change would be dropped.
            EnsureVariableReference(logEntry);
            ignoreNextChange = false;
            logEntry.Commit();

            VariableCommandParameter.VariableChanged += OnVariableChanged;
            VariableCommandParameter.ParameterChanged += OnParameterChanged;
        }

        private void OnVariableChanged(object sender, VariableChangedEventArgs e)
        {
            var logEntry = LogChanges(e);

            // A change to the required flag only triggers unique naming. Any other change, such as
            // a new name or module path, rebinds the parameter.
            if (e.VariableRequired.HasChanged)
            {
                EnsureUniqueVariableName(e.VariableRequired.CurrentValue);
            }
            else
            {
                EnsureVariableReference(logEntry);
            }

            logEntry.Commit();
        }

        /// <summary>
        /// Adds a line only for each field that changed. The caller commits the entry after acting
        /// on the change.
        /// </summary>
        private static ILogEntry LogChanges(VariableChangedEventArgs e)
        {
            var logEntry = Logger.CreateLogEntry(LogLevel.Trace);
            logEntry.AppendLine($"## VariableCommandParameter {e.VariableName.OriginalValue} was changed ##");

            if (e.VariableRequired.HasChanged)
            {
                logEntry.AppendLine($"   Required     : {e.VariableRequired.OriginalValue} => {e.VariableRequired.CurrentValue}");
            }

            if (e.VariableName.HasChanged)
            {
                logEntry.AppendLine($"   VariableName : {e.VariableName.OriginalValue} => {e.VariableName.CurrentValue}");
            }

            if (e.ModulePath.HasChanged)
            {
                logEntry.AppendLine($"   ModulePath    : {e.ModulePath.OriginalValue} => {e.ModulePath.CurrentValue}");
            }

            if (e.VariableModifiers.HasChanged)
            {
                logEntry.AppendLine($"   Modifiers        : {e.VariableModifiers.OriginalValue} => {e.VariableModifiers.CurrentValue}");
            }

            return logEntry;
        }

        public IVariableCommandParameter VariableCommandParameter { get; }
        public ITechnologyStatement Statement { get; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed && disposing)
            {
                VariableCommandParameter.VariableChanged -= OnVariableChanged;
                VariableCommandParameter.ParameterChanged -= OnParameterChanged;
            }

            disposed = true;
        }

        /// <summary>
        /// Acts only when a variable is required and the parameter has no name yet. For example,
        /// required switching from false to true with an empty name asks the handler to generate a
        /// unique name. A parameter without a unique naming behaviour is left unnamed.
        /// </summary>
        private void EnsureUniqueVariableName(bool variableRequired)
        {
            if (!variableRequired || !string.IsNullOrEmpty(VariableCommandParameter.VariableName))
            {
                return;
            }

            if (VariableCommandParameter.TryGetUniqueNamingBehaviour(out var behaviour))
            {
                Statement.TechnologyEnvironment.InlineFormHandler.VariablesHandler.SetUniqueName(behaviour.Parameter,
                                                                                           Statement.GetInlineForm(),
                                                                                           InlineFormVariablesProvider.ForStatement(Statement));
            }
        }

        /// <summary>
        /// Mirrors edits of the parameter into its bound variable. It does nothing for the single
        /// change flagged by EnsureVariableReference.
        /// </summary>
        private void OnParameterChanged(object sender, ParameterChangedEventArgs e)
        {
            if (ignoreNextChange)
            {
                ignoreNextChange = false;
                return;
            }

            var logEntry = Logger.CreateLogEntry(LogLevel.Trace);
            logEntry.AppendLine($"## ParameterChanged {VariableCommandParameter.Name} ##");

            if (string.IsNullOrEmpty(VariableCommandParameter.VariableName))
            {
                logEntry.AppendLine($"   No VariableName for parameter available.");
                return;
            }

            try
            {
                // Only an existing variable is updated; a missing one is not created here, unlike
                // in EnsureVariableReference.
                var modVars = FindModuleVariables(logEntry);
                var variable = modVars.GetVariable(VariableCommandParameter.VariableName);
                if (variable != null)
                {
                    logEntry.AppendLine($"   Updating variable {VariableCommandParameter.VariableName}.");
                    variable.Value = VariableCommandParameter.Value;
                }
            }
            finally
            {
                logEntry.Commit();
            }
        }

        /// <summary>
        /// With an empty variable name nothing is bound and the parameter keeps its own value.
        /// </summary>
        private void EnsureVariableReference(ILogEntry logEntry)
        {
            if (string.IsNullOrEmpty(VariableCommandParameter.VariableName))
            {
                return;
            }

            var moduleVariables = FindModuleVariables(logEntry);
            var variable = moduleVariables.GetVariable(VariableCommandParameter.VariableName);

            if (variable == null)
            {
                var copy = VariableCommandParameter.Value;
                if (copy is System.ICloneable clonable)
                {
                    // Do not set the actual array instance that might have
                    // and effect on other variables or the inline form.
                    // We do not know if an array was copied.
                    copy = clonable.Clone();
                }

                // Creation failure throws, which propagates out of the constructor or out of the
                // VariableChanged handler.
                variable = moduleVariables.CreateVariable(VariableCommandParameter.VariableName,
                                                VariableCommandParameter.Type,
                                                copy,
                                                VariableCommandParameter.VariableModifiers);

                if (variable == null)
                {
                    throw new System.InvalidOperationException($"Could not create variable with name {VariableCommandParameter.VariableName}");
                }

                logEntry.AppendLine($"   Created new variable '{variable.Name}' for parameter '{VariableCommandParameter.Name}'");
            }
            else
            {
                logEntry.AppendLine($"   Set reference to existing variable '{variable.Name}' for parameter '{VariableCommandParameter.Name}'.");
            }

            // handle struct types specially since we always need the concrete type
            if (VariableCommandParameter.Type == typeof(KrlTypedStruct) && variable.Type.ManagedType != typeof(KrlTypedStruct))
            {
                throw new System.InvalidOperationException($"The managed type for the krl type {variable.Type.KrlName} could not be resolved");
            }


            // The flag must be set before the assignment, because the assignment is what raises
            // the ParameterChanged that gets skipped.
            ignoreNextChange = true;
            VariableCommandParameter.Value = variable.Value;

        }

        /// <summary>
        /// Resolves in three steps. A blank module path uses the statement's own module variables.
        /// A path that resolves to a program uses that program's variables. An unresolved path logs
        /// two warnings and falls back to the statement's module.
        /// </summary>
        private IModuleVariables FindModuleVariables(ILogEntry logEntry)
        {
            var variableName = VariableCommandParameter.VariableName;

            var statementModVars = Statement.Environment.ProgramVariableManager.GetVariables(Statement);

            if (string.IsNullOrWhiteSpace(VariableCommandParameter.ModulePath))
            {
                logEntry.AppendLine($"   Location: '{variableName}' in '{statementModVars.Module?.DatPath}'.");
                return statementModVars;
            }

            var modVars = FindModuleVariablesForPath(VariableCommandParameter.ModulePath);

            if (modVars != null)
            {
                logEntry.AppendLine($"   Location: '{variableName}' in '{VariableCommandParameter.ModulePath}'.");
                return modVars;
            }

            Logger.Warn($"Could not find a module for variable '{VariableCommandParameter.VariableName}' " +
                               $"by specified module path '{VariableCommandParameter.ModulePath}'.");

            Logger.Warn($"Using '{statementModVars.Module.Name}' instead.");

            return statementModVars;
        }

        /// <summary>
        /// Tries a program lookup by path first, then a module of that path in the program
        /// manager's model, taking the original program mapped to it. It returns null if neither is
        /// found.
        /// </summary>
        private IModuleVariables FindModuleVariablesForPath(string hintPath)
        {
            var routine = Statement.Routine;

            var programToFind = routine.Program.FindProgram(hintPath);
            if (programToFind == null)
            {
                // on the beginning an awaited program might not have been created yet
                var krlModel = routine.Program.GetProgramManager()?.GetKrlModel();
                var moduleToFind = krlModel?.GetModule(hintPath);
                if (moduleToFind != null)
                {
                    programToFind = routine.Program.GetProgramManager().GetProgram(moduleToFind).OriginalProgram;
                }
            }

            if (programToFind != null)
            {
                return Statement.Environment.ProgramVariableManager.GetVariables(programToFind);
            }

            return null;
        }
    }
}
