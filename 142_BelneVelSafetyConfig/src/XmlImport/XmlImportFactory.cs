/*
 * Chooses which parameter set and which parse result importer an XmlImportService is built with,
 * based on the revision the import model reports. Both private selectors test the same two
 * thresholds in the same order, DevUserRevA0 first and DevUserRev80 second, and fall back to the
 * 82 variants. This keeps the parameter set and the importer in the same band.
 */
using System;
using BelneVel.Common.ResourceAccess;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.SafetyProducts;
using BelneVel.SafetyConfig.XmlExport;
using BelneVel.SafetyConfig.XmlImport.ParseResultImport;

namespace BelneVel.SafetyConfig.XmlImport
{
    /// <summary>
    /// Creates XMLImportService
    /// </summary>
    public class XmlImportFactory
    {
        /// <summary>
        /// Get XmlImportService.
        /// </summary>
        /// <param name="xmlImportModel">xmlImportModel</param>
        /// <param name="safetyConfigXmlUtil">safetyConfigXmlUtil</param>
        /// <returns>XmlImportService</returns>
        public XmlImportService GetXmlImportService(IXmlImportModel xmlImportModel, ISafetyConfigXmlUtil safetyConfigXmlUtil)
        {
            // Only the model is checked here; a null safetyConfigXmlUtil is rejected later by the
            // XmlImportService constructor.
            if (xmlImportModel == null)
            {
                throw new ArgumentNullException("xmlImportModel");
            }

            // The revision is read once and used for both selections, so the two choices cannot
            // disagree.
            var revision = xmlImportModel.GetRevision();
            var xmlImportParameterSet = GetParameterSet(xmlImportModel.SafetyParametersResources, revision);

            return new XmlImportService(xmlImportModel, xmlImportParameterSet, safetyConfigXmlUtil, GetParseResultImporter(xmlImportModel, revision));
        }

        /// <summary>
        /// The first threshold met wins, so the order of these checks decides which set a revision
        /// in both bands gets; keep it in step with GetParseResultImporter.
        /// </summary>
        private static IXmlImportParameterSet GetParameterSet(IIndexedResourceAccessor safetyParametersResources, uint revision)
        {
            // RA000 / RSI 7.2 mit PZ8
            if (revision >= SafetyConfigConstants.DevUserRevA0)
            {
                return new XmlImportParameterSet(safetyParametersResources);
            }

            // RSI 7.0.3.5 //RX000 IP 2126591/RS-13147
            if (revision >= SafetyConfigConstants.DevUserRev80)
            {
                return new XmlImportParameterSet83(safetyParametersResources);
            }

            // RSI 7.0 // RX000 IP 2126591 old
            return new XmlImportParameterSet82(safetyParametersResources);
        }

        /// <summary>
        /// Uses the same thresholds and order as GetParameterSet; a change to one must be mirrored
        /// here so set and importer stay paired.
        /// </summary>
        private IParseResultImporter GetParseResultImporter(IXmlImportModel xmlImportModel, uint revision)
        {
            // RA000 / RSI 7.2 mit PZ8
            if (revision >= SafetyConfigConstants.DevUserRevA0)
            {
                return new ParseResultImporter(xmlImportModel);
            }

            // RSI 7.0.3.5 //RX000 IP 2126591/RS-13147
            if (revision >= SafetyConfigConstants.DevUserRev80)
            {
                return new ParseResultImporter83(xmlImportModel);
            }

            // RSI 7.0 // RX000 IP 2126591 old
            return new ParseResultImporter82(xmlImportModel);
        }
    }
}
