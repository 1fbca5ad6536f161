using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.DeploymentPackage.OptionPackage;

namespace BelneVel.BrisaLio.OptionPackages.ViewModels
{
	/// <summary>
	///     Provides parameters for profile creation.
	/// </summary>
	public class ProfileCreationParameters
	{
		/// <summary>
		///     Initializes a new instance of the <see cref="ProfileCreationParameters" /> class.
		/// </summary>
		/// <param name="profileName">Name of the profile.</param>
		/// <param name="packagesInProfile">The packages in profile.</param>
		/// <exception cref="ArgumentNullException"><paramref name="profileName" /> must not be null or empty!</exception>
		/// <exception cref="ArgumentNullException"><paramref name="packagesInProfile" /> must not be null!</exception>
		public ProfileCreationParameters(string profileName, [NotNull] IEnumerable<LandaliaOptionPackage> packagesInProfile)
		{
			// An empty name is rejected too, and it also throws ArgumentNullException rather than
			// ArgumentException.
			if (string.IsNullOrEmpty(profileName))
				throw new ArgumentNullException(nameof(profileName));

			ProfileName = profileName;
			// The sequence is stored as passed and not copied, so a lazy or changing source is
			// enumerated again each time PackagesInProfile is read.
			PackagesInProfile = packagesInProfile ?? throw new ArgumentNullException(nameof(packagesInProfile));
		}

		/// <summary>
		///     Gets the Packages in the profile.
		/// </summary>
		/// <value>
		///     The packages in profile.
		/// </value>
		public IEnumerable<LandaliaOptionPackage> PackagesInProfile { get; }

		/// <summary>
		///     Gets name of the profile.
		/// </summary>
		/// <value>
		///     The name of the profile.
		/// </value>
		public string ProfileName { get; }
	}
}
