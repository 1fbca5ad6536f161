/*
 * Flag set; UpdatedContent equals 6, so it includes ModifyExistingContent's bit.
 */
using System;

namespace Landalia.TechnologyCore.Properties
{
	[Flags]
	public enum CollectionAccessType
	{
		None = 0,
		Read = 1,
		ModifyExistingContent = 2,
		UpdatedContent = ModifyExistingContent | 4
	}
}
