/*
 * Export service variant that overrides only how the AxisRange element is built. Every other part
 * of the export comes from XmlExportService.
 */
using System.Globalization;
using BelneVel.Interfaces.Safety;
using System.Xml;


namespace BelneVel.SafetyConfig.XmlExport
{
	public class XmlExportService82 : XmlExportService
    {
		internal XmlExportService82(IXmlExportModel xmlExportModel, ISafetyConfigXmlUtil safetyConfigXmlUtil) : base(xmlExportModel, safetyConfigXmlUtil)
		{
		}

        /// <summary>
        /// Returns an AxisRange element with one Axis child for each axis whose AxisRef is used, or
        /// null when no axis is used.
        /// </summary>
        protected override XmlNode CreateAxisRange(XmlDocument doc, ISafetyMonitoringSpace space)
		{
			bool axisRangeIsUsed = false;
			XmlNode axisRangeNode = null;

			XmlNode axisRangeRootNode = doc.CreateElement("AxisRange");
			// The loop index keeps counting over unused axes, so Number records the axis position
			// and not a running count. For example, if only axes 0 and 2 are used, the numbers
			// written are 1 and 3.
			for (int axisNumber = 0; axisNumber < space.Axes.Count; axisNumber++)
			{
				ISafetySingleAxisRange axis = space.Axes[axisNumber];
				if (!axis.AxisRef.IsUsed)
				{
					continue;
				}

				XmlNode axisNode = doc.CreateElement("Axis");
				XmlAttribute attributeNumber = doc.CreateAttribute("Number");
				attributeNumber.InnerText = (axisNumber + 1).ToString(CultureInfo.InvariantCulture);
				// Attributes is null only for node types other than elements, so the attribute is
				// appended here in practice.
				axisNode.Attributes?.Append(attributeNumber);

				XmlNode axisEnabledNode = doc.CreateElement("AxisEnabled");
				axisEnabledNode.InnerText = axis.MonitoringEnabled.CurrentEnumValue.Value.ToString(CultureInfo.InvariantCulture);
				axisNode.AppendChild(axisEnabledNode);

				XmlNode axisLowerBound = doc.CreateElement("AxisLowerBound");
				// Bounds are written as the string values already stored, with no reformatting.
				axisLowerBound.InnerText = axis.LowerBound.CurrentValue;
				axisNode.AppendChild(axisLowerBound);

				XmlNode axisUpperBound = doc.CreateElement("AxisUpperBound");
				axisUpperBound.InnerText	= axis.UpperBound.CurrentValue;
				axisNode.AppendChild(axisUpperBound);

				axisRangeRootNode.AppendChild(axisNode);

				axisRangeIsUsed = true;
			}

			if (axisRangeIsUsed)
			{
				axisRangeNode = axisRangeRootNode;
			}

			return axisRangeNode;
		}
	}
}
