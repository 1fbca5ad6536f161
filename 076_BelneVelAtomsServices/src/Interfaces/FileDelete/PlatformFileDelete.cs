using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using BelneVel.Contracts.DeviceInfo;

namespace BelneVel.AtomsServices.Interfaces.FileDelete
{
	/// <summary>
	/// File delete meta data that is bundled with its target platform.
	/// </summary>
	[Serializable]
	public class PlatformFileDelete
	{
		/// <summary>
		/// Creates a new <see cref="PlatformFileDelete"/>.
		/// </summary>
		public PlatformFileDelete()
		{
			FilePaths = new List<string>();
		}

		/// <summary>
		/// Files to delete for a certain platform (<see cref="TargetPlatform"/>).
		/// </summary>
		[XmlArray]
		[XmlArrayItem("FilePath", typeof(string))]
		public List<string> FilePaths { get; set; }
		/// <summary>
		/// Platform (controller type) for which the <see cref="FilePaths"/> apply.
		/// </summary>
		[XmlIgnore]
		public ControllerType TargetPlatform { get; set; }
		/// <summary>
		/// Platform (controller type) as serialization friendly string.
		/// </summary>
		[XmlAttribute(AttributeName = "TargetPlatform")]
		public string TargetPlatformString
		{
			// The enum is written as its name, so the stored XML does not depend on the numeric
			// values of the enum.
			get
			{
				return TargetPlatform.ToString();
			}
			set
			{
				// A platform name that is not recognized becomes the enum's default value instead
				// of making deserialization throw.
				if (Enum.IsDefined(typeof(ControllerType), value))
				{
					TargetPlatform = (ControllerType) Enum.Parse(typeof (ControllerType), value);
				}
				else
				{
					TargetPlatform = default(ControllerType);
				}
			}
		}
		/// <summary>
		/// Platform (controller version) as serialization friendly string.
		/// </summary>
		[XmlAttribute]
		public string TargetVersion { get; set; }
	}
}
