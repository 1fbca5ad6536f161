/*
 * Represents one sphere of a safety tool as its own world component, tagged with controller id,
 * tool number and sphere id and attached to the controller's robot flange. Create with ids reuses
 * the single matching component or builds a new one that contains a sphere feature. Create with a
 * component wraps an existing tagged one after checking its tags. The wrapper finds or creates the
 * sphere feature when it is built and uses it for radius and naming, while material and highlight
 * act on the whole component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration.Contracts.SimComponents
{
    public class SafetyToolSphereComponent : SafetyComponent, ISafetyToolSphereComponent
    {
        #region members

        public static readonly string SphereIdPropertyName = "SphereId";

        /// <summary>
        /// Formatted with the tool number only, e.g. "Safety Tool3 Sphere". Every sphere of a tool
        /// therefore gets the same component name, and they are told apart by the SphereId
        /// property.
        /// </summary>
        private const string ToolSphereComponentName = "Safety Tool{0} Sphere";

        private readonly ISphereFeature sphereFeature;

        /// <summary>
        /// Held only in this wrapper and never read from or written to a property, so every new
        /// wrapper starts at 0, even one that wraps an existing component.
        /// </summary>
        private uint sphereNumber;

        #endregion

        private SafetyToolSphereComponent(uint sphereId, uint toolNumber, string controllerId, ISimComponent visualObject) :
            base(controllerId, visualObject)
        {
            this.SphereId = sphereId;
            this.ToolNumber = toolNumber;
            // Takes the first valid sphere child of the root feature. If there is none, a new
            // sphere feature is created, so the wrapper always holds one.
            var childFeature = visualObject.RootNode.RootFeature.Children
                        .FirstOrDefault(child => child is ISphereFeature && child.IsValid);

            this.sphereFeature = childFeature as ISphereFeature ?? this.VisualObject.RootNode.RootFeature.CreateFeature<ISphereFeature>();
        }

        public bool IsHighlighted
        {
            get => this.VisualObject?.IsHighlighted ?? false;

            set
            {
                if (this.VisualObject == null || this.VisualObject.IsHighlighted == value)
                {
                    return;
                }
                this.VisualObject.IsHighlighted = value;

                // Unlike the tool component, a highlight change here also requests a redraw.
                var renderService = IoC.Get<IRenderService>();
                renderService.RequestRender();
            }
        }

        public uint SphereId { get; }

        public uint SphereNumber
        {
            get => this.sphereNumber;

            set
            {
                // Setting the current value does nothing, so assigning 0 to a new wrapper leaves
                // the feature name untouched.
                if (this.sphereNumber == value)
                {
                    return;
                }

                this.sphereNumber = value;
                if (this.VisualObject != null
                    && this.VisualObject.IsValid
                    && this.sphereFeature != null
                    && this.sphereFeature.IsValid)
                {
                    // For example, tool 3 with sphere number 2 gives the name "Safety Tool3
                    // Sphere2".
                    this.sphereFeature.SetName($"Safety Tool{this.ToolNumber} Sphere{this.SphereNumber}");
                }
            }
        }

        /// <inheritdoc />
        public uint ToolNumber { get; }

        public IMaterial GetMaterial()
        {
            // Unguarded: needs a set VisualObject.
            return this.VisualObject.Material;
        }

        public void SetRadius(double radius)
        {
            if (this.VisualObject == null || !this.VisualObject.IsValid || this.sphereFeature == null || !this.sphereFeature.IsValid)
            {
                return;
            }

            // The radius is passed as a string formatted with the current culture, so 0.05 becomes
            // "0.05" or "0,05" depending on the culture.
            this.sphereFeature.SetPropertyValues(
            new List<Tuple<string, object>>
            {
                Tuple.Create("Radius", (object) $"{radius}")
            });
        }

        public void SetMaterial(IMaterial material)
        {
            if (this.VisualObject == null || !this.VisualObject.IsValid)
            {
                return;
            }

            this.VisualObject.Material = material;
        }

        /// <inheritdoc />
        public void AttachToFlangeNode()
        {
            if (this.VisualObject == null || !this.VisualObject.IsValid)
            {
                return;
            }

            AttachToFlange(this.VisualObject, this.ControllerId);
            this.Rebuild();
        }

        public static ISafetyToolSphereComponent Create(uint sphereId, string controllerId, uint toolNumber, IApplication application)
        {
            // Both ids are cast to int so they compare equal to the boxed ints stored on the
            // component.
            var existingComp = FindMatchingToolSphereComponent((int)sphereId, controllerId, (int)toolNumber, application);
            var newSphereComp = existingComp ?? CreateNewToolSphereComponent(sphereId, controllerId, toolNumber, application);

            return new SafetyToolSphereComponent(sphereId, toolNumber, controllerId, newSphereComp);
        }

        public static ISafetyToolSphereComponent Create(ISimComponent component)
        {
            // The first check rejects anything that is not a tool sphere component. The second
            // check then requires the controller id, tool number and sphere id tags.
            if (!component.IsSafetySimComponent() || !component.IsOfType(SafetySimComponentTypes.ToolSphere))
            {
                throw new ArgumentException("The given component does not have the properties required for this operation or is of the wrong type.", nameof(component));
            }

            if (!component.TryGetControllerId(out var controllerId)
                || !component.PropertyNames.Contains(SafetyToolComponent.ToolNumberPropertyName)
                || !component.PropertyNames.Contains(SphereIdPropertyName))
            {
                throw new ArgumentException("The given component does not have the properties required for this operation or is of the wrong type.", nameof(component));
            }

            // Both stored ints are turned back into uint, and a negative value would throw
            // OverflowException.
            var toolNumber = Convert.ToUInt32(component.GetProperty(SafetyToolComponent.ToolNumberPropertyName).Value);
            var sphereId = Convert.ToUInt32(component.GetProperty(SphereIdPropertyName).Value);

            return new SafetyToolSphereComponent(sphereId, toolNumber, controllerId, component);
        }

        private static void AttachToFlange(ISimComponent component, string controllerId)
        {
            var robotPositionProvider = IoC.Get<IRobotPositionProvider>();
            var flange = robotPositionProvider.GetFlange(controllerId);

            AttachToNode(component, flange);
        }

        private static ISimComponent CreateNewToolSphereComponent(
            uint sphereId, 
            string controllerId, 
            uint toolNumber,
            IApplication application)
        {
            var sphere = CreateNewComponent(
                SafetySimComponentTypes.ToolSphere,
                controllerId, 
                string.Format(ToolSphereComponentName, toolNumber),
                application);

            // Tags and flange attachment come first, and then the sphere feature is added; the
            // constructor later finds it as the first valid sphere child.
            SetToolNumberProperty(sphere, toolNumber);
            SetSphereIdProperty(sphere, sphereId);
            AttachToFlange(sphere, controllerId);
            sphere.RootNode.RootFeature.CreateFeature<ISphereFeature>();

            return sphere;
        }

        private static ISimComponent FindMatchingToolSphereComponent(int sphereId, string controllerId, int toolNumber, IApplication application)
        {
            return GetComponent(
                SafetySimComponentTypes.ToolSphere, 
                controllerId,
                application,
                comp => comp.GetProperty(SafetyToolComponent.ToolNumberPropertyName).Value.Equals(toolNumber) 
                        && comp.GetProperty(SphereIdPropertyName).Value.Equals(sphereId));
        }

        private static void SetSphereIdProperty(IPropertyContainer component, uint sphereId)
        {
            var property = component.GetProperty(SphereIdPropertyName) ??
                           CreateInvisibleProperty(SphereIdPropertyName, typeof(int), component);
            property.Value = (int)sphereId;
        }

        private static void SetToolNumberProperty(IPropertyContainer component, uint toolNumber)
        {
            var property = component.GetProperty(SafetyToolComponent.ToolNumberPropertyName) ??
                           CreateInvisibleProperty(SafetyToolComponent.ToolNumberPropertyName, typeof(int), component);
            property.Value = (int)toolNumber;
        }
    }
}
