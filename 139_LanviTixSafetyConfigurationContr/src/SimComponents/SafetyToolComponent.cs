/*
 * Represents a robot tool in the safety configuration as a world component that carries a tool
 * number and is attached to its controller's robot flange. Create with a controller id and number
 * reuses the one matching component or builds and attaches a new one. Create with a component
 * wraps an existing tagged component and throws if any tag is missing. While the component is
 * valid, its Visible property is watched and passed on as VisibilityChanged until the component is
 * invalidated. Spheres and frame features for the tool are made through this wrapper, which passes
 * on its controller id and number.
 */
using System.ComponentModel;
using System.Linq;
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration.Contracts.SimComponents
{
    public class SafetyToolComponent : SafetyComponent, ISafetyToolComponent
    {
        #region members

        /// <summary>
        /// Stored as an int; sphere components also use this name to record which tool they belong
        /// to.
        /// </summary>
        public static readonly string ToolNumberPropertyName = "ToolNumber";

        private const string ToolComponentName = "Safety Tool";

        /// <summary>
        /// Kept so its change handler can be detached when the component is invalidated.
        /// </summary>
        private IProperty visibilityProperty;

        #endregion

        private SafetyToolComponent(string controllerId, uint toolNumber, ISimComponent visualObject) : base(controllerId, visualObject)
        {
            this.ToolNumber = toolNumber;

            // An invalid component gets no subscriptions, so VisibilityChanged is never raised for
            // it.
            if (!visualObject.IsValid)
            {
                return;
            }

            // Assumes the component has a "Visible" property.
            this.visibilityProperty = visualObject.GetProperty("Visible");
            this.visibilityProperty.PropertyChanged += this.VisualObject_VisibilityChanged;
            visualObject.ObjectInvalidated += this.VisualObject_ObjectInvalidated;
        }

        #region events

        /// <inheritdoc />
        public event System.EventHandler<bool> VisibilityChanged;

        #endregion

        /// <inheritdoc />
        public void AttachToFlangeNode()
        {
            if (this.VisualObject == null || !this.VisualObject.IsValid)
            {
                return;
            }

            AttachToFlange(this.VisualObject, this.ControllerId);
            // AttachToNode already rebuilds, but this Rebuild also asks the render service for a
            // redraw.
            this.Rebuild();
        }

        public ISafetyToolSphereComponent CreateSphere(uint sphereId, IApplication application)
        {
            // The sphere is a separate world component, found or created by controller id, this
            // tool's number and the sphere id.
            return SafetyToolSphereComponent.Create(sphereId, this.ControllerId, this.ToolNumber, application);
        }

        public ISafetyToolTcpFeature CreateTcp()
        {
            // Adds a new frame feature to this tool's root feature on every call and does not look
            // for an existing one.
            return SafetyToolTcpFeature.Create(this);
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
            }
        }

        /// <inheritdoc />
        public uint ToolNumber { get; }

        public static ISafetyToolComponent Create(string controllerId, uint toolNumber, IApplication application)
        {
            // The int cast matters because the filter compares with the stored boxed int: tool 3
            // is stored as int 3, and a boxed uint 3 would never be equal to it.
            var existingComp = FindMatchingToolComponent(controllerId, (int)toolNumber, application);
            var newToolComp = existingComp ?? CreateNewToolComponent(controllerId, toolNumber, application);

            return new SafetyToolComponent(controllerId, toolNumber, newToolComp);
        }

        public static ISafetyToolComponent Create(ISimComponent component)
        {
            // All four tag checks must pass; the controller id comes out of TryGetControllerId.
            if (!component.IsSafetySimComponent()
                || !component.IsOfType(SafetySimComponentTypes.Tool)
                || !component.TryGetControllerId(out var controllerId)
                || !component.PropertyNames.Contains(ToolNumberPropertyName))
            {
                throw new System.ArgumentException("The given component does not have the properties required for this operation or is of the wrong type.", nameof(component));
            }

            // Convert.ToUInt32 turns the stored int back into a uint, and a negative stored value
            // would throw OverflowException.
            var toolNumber = System.Convert.ToUInt32(component.GetProperty(ToolNumberPropertyName).Value);

            return new SafetyToolComponent(controllerId, toolNumber, component);
        }

        private static void AttachToFlange(ISimComponent component, string controllerId)
        {
            var robotPositionProvider = IoC.Get<IRobotPositionProvider>();
            var flange = robotPositionProvider.GetFlange(controllerId);

            AttachToNode(component, flange);
        }

        private static ISimComponent CreateNewToolComponent(string controllerId, uint toolNumber, IApplication application)
        {
            // For example, tool number 3 gives the name "Safety Tool3".
            var toolComponent = CreateNewComponent(
                SafetySimComponentTypes.Tool, 
                controllerId,
                $"{ToolComponentName}{toolNumber}", 
                application);

            SetToolNumberProperty(toolComponent, toolNumber);
            // Only newly created components are attached here; a reused component is not
            // re-attached by Create.
            AttachToFlange(toolComponent, controllerId);

            return toolComponent;
        }

        private static ISimComponent FindMatchingToolComponent(string controllerId, int toolNumber, IApplication application)
        {
            return GetComponent(
                SafetySimComponentTypes.Tool, 
                controllerId,
                application,
                comp => comp.GetProperty(ToolNumberPropertyName).Value.Equals(toolNumber));
        }

        private static void SetToolNumberProperty(IPropertyContainer component, uint toolNumber)
        {
            var property = component.GetProperty(ToolNumberPropertyName) ??
                           CreateInvisibleProperty(ToolNumberPropertyName, typeof(int), component);
            property.Value = (int)toolNumber;
        }

        /// <summary>
        /// Detaches both handlers and drops the property, so VisibilityChanged stops once the
        /// component is invalid.
        /// </summary>
        private void VisualObject_ObjectInvalidated(object sender, System.EventArgs e)
        {
            this.visibilityProperty.PropertyChanged -= this.VisualObject_VisibilityChanged;
            this.visibilityProperty = null;
            this.VisualObject.ObjectInvalidated -= this.VisualObject_ObjectInvalidated;
        }

        private void VisualObject_VisibilityChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only bool values are passed on; any other value is ignored.
            if (!(sender is IProperty prop && prop.Value is bool)) return;

            var isVisible = (bool)prop.Value;
            this.VisibilityChanged?.Invoke(this, isVisible);
        }
    }
}
