using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BelneVel.Krl2.Annotations;
using NotNullAttribute = BelneVel.Krl2.Annotations.NotNullAttribute;
using Landalia.TechnologyCore.Properties;

namespace Landalia.TechnologyCore.CodeGenerators
{
    /// <summary>
    ///     Base class for code generators.
    /// </summary>
    public class ExtendableFoldCodeGenerator : ParameterContainer, IExtendableCodeGenerator
    {
        /// <summary>
        /// Scope ids are matched case-insensitively, so "Fold|Text" and "fold|text" share one list.
        /// </summary>
        [NotNull]
        private readonly IDictionary<string, IList<Action<ICodeGenerationContext>>> closingCallbacks
            = new Dictionary<string, IList<Action<ICodeGenerationContext>>>(StringComparer.OrdinalIgnoreCase);

        [NotNull]
        private readonly IList<Action<ICodeGenerationFinalizationContext>> finalizationCallbacks
            = new List<Action<ICodeGenerationFinalizationContext>>();

        [NotNull]
        private readonly IList<Action<ICodeGenerationInitializationContext>> initializationCallbacks
            = new List<Action<ICodeGenerationInitializationContext>>();

        [NotNull]
        private readonly IDictionary<string, IList<Action<ICodeGenerationContext>>> openCallbacks
            = new Dictionary<string, IList<Action<ICodeGenerationContext>>>(StringComparer.OrdinalIgnoreCase);

        [NotNull]
        private readonly IList<Action<IVariableGenerationContext>> variableCreationCallbacks
            = new List<Action<IVariableGenerationContext>>();

        /// <summary>
        /// Rebuilt on each generation; only TraceScopes reads it.
        /// </summary>
        private ScopeTreeBuilder scopeTree;
        private bool traceScopes;
        /// <summary>
        /// Replaced at the start of each generation, so callbacks cannot pass data from one run to
        /// the next.
        /// </summary>
        private IDictionary<string, object> userData;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtendableFoldCodeGenerator"/> class.
        /// </summary>
        /// <param name="parameters">Parameters for the code generation.</param>
        protected ExtendableFoldCodeGenerator([NotNull] IDictionary<string, ICommandParameter> parameters) : base(parameters)
        {
        }

        /// <inheritdoc />
        /// <remarks>Same as ParameterContainer.ParameterDictionary to match member name with interface.</remarks>
        public new IDictionary<string, ICommandParameter> ParameterDictionary
        {
            get { return base.ParameterDictionary; }
        }

        /// <inheritdoc />
        public virtual ICodeGeneratorResult GenerateCode()
        {
            return GenerateCodeInternal(new NoCodeGeneratorEnvironment());
        }

        /// <inheritdoc />
        public virtual ICodeGeneratorResult GenerateCode(ICodeGeneratorEnvironment environment)
        {
            return GenerateCodeInternal(environment);
        }

        /// <inheritdoc />
        public void RegisterCallback([NotNull] string scopeId, [NotNull]  Action<ICodeGenerationContext> callback)
        {
            // The default timing is scope closing, after the scope's own text has been added.
            RegisterCallback(scopeId, callback, CallbackInvocationTime.ScopeClosed);
        }

        /// <inheritdoc />
        public void RegisterCallback([NotNull] string scopeId,
            [NotNull] Action<ICodeGenerationContext> callback,
            CallbackInvocationTime callbackInvocationTime)
        {
            if (scopeId == null)
            {
                throw new ArgumentNullException(nameof(scopeId));
            }
            if (callback == null)
            {
                throw new ArgumentNullException(nameof(callback));
            }

            var callbacks = GetCallbacks(callbackInvocationTime);
            if (!callbacks.TryGetValue(scopeId, out var callbackList))
            {
                callbackList = new List<Action<ICodeGenerationContext>>();
                callbacks[scopeId] = callbackList;
            }

            // Several callbacks may share one scope id; they run in registration order, and a
            // duplicate runs twice.
            callbackList.Add(callback);
        }

        /// <inheritdoc />
        public void RegisterInitializationCallback([NotNull] Action<ICodeGenerationInitializationContext> callback)
        {
            if (callback == null)
            {
                throw new ArgumentNullException(nameof(callback));
            }

            initializationCallbacks.Add(callback);
        }

        /// <inheritdoc />
        public void RegisterFinalizationCallback([NotNull] Action<ICodeGenerationFinalizationContext> callback)
        {
            if (callback == null)
            {
                throw new ArgumentNullException(nameof(callback));
            }

            finalizationCallbacks.Add(callback);
        }

        /// <inheritdoc />
        public void RegisterVariableCreationCallback([NotNull] Action<IVariableGenerationContext> callback)
        {
            if (callback == null)
            {
                throw new ArgumentNullException(nameof(callback));
            }

            variableCreationCallbacks.Add(callback);
        }

        /// <inheritdoc />
        public bool RemoveCallback([NotNull] string scopeId, [NotNull] Action<ICodeGenerationContext> callback)
        {
            if (scopeId == null)
            {
                throw new ArgumentNullException(nameof(scopeId));
            }

            var result = false;
            // The callback is removed from both timings; true if either list held it.
            if (GetCallbacks(CallbackInvocationTime.ScopeClosed).TryGetValue(scopeId, out var callbacks))
            {
                result |= callbacks.Remove(callback);
            }

            if (GetCallbacks(CallbackInvocationTime.ScopeOpened).TryGetValue(scopeId, out callbacks))
            {
                result |= callbacks.Remove(callback);
            }

            return result;
        }

        /// <summary>
        ///     Traces the scopes.
        /// </summary>
        public string TraceScopes()
        {
            // The flag is never reset, so every later generation also records the scope tree.
            traceScopes = true;
            GenerateCodeInternal(new NoCodeGeneratorEnvironment());
            return scopeTree.ToString();
        }

        /// <summary>
        /// Registers a callback function to be invoked when the content scope is added.
        /// </summary>
        /// <param name="callback">The callback.</param>
        /// <param name="callbackInvocationTime">When to invoke the callback
        /// @CallbackInvocationTime.</param>
        public void RegisterContentCallback([NotNull] Action<ICodeGenerationContext> callback,
            CallbackInvocationTime callbackInvocationTime)
        {
            RegisterCallback("content", callback, callbackInvocationTime);
        }


        /// <summary>
        /// Registers a callback function to be invoked when the content scope is added.
        /// </summary>
        /// <param name="callback">The callback.</param>
        public void RegisterContentCallback([NotNull] Action<ICodeGenerationContext> callback)
        {
            RegisterContentCallback(callback, CallbackInvocationTime.ScopeClosed);
        }

        /// <summary>
        /// Registers a callback function to be invoked when the fold text scope is added.
        /// </summary>
        /// <param name="callback">The callback.</param>
        public void RegisterFoldTextCallback([NotNull] Action<ICodeGenerationContext> callback)
        {
            RegisterFoldTextCallback(callback, CallbackInvocationTime.ScopeClosed);
        }

        /// <summary>
        /// Registers a callback function to be invoked when the fold text scope is added.
        /// </summary>
        /// <param name="callback">The callback.</param>
        /// <param name="callbackInvocationTime">When to invoke the callback
        /// @CallbackInvocationTime.</param>
        public void RegisterFoldTextCallback([NotNull] Action<ICodeGenerationContext> callback,
            CallbackInvocationTime callbackInvocationTime)
        {
            RegisterCallback("fold|text", callback, callbackInvocationTime);
        }

        /// <summary>
        /// Disables the and make parameter invisible.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        protected bool DisableParameter(string parameterName)
        {
            // Returns false when the parameter is missing; both visibility and the enabled
            // attribute change together.
            return ChangeParameter(parameterName, p => p.SetIsVisible(false), p => p.SetKrlParameterEnabledAttribute(false));
        }

        /// <summary>
        /// Enables the parameter and make parameter visible again.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        protected bool EnableParameter(string parameterName)
        {
            return ChangeParameter(parameterName, p => p.SetIsVisible(true), p => p.SetKrlParameterEnabledAttribute(true));
        }

        /// <summary>
        /// Executes the passed action on a parameter.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="handlers">Changes on the parameter.</param>
        protected bool ChangeParameter(string parameterName, params Action<ICommandParameter>[] handlers)
        {
            if (parameterName == null)
            {
                throw new ArgumentNullException(nameof(parameterName));
            }

            if (handlers == null)
            {
                throw new ArgumentNullException(nameof(handlers));
            }

            if (ParameterDictionary.TryGetValue(parameterName, out var param))
            {
                foreach (var handler in handlers)
                {
                    handler(param);
                }

                // True only when the parameter exists and at least one handler ran.
                return handlers.Length > 0;
            }

            return false;
        }

        /// <summary>
        /// Generates the fold.
        /// </summary>
        /// <param name="rootScope">Parent Scope.</param>
        protected virtual void GenerateFoldStructure([NotNull] CodeGenerationScope rootScope)
        {
            using (var foldStart = rootScope.CreateScope("fold"))
            {
                foldStart.Append("keyword", ";FOLD");
                // The empty "text" scope is the hook for fold text callbacks; its single space
                // stays when nothing is registered.
                foldStart.Append("text", " ");
                foldStart.Append("parameters", ";%{PE}");
            }

            rootScope.AppendLine();
            // The empty content scope exists only so content callbacks can fill it when it closes.
            using (rootScope.CreateScope("content"))
            {
            }

            using (var foldEnd = rootScope.CreateScope("endfold"))
            {
                foldEnd.Append("keyword", ";ENDFOLD");
                // An empty text scope gives callbacks a hook on the ENDFOLD line.
                foldEnd.Append("text", string.Empty);
            }
        }

        /// <summary>
        /// Validates the parameters.
        /// </summary>
        /// <param name="parameters">Parameters to validate.</param>
        protected void ValidateParameters([NotNull] IDictionary<string, ICommandParameter> parameters)
        {
            // A name stays in this set only when no dictionary entry carries it, which raises
            // MissingParametersException.
            var requiredParams = new HashSet<string>(parameters.Values.Where(p => p.IsRequired()).Select(p => p.Name));
            var missingValueParams = new List<string>();
            foreach (var param in parameters.Values)
            {
                // A required parameter with a null value is collected and reported only after all
                // others pass validation.
                if (param.Value == null && requiredParams.Contains(param.Name))
                {
                    missingValueParams.Add(param.Name);
                }

                requiredParams.Remove(param.Name);
                var errors = param.ValidateValue(param.Value);
                if (errors != null && errors.Any())
                {
                    // The first parameter with validation errors stops validation at once, before
                    // missing ones are reported.
                    throw CreateException(param, errors);
                }
            }

            if (requiredParams.Any())
            {
                throw new MissingParametersException(requiredParams.ToArray());
            }

            if (missingValueParams.Any())
            {
                throw new MissingParameterValueException(missingValueParams.ToArray());
            }
        }

        /// <summary>
        /// Creates the parameter validation exception.
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        /// <param name="errors">Validation errors.</param>
        private static ParameterValidationException CreateException(ICommandParameter parameter, string[] errors)
        {
            // Each error goes on its own line after a leading line break.
            var errorsText = Environment.NewLine + string.Join(Environment.NewLine, errors);
            var message = string.Format(CultureInfo.CurrentCulture, Resources.ParameterValidationError, parameter.GetDisplayName() ?? parameter.Name, errorsText);

            return new ParameterValidationException(parameter, message);
        }

        /// <summary>
        /// Creates all variables.
        /// </summary>
        /// <param name="environment">environment of the codes.</param>
        /// <param name="parameters">Parameters for the code generation.</param>
        private void CreateVariables([NotNull] ICodeGeneratorEnvironment environment, [NotNull] IDictionary<string, ICommandParameter> parameters)
        {
            foreach (var variableCreationCallback in variableCreationCallbacks)
            {
                // Each variable callback gets a fresh context but shares the same userData.
                var context = new VariableGenerationContext(environment, parameters, userData);
                variableCreationCallback(context);
            }
        }


        /// <summary>
        /// Generates the code.
        /// </summary>
        /// <param name="environment">Environment of the code.</param>
        /// <returns></returns>
        private ICodeGeneratorResult GenerateCodeInternal([NotNull] ICodeGeneratorEnvironment environment)
        {
            // Order matters: initialization may add or set parameters that validation then checks,
            // and variables are only created from valid parameters.
            InvokeInitializationCallbacks(ParameterDictionary);
            ValidateParameters(ParameterDictionary);
            CreateVariables(environment, ParameterDictionary);
            var rootScope = new CodeGenerationScope();
            scopeTree = new ScopeTreeBuilder(rootScope);

            EventHandler<ScopeEventArgs> onScopeOpened = (sender, e) =>
            {
                if (traceScopes)
                {
                    scopeTree = scopeTree.OpenScope(e.Scope);
                }

                // Opening callbacks run even when tracing is off; tracing only records the tree.
                InvokeCallbacks(openCallbacks, e.Scope, ParameterDictionary, environment);
            };

            EventHandler<ScopeEventArgs> onScopeClosing = (sender, e) => InvokeCallbacks(closingCallbacks, e.Scope, ParameterDictionary, environment);

            rootScope.ScopeOpened += onScopeOpened;
            rootScope.ScopeClosing += onScopeClosing;
            rootScope.ScopeClosed += OnScopeClosed;

            try
            {
                GenerateFoldStructure(rootScope);
                // Closing the root raises the closing events for remaining scopes, which run the
                // registered callbacks before the text is returned.
                var code = rootScope.Close();
                InvokeFinalizationCallbacks(ParameterDictionary);
                return CreateCodeGeneratorResult(code);
            }
            finally
            {
                // Handlers are detached even when a callback throws, so the root keeps no
                // references to this run.
                rootScope.ScopeOpened -= onScopeOpened;
                rootScope.ScopeClosing -= onScopeClosing;
                rootScope.ScopeClosed -= OnScopeClosed;
            }
        }

        /// <summary>
        /// Creates the code generator result.
        /// </summary>
        /// <param name="code">Generated code.</param>
        protected virtual ICodeGeneratorResult CreateCodeGeneratorResult(string code)
        {
            return new CodeGeneratorResult(code);
        }

        /// <summary>
        /// Gets the callbacks..
        /// </summary>
        /// <param name="callbackInvocationTime">Callback invocation time.</param>
        private IDictionary<string, IList<Action<ICodeGenerationContext>>> GetCallbacks(
            CallbackInvocationTime callbackInvocationTime)
        {
            switch (callbackInvocationTime)
            {
                case CallbackInvocationTime.ScopeOpened:
                    return openCallbacks;
                case CallbackInvocationTime.ScopeClosed:
                    return closingCallbacks;
                default:
                    throw new ArgumentOutOfRangeException(nameof(callbackInvocationTime), callbackInvocationTime, null);
            }
        }

        /// <summary>
        /// Invokes the callbacks.
        /// </summary>
        /// <param name="callBacks">Callbacks.</param>
        /// <param name="scope">Current scope context.</param>
        /// <param name="parameters">Parameters for the code generation.</param>
        /// <param name="environment">Environment of the code.</param>
        private void InvokeCallbacks(IDictionary<string, IList<Action<ICodeGenerationContext>>> callBacks,
            CodeGenerationScope scope,
            IDictionary<string, ICommandParameter> parameters,
            ICodeGeneratorEnvironment environment)
        {
            if (callBacks.TryGetValue(scope.Id, out var actions))
            {
                foreach (var action in actions)
                {
                    // A new context per callback, disposed right after, so callbacks on one scope
                    // do not share a context.
                    using (var context = new CodeGenerationContext(environment, scope, parameters, userData))
                    {
                        action(context);
                    }
                }
            }
        }

        /// <summary>
        /// Invokes the callbacks that are registered to finalize the codes.
        /// </summary>
        /// <param name="parameters">Parameters for the code generation.</param>
        private void InvokeFinalizationCallbacks(IDictionary<string, ICommandParameter> parameters)
        {
            var context = new CodeGenerationFinalizationContext(userData, parameters);
            foreach (var action in finalizationCallbacks)
            {
                action(context);
            }
        }

        /// <summary>
        /// Invokes the callbacks that are registered to initialize the code.
        /// </summary>
        /// <param name="parameters">Parameters for the code generation.</param>
        private void InvokeInitializationCallbacks(IDictionary<string, ICommandParameter> parameters)
        {
            // A new userData per run, shared by initialization, variable, scope and finalization
            // callbacks.
            userData = new Dictionary<string, object>();
            var context = new CodeGenerationInitializationContext(userData, parameters);
            foreach (var action in initializationCallbacks)
            {
                action(context);
            }
        }

        /// <summary>
        /// Handles a closed scope.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The scope event arguments.</param>
        private void OnScopeClosed(object sender, ScopeEventArgs e)
        {
            if (traceScopes)
            {
                scopeTree = scopeTree.CloseScope();
            }
        }
    }
}
