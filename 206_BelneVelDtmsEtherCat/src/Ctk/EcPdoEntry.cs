namespace BelneVel.Dtms.EtherCat.Ctk
{
	using EcCore;

	/// <summary>
	/// Defines the PdoEntry of a PdoEntity
	/// </summary>
	public class EcPdoEntry
	{

		/// <summary>
		/// Gets or sets the bit Size
		/// </summary>
		public uint BitSize { get; set; }

		/// <summary>
		/// Gets or sets the data type
		/// </summary>
		public string DataType { get; set; }

		/// <summary>
		/// Gets or sets the index
		/// </summary>
		public ushort Index { get; set; }

		/// <summary>
		/// Gets or sets the name
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the sub index
		/// </summary>
		public byte SubIndex { get; set; }

		/// <summary>
		/// Gets or sets the PDO entry.
		/// </summary>
		internal EcSlaveCfgPdo.PdoEntry PdoEntry { get; set; }
	}
}
