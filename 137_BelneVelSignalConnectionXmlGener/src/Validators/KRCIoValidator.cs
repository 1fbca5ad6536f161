/*
 * Checks a generated KRC IO document model against fixed size limits before it is accepted.
 * IsValid returns false at once if the root is not a KrcIoRoot, leaving errorMessage null. It
 * checks the segment count first and then the combined digital input and output count, and stops
 * at the first check that fails. Only the failing check fills errorMessage, using a localized
 * format string with the limit and the actual count.
 */
using Syritia.Components;
using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.KrcIo.KrcIo2;
using System;
using System.Diagnostics.CodeAnalysis;

namespace BelneVel.SignalConnection.XmlGeneration.Validators
{
    public class KRCIoValidator : ITypeValidator
    {
        /// <summary>
        /// Upper bound on digital input signals plus digital output signals together.
        /// </summary>
        private const int MAX_IO_MAPPINGS = 1000;
        /// <summary>
        /// Upper bound on process data segments.
        /// </summary>
        private const int MAX_SEGMENT_MAPPINGS = 100;

        public bool IsValid(object root, ICommonResourceService2 resourceService, out string errorMessage)
        {
            var krcroot = root as KrcIoRoot;
            errorMessage = null;

            if (krcroot == null)
            {
                return false;
            }

            // The segment check runs first, so a document over both limits reports only the
            // segment error.
            if (!CheckMaxSegmentsCount(resourceService, ref errorMessage, krcroot))
            {
                return false;
            }

            if (!CheckMaxDigitalInOutsCount(resourceService, ref errorMessage, krcroot))
            {
                return false;
            }

            return true;
        }

        private static bool CheckMaxDigitalInOutsCount(ICommonResourceService2 resourceService, ref string errorMessage, KrcIoRoot krcroot)
        {
            // If any part of either chain is null, the sum is null and "null > 1000" is false, so
            // the check passes. For example, 600 inputs plus 450 outputs gives 1050, which fails.
            var receivedDigitalSignalsCount = krcroot.Mapping?.Input?.Digital?.Signals?.Count + krcroot.Mapping?.Output?.Digital?.Signals?.Count;
            if (receivedDigitalSignalsCount > MAX_IO_MAPPINGS)
            {
                errorMessage = string.Format(
                    resourceService.GetString("XmlGeneration.KrcOutMultipleConnectionsMaxDigitalInOutsReached"),
                    MAX_IO_MAPPINGS,
                    krcroot.Mapping.Input.Digital.Signals.Count + krcroot.Mapping.Output.Digital.Signals.Count);
                return false;
            }

            return true;
        }

        private static bool CheckMaxSegmentsCount(ICommonResourceService2 resourceService, ref string errorMessage, KrcIoRoot krcroot)
        {
            // A null ProcessData or Segments lifts the comparison to false, so the check passes.
            // With 101 segments it fails.
            if (krcroot.ProcessData?.Segments?.Count > MAX_SEGMENT_MAPPINGS)
            {
                errorMessage = string.Format(
                    resourceService.GetString("XmlGeneration.KrcOutMultipleConnectionsMaxSignalsReached"),
                    MAX_SEGMENT_MAPPINGS,
                    krcroot.ProcessData.Segments.Count);
                return false;
            }

            return true;
        }
    }
}
