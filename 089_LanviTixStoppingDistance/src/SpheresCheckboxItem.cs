/*
 * Presents one tool sphere as a labelled checkbox. Its checked state is not held in the item but
 * in the service's shared sphere dictionary, keyed by the sphere object, so every item and the
 * service see the same flags.
 */
using LanviTix.StoppingDistance.Service;
using LanviTix.SafetyConfiguration.Contracts.ToolMonitoring;
using System.Collections.Generic;
using LanviTix.StoppingDistance.ActionProperties;

namespace LanviTix.StoppingDistance
{
    public class SpheresCheckboxItem
    {
        private readonly IStoppingDistanceService _service;
        private readonly string _label;
        private readonly ISafetyToolSphereDto _sphere;

        public SpheresCheckboxItem(
            string label,
            ISafetyToolSphereDto sphere,
            IStoppingDistanceService service)
        {
            _service = service;
            _label = label;
            _sphere = sphere;
        }

        public bool IsChecked
        {
            // The getter indexes the dictionary by this sphere, so the sphere needs an entry there
            // before the checkbox is read.
            get => _service.ServiceProperties.GetValue(StoppingDistanceProperties.SpheresData, new Dictionary<ISafetyToolSphereDto, bool>())[_sphere];
            // The setter writes into the dictionary returned by GetValue rather than calling
            // SetValue on the store.
            set => _service.ServiceProperties.GetValue(StoppingDistanceProperties.SpheresData, new Dictionary<ISafetyToolSphereDto, bool>())[_sphere] = value;
        }

        public string Label => _label;
    }
}
