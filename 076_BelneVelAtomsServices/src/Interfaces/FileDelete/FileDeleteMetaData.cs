using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BelneVel.AtomsServices.Interfaces.FileDelete
{
	/// <summary>
	/// Meta data that handles file deletes as defined by option package developers.
	/// </summary>
	[Serializable]
	[XmlRoot(ElementName = "FileDelete")]
	public class FileDeleteMetaData
	{
		/// <summary>
		/// Inits a new <see cref="FileDeleteMetaData"/>.
		/// </summary>
		public FileDeleteMetaData()
		{
			// Both lists start empty, so a file with no deletes still serializes its elements and
			// converters can iterate without null checks.
			FilePaths = new List<string>();
			PlatformFileDeletes = new List<PlatformFileDelete>();
		}

		/// <summary>
		/// Files that are to be deleted independent of the platform.
		/// </summary>
		[XmlArray]
		[XmlArrayItem("FilePath", typeof(string))]
		public List<string> FilePaths { get; set; }
		/// <summary>
		/// Files that are to be deleted depending on the platform.
		/// </summary>
		[XmlArray]
		public List<PlatformFileDelete> PlatformFileDeletes { get; set; }
	}
}
