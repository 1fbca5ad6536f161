/*
 * Abstract XML root for the feature section. Subclasses supply the feature list, which is left out
 * of XML serialization.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Syritia.Components;

namespace BelneVel.AtomsServices.FeatureAccess
{
	[XmlRoot("LimitedAccessFeaturesConfiguration")]
	public abstract class LimitedAccessFeaturesConfiguration : SyritiaComponentConfiguration
	{
		/// <summary>
		/// Same key that the features reader loads.
		/// </summary>
		public const string SectionName = "BelneVel.LimitedAccessFeaturesConfiguration";

		[XmlIgnore]
		public abstract IEnumerable<LimitedAccessFeature> LimitedAccessFeatures { get; }
	}
}
