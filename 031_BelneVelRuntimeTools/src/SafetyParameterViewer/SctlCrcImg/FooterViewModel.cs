namespace BelneVel.RuntimeTools.SafetyParameterViewer.SctlCrcImg
{
	/// <summary>
	///	Special footer doesn't exist. See <see cref="SafetyConfig.Common.SafFileSerializer.SctlCrcImg.SctlCrcImgFooter"/>.
	/// This <see cref="FooterViewModel"/> is for Displaying the sum CRC.
	/// </summary>
	public class FooterViewModel
	{
		/// <summary>
		///	Define Constructor
		///	</summary>
		/// <param name="sumCrc">The sum CRC.</param>
		public FooterViewModel(uint sumCrc)
		{
			// The sum CRC is a value copy, so later changes to the root's sum CRC do not show
			// here, and edits here do not reach the root.
			SumCrc = sumCrc;
		}

		/// <summary>
		/// Gets or sets the sum CRC.
		/// </summary>
		/// <value>
		/// The sum CRC.
		/// </value>
		public uint SumCrc { get; set; }
	}
}
