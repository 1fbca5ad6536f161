/*
 * Moves description entries between two fixed pairs of resource-list elements. This happens only
 * for the predefined input-state list of a controller whose type starts with "V" and whose
 * firmware parses to version 8.3 or later. MoveDescription runs the gate in CheckVersion first,
 * then ChangeLangText, which calls ChangeForIndex once per pair. The element list passed to the
 * constructor is modified in place, and nothing is returned.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.AtomsServices.DescriptionHandling
{
    public class HandleDescriptionForPredefinedInputState
    {
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed",
            Justification = "Reviewed.")]
        private readonly IDeviceController deviceController;

        private readonly IDomainObjectList<IResourceListElement> elements;
        private readonly PredefinedResourceList resourceList;

        /// <summary>
        ///     HandleDescriptionForPredefinedInputState Constructor to decide wether the descriptions have to be changed or not.
        /// </summary>
        /// <param name="resourceList">the resourceList of the predefinedInput</param>
        /// <param name="deviceController"></param>
        /// <param name="elements">the elements of the predefinedInput</param>
        public HandleDescriptionForPredefinedInputState(PredefinedResourceList resourceList,
            IDeviceController deviceController,
            IDomainObjectList<IResourceListElement> elements)
        {
            this.resourceList = resourceList;
            this.deviceController = deviceController;
            this.elements = elements;
        }

        /// <summary>
        /// Does nothing unless CheckVersion passes. Calling it again after a move changes nothing,
        /// because the source elements are then empty.
        /// </summary>
        public void MoveDescription()
        {
            if (!CheckVersion())
            {
                return;
            }
            ChangeLangText();
        }

        /// <summary>
        /// Copies all descriptions from the old element to the new one and then clears the old one.
        /// This happens only when the old element has some and the new one has none, so existing
        /// target descriptions are never merged or overwritten. Returns without change when the
        /// list is too short to hold the target index.
        /// </summary>
        private void ChangeForIndex(int oldElementIndex, int newElementIndex)
        {
            if (elements.Count <= newElementIndex)
            {
                return;
            }
            if (elements[oldElementIndex].Descriptions.Any() && !elements[newElementIndex].Descriptions.Any())
            {
                elements[oldElementIndex].Descriptions.ForEach(x => elements[newElementIndex].Descriptions.Add(x));
                elements[oldElementIndex].Descriptions.Clear();
            }
        }

        private void ChangeLangText()
        {
            ChangeForIndex(1024, 4080);
            ChangeForIndex(1025, 4081);
        }

        private bool CheckVersion()
        {
            if (resourceList != PredefinedResourceList.InputState ||
                !deviceController.ControllerType.StartsWith("V") ||
                string.IsNullOrEmpty(deviceController.FirmwareVersion))
                return false;
            // A string Version cannot parse, such as "8" without a minor part, does not pass.
            Version version;
            if (!Version.TryParse(deviceController.FirmwareVersion, out version))
                return false;
            // Example: firmware "8.3", "8.3.1" or "9.0" passes, while "8.2.9" fails.
            return version >= new Version(8, 3);
        }
    }
}
