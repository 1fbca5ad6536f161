using System.Diagnostics.CodeAnalysis;

using EcCore;
using DraneZa;

namespace BelneVel.Dtms.EtherCat.Ctk
{
	/// <summary>
	/// slave variable
	/// </summary>
	public class EcVariable
	{
		/// <summary>
		/// Gets or sets the comment.
		/// </summary>
		public string Comment { get; set; }

		/// <summary>
		/// Gets or sets the type of the data.
		/// </summary>
		public string DataType { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is alignment entry.
		/// </summary>
		public bool IsAlignmentEntry { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is input.
		/// </summary>
		public bool IsInput { get; set; }

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the offset.
		/// </summary>
		public uint Offset { get; set; }

		/// <summary>
		/// Gets or sets the Offset in bits including Alignment within MasterData.ProcessImage
		/// </summary>
		public uint AbsOffset { get; set; }

		/// <summary>
		/// Gets or sets the index of the PDO entry.
		/// </summary>
		public uint PdoEntryIndex { get; set; }

		/// <summary>
		/// Gets or sets the sub index of the PDO entry.
		/// </summary>
		public uint PdoEntrySubIndex { get; set; }

		/// <summary>
		/// Gets or sets the index of the PDO.
		/// </summary>
		public uint PdoIndex { get; set; }

		/// <summary>
		/// Gets or sets the size.
		/// </summary>
		public uint Size { get; set; }

		/// <summary>
		/// Gets or sets the PDO.
		/// </summary>
		internal EcSlaveCfgPdo.Pdo Pdo { get; set; }

		/// <summary>
		/// Gets or sets the PDO entry.
		/// </summary>
		internal EcSlaveCfgPdo.PdoEntry PdoEntry { get; set; }
	}
}
