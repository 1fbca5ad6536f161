using BelneVel.Atoms.Device;
using BelneVel.MadaConfiguration.Connections;
using BelneVel.MadaConfiguration.Interfaces;
using System.Linq;
using BelneVel.MadaConfiguration.WorkVisual.ViewModel;

namespace BelneVel.MadaConfiguration.WorkVisual.ViewModel.DriveConfiguration
{
    /// <summary>
    /// Diagram node for a controller component without a template of its own: the position and
    /// force sensors, shown with the generic template.
    /// </summary>
    public class GenericControllerComponentNodeViewModel : ControllerComponentNodeViewModel
    {
        /// <summary>
        /// The template the generic components are shown with.
        /// </summary>
        public const string GenericTemplateKey = "GenericComponentTemplate";

        public GenericControllerComponentNodeViewModel(IControllerComponent component, IMadaServices madaServices, IMadaConnectionManager connectionManager)
            : base(component, GenericTemplateKey, connectionManager, madaServices)
        {
            IsPositionSensor = madaServices.IsPositionSensor(component);
            IsForceSensor = madaServices.IsForceSensor(component);
        }

        /// <summary>
        /// Whether the component is a position sensor (it feeds the position of drives).
        /// </summary>
        public bool IsPositionSensor { get; }

        /// <summary>
        /// Whether the component is a force sensor.
        /// </summary>
        public bool IsForceSensor { get; }

        /// <summary>
        /// Position sensors take part in the drive configuration; they are drawn in its colour.
        /// </summary>
        public bool IsDriveConfigurationRelevant => IsPositionSensor;

        /// <summary>
        /// The port drawn on top of the node: the first of its connectors, none without connectors.
        /// </summary>
        public string TopPort => Connectors.Keys.OrderBy(key => key).FirstOrDefault();
    }
}
