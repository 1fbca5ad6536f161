/*
 * Chooses the export service by the model's revision. Revisions below DevUserRev80 get
 * XmlExportService82, and all others get the base XmlExportService.
 */
using BelneVel.SafetyConfig.Common;

namespace BelneVel.SafetyConfig.XmlExport
{
	public class XmlExportFactory
	{
		public XmlExportService GetXmlExportService(IXmlExportModel xmlImportModel, ISafetyConfigXmlUtil safetyConfigXmlUtil)
		{
			if (xmlImportModel.GetRevision() < SafetyConfigConstants.DevUserRev80)
			{
				return new XmlExportService82(xmlImportModel, safetyConfigXmlUtil);
			}

			return new XmlExportService(xmlImportModel, safetyConfigXmlUtil);
		}
	}
}
