/*
 * Wraps a drive configuration view model node that stands for either a controller component or a
 * fieldbus device. Its name is the display name of the node's domain object, and it carries a
 * component type string. The constructor is private, so instances come only from the two factory
 * methods, one for each kind of node.
 */
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.MadaConfiguration.WorkVisual.ViewModel;
using Landalia.WorkVisual.ScriptingComponent.ScriptingObjects;

namespace Landalia.WorkVisual.Scripting.MadaConfiguration.DriveConfiguration
{
    internal sealed class ScriptingDriveConfigurationComponent : ScriptingDriveConfigurationNode, IScriptingDriveConfigurationComponent
    {
        private ScriptingDriveConfigurationComponent([NotNull] IContainer container,
            [NotNull] NodeViewModel originalNode, [NotNull] INamedDomainObject originalObject, [NotNull] string componentType) :
            base(originalNode, originalObject.DisplayName, container)
        {
            ComponentType = componentType;
        }

        public string ComponentType { get; }

        public static IScriptingDriveConfigurationComponent FromControllerComponent([NotNull] ControllerComponentNodeViewModel node,
            [NotNull] IContainer container)
        {
            // The component type is read from the view model node, so it is whatever string the
            // controller component reports.
            return new ScriptingDriveConfigurationComponent(
                container: container,
                originalNode: node,
                originalObject: node.Component,
                componentType: node.ComponentType);
        }

        /// <summary>
        /// Every DTM node gets the fixed type "FieldbusDevice", whatever device it describes.
        /// </summary>
        public static IScriptingDriveConfigurationComponent FromDtm([NotNull] GenericDtmViewModel node, [NotNull] IContainer container)
        {
            return new ScriptingDriveConfigurationComponent(
                container: container,
                originalNode: node,
                originalObject: node.DomainObject,
                componentType: "FieldbusDevice");
        }

        public override string ToString()
        {
            // A fieldbus device named "Coupler" prints as "Coupler [FieldbusDevice]".
            return Name + " [" + ComponentType + "]";
        }
    }
}
