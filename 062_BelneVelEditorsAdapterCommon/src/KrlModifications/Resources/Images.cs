namespace BelneVel.EditorsAdapter.Common.KrlModifications.Resources
{
	using System;
	using System.Windows.Media;
	using System.Windows.Media.Imaging;

	/// <summary>
	/// Provides access to warning and error symbols.
	/// </summary>
	public static class Images
	{
		/// <summary>
		/// Loaded once per AppDomain from pack URIs in this assembly; a missing resource fails
		/// here, at first use of any member.
		/// </summary>
		static Images()
		{
			Error16x16 = new BitmapImage(new Uri("pack://application:,,,/BelneVel.EditorsAdapter.Common;component/KrlModifications/Resources/Error16x16.ico"));
			Error14x14 = new BitmapImage(new Uri("pack://application:,,,/BelneVel.EditorsAdapter.Common;component/KrlModifications/Resources/Error14x14.ico"));
			Warning16x16 = new BitmapImage(new Uri("pack://application:,,,/BelneVel.EditorsAdapter.Common;component/KrlModifications/Resources/Warning16x16.ico"));
			Warning14x14 = new BitmapImage(new Uri("pack://application:,,,/BelneVel.EditorsAdapter.Common;component/KrlModifications/Resources/Warning14x14.ico"));
		}

		/// <summary>
		/// Gets the Error symbol.
		/// </summary>
		public static ImageSource Error14x14 { get; private set; }

		/// <summary>
		/// Gets the Error symbol.
		/// </summary>
		public static ImageSource Error16x16 { get; private set; }

		/// <summary>
		/// Gets the Warning symbol
		/// </summary>
		public static ImageSource Warning14x14 { get; private set; }

		/// <summary>
		/// Gets the Warning symbol
		/// </summary>
		public static ImageSource Warning16x16 { get; private set; }
	}
}
