using System.ComponentModel;
using BelneVel.AFApplicationCore.OptionHandling.DataContracts;

namespace BelneVel.BrisaLio.OptionPackages.ViewModels
{
	/// <summary>
	///     ViewModel of the create option profile dialog.
	/// </summary>
	public class CreateProfileDialogViewModel
	{
		/// <summary>
		///     Gets or sets the dialog option name.
		/// </summary>
		/// <value>
		///     The name.
		/// </value>
		public string ProfileName { get; set; }

		/// <summary>
		///     Gets or sets the option profiles to select.
		/// </summary>
		/// <value>
		///     The option profiles.
		/// </value>
		public BindingList<ProfileData> OptionProfiles { get; set; }
	}
}
