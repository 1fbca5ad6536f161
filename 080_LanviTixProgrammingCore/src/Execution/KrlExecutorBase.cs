/*
 * Gives KRL executor behaviors a guarded setup and teardown cycle. OnFinalize records the node and
 * component, then calls Initialize once while the node and component are valid. OnInvalidate calls
 * Invalidate only after a successful initialization, and IsInitialized tracks the state between
 * the two. Errors from either step are logged and rethrown. EnsureProperty creates a missing
 * behavior property with a default value, storing enums as string list properties.
 */
using System;
using Landalia.Logging;
using LanviTix.ProgrammingCore.Properties;
using LanviTix.ProgrammingCore.Statements;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Execution
{
    /// <summary>
    /// Base class for the KRL robot executor and its settings.
    /// </summary>
    public abstract class KrlExecutorBase : CustomExecutorBase
    {
        protected static readonly ILogger Logger = LoggerFactory.GetLogger<KrlExecutorBase>();

        protected ISimComponent CurrentComponent { get; private set; }

        protected ISimNode CurrentNode { get; private set; }

        protected bool IsInitialized { get; private set; }

        /// <summary>
        /// Called when behavior is created and all nodes are loaded.
        /// </summary>
        public override void OnFinalize()
        {
            // Skips setup when the node or component is invalid or setup has already succeeded, so
            // repeated calls initialize once.
            if (Node == null || !Node.IsValid || IsInitialized || !Node.Component.IsValid)
            {
                return;
            }

            // Set before Initialize so derived setup code can use them.
            CurrentComponent = Node.Component;
            CurrentNode = Node;

            try
            {
                Initialize();
            }
            catch (Exception ex)
            {
                Logger.Error($"Error initializing {GetType().Name}.", ex);
                // Rethrowing leaves IsInitialized false, so a later OnFinalize will attempt setup
                // again.
                throw;
            }

            IsInitialized = true;
        }

        /// <inheritdoc />
        protected override void OnInvalidate()
        {
            if (!IsInitialized)
            {
                return;
            }

            try
            {
                Invalidate();
            }
            catch (Exception ex)
            {
                Logger.Error($"Error invalidate {GetType().Name}.", ex);
                throw;
            }

            // If Invalidate throws, IsInitialized stays true.
            IsInitialized = false;
        }

        protected abstract void Initialize();
        protected abstract void Invalidate();

        /// <summary>
        /// Ensures that the behavior has the properties we need.
        /// </summary>
        protected IProperty EnsureProperty<T>(string name, T defaultValue, bool isVisible)
        {
            // An existing property is returned unchanged; its type and value are not checked
            // against T or the default.
            IProperty property = GetProperty(name);
            if (property != null)
            {
                return property;
            }

            if (typeof(T).IsEnum)
            {
                // Enums become string list properties with each enum name as an allowed value. For
                // example, ProgramEndMode.StopSubmits is stored as the string "StopSubmits".
                property = CreateProperty(typeof(string), PropertyConstraintType.List, name).SetRebuildBehaviour(false);
                foreach (object value in Enum.GetValues(typeof (T)))
                {
                    property.AllowedValues.Add(new PropertyAllowedValue(value.ToString(), value.ToString(),
                        value.ToString()));
                }

                // Both branches set Order to -1 and apply the requested visibility.
                property.Order = -1;
                property.Value = defaultValue.ToString();
                property.IsVisible = isVisible;
            }
            else
            {
                property = CreateProperty(typeof(T), PropertyConstraintType.Unrestricted, name)
                    .SetRebuildBehaviour(false);
                property.Order = -1;
                property.Value = defaultValue;
                property.IsVisible = isVisible;
            }

            return property;
        }
    }
}
