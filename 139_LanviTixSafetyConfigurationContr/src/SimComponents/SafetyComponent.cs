/*
 * Wraps a 3D world component that belongs to the safety configuration and gives subclasses shared
 * position, visibility, deletion and rebuild handling, plus static helpers to find or create such
 * components. A component is marked by properties: a category string, an integer type and a
 * controller id, which are kept as hidden properties so later lookups can find it again. Subclass
 * factories call GetComponent to reuse a single matching world component and fall back to
 * CreateNewComponent when it returns null. Deleting, moving and rebuilding through the wrapper
 * then ask the render service for a redraw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration.Contracts.SimComponents
{
    public class SafetyComponent : ISafetyComponent
    {
        /// <summary>
        /// Resolved once in the constructor and used only to request redraws after changes to the
        /// component.
        /// </summary>
        private readonly IRenderService renderService;

        #region members

        /// <summary>
        /// A component counts as a safety component only when this property's value equals
        /// SafetyConfigurationCategory.
        /// </summary>
        public static readonly string CategoryPropertyName = "Category";

        /// <summary>
        /// Holds the owning controller's id as a hidden string; lookups match it exactly, so
        /// "Ctrl1" and "ctrl1" are different controllers.
        /// </summary>
        public static readonly string ControllerIdPropertyName = "ControllerID";

        public static readonly string SafetyConfigurationCategory = "Safety Configuration";

        /// <summary>
        /// Holds the SafetySimComponentTypes value cast to int, and IsOfType compares against a
        /// boxed int, so the stored value must stay an int.
        /// </summary>
        public static readonly string TypePropertyName = "SafetyComponentType";

        #endregion

        /// <inheritdoc />
        protected SafetyComponent(string controllerId, ISimComponent visualObject)
        {
            this.ControllerId = controllerId;
            this.VisualObject = visualObject;
            // Taken from the IoC container here, so the container must be set up before any
            // wrapper is built.
            this.renderService = IoC.Get<IRenderService>();
        }

        /// <inheritdoc />
        public ISimComponent VisualObject { get; private set; }

        /// <inheritdoc />
        public void DeleteSimComponent()
        {
            // Only a still-valid component is removed from the world, but the reference is cleared
            // in every case, so the guarded members turn into no-ops afterwards.
            if (this.VisualObject != null && this.VisualObject.IsValid)
            {
                var application = IoC.Get<IApplication>();
                application.World.DeleteComponent(this.VisualObject);
                this.renderService.RequestRender();
            }

            this.VisualObject = null;
        }

        /// <inheritdoc />
        public Vector3 GetPosition()
        {
            // Requires a live VisualObject: unlike SetPosition, this has no null or validity
            // check.
            return this.VisualObject.TransformationInReference.GetP();
        }

        /// <inheritdoc />
        public void SetPosition(Vector3 newPosition)
        {
            if (this.VisualObject == null || !this.VisualObject.IsValid)
            {
                return;
            }

            // Reads the current transformation, replaces only its translation and keeps the
            // orientation, then assigns it back to the component before asking for a redraw.
            var toolTransformation = this.VisualObject.TransformationInReference;
            toolTransformation.SetP(newPosition);
            this.VisualObject.TransformationInReference = toolTransformation;
            this.renderService.RequestRender();
        }


        /// <inheritdoc />
        public void Rebuild()
        {
            // No guard here: callers must make sure VisualObject is set.
            this.VisualObject.Rebuild();
            this.renderService.RequestRender();
        }

        public bool IsVisible
        {
            get => this.VisualObject?.IsVisible ?? false;

            set
            {
                // Skips when there is no component or the value is unchanged; unlike position
                // changes, this requests no redraw.
                if (this.VisualObject == null || this.VisualObject.IsVisible == value)
                {
                    return;
                }
                this.VisualObject.IsVisible = value;
            }
        }

        public string ControllerId { get; }

        /// <summary>
        /// Reuses an existing property of that name or creates one with PropertyIsNonTransient, so
        /// repeated calls never add duplicates. Component properties are set not to rebuild, update
        /// the simulation or reconfigure when changed, and the property is hidden from view.
        /// </summary>
        private protected static IProperty CreateInvisibleProperty(string propertyName, Type propertyType, IPropertyContainer component)
        {
            var property = component.GetProperty(propertyName) ??
                           component.CreateProperty(
                               propertyType,
                               PropertyConstraintType.PropertyIsNonTransient,
                               propertyName);
            if (property is IComponentProperty compProperty)
            {
                compProperty.RebuildsComponentWhenChanged = false;
                compProperty.UpdatesSimulationWhenChanged = false;
                compProperty.ConfiguresComponentWhenChanged = false;
            }
            property.IsVisible = false;
            return property;
        }

        /// <summary>
        /// Moves the component's root node under the given node and then rebuilds the component; it
        /// makes no render request of its own.
        /// </summary>
        protected static void AttachToNode(ISimComponent component, ISimNode node)
        {
            component.RootNode.AttachTo(node);
            component.Rebuild();
        }

        /// <summary>
        /// Prepares the one matching component for reuse. A valid one has all its features deleted
        /// and its interface flags rewritten, then is returned. An invalid one is deleted from the
        /// world and null is returned, so the caller builds a fresh one; a null input also gives
        /// null.
        /// </summary>
        private static ISimComponent CleanUpComponent(ISimComponent oldComponent, IApplication application)
        {
            if (oldComponent != null && oldComponent.IsValid)
            {
                foreach (var feature in oldComponent.Features)
                {
                    feature.Delete();
                }
                SetExternalInterfaceProperties(oldComponent);
                return oldComponent;
            }

            if (oldComponent != null)
            {
                application.World.DeleteComponent(oldComponent);
            }
            return null;
        }

        private static void DeleteComponents(IEnumerable<ISimComponent> oldComponents, IApplication application)
        {
            foreach (var comp in oldComponents)
            {
                application.World.DeleteComponent(comp);
            }
        }

        /// <summary>
        /// Keeps the world components whose category and type match and whose controller id equals
        /// the given one exactly. The query is lazy and is evaluated only when enumerated.
        /// </summary>
        private static IEnumerable<ISimComponent> GetComponents(SafetySimComponentTypes componentType, string controllerId, IApplication application)
        {
            return application.World.Components
                .Where(comp => comp.IsSafetySimComponent() && comp.IsOfType(componentType))
                .Where(comp => comp.TryGetControllerId(out var id) && id.Equals(controllerId));
        }

        /// <summary>
        /// Creates the named component and tags it with category, type, controller id and the
        /// interface flags. SetCategoryProperty does not create the Category property, so a newly
        /// created component is expected to have it already.
        /// </summary>
        private protected static ISimComponent CreateNewComponent(
            SafetySimComponentTypes componentType,
            string controllerId, 
            string componentName,
            IApplication application)
        {
            var component = application.World.CreateComponent(componentName);
            SetCategoryProperty(component);
            SetTypeProperty(component, componentType);
            SetControllerIdProperty(component, controllerId);
            SetExternalInterfaceProperties(component);

            return component;
        }

        private protected static ISimComponent GetComponent(
            SafetySimComponentTypes componentType,
            string controllerId,
            IApplication application)
        {
            // A filter that is always true makes this overload match on type and controller id
            // alone.
            return GetComponent(componentType, controllerId, application, comp => true);
        }

        private protected static ISimComponent GetComponent(
            SafetySimComponentTypes componentType,
            string controllerId,
            IApplication application,
            Func<ISimComponent, bool> filterFunction)
        {
            // ToList takes a snapshot of the matches first, so DeleteComponents walks that list
            // and not the world's live collection it removes from.
            var resultComponents = GetComponents(componentType, controllerId, application)
                .Where(filterFunction).ToList();

            // Zero matches gives null. Exactly one is cleaned up and reused. Two or more are all
            // deleted and null is returned, so the caller makes a single new one; for example, two
            // tool components for controller "A" and tool 3 are both removed.
            switch (resultComponents.Count)
            {
                case 0:
                    return null;
                case 1:
                    return CleanUpComponent(resultComponents.FirstOrDefault(), application);
                default:
                    {
                        DeleteComponents(resultComponents, application);
                        return null;
                    }
            }
        }

        private static void SetCategoryProperty(IPropertyContainer component)
        {
            component.GetProperty(CategoryPropertyName).Value = SafetyConfigurationCategory;
        }

        private static void SetControllerIdProperty(IPropertyContainer component, string controllerId)
        {
            var property = component.GetProperty(ControllerIdPropertyName) ??
                           CreateInvisibleProperty(ControllerIdPropertyName, typeof(string), component);
            property.Value = controllerId;
        }

        /// <summary>
        /// Writes both boolean flags as true, both when a component is created and when one is
        /// reused, so a reused component always carries them.
        /// </summary>
        private static void SetExternalInterfaceProperties(IPropertyContainer component)
        {
            var propReleasingTo = CreateInvisibleProperty("ExcludeRobotReleasingTo", typeof(bool), component);
            propReleasingTo.Value = true;
            var propGrasping = CreateInvisibleProperty("ExcludeRobotGrasping", typeof(bool), component);
            propGrasping.Value = true;
        }

        private static void SetTypeProperty(IPropertyContainer component, SafetySimComponentTypes componentType)
        {
            var property = component.GetProperty(TypePropertyName) ??
                           CreateInvisibleProperty(TypePropertyName, typeof(int), component);
            // Stored as int, matching what IsOfType compares against.
            property.Value = (int)componentType;
        }
    }
}
