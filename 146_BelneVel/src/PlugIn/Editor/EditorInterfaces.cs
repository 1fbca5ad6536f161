/*
 * Declares the editor-side contracts. They cover document lifetime, saving and printing, clipboard
 * editing, and text access through the whole text, lines, the current line and a selection. They
 * also cover display options, debug mode, and an editor plug-in that opens, closes and prints
 * documents by full name. EditModes and PrintModes are bit flags that are combined into the modes
 * these members take.
 */
using System;

namespace BelneVel.PlugIn.Editor
{
	/// <summary>
	/// Debug mode of an editor.
	/// </summary>
	public enum DebugModes : int
	{
		None				= 0,
		IP					= 1,
		OnlineOptimization	= 2,
		OnlineCorrection	= 3
	}

	public delegate void DocumentEventHandler( object sender, DocumentEventEventArgs ea );

	/// <summary>
	/// Edit modes of a document.
	/// </summary>
	[Flags]
	public enum EditModes : uint
	{
		None				= 0u,
		Read				= 1u,
		Write				= 2u,
		Exclusive			= 4u,
		Data				= 8u,
		Source				= 16u,
		Raw					= 32u,
		Cancel0				= 64u,
		Cancel1				= 128u,
		ReSelect0			= 256u,
		ReSelect1			= 512u,
		AutoSelect			= 1024u,
		ReadWrite			= 3u,
		/// <summary>
		/// FileOpenMask covers the low 16 bits, which hold every open flag from Read to AutoSelect.
		/// ProgramCorrection (bit 29) lies above that mask, and ConnectionMask takes the top four
		/// bits.
		/// </summary>
		FileOpenMask		= 65535u,
		/// <summary>
		/// FullEdit is zero, the same as None, so HasFlag(FullEdit) is true for every value and
		/// only an equality check can single it out.
		/// </summary>
		FullEdit			= 0u,
		ProgramCorrection	= 536870912u,
		ConnectionMask		= 4026531840u
	}

	public interface IEditorDebug
	{
		bool CanDebug { get; }
		DebugModes DebugMode { get; set; }

		void SelectCursorLine();
	}

	public interface IEditorDocument
	{
		event DocumentEventHandler Closed;

		EditModes EditMode { get; }
		string FullName { get; }
		bool IsAutoLoaded { get; }
		bool IsClosed { get; }
		bool Modified { get; }
		string Name { get; }

		void Close();
		void Close( bool save );
		bool PrintFile( PrintModes flags );
		void SaveAs( string newName );
	}

	public interface IEditorEdit
	{
		bool Copy();
		bool Cut();
		bool Delete();
		bool Paste();
	}

	public interface IEditorPlugIn
	{
		event DocumentEventHandler DocumentClosed;
		event DocumentEventHandler DocumentOpend;

		IEditorDocument CurrentDocument { get; }
		IEditorDocument[] Documents { get; }

		void CloseDocument( string strFullName );
		void CloseDocument( string strFullName, bool save );
		IEditorDocument OpenDocument( string strFullName, EditModes editMode );
		void PrintDocument( string fullName, PrintModes printMode );
	}

	/// <summary>
	/// A text document is also an IEditorDocument, so one object exposes both the lifetime members
	/// and the text, lines and selection.
	/// </summary>
	public interface IEditorTextDocument : IEditorDocument
	{
		event DocumentEventHandler Changed;

		string CurrentLine { get; set; }
		string[] Lines { get; set; }
		string Text { get; set; }
		IEditorTextSelection TextSelection { get; set; }
	}

	public interface IEditorTextProperties
	{
		bool DisplayDEF { get; set; }
		bool DisplayLineNumbers { get; set; }
		bool DisplaySatznummern { get; set; }
		bool DisplaySeparatorLines { get; set; }
		bool EnableBlockFunktions { get; set; }
		bool LimitedVisibility { get; set; }
		bool LineBreak { get; set; }
		bool WrapLines { get; set; }
	}

	public interface IEditorTextSelection
	{
		string[] Lines { get; set; }
		int StartLine { get; }
		string Text { get; set; }
	}

	/// <summary>
	/// What is printed.
	/// </summary>
	[Flags]
	public enum PrintModes : int
	{
		/// <summary>
		/// CurrentSelection and All are separate bits, so both can be combined into the value 3.
		/// </summary>
		CurrentSelection	= 1,
		All					= 2
	}
}
