/*
 * Presents one sphere as a checkable combo box entry. Its flag is stored in the service's shared
 * sphere dictionary, keyed by the sphere object. Each toggle also asks the service to rebuild the
 * spheres title, so the combo box caption follows the selection.
 */
using LanviTix.StoppingDistance.ActionProperties;
using LanviTix.StoppingDistance.Service;
using LanviTix.SafetyConfiguration.Contracts.ToolMonitoring;
using System.Collections.Generic;

namespace LanviTix.StoppingDistance
{
    public class SpheresComboBoxItem
    {
        private readonly IStoppingDistanceService _service;
        private readonly string _label;
        private readonly ISafetyToolSphereDtoWithValueObjects _sphere;

        public SpheresComboBoxItem
        (string label,
         ISafetyToolSphereDtoWithValueObjects sphere,
         IStoppingDistanceService service)
        {
            _service = service;
            _label = label;
            _sphere = sphere;
        }

        public bool IsChecked
        {
            // Reading requires that the dictionary already holds an entry for this sphere.
            get => _service.ServiceProperties.GetValue(StoppingDistanceProperties.SpheresData, new Dictionary<ISafetyToolSphereDtoWithValueObjects, bool>())[_sphere];
            set
            {
                _service.ServiceProperties.GetValue(StoppingDistanceProperties.SpheresData, new Dictionary<ISafetyToolSphereDtoWithValueObjects, bool>())[_sphere] = value;
                // The refresh runs after the write, so the rebuilt title already reflects the new
                // flag.
                _service.RefreshSpheresTitle();
            }
        }

        public string Label => _label;
    }
}
