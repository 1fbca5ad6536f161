using System.Collections.Generic;
using System.Xml.Serialization;

namespace BelneVel.Contracts.DeviceInfo.Templates
{
	/// <summary>Definition of a release template data.</summary>
	public class Template
	{
		/// <summary>Constructor, initializes the list.</summary>
		public Template()
		{
			DefinedForUsers = new List<DefinedForUser>();
			EnabledForDirectories = new List<string>();
		}

		/// <summary>Name of the template.</summary>
		[XmlAttribute]
		public string Name
		{
			get;
			set;
		}

		/// <summary>
		///     name of file that restrict the editable ines
		/// </summary>
		[XmlAttribute]
		public string EditMask
		{
			get;
			set;
		}

		/// <summary>TComment to the template.</summary>
		[XmlAttribute]
		public string Comment
		{
			get;
			set;
		}

		/// <summary>Collection of all directories where the template is applicable.</summary>
		[XmlArrayItem("Directory", typeof(string))]
		public List<string> EnabledForDirectories
		{
			get;
			set;
		}

		/// <summary>Explicity declaration for which users the template is visible.</summary>
		public List<DefinedForUser> DefinedForUsers { get; set; }

		/// <summary>
		///     name of version node
		/// </summary>
		[XmlAttribute]
		public string VersionNode
		{
			get;
			set;
		}
	}
}
