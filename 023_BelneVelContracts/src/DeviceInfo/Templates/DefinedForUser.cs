using System.Xml.Serialization;

namespace BelneVel.Contracts.DeviceInfo.Templates
{
	/// <summary>Definition of the template per user.</summary>
	public class DefinedForUser
	{
		/// <summary>Name of the user.</summary>
		[XmlAttribute]
		public string Name
		{
			get;
			set;
		}

		/// <summary>Flag whether the template is visible in Deployment.</summary>
		[XmlAttribute]
		public bool IsEnabled
		{
			get;
			set;
		}
	}
}
