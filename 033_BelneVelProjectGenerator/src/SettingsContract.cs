/*
 * Serialized settings, carried as "Settings" in the generator's namespace, with Order fixing the
 * element sequence in the document. When deserialized, members marked IsRequired must be present
 * or the serializer rejects the input. Each single CSV path is paired with an optional collection
 * of additional paths, and GeneratorEnvironment merges each pair into one cached list with the
 * single path first.
 */
using System.Runtime.Serialization;

namespace BelneVel.ProjectGenerator
{
	[DataContract(Namespace = "BelneVel.ProjectGenerator", Name = "Settings")]
	public class SettingsContract
	{
		#region Properties

		[DataMember(IsRequired = false, Order = 4)]
		public BsiCsvPaths AdditionalBsiCsvPaths { get; set; }

		[DataMember(IsRequired = false, Order = 6)]
		public BsiCabinetCsvPaths AdditionalBsiCabinetCsvPaths { get; set; }

		[DataMember(IsRequired = false, Order = 8)]
		public AtdCsvPaths AdditionalAtdCsvPaths { get; set; }

		[DataMember(IsRequired = false, Order = 15)]
		public CatalogPaths AlternativeCatalogPaths { get; set; }

		/// <summary>
		/// Required here, but GeneratorEnvironment still checks it for null before adding it to the
		/// merged ATD list.
		/// </summary>
		[DataMember(IsRequired = true, Order = 7)]
		public string AtdCsvPath { get; set; }

		[DataMember(IsRequired = true, Order = 3)]
		public string BsiCsvPath { get; set; }

		[DataMember(IsRequired = false, Order = 5)]
		public string BsiCabinetCsvPath { get; set; }

		[DataMember(IsRequired = true, Order = 17)]
		public string BsiKRobCsvPath { get; set; }
		
		[DataMember(IsRequired = false, Order = 18)]
		public BsiKRobCsvPaths AdditionalBsiKRobCsvPaths { get; set; }

		[DataMember(IsRequired = true, Order = 11)]
		public string CatalogPath { get; set; }

		[DataMember(IsRequired = false, Order = 16)]
		public string ControllerVersion { get; set; }

		[DataMember(IsRequired = true, Order = 10)]
		public string ExtFilePath { get; set; }

		[DataMember(IsRequired = true, Order = 19)]
		public string IoConnectionsPath { get; set; }

		[DataMember(IsRequired = true, Order = 14)]
		public string KRCSetup { get; set; }

		[DataMember(IsRequired = true, Order = 12)]
		public string KSSRoot { get; set; }

		/// <summary>
		/// Optional. Used only when a barcode is present and no log path is given in the arguments.
		/// </summary>
		[DataMember(IsRequired = false, Order = 2)]
		public string LogPath { get; set; }

		[DataMember(IsRequired = true, Order = 13)]
		public string MadaPath { get; set; }

		[DataMember(IsRequired = true, Order = 9)]
		public string MappingPath { get; set; }

		/// <summary>
		/// Output folder combined with "&lt;Barcode&gt;.wvs" when no project name is given.
		/// </summary>
		[DataMember(IsRequired = true, Order = 1)]
		public string WoVOutPath { get; set; }

		#endregion
	}
}
