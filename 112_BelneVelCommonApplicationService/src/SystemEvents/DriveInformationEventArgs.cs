namespace BelneVel.Common.ApplicationServices.SystemEvents
{
	/// <summary>
	/// Event arguments for drive information event.
	/// </summary>
	public class DriveInformationEventArgs : System.EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DriveInformationEventArgs"/> class.
		/// </summary>
		/// <param name="driveInfo">The drive information.</param>
		/// <param name="criticalFreeDriveSpaceReached"><see langword="true"/> if the free drive space threshold is critical.</param>
		public DriveInformationEventArgs(System.IO.DriveInfo driveInfo, bool criticalFreeDriveSpaceReached)
		{
			// Neither argument is checked, so a null drive info is stored as given. Both
			// properties are get-only, so the values are fixed once constructed and handlers all
			// see the same ones.
			this.CriticalFreeDriveSpaceReached = criticalFreeDriveSpaceReached;
			this.DriveInformation = driveInfo;
		}

		/// <summary>
		/// Prevents a default instance of the <see cref="DriveInformationEventArgs"/> class from being created.
		/// </summary>
		private DriveInformationEventArgs()
		{
		}

		/// <summary>
		/// Gets a value indicating whether the critical threshold of free drive space is reached.
		/// </summary>
		public bool CriticalFreeDriveSpaceReached { get; }

		/// <summary>
		/// Gets the information concerning the concrete drive.
		/// </summary>
		public System.IO.DriveInfo DriveInformation { get; }
	}
}
