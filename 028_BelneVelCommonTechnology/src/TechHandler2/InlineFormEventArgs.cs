using System;

namespace BelneVel.Common.Technology.TechHandler2
{
	public class InlineFormEventArgs : EventArgs
	{
		/// <summary>
		/// Gets or sets the form parameters.
		/// </summary>
		/// <value>The form parameters.</value>
		public InlineFormParameters Parameters { get; set; }

		/// <summary>
		/// The id of the provider of the inline form.
		/// </summary>
		public string ProviderName { get; set; }

		/// <summary>
		/// Gets or sets the name of the provider command.
		/// </summary>
		/// <value>The name of the provider command.</value>
		public string ProviderCommand { get; set; }

		/// <summary>
		/// Gets or sets the provider variant.
		/// </summary>
		/// <value>The provider variant.</value>
		public string ProviderVariant { get; set; }

		/// <summary>
		/// Gets or sets the parameters, that have to be sent to the iilf generator.
		/// </summary>
		/// <remarks>
		/// Parameters in here are transfered from the inline form manager to the heart
		/// machine. Therefore the next inline form (that is triggered by the start value)
		/// should not get the transfer parameters to avoid problems when parsing the
		/// form parameters.
		/// </remarks>
		public object[] TransferParameters { get; set; }

		/// <summary>
		/// Gets or sets the open reason.
		/// </summary>
		/// <value>The open reason.</value>
		public InlineFormOpenReasons OpenReason { get; set; }
	}
}
