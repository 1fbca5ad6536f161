/*
 * Read-only wrapper pairing a catalog generation profile with a path given at construction;
 * CatalogType and ProfileName are read from the wrapped profile on each get.
 */
using BelneVel.CoreUtil.Windows;
using BelneVel.MadaConfiguration.CatalogGeneration;

namespace BelneVel.RuntimeTools.CatalogGenerator
{
	public class ProfileViewModel : NotifyPropertyChanged
	{
		public ProfileViewModel(Profile profile, string path)
		{
			this.Profile = profile;
			this.Path = path;
		}

		public CatalogType CatalogType
		{
			get
			{
				return this.Profile.CatalogType;
			}
		}

		public string Path { get; private set; }

		public Profile Profile { get; private set; }

		public string ProfileName
		{
			get
			{
				return this.Profile.ProfileName;
			}
		}
	}
}
