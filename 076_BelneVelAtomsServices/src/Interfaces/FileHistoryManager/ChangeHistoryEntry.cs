using System;
using System.Xml;
using System.Xml.Serialization;

namespace BelneVel.AtomsServices.Interfaces.FileHistoryManager
{
	/// <summary>
	/// One entry of the change history.
	/// </summary>
	[Serializable]
	public class ChangeHistoryEntry
	{
		/// <summary>
		/// Type of the change.
		/// </summary>
		[XmlElement]
		public ChangeType ChangeType { get; set; }
		/// <summary>
		/// Name of the change history entry.
		/// </summary>
		[XmlElement]
		public string Name { get; set; }
		/// <summary>
		/// Time stamp of the change.
		/// </summary>
		[XmlElement]
		public DateTime Timestamp { get; set; }
		/// <summary>
		/// Version of the change.
		/// </summary>
		[XmlIgnore]
		public Version Version { get; set; }
		/// <summary>
		/// String representation of the <see cref="Version"/>.
		/// </summary>
		[XmlElement]
		public string StringVersion
		{
			get
			{
				return Version == null ? "0.0.0.0" : Version.ToString();
			}
			set
			{
				// The Version constructor throws on an empty or malformed string, so stored values
				// must keep a valid version format.
				Version = new Version(value);
			}
		}
	}
}
