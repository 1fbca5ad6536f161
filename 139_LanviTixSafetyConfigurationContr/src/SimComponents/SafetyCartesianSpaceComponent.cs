/*
 * Wraps a simulation component that stands for one numbered cartesian space of a controller. It
 * exposes the space's material, transformation, highlight state and attachment node, and creates
 * its block and geometry features. The application-based Create reuses a component whose type,
 * controller id and stored space number match. Otherwise it builds a new one, stores the number in
 * an invisible int property, attaches it under the robot's world node and rebuilds it. The
 * component-based Create checks the type and reads the number back from that property. Robot nodes
 * are looked up through an IRobotPositionProvider resolved from the Caliburn.Micro IoC container
 * on each call.
 */
using System;
using System.Linq;
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration.Contracts.SimComponents
{
    /// <summary>
    /// Wrapper for cartesian space components.
    /// </summary>
    public class SafetyCartesianSpaceComponent : SafetyComponent, ISafetyCartesianSpaceComponent
    {
        /// <summary>
        /// The space number is appended without a separator, so space 2 is named "Safety Cartesian
        /// Space2".
        /// </summary>
        private const string CartesianSpaceComponentName = "Safety Cartesian Space";
        /// <summary>
        /// The name for the property that contains the space number.
        /// </summary>
        public static readonly string SpaceNumberPropertyName = "SpaceNumber";

        /// <summary>
        /// Initializes a new instance of <see cref="SafetyCartesianSpaceComponent"/>.
        /// </summary>
        private SafetyCartesianSpaceComponent(string controllerId, uint spaceNumber, ISimComponent visualObject) : base(controllerId, visualObject)
        {
            SpaceNumber = spaceNumber;
        }

        /// <inheritdoc />
        public uint SpaceNumber { get; }

        /// <inheritdoc />
        public ISafetyCartesianSpaceBlockFeature CreateBlockFeature()
        {
            return SafetyCartesianSpaceBlockFeature.Create(this);
        }

        /// <inheritdoc />
        public ISafetyCartesianSpaceGeometryFeature CreateGeometryFeature()
        {
            return SafetyCartesianSpaceGeometryFeature.Create(this);
        }

        /// <inheritdoc />
        public IMaterial GetMaterial()
        {
            return VisualObject.Material;
        }

        /// <inheritdoc />
        public Matrix GetTransformationMatrix()
        {
            return ((IVisualObject)VisualObject).TransformationInReference;
        }

        /// <inheritdoc />
        public void SetMaterial(IMaterial material)
        {
            // Returns when VisualObject is null or invalid; `null ?? false` is false, which is
            // negated to true.
            if (!(VisualObject?.IsValid ?? false)) return;

            VisualObject.Material = material;
        }

        /// <inheritdoc />
        public void SetTransformationMatrix(Matrix transformation)
        {
            if (!(VisualObject?.IsValid ?? false)) return;

            (VisualObject as IVisualObject).TransformationInReference = transformation;
        }

        /// <summary>
        /// Gets or sets whether the component is currently highlighted in the scene.
        /// </summary>
        public bool IsHighlighted
        {
            get
            {
                // Yields false when VisualObject is null or is not an IVisualObject.
                return ((VisualObject as IVisualObject)?.IsHighlighted).GetValueOrDefault();
            }
            set
            {
                if (!(VisualObject?.IsValid ?? false)) return;

                // The highlight flag is assigned only when it differs from the current value.
                if ((VisualObject as IVisualObject).IsHighlighted != value)
                {
                    (VisualObject as IVisualObject).IsHighlighted = value;
                }
            }
        }

        /// <summary>
        /// Attaches the underlying feature equivalent to the given reference system.
        /// </summary>
        public void AttachToReferenceNode(SpaceReferenceSystem referenceSystem)
        {
            if (!(VisualObject?.IsValid ?? false)) return;

            // The validity guard runs first, so on an invalid object even an unknown enum value
            // returns silently instead of throwing.
            switch (referenceSystem)
            {
                case SpaceReferenceSystem.World:
                    AttachToWorld(VisualObject, ControllerId);
                    return;
                case SpaceReferenceSystem.RobRoot:
                    AttachToRobRoot(VisualObject, ControllerId);
                    return;
                default:
                    throw new ArgumentOutOfRangeException(nameof(referenceSystem), referenceSystem, null);
            }
        }

        /// <summary>
        /// Creates a new component for the given space number and controller-id or returns an existing one.
        /// </summary>
        public static ISafetyCartesianSpaceComponent Create(string controllerId, uint spaceNumber,
            IApplication application)
        {
            var matchingComponent = FindMatchingSpaceComponent(controllerId, spaceNumber, application);
            // Either way, a new wrapper is returned, so two calls with the same space number give
            // two wrappers over the same component.
            var visualObject = matchingComponent ?? CreateNewSpaceComponent(controllerId, spaceNumber, application);

            return new SafetyCartesianSpaceComponent(controllerId, spaceNumber, visualObject);
        }

        /// <summary>
        /// Gets an instance from the given component.
        /// </summary>
        public static ISafetyCartesianSpaceComponent Create(ISimComponent component)
        {
            // All four checks must pass: the component is a safety component, it has the cartesian
            // space type, it carries a controller id, and it has the SpaceNumber property.
            if (!component.IsSafetySimComponent() || !component.IsOfType(SafetySimComponentTypes.CartesianSpace) ||
               !component.TryGetControllerId(out var controllerId) || !component.PropertyNames.Contains(SpaceNumberPropertyName))
                throw new ArgumentException(
                    "The given component does not have the properties required for this operation or is of the wrong type.", nameof(component));

            // The property holds an int; Convert.ToUInt32 throws an OverflowException if that int
            // is negative.
            var spaceNumber = Convert.ToUInt32(component.GetProperty(SpaceNumberPropertyName).Value);

            return new SafetyCartesianSpaceComponent(controllerId, spaceNumber, component);
        }

        private static void AttachToRobRoot(ISimComponent component, string controllerId)
        {
            // The RobRoot case attaches to the robot root node for this controller id, not to its
            // world node.
            AttachToNode(component, IoC.Get<IRobotPositionProvider>().GetRobotRootNode(controllerId));
        }

        private static void AttachToWorld(ISimComponent component, string controllerId)
        {
            AttachToNode(component, IoC.Get<IRobotPositionProvider>().GetRobotWorldNode(controllerId));
        }

        private static ISimComponent CreateNewSpaceComponent(string controllerId, uint spaceNumber, IApplication application)
        {
            var component = CreateNewComponent(SafetySimComponentTypes.CartesianSpace, controllerId,
                $"{CartesianSpaceComponentName}{spaceNumber}", application);

            // The number is stored before attaching and rebuilding, so FindMatchingSpaceComponent
            // can find the new component later.
            SetSpaceNumberProperty(component, spaceNumber);
            AttachToWorld(component, controllerId);
            component.Rebuild();

            return component;
        }

        private static ISimComponent FindMatchingSpaceComponent(string controllerId, uint spaceNumber,
            IApplication application)
        {
            // The cast to int matters: the property stores a boxed int, and a boxed int never
            // Equals a boxed uint of the same value.
            return GetComponent(SafetySimComponentTypes.CartesianSpace, controllerId, application,
                comp => comp.GetProperty(SpaceNumberPropertyName).Value.Equals((int) spaceNumber));
        }

        private static void SetSpaceNumberProperty(IPropertyContainer component, uint spaceNumber)
        {
            // Reuses an existing SpaceNumber property if there is one; otherwise it creates an
            // invisible int property.
            var property = component.GetProperty(SpaceNumberPropertyName) ??
                           CreateInvisibleProperty(SpaceNumberPropertyName, typeof(int), component);

            property.Value = (int) spaceNumber;
        }
    }
}
