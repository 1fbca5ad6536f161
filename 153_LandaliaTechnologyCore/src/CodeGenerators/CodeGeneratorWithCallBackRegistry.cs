using System;
using System.Collections.Generic;

namespace Landalia.TechnologyCore.CodeGenerators
{
    /// <summary>
    ///     A base class that allows registering and implementing code generation callbacks.
    /// </summary>
    public abstract class CodeGeneratorWithCallBackRegistry : CodeGenerator, ICallbackRegistryInternal, ICallbackRegistry
    {
        /// <summary>
        ///     Occurs when [closing] the associated scope.
        /// </summary>
        private readonly IDictionary<string, IList<Action<ICodeGenerationContext>>> closingCallbacks =
            new Dictionary<string, IList<Action<ICodeGenerationContext>>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        ///     Occurs when an initialization callback has been registered.
        /// </summary>
        private readonly IList<Action<ICodeGenerationInitializationContext>> initializationCallbacks
            = new List<Action<ICodeGenerationInitializationContext>>();

        /// <summary>
        ///     Occurs when an finalization callback has been registered.
        /// </summary>
        private readonly IList<Action<ICodeGenerationFinalizationContext>> finalizationCallbacks
            = new List<Action<ICodeGenerationFinalizationContext>>();

        /// <summary>
        ///     Occurs when [opening] the associated scope.
        /// </summary>
        private readonly IDictionary<string, IList<Action<ICodeGenerationContext>>> openCallbacks =
            new Dictionary<string, IList<Action<ICodeGenerationContext>>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        ///     Occurs when an variable callback has been registered.
        /// </summary>
        private readonly IList<Action<IVariableGenerationContext>> variableCreationCallbacks
            = new List<Action<IVariableGenerationContext>>();

        /// <summary>
        ///     Initializes a new instance of the <see cref="CodeGenerator" /> class.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        protected CodeGeneratorWithCallBackRegistry(IEnumerable<ICommandParameter> parameters)
            : base(parameters)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="CodeGenerator" /> class.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        protected CodeGeneratorWithCallBackRegistry(IDictionary<string, ICommandParameter> parameters)
            : base(parameters)
        {
        }

        /// <summary>
        ///     Registers a callback that is invoked when the scope [closes]  .
        /// </summary>
        /// <param name="scopeId">The identifier of the scope that should invoke the specified callback.</param>
        /// <param name="callback">The callback.</param>
        /// <exception cref="ArgumentNullException">
        ///     callback is <see langword="null" />
        ///     -or-
        ///     scopeId is <see langword="null" />
        /// </exception>
        public void RegisterCallback(string scopeId, Action<ICodeGenerationContext> callback)
        {
            // Without an explicit time, a callback is registered for ScopeClosed, so it runs when
            // the scope closes, not when it opens.
            this.RegisterCallback(scopeId, callback, CallbackInvocationTime.ScopeClosed);
        }

        /// <summary>
        ///     Registers a callback with the specified <paramref name="callbackInvocationTime" />.
        /// </summary>
        /// <param name="scopeId">The scopeId.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="callbackInvocationTime">The invocation time.</param>
        /// <exception cref="ArgumentNullException">scopeId is <see langword="null" />
        ///     -or-
        ///     callback is <see langword="null" /></exception>
        /// <exception cref="ArgumentOutOfRangeException">the callbackInvocationTime is of an unsupported value</exception>
        public void RegisterCallback(
            string scopeId,
            Action<ICodeGenerationContext> callback,
            CallbackInvocationTime callbackInvocationTime)
        {
            // scopeId is checked before callback, so when both are null the exception names
            // scopeId.
            if (null == scopeId)
            {
                throw new ArgumentNullException("scopeId");
            }

            if (null == callback)
            {
                throw new ArgumentNullException("callback");
            }

            // The target dictionary is resolved before any list is touched, so an unsupported
            // invocation time throws and stores nothing.
            IDictionary<string, IList<Action<ICodeGenerationContext>>> callbacks =
                this.GetCallbacks(callbackInvocationTime);

            IList<Action<ICodeGenerationContext>> list;
            // Both scope dictionaries compare keys with OrdinalIgnoreCase, so "Content" and
            // "content" share one list. A list is created only on the first callback for a scope.
            if (!callbacks.TryGetValue(scopeId, out list))
            {
                list = new List<Action<ICodeGenerationContext>>();
                callbacks[scopeId] = list;
            }

            // There is no duplicate check. Registering the same delegate twice makes it run twice,
            // and callbacks keep their registration order.
            list.Add(callback);
        }

        /// <summary>
        ///     Gets the callbacks registered for the specified <paramref name="callbackInvocationTime" />.
        /// </summary>
        /// <param name="callbackInvocationTime">The invocation time.</param>
        /// <returns>The callbacks by scope identifier.</returns>
        /// <exception cref="ArgumentOutOfRangeException">the callbackInvocationTime is of an unsupported value</exception>
        private IDictionary<string, IList<Action<ICodeGenerationContext>>> GetCallbacks(
            CallbackInvocationTime callbackInvocationTime)
        {
            // Only ScopeOpened and ScopeClosed have a store; any other value reaches the throw
            // below.
            if (callbackInvocationTime == CallbackInvocationTime.ScopeOpened)
            {
                return this.openCallbacks;
            }

            if (callbackInvocationTime == CallbackInvocationTime.ScopeClosed)
            {
                return this.closingCallbacks;
            }

            throw new ArgumentOutOfRangeException("callbackInvocationTime", callbackInvocationTime, null);
        }
        
        /// <summary>
        ///     Registers a callback that is called when all code generators are initialized.
        /// </summary>
        /// <param name="callback">The callback.</param>
        /// <exception cref="ArgumentNullException">callback is <see langword="null" /></exception>
        public void RegisterInitializationCallback(Action<ICodeGenerationInitializationContext> callback)
        {
            // Initialization callbacks are not tied to a scope id; each runs once for the whole
            // generation.
            if (null == callback)
            {
                throw new ArgumentNullException("callback");
            }

            this.initializationCallbacks.Add(callback);
        }

        /// <summary>
        ///     Registers a callback that is called when all code generation has finished.
        /// </summary>
        /// <param name="callback">The callback.</param>
        /// <exception cref="ArgumentNullException">callback is <see langword="null" /></exception>
        public void RegisterFinalizationCallback(Action<ICodeGenerationFinalizationContext> callback)
        {
            if (null == callback)
            {
                throw new ArgumentNullException(nameof(callback));
            }

            this.finalizationCallbacks.Add(callback);
        }

        /// <summary>
        ///     Registers a callback that is called when a variable should be created.
        /// </summary>
        /// <param name="callback">The callback.</param>
        public void RegisterVariableCreationCallback(Action<IVariableGenerationContext> callback)
        {
            // Variable creation callbacks are also global and are kept in registration order.
            if (null == callback)
            {
                throw new ArgumentNullException("callback");
            }

            this.variableCreationCallbacks.Add(callback);
        }

        /// <summary>
        ///     Removes the callback for the specified name.
        /// </summary>
        /// <param name="scopeId">The name.</param>
        /// <param name="callback">The callback.</param>
        /// <returns>
        ///     <see langword="true" /> if the callback was removed from the registry;otherwise <see langword="false" />
        ///     .
        /// </returns>
        public bool RemoveCallback(string scopeId, Action<ICodeGenerationContext> callback)
        {
            if (null == scopeId)
            {
                throw new ArgumentNullException("scopeId");
            }

            // Removal looks in both the closing and the opening lists. The result is true if the
            // callback was removed from either one. An unknown scopeId returns false and does not
            // throw.
            bool result = false;
            IList<Action<ICodeGenerationContext>> callbacks;
            if (this.GetCallbacks(CallbackInvocationTime.ScopeClosed).TryGetValue(scopeId, out callbacks))
            {
                // List.Remove drops only the first occurrence, so a delegate registered twice
                // still runs once after one removal.
                result |= callbacks.Remove(callback);
            }

            if (this.GetCallbacks(CallbackInvocationTime.ScopeOpened).TryGetValue(scopeId, out callbacks))
            {
                result |= callbacks.Remove(callback);
            }

            return result;
        }

        /// <summary>
        ///     Registers the callbacks for the specified code generator.
        /// </summary>
        /// <param name="codeGenerator">The code generator.</param>
        /// <param name="scopeCallbacks">The code generator callbacks.</param>
        /// <param name="invocationTime">The invocation time.</param>
        private void Register(
            ICallbackRegistry codeGenerator,
            IDictionary<string, IList<Action<ICodeGenerationContext>>> scopeCallbacks,
            CallbackInvocationTime invocationTime)
        {
            // Each callback is copied into the target registry under the same scope id and time.
            // Callbacks registered here afterwards do not reach that target.
            foreach (KeyValuePair<string, IList<Action<ICodeGenerationContext>>> stringIListKeyValuePair in
                scopeCallbacks)
            {
                foreach (Action<ICodeGenerationContext> action in stringIListKeyValuePair.Value)
                {
                    codeGenerator.RegisterCallback(stringIListKeyValuePair.Key, action, invocationTime);
                }
            }
        }
        
        /// <summary>
        ///     Registers all callbacks to the specified <paramref name="registry" />.
        /// </summary>
        /// <param name="registry">The registry.</param>
        public void Register(ICallbackRegistry registry)
        {
            // Copy order is initialization, variable creation, finalization, then scope-opened and
            // scope-closed. Within each group the registration order is kept.
            foreach (Action<ICodeGenerationInitializationContext> initializationCallback in this
                .initializationCallbacks)
            {
                registry.RegisterInitializationCallback(initializationCallback);
            }

            foreach (Action<IVariableGenerationContext> callback in this.variableCreationCallbacks)
            {
                registry.RegisterVariableCreationCallback(callback);
            }

            foreach (Action<ICodeGenerationFinalizationContext> callback in this.finalizationCallbacks)
            {
                registry.RegisterFinalizationCallback(callback);
            }

            this.Register(registry, this.openCallbacks, CallbackInvocationTime.ScopeOpened);
            this.Register(registry, this.closingCallbacks, CallbackInvocationTime.ScopeClosed);
        }
    }
}
