namespace BelneVel.MadaConfiguration.Interfaces
{
	/// <summary>
	/// The member name InlcludeCompatible is used as it stands; renaming it changes the identifier
	/// every caller uses.
	/// </summary>
	public enum KinematicMachineSelectionMode
	{
		/// <summary>
		/// Returns all kinematic machines that are compatible with the specified machine. This mode should be used, if 
		/// the primary intent is that the user can Select a different machine.
		/// </summary>
		InlcludeCompatible,

		/// <summary>
		/// Returns only the kinematic machines that are compatible AND that bare the specified ID AND version.
		/// </summary>
		ExactMatch,
		Exact = ExactMatch,

		// Name used by the scripting API: only the variant matching the controller exactly.
		Strict = ExactMatch,
		Default = InlcludeCompatible,

		// Name used by the other-version callers (Landalia.Projector.Actions): no exact-match restriction.
		None = InlcludeCompatible,

		// Name used by the import/export wizard: the user may select a different, compatible machine.
		UserSelection = InlcludeCompatible,

		// Names used by the TreeViews code.
		DefaultOnly = 2,
		LatestFirmwarePreferred = 3,
		// Name used by the machine-data analyzers (159): the variant the machine data names exactly.
		MachineData = ExactMatch,
		// Name used by the ObjectStoreMagic code (105): variants compatible with the deployed controller.
		DeploymentCompatible = InlcludeCompatible,
	}
}
