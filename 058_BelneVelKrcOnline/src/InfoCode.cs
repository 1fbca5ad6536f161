namespace BelneVel.KrcOnline
{
	/// <summary>
	/// Well known info codes for this module.
	/// </summary>
	internal enum InfoCode
	{
		/// <summary>
		/// No detailed information available.
		/// </summary>
		Unknown = 0,

		/// <summary>
		/// One package is valid for all selected targets.
		/// </summary>
		DeploySinglePackage = 1,

		/// <summary>
		/// Code generation finished successfully.
		/// </summary>
		EndCodeGenerationSuccess = 2,

		/// <summary>
		/// Successfully installed packages.
		/// </summary>
		EndDeployPackage = 3,

		/// <summary>
		/// Successfully installed project on the controller and activated it.
		/// </summary>
		ProjektActivationInstalled = 4,

		/// <summary>
		/// Successfully installed project on the controller but didn't activate it.
		/// </summary>
		ProjektActivationPrepared = 5,

		/// <summary>
		/// Successfully deployed project.
		/// </summary>
		ProjektActivationSuccessfull = 6,

		/// <summary>
		/// Start of the program code generation.
		/// </summary>
		StartCodeGeneration = 7,

		/// <summary>
		/// Start of the deployment to the targets.
		/// </summary>
		StartDeployPackage = 8,
	}
}
