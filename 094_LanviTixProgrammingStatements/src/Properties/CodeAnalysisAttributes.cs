/*
 * Defines condition and flag enumerations for code-analysis annotations; warning 1591, missing XML
 * documentation, is suppressed from here on.
 */
#pragma warning disable 1591

namespace LanviTix.Programming.Statements.Properties
{
	using System;

	internal enum AssertionConditionType
	{
		IS_TRUE = 0,
		IS_FALSE = 1,
		IS_NULL = 2,
		IS_NOT_NULL = 3
	}

	[Flags]
	internal enum CollectionAccessType
	{
		None = 0,
		Read = 1,
		ModifyExistingContent = 2,
		/// <summary>
		/// Value 6 sets bit 2, ModifyExistingContent, plus bit 4.
		/// </summary>
		UpdatedContent = 6
	}

	[Flags]
	internal enum ImplicitUseKindFlags
	{
		/// <summary>
		/// Combines bits 1, 2 and 4, giving 7.
		/// </summary>
		Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
		Access = 1,
		Assign = 2,
		InstantiatedWithFixedConstructorSignature = 4,
		InstantiatedNoFixedConstructorSignature = 8
	}

	[Flags]
	internal enum ImplicitUseTargetFlags
	{
		Default = 1,
		Itself = 1,
		Members = 2,
		WithMembers = Itself | Members
	}
}
