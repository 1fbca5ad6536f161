/*
 * Base for safety PLC wrappers around a 3D component: it stamps the component with hidden marker
 * and ControllerId properties, exposes the controller id and the named Python script stored on
 * that component, and leaves the signals to subclasses. Disposing deletes the component from the
 * world, requests a render and disposes the script. Accessors check that the component is still
 * valid and fall back to an empty id or a null script otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using LanviTix.SafetySignalsCore;
using TelveVo.Create3D;

namespace LanviTix.SafetyPlc
{
    /// <summary>
    /// Base class of a Safety PLC.
    /// </summary>
    public abstract class SafetyPlc : ISafetyPlc, IDisposable
    {
        /// <summary>
        /// The marker that IsSafetyPlc in ComponentExtensions looks for.
        /// </summary>
        internal const string IsSafetyPlcComponentPropertyName = "IsSafetyPlc";
        /// <summary>
        /// Name of the Python behavior that Script searches for on the root node.
        /// </summary>
        protected const string ScriptName = "Set safety inputs";

        protected SafetyPlc(ISimComponent simComponent)
        {
            this.SimComponent = simComponent;
            // Existing properties are kept, so wrapping a component that already carries the
            // marker or id leaves their values as they are.
            if (this.SimComponent.GetProperty(IsSafetyPlcComponentPropertyName) == null)
            {
                CreateInvisibleProperty(IsSafetyPlcComponentPropertyName, typeof(bool), simComponent).Value = true;
            }

            if (this.SimComponent.GetProperty("ControllerId") == null)
            {
                CreateInvisibleProperty("ControllerId", typeof(string), simComponent);
            }
        }

        /// <inheritdoc/>
        public abstract IEnumerable<ISafetySignal> SafetySpaceSignals { get; }

        /// <inheritdoc/>
        public string ControllerId
        {
            // Yields an empty string, not null, when the component is invalid or lacks a string
            // ControllerId property.
            get => this.SimComponent is { IsValid: true } && this.SimComponent.GetProperty("ControllerId") is IProperty<string> property
                       ? property.Value
                       : string.Empty;
            set
            {
                // Writes are dropped silently on an invalid component or a missing property.
                if (this.SimComponent is not { IsValid: true } || this.SimComponent.GetProperty("ControllerId") is not { } property)
                {
                    return;
                }

                property.Value = value;
            }
        }

        /// <inheritdoc/>
        public abstract ISafetySignal SafetyToolSignal { get; }

        /// <inheritdoc/>
        public IPythonScript Script
        {
            get
            {
                if (this.SimComponent is not { IsValid: true })
                {
                    return null;
                }

                // Takes the first Python behavior whose name equals ScriptName exactly; behaviors
                // of other types or names are ignored.
                return this.SimComponent.RootNode.Behaviors.FirstOrDefault(beh => beh.Type == BehaviorType.Python && beh.Name.Equals(ScriptName)) as IPythonScript;
            }
        }

        /// <inheritdoc/>
        public ISimComponent SimComponent { get; }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        /// <summary>
        /// Reuses a property of that name if present, otherwise creates it read-only, and in both
        /// cases hides it.
        /// </summary>
        protected static IProperty CreateInvisibleProperty(string propertyName, Type propertyType, IPropertyContainer component)
        {
            var prop = component.GetProperty(propertyName) ?? component.CreateProperty(propertyType, PropertyConstraintType.ReadOnly, propertyName);

            if (prop is IComponentProperty componentProp)
            {
                // Changing these marker values triggers no rebuild, reconfiguration or simulation
                // update.
                componentProp.RebuildsComponentWhenChanged = false;
                componentProp.UpdatesSimulationWhenChanged = false;
                componentProp.ConfiguresComponentWhenChanged = false;
            }

            prop.IsVisible = false;
            return prop;
        }

        protected virtual void Dispose(bool dispose)
        {
            if (!dispose)
            {
                return;
            }

            // The component is deleted only while still valid.
            if (this.SimComponent is { IsValid: true } simComponent)
            {
                IoC.Get<IApplication>().World.DeleteComponent(this.SimComponent);
                IoC.Get<IRenderService>().RequestRender();
            }

            // The null-conditional call covers a missing script or an invalid component.
            this.Script?.Dispose();
        }
    }
}
