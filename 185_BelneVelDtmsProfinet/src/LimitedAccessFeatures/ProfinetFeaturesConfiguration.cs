/*
 * XML-serializable feature configuration whose ProfinetFeatures array is handed out as the base
 * class's LimitedAccessFeatures. The two XmlArrayItem attributes let the serializer read and write
 * controller and device feature elements in that array.
 */
using BelneVel.AtomsServices.FeatureAccess;
using System.Xml.Serialization;
using Syritia.Fdt.Container;
using BelneVel.Dtms.Profinet.Interfaces;

namespace BelneVel.Dtms.Profinet.LimitedAccessFeatures
{
	[XmlRootAttribute("LimitedAccessFeaturesConfiguration")]
	public class ProfinetFeaturesConfiguration : LimitedAccessFeaturesConfiguration
	{
		public override System.Collections.Generic.IEnumerable<LimitedAccessFeature> LimitedAccessFeatures
		{
			get { return ProfinetFeatures; }
		}

		[System.Xml.Serialization.XmlArrayItemAttribute(typeof(ProfinetControllerFeature))]
		[System.Xml.Serialization.XmlArrayItemAttribute(typeof(ProfinetDeviceFeature))]
		public ProfinetFeature[] ProfinetFeatures { get; set; }
	}
}
