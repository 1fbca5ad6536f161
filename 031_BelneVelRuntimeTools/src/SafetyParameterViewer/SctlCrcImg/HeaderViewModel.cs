using BelneVel.SafetyConfig.Common.SafFileSerializer.SctlCrcImg;

namespace BelneVel.RuntimeTools.SafetyParameterViewer.SctlCrcImg
{
	/// <summary>
	/// Define Header's ViewModel.
	/// </summary>
	public class HeaderViewModel
	{
		/// <summary>
		/// The header
		/// </summary>
		private readonly SctlCrcImgHeader header;

		/// <summary>
		///	Define Constructor
		///	</summary>
		/// <param name="header">The header.</param>
		public HeaderViewModel(SctlCrcImgHeader header)
		{
			// Holds the header by reference; setters write into it directly but raise no change
			// notification, so bound views do not refresh after a set.
			this.header = header;
		}

		/// <summary>
		/// Gets or sets the count files.
		/// </summary>
		/// <value>
		/// The count files.
		/// </value>
		public uint FilesCount
		{
			get { return header.FilesCount; }
			set { header.FilesCount = value; }
		}

		/// <summary>
		/// Gets or sets the version.
		/// </summary>
		/// <value>
		/// The version.
		/// </value>
		public uint Version
		{
			get { return header.Version; }
			set { header.Version = value; }
		}
	}
}
