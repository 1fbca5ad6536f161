/*
 * Validates a generated PROFINET IO driver document model by checking that no device has more than
 * 64 swap entries. IsValid returns false with a null message if the object is not a
 * PnioDriverRoot. Otherwise CheckMaxSwapCount goes through all devices of the controller instance
 * and reports false together with a localized message when any device exceeds the limit.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Syritia.Components;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver8;

namespace BelneVel.SignalConnection.XmlGeneration.Validators
{
    public class PnIoDriverValidator : ITypeValidator
    {
        /// <summary>
        /// Limit on swap entries per device, not per document.
        /// </summary>
        private const int MAX_SWAP_COUNT = 64;


        public bool IsValid(object domType, ICommonResourceService2 resourceService, out string errorMessage)
        {
            errorMessage = null;

            var pnIoDriverRoot = domType as PnioDriverRoot;
            if (pnIoDriverRoot == null)
            {
                return false;
            }

            // The outcome depends only on the swap limit; a missing controller instance or device
            // list counts as valid.
            return CheckMaxSwapCount(pnIoDriverRoot, resourceService, out errorMessage);
        }

        private static bool CheckMaxSwapCount(PnioDriverRoot pnIoDriverRoot,
                                              ICommonResourceService2 resourceService,
                                              out string errorMessage)
        {
            string errorMessageInner = null;
            var checkMaxSwapCount = true;
            var controllerInstance = pnIoDriverRoot.ControllerInstance;
            if (controllerInstance != null)
            {
                var devices = controllerInstance.Devices;
                if (devices != null)
                {
                    // Every device is visited even after a failure. If several devices exceed the
                    // limit, the message describes the last one visited. For example, with devices
                    // having 70 and 80 swaps, the message reports 80.
                    devices.ForEach(x =>
                    {
                        if (x.Swaps.Any() && x.Swaps.Count > MAX_SWAP_COUNT)
                        {
                            checkMaxSwapCount = false;
                            errorMessageInner = string.Format(resourceService.GetString("XmlGeneration.PnIoDriverMaxSwapsCountReached"),
                                                              MAX_SWAP_COUNT,
                                                              x.Swaps.Count);
                        }
                    });
                }
            }

            // errorMessage stays null when the result is true.
            errorMessage = errorMessageInner;
            return checkMaxSwapCount;
        }
    }
}
