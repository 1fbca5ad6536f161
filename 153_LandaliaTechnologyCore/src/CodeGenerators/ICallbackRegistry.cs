namespace Landalia.TechnologyCore.CodeGenerators
{
    using System;

    /// <summary>
    /// Takes the callbacks that fill the scopes of a code generation run.
    /// </summary>
    public interface ICallbackRegistry
    {
        /// <summary>Registers a callback that runs when the scope of the given id closes.</summary>
        void RegisterCallback(string scopeId, Action<ICodeGenerationContext> callback);

        /// <summary>Registers a callback that runs at the given time of the scope of the given id.</summary>
        void RegisterCallback(string scopeId, Action<ICodeGenerationContext> callback, CallbackInvocationTime callbackInvocationTime);

        /// <summary>Registers a callback that runs before the code is generated.</summary>
        void RegisterInitializationCallback(Action<ICodeGenerationInitializationContext> callback);

        /// <summary>Registers a callback that runs after the code is generated.</summary>
        void RegisterFinalizationCallback(Action<ICodeGenerationFinalizationContext> callback);

        /// <summary>Registers a callback that creates the variables the code uses.</summary>
        void RegisterVariableCreationCallback(Action<IVariableGenerationContext> callback);

        /// <summary>Removes a callback of the scope of the given id.</summary>
        bool RemoveCallback(string scopeId, Action<ICodeGenerationContext> callback);
    }
}
