namespace BelneVel.KrcOnline
{
	/// <summary>
	/// Well known error codes for this module.
	/// </summary>
	internal enum ErrorCode
	{
		/// <summary>
		/// Something went wrong.
		/// </summary>
		Unknown = 0,

		/// <summary>
		/// Target address is not reachable.
		/// </summary>
		TargetNotReachable = 1,

		/// <summary>
		/// Not all targets are reachable.
		/// </summary>
		TargetsNotAllReachable = 2,

		/// <summary>
		/// No cell being selected.
		/// </summary>
		CellUnknown = 3,

		/// <summary>
		/// Code generation failed.
		/// </summary>
		Codegeneration = 4,

		/// <summary>
		/// Code generation by a plug in failed.
		/// </summary>
		CodegenerationPlugIn = 5,

		/// <summary>
		/// Cannot generate program code, because no online connection is available.
		/// </summary>
		GeneratingCodeNoOnlineConnection = 6,

		/// <summary>
		/// No project exists.
		/// </summary>
		ProjectUnknown = 7,

        /// <summary>
        /// Activation of a project fails during activation.
        /// </summary>
        ProjektActivationActivation = 8,

        /// <summary>
        /// Activation of a project fails during activation on the device.
        /// </summary>
        ProjektActivationActivationDevice = 9,

		/// <summary>
		/// Activation of a package fails with unexpected exception.
		/// </summary>
		ProjektActivationException = 10,

		/// <summary>
		/// Deploy of a project fails.
		/// </summary>
		ProjektDeploy = 11,

		/// <summary>
		/// Deployment of a project fails with unexpected exception.
		/// </summary>
		ProjektDeployException = 12,

		/// <summary>
		/// Deployment on an device fails.
		/// </summary>
		ProjektDeployDevice = 13,

		/// <summary>
		/// Package cannot be exported, because the solution is readonly.
		/// </summary>
		SolutionIsReadOnly = 14,

		/// <summary>
		/// Packages cannot be installed, because no target is defined.
		/// </summary>
		TargetDevicesNotDefined = 15,

		/// <summary>
		/// A required option is not available on the target.
		/// </summary>
		MissingOptionOnTargetOptionUnknown = 16,

		/// <summary>
		/// A required option is not available on the target in the minimum version.
		/// </summary>
		MissingOptionOnTargetWrongVersion = 17,

		/// <summary>
		/// An error happened converting the option description into the internal structure.
		/// </summary>
		InvalidOptionDescription = 18,
	}
}
