/*
 * Reads the controller's MaxCount limits for digital input, digital output, analog input and
 * analog output into a dictionary keyed by the resource-list enum. Each resource is looked up by
 * the enum member's name string.
 */
using System.Collections.Generic;
using BelneVel.Atoms.Device;

namespace BelneVel.PartialProjectHandler.IoOffset
{
    public static class MaxCountConnections
    {
        public static Dictionary<PredefinedResourceList, int> CountConnections(IDeviceController targetController)
        {
            // The map holds only these four lists. Each key's name must match the controller's
            // resource key, so the spelling of the enum member is used as it stands.
            var counter = new Dictionary<PredefinedResourceList, int>
            {
                {PredefinedResourceList.DigitalInput, targetController.Resources[PredefinedResourceList.DigitalInput.ToString()].MaxCount},
                {PredefinedResourceList.DigitalOutput, targetController.Resources[PredefinedResourceList.DigitalOutput.ToString()].MaxCount},
                {PredefinedResourceList.AnalogInput, targetController.Resources[PredefinedResourceList.AnalogInput.ToString()].MaxCount},
                {PredefinedResourceList.AnaolgOutput, targetController.Resources[PredefinedResourceList.AnaolgOutput.ToString()].MaxCount}
            };

            return counter;
        }
    }
}
