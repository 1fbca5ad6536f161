/*
 * Transfers object-store properties from a source to a target through PropertyReaderWriter, with
 * special handling for the "Sunrise IO Data" property, which holds the Sunrise IO XML.
 * TransferProperty treats an empty source value for that property as a request to remove the
 * target's signals. Other values are copied verbatim. TransferSignal merges a single signal's XML
 * from source into target through SunriseSignalXmlMerger.
 */
using BelneVel.FieldbusMerge.ModelConnections.Sunrise.MergeService;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.FieldbusMerge.ModelConnections.Sunrise
{
    internal class SunriseSignalMerger
        : ObjectStorePropertyMerger, ISignalInformationMerger
    {
        public SunriseSignalMerger(IMergerPropertyReaderWriter propertyReaderWriter)
            :base(propertyReaderWriter)
        {
        }

        public override bool TransferProperty(string propertyName)
        {
            var sourceValue =
                PropertyReaderWriter.GetSourcePropertyValue(propertyName);
            // Both conditions are needed; an empty value for any other property is copied to the
            // target like any other value.
            if (string.IsNullOrEmpty(sourceValue) &&
                string.Equals(propertyName, "Sunrise IO Data"))
            {
                RemoveSignals();
                // Removal reports success regardless of whether the target write succeeded.
                return true;
            }
            return PropertyReaderWriter.SetTargetPropertyValue(
                propertyName,
                sourceValue);
        }

        /// <summary>
        /// Reads both XML values, merges the one signal and writes the result back; the setter's
        /// return value is not checked.
        /// </summary>
        public void TransferSignal(ISignal signal)
        {
            var xmlSource = PropertyReaderWriter.GetSourcePropertyValue("Sunrise IO Data");

            var xmlTarget = PropertyReaderWriter.GetTargetPropertyValue("Sunrise IO Data");

            var newXml = SunriseSignalXmlMerger.MergeSignal(
                xmlSource,
                xmlTarget,
                signal);

            PropertyReaderWriter.SetTargetPropertyValue(
                "Sunrise IO Data",
                newXml);
        }

        private void RemoveSignals()
        {
            var xmlTarget =
                            PropertyReaderWriter.GetTargetPropertyValue("Sunrise IO Data");

            var newXml = SunriseSignalXmlMerger.RemoveSignals(
                xmlTarget);

            PropertyReaderWriter.SetTargetPropertyValue(
                "Sunrise IO Data",
                newXml);
        }
    }
}
