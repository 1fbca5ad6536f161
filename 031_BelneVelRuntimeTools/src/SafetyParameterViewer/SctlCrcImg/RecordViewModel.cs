using BelneVel.SafetyConfig.Common.SafFileSerializer.SctlCrcImg;
using System.Collections.Generic;

namespace BelneVel.RuntimeTools.SafetyParameterViewer.SctlCrcImg
{
	/// <summary>
	/// Define <see cref="SctlCrcImgRecord"/>'s ViewModel.
	/// </summary>
	public class RecordViewModel
	{
		/// <summary>
		/// The record
		/// </summary>
		private readonly SctlCrcImgRecord record;

		/// <summary>
		/// Define Constructor
		/// </summary>
		/// <param name="record">The record.</param>
		public RecordViewModel(SctlCrcImgRecord record)
		{
			// Wraps the record without copying it; every setter writes straight into the shared
			// record.
			this.record = record;
		}

		/// <summary>
		/// Gets or sets the count crc.
		/// </summary>
		/// <value>
		/// The count crc.
		/// </value>
		public uint CountCrcs
		{
			get { return record.CountCrcs; }
			set { record.CountCrcs = value; }
		}

		/// <summary>
		/// Gets or sets the crc list.
		/// </summary>
		/// <value>
		/// The crc list.
		/// </value>
		public List<uint> CrcList
		{
			// Exposes the record's own list, so adding or removing items changes the record while
			// CountCrcs stays as it was.
			get { return record.CrcList; }
			set { record.CrcList = value; }
		}

		/// <summary>
		/// Gets or sets the name of the file.
		/// </summary>
		/// <value>
		/// The name of the file.
		/// </value>
		public string FileName
		{
			get { return record.FileName; }
			set { record.FileName = value; }
		}

		/// <summary>
		/// Gets or sets the size of the file.
		/// </summary>
		/// <value>
		/// The size of the file.
		/// </value>
		public uint FileSize
		{
			get { return record.FileSize; }
			set { record.FileSize = value; }
		}
	}
}
