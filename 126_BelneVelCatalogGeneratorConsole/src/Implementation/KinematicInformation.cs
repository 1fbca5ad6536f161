/*
 * Holds catalog data about one kinematic and maps part of it to and from the child elements of an
 * XML element. The read and write methods cover the same set: TrafoName, ArticleNumber,
 * MaterialName, Payload, Range, Folder and AdditionalComponents. The other properties are not
 * stored. The value -1 marks Payload and Range as unset, both in the constructor and when parsing,
 * and the writer skips negative values, so unset numbers stay absent after a round trip. Range is
 * stored under the element name Reach, while the Reach property itself is not serialized.
 */
namespace BelneVel.CatalogGeneratorConsole.Implementation
{
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;
	using System.Xml.Linq;

	/// <summary>
	/// Contains informations about kinematics.
	/// </summary>
	public class KinematicInformation
	{
        /// <summary>
        /// The value -1 means "not given". SaveKinematicInformation writes only values that are 0
        /// or greater.
        /// </summary>
        public KinematicInformation()
        {
            this.Payload = -1;
            this.Range = -1;
        }

        public IEnumerable<string> AdditionalComponents { get; set; }

		public string ArticleNumber { get; set; }

        public string Folder { get; set; }

		public string ImagePath { get; set; }

		public string ThumbnailPath { get; set; }

		public string KinematicType { get; set; }

		public string MaterialName { get; set; }

		public int NumberOfAxes { get; set; }

		public int NumberOfAxesControlled { get; set; }

		public double Payload { get; set; }

		public double Range { get; set; }

		public double Reach { get; set; }

		public string TrafoName { get; set; }

		public int Weight { get; set; }

        public KinematicEnvironment Environment { get; set; }

        internal string Class { get; set; }
		
        internal string ProductFamily { get; set; }
		
        internal string Series { get; set; }

		public static KinematicInformation CreateKinematicInformation(XElement robotElement)
		{
		    XElement trafoNameElement = robotElement.Element("TrafoName");
            XElement articleNumberElement = robotElement.Element("ArticleNumber");
		    XElement materialNameElement = robotElement.Element("MaterialName");
		    XElement payloadElement = robotElement.Element("Payload");
            XElement rangeElement = robotElement.Element("Reach");
            XElement folderElement = robotElement.Element("Folder");
            XElement additionalComponents = robotElement.Element("AdditionalComponents");
            // Stays null when the AdditionalComponents element is missing, which keeps "absent"
            // apart from "present but empty".
            List<string> components = null;
		    if (additionalComponents != null)
		    {
		        components = new List<string>();
		        // Elements() takes every child, whatever its tag, so the reader does not require
		        // the AdditionalComponent name that the writer uses.
		        components.AddRange(additionalComponents.Elements().Select(component => component.Value));
		    }
		    // Without TrafoName the element yields null, even though the other lookups above have
		    // already run.
		    if (trafoNameElement == null)
				return null;
			// Numbers are parsed with the invariant culture: "12.5" becomes 12.5 whatever the
			// machine locale is, and non-numeric text throws FormatException. A missing Payload or
			// Reach element becomes -1.
			var kinematicInformation = new KinematicInformation
									   {
										   TrafoName = trafoNameElement.Value,
										   ArticleNumber = articleNumberElement != null ? articleNumberElement.Value : null,
										   MaterialName = materialNameElement != null ? materialNameElement.Value : null,
										   Payload = payloadElement != null ? double.Parse(payloadElement.Value, CultureInfo.InvariantCulture) : -1,
										   Range = rangeElement != null ? double.Parse(rangeElement.Value, CultureInfo.InvariantCulture) : -1,
                                           Folder = folderElement != null ? folderElement.Value : null,
                                           AdditionalComponents = components
									   };
			return kinematicInformation;
		}

		public static void SaveKinematicInformation(KinematicInformation information, XElement robotElement)
		{
			// TrafoName is always written. A null value produces an empty element, which reads
			// back as an empty string.
			robotElement.Add(new XElement("TrafoName", information.TrafoName));
            if (!string.IsNullOrEmpty(information.MaterialName))
            {
			    robotElement.Add(new XElement("MaterialName", information.MaterialName));
            }

		    if (!string.IsNullOrEmpty(information.ArticleNumber))
		    {
		        robotElement.Add(new XElement("ArticleNumber", information.ArticleNumber));
		    }

            if (!string.IsNullOrEmpty(information.Folder))
            {
                robotElement.Add(new XElement("Folder", information.Folder));
            }

		    // A payload of 0 is written and -1 is skipped. LINQ to XML formats the double in
		    // invariant form, which matches the invariant parse on read.
		    if (information.Payload >= 0)
		    {
                robotElement.Add(new XElement("Payload", information.Payload ));
		    }

		    if (information.Range >= 0)
		    {
                robotElement.Add(new XElement("Reach", information.Range));
            }

            // An empty collection writes no AdditionalComponents element, so it reads back as
            // null, the same as a missing collection.
            if (information.AdditionalComponents != null && information.AdditionalComponents.Any())
            {
                var components = new XElement("AdditionalComponents");
                foreach (string component in information.AdditionalComponents)
                {
                    components.Add(new XElement("AdditionalComponent", component));
                }
                robotElement.Add(components);
            }
		}

        /// <summary>
        /// Unset Payload and Range appear here as -1.
        /// </summary>
        public override string ToString()
        {
            return string.Format("MaterialName: {0}, TrafoName: {1}, ArticleNumber: {2}, Payload: {3}, Range: {4}, Folder: {5}, AdditionalComponents: {6}", MaterialName, TrafoName, ArticleNumber, Payload, Range, Folder, AdditionalComponents);
        }
    }
}
