using System;

namespace BelneVel.KrcFileLib
{
	/// <summary>
	/// Attributes of a file system item.
	/// </summary>
	[Flags]
	public enum ItemAttributes : int
	{
		None		= 0,
		ReadOnly	= 1,
		System		= 2,
		Hidden		= 4,
		/// <summary>
		/// The value 8 is not used, so Archive and Directory keep 16 and 32; new flags must not
		/// reuse these bits.
		/// </summary>
		Archive		= 16,
		Directory	= 32
	}

	/// <summary>
	/// Options for listing items.
	/// </summary>
	[Flags]
	public enum ItemListFlags : int
	{
		None			= 0,
		/// <summary>
		/// The items of the folder itself: the same as <see cref="None"/>.
		/// </summary>
		Default			= None,
		Recursive		= 1,
		Expand			= 2,
		LongFormat		= 4,
		OldLongFormat	= 8,
		NoPFC			= 16,
		PFCAsFile		= 32,
		ZIPAsFile		= 64
	}

	/// <summary>
	/// Item properties to be read.
	/// </summary>
	[Flags]
	public enum ItemPropertyFlags : int
	{
		None			= 0,
		Type			= 1,
		Name			= 2,
		Size			= 4,
		Attributes		= 8,
		TimeCreated		= 16,
		TimeAccess		= 32,
		TimeModified	= 64,
		EditMode		= 128,
		/// <summary>
		/// All is 255, the low eight bits, so it covers every flag above including EditMode (128).
		/// </summary>
		All				= 255
	}

	/// <summary>
	/// Selection state of an item.
	/// </summary>
	public enum ItemStates : int
	{
		Unknown		= 0,
		Free		= 1,
		Selected	= 2,
		Active		= 3
	}

	/// <summary>
	/// Kinds of items.
	/// </summary>
	[Flags]
	public enum ItemTypes : int
	{
		Unknown			= 0,
		Dir				= 1,
		VirtualDir		= 2,
		Archiv			= 4,
		BinFile			= 8,
		TextFile		= 16,
		Module			= 32,
		/// <summary>
		/// AllDirectories is Dir | VirtualDir | Archiv (1 + 2 + 4 = 7), so an archive is counted as
		/// a directory here and not as a file.
		/// </summary>
		AllDirectories	= 7,
		/// <summary>
		/// AllFiles is BinFile | TextFile | Module (8 + 16 + 32 = 56); AllDirectories | AllFiles
		/// gives All (63).
		/// </summary>
		AllFiles		= 56,
		All				= 63
	}

	/// <summary>
	/// Module information properties to be read.
	/// </summary>
	[Flags]
	public enum ModuleInfoPropertyFlags : int
	{
		SourceType	= 1,
		DataSize	= 2,
		SourceSize	= 4,
		SonCounter	= 8,
		Release		= 16,
		Predefined	= 32,
		OldParent	= 64,
		Parent		= 128,
		Visible		= 256,
		Readable	= 512,
		Errors		= 1024,
		Changed		= 2048,
		HasData		= 4096,
		User		= 8192,
		Comment		= 16384,
		ItemState0	= 32768,
		ItemState1	= 65536,
		/// <summary>
		/// All is 1048575 (twenty bits), wider than the highest flag here (65536), so it also sets
		/// bits that no named member uses.
		/// </summary>
		All			= 1048575
	}

	/// <summary>
	/// Parts of a program module.
	/// </summary>
	[Flags]
	public enum ModuleParts : int
	{
		Unknown		= 0,
		SUB			= 1,
		SRC			= 2,
		DAT			= 4,
		/// <summary>
		/// SUBDAT and SRCDAT are combinations (SUB | DAT = 5, SRC | DAT = 6), not separate parts.
		/// </summary>
		SUBDAT		= 5,
		SRCDAT		= 6,
		Template	= 8,
		Motion		= 16
	}

	/// <summary>
	/// Properties of a program module.
	/// </summary>
	public struct ModuleProperties
	{
		public bool			Changed;
		public string		Comment;
		public int			DataSize;
		public bool			Errors;
		public bool			HasData;
		public ItemStates	ItemState0;
		public ItemStates	ItemState1;
		public bool			OldParent;
		public bool			Parent;
		public bool			Predefined;
		public bool			Readable;
		public int			Release;
		public int			SonCounter;
		public int			SourceSize;
		public SourceTypes	SourceType;
		public string		User;
		public bool			Visible;
	}

	/// <summary>
	/// Modes for opening an item.
	/// </summary>
	[Flags]
	public enum OpenModes : int
	{
		None		= 0,
		Read		= 1,
		Write		= 2,
		/// <summary>
		/// ReadWrite is Read | Write (1 + 2); testing for it with HasFlag needs both bits set.
		/// </summary>
		ReadWrite	= 3,
		Exclusive	= 4,
		Data		= 8,
		Source		= 16,
		Raw			= 32,
		Cancel0		= 64,
		Cancel1		= 128,
		ReSelect0	= 256,
		ReSelect1	= 512,
		AutoSelect	= 1024,
		/// <summary>
		/// Exclusive read/write opening, as another version names it.
		/// </summary>
		ExclusivEditModeSync	= ReadWrite | Exclusive
	}

	/// <summary>
	/// How paths are interpreted.
	/// </summary>
	public enum PathMode : int
	{
		Legacy		= 0,
		Relative	= 1,
		Absolute	= 2
	}

	/// <summary>
	/// Source type of a module.
	/// </summary>
	public enum SourceTypes : int
	{
		/// <summary>
		/// None is -1 rather than 0, so a default-initialized SourceTypes field reads as Src, not
		/// None.
		/// </summary>
		None	= -1,
		Src		= 0,
		Sub		= 1
	}
}
