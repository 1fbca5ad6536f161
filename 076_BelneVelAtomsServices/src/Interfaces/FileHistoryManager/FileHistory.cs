using System;
using System.Xml;
using System.Xml.Serialization;
using Syritia.Archive;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.AtomsServices.Interfaces.FileHistoryManager
{
	/// <summary>
	/// An entry of a file history.
	/// All members that should be included when serializing have to be marked with <see cref="XmlElementAttribute"/>.
	/// </summary>
	[Serializable]
	public class FileHistory
	{
		/// <summary>
		/// Creates a new, empty instance of <see cref="FileHistory"/>. Needed for xml serialization.
		/// </summary>
		public FileHistory()
		{}
		/// <summary>
		/// Constructor to fill all needed members.
		/// </summary>
		/// <param name="historyLocation">IArchive where the <paramref name="archiveFolderPath"/> will located.</param>
		/// <param name="archiveFolderPath">Path where the file is historization located.</param>
		/// <param name="optionDescription">Option description from which the file is from.</param>
		/// <param name="historyType">Type of the history. <see cref="HistoryType"/></param>
		public FileHistory(IArchiveFolder historyLocation, string archiveFolderPath, IOptionDescription optionDescription, HistoryType historyType)
		{
			// The option identifier and version are copied at creation, so the entry keeps them
			// even if the option description changes later.
			OptionIdentifier = optionDescription.Identifier;
			OriginalExternalFilePath = archiveFolderPath;
			// The version is normalized before it is stored, so entries written for the same
			// option version get the same string.
			OptionVersion = optionDescription.MinVersion.NormalizeVersion().ToString();
			// A new GUID gives every history entry its own file name under the history folder, so
			// two entries never overwrite each other's stored copy.
			HistoryArchiveFilePath = System.IO.Path.Combine(historyLocation.FullName, Guid.NewGuid().ToString());
			HistoryTypeEnum = historyType;
		}
		
		/// <summary>
		/// Archive path of the file that is stored in the archive
		/// </summary>
		[XmlElement]
		public string HistoryArchiveFilePath { get; set; }
		/// <summary>
		/// Identifier of the option which has committed the file.
		/// </summary>
		[XmlElement]
		public string OptionIdentifier { get; set; }
		/// <summary>
		/// Version of the option which has committed the file.
		/// </summary>
		[XmlElement]
		public string OptionVersion { get; set; }
		/// <summary>
		/// Path of the file from which the upgrade/downgrade was done.
		/// </summary>
		[XmlElement]
		public string OriginalExternalFilePath { get; set; }
		/// <summary>
		/// Text description of the <see cref="HistoryTypeEnum"/>.
		/// </summary>
		[XmlElement]
		public string HistoryType
		{
			get
			{
				return HistoryTypeEnum.ToString();
			}
			set
			{
				// Text read from XML that names no known history type falls back to Default
				// instead of making deserialization throw.
				if (Enum.IsDefined(typeof(HistoryType), value))
				{
					HistoryTypeEnum = (HistoryType)Enum.Parse(typeof(HistoryType), value);
				}
				else
				{
					// The enum's full name is needed because the HistoryType property has the same
					// name as the enum type.
					HistoryTypeEnum = BelneVel.AtomsServices.Interfaces.FileHistoryManager.HistoryType.Default;
				}
			}
		}
		/// <summary>
		/// Type of the history, as <see cref="HistoryType"/>.
		/// </summary>
		[XmlIgnore]
		public HistoryType HistoryTypeEnum { get; set; }
	}
}
