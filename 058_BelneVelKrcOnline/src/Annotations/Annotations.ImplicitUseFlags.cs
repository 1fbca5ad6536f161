namespace BelneVel.KrcOnline.Annotations
{
    using System;

    /// <summary>
	/// Specifies what is considered to be used implicitly.
	/// </summary>
	[Flags]
	public enum ImplicitUseKindFlags
	{
		/// <summary>Default implicit use kinds are: Access, Assign and InstantiatedWithFixedConstructorSignature</summary>
		Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

		/// <summary>Only entity marked with attribute considered used.</summary>
		Access = 1,

		/// <summary>Indicates implicit assignment to a member.</summary>
		Assign = 2,

		/// <summary>Indicates implicit instantiation of a type with fixed constructor signature.</summary>
		InstantiatedWithFixedConstructorSignature = 4,

		/// <summary>Indicates implicit instantiation of a type.</summary>
		InstantiatedNoFixedConstructorSignature = 8,
	}

	/// <summary>
	/// Specifies which parts of an entity are considered to be used implicitly.
	/// </summary>
	[Flags]
	public enum ImplicitUseTargetFlags
	{
		/// <summary>
		/// The entity itself.
		/// </summary>
		Default = Itself,

		/// <summary>
		/// The entity itself.
		/// </summary>
		Itself = 1,

		/// <summary>
		/// Members of entity marked with attribute are considered used.
		/// </summary>
		Members = 2,

		/// <summary>
		/// Entity marked with attribute and all its members considered used.
		/// </summary>
		WithMembers = Itself | Members,
	}
}
