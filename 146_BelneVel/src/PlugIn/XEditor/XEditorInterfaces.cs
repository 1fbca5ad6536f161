/*
 * Declares the contract of the extended editor. IXEditor manages named and numbered buffers, the
 * cursor, marker and instruction pointer, folding, selection, find and replace, line editing and
 * printing. It reports buffer, line and problem changes through eighteen events whose handler
 * delegates are declared here. ITechPackages adds inline forms, command insertion and TouchUp. The
 * local EditModes, OpenModes, PrintFlags and Notify enums supply the values these members take,
 * and OpenModes and PrintFlags are combined as bit flags.
 */
using System;
using System.Drawing;
using BelneVel.KRCModel.Commands;

namespace BelneVel.PlugIn.XEditor
{
	public delegate void ActiveBufferChangedEventHandler( object sender, ActiveBufferChangedEventArgs ea );
	public delegate void BofMessageEventHandler( object sender, BofMessageEvent ea );
	public delegate void BufferClosedEventHandler( object sender, BufferClosedEventArgs ea );
	public delegate void BufferOpeningEventHandler( object sender, BufferOpeningEventArgs ea );
	public delegate void BufferTooLargeEventHandler( object sender, BufferTooLargeEventArgs ea );
	public delegate void ChangeLineProblemEventHandler( object sender, ChangeLineProblemEvent ea );
	public delegate void DeleteLineProblemEventHandler( object sender, DeleteLineProblemEvent ea );
	public delegate void DisableStartProblemEventHandler( object sender, DisableStartProblemEvent ea );
	public delegate void DoAutoLoadEventHandler( object sender, DoAutoLoadEventArgs ea );
	public delegate void EditModeChangedEventHandler( object sender, EditModeChangedEventArgs ea );
	public delegate void FileNotLoadedEventHandler( object sender, FileNotLoadedEvent ea );
	public delegate void FindResultEventHandler( object sender, FindResultEvent ea );
	public delegate void FullEditFileNameChangedEventHandler( object sender, FullEditFileNameChangedEventArgs ea );
	/// <summary>
	/// IPChanged and MarkerSet2Satz share LineNumberChangedEventArgs, so one handler method can
	/// serve both events.
	/// </summary>
	public delegate void IPChangedEventHandler( object sender, LineNumberChangedEventArgs ea );
	public delegate void IPNameChangedEventHandler( object sender, IPNameChangedEvent ea );
	public delegate void InlineFormClosedEventHandler( object sender, InlineFormClosedEventArgs ea );
	public delegate void InlineFormReadyEventHandler( object sender, InlineFormReadyEventArgs ea );
	public delegate void InsertLineProblemEventHandler( object sender, InsertLineProblemEvent ea );
	public delegate void LineChangedEventHandler( object sender, LineChangedEventArgs ea );
	public delegate void LineSelectChangedEventHandler( object sender, LineSelectChangedEvent ea );
	public delegate void MarkerSet2SatzEventHandler( object sender, LineNumberChangedEventArgs ea );
	public delegate void ReplaceBufferEventHandler( object sender, ReplaceBufferEvent ea );
	public delegate void TransferCompleteExEventHandler( object sender, TransferCompleteExEventArgs ea );

	/// <summary>
	/// Edit mode of an editor buffer.
	/// </summary>
	public enum EditModes : int
	{
		/// <summary>
		/// Unlike the flag enum of the same name in BelneVel.PlugIn.Editor, this EditModes is a
		/// plain int enum with Unknown at -1, below FullEdit at 0. A file that imports both
		/// namespaces must qualify the name.
		/// </summary>
		Unknown		= -1,
		FullEdit	= 0,
		DatKor		= 1,
		ProKor		= 2,
		ReadOnly	= 3
	}

	public interface ITechPackages
	{
		event InlineFormClosedEventHandler InlineFormClosed;
		event EventHandler OnlineOptimizationChanged;

		bool CanOnlineOptimization { get; }
		bool OnlineOptimization { get; set; }

		bool AcceptInlineForm();
		bool CancelInlineForm();
		bool ChangeCommand();
		string GetCommandList( string strModule, string strGroup );
		/// <summary>
		/// The ref parameter lets the call replace the caller's object variable, so the argument
		/// must be a variable, not an expression.
		/// </summary>
		bool InitTechPack( string modul, ref object @object );
		bool InsertCmd( string modul, string tpCommand, string subCommand, bool closeOldForm );
		bool Invoke( CommandIdentifyer cmd );
		bool TouchUp( string szPos, short nPointParam );
	}

	public interface IXEditor
	{
		event ActiveBufferChangedEventHandler ActiveBufferChanged;
		event BufferClosedEventHandler BufferClosed;
		event BufferOpeningEventHandler BufferOpening;
		event ChangeLineProblemEventHandler ChangeLineProblem;
		event DeleteLineProblemEventHandler DeleteLineProblem;
		event DisableStartProblemEventHandler DisableStartProblem;
		event DoAutoLoadEventHandler DoAutoLoad;
		event EditModeChangedEventHandler EditModeChanged;
		event FileNotLoadedEventHandler FileNotLoaded;
		event FullEditFileNameChangedEventHandler FullEditFileNameChanged;
		event InsertLineProblemEventHandler InsertLineProblem;
		event IPChangedEventHandler IPChanged;
		event IPNameChangedEventHandler IPNameChanged;
		event LineChangedEventHandler LineChanged;
		event LineSelectChangedEventHandler LineSelectChanged;
		event MarkerSet2SatzEventHandler MarkerSet2Satz;
		event ReplaceBufferEventHandler ReplaceBuffer;
		event TransferCompleteExEventHandler TransferCompleteEx;

		string BackGroundBitmapName { get; set; }
		bool BufferModified { get; }
		Color ChildFoldColor { get; set; }
		Color CursorAndMarkerColor { get; set; }
		Color CursorBackColor { get; set; }
		/// <summary>
		/// The cursor, instruction pointer and buffer members use short, which caps their line and
		/// buffer numbers at 32767, unlike the int-based line methods at the end.
		/// </summary>
		short CursorColumn { get; set; }
		short CursorIPLine { get; set; }
		short CursorLine { get; set; }
		/// <summary>
		/// DebugModes is qualified because it comes from the Editor namespace, which this file does
		/// not import.
		/// </summary>
		BelneVel.PlugIn.Editor.DebugModes DebugMode { get; set; }
		bool DisplayStatusBar { get; set; }
		/// <summary>
		/// EditMode returns this namespace's int EditModes, not the Editor flag enum.
		/// </summary>
		EditModes EditMode { get; }
		bool EnableBlockFunktions { get; set; }
		Color FoldColor { get; set; }
		bool Folded { get; set; }
		string FullEditFileName { get; }
		Color InFoldColor { get; set; }
		string InstrLine { get; set; }
		short InstrPointer { get; set; }
		string LastLineContents { get; set; }
		bool LimitedVisibility { get; set; }
		bool LineBreak { get; set; }
		string LineContents { get; set; }
		Color MarkerColor { get; set; }
		short NumberOfBuffers { get; }
		short NumberOfReplacements { get; }
		Color OpenChildFoldColor { get; set; }
		Color OpenFoldColor { get; set; }
		bool SearchOnlyVisibleLines { get; set; }
		string[] SelectedLines { get; }
		bool ShowDEFLine { get; set; }
		bool ShowLineNumbers { get; set; }
		bool ShowSeparatorLines { get; set; }
		Color StandardColor { get; set; }
		bool TextSelected { get; set; }
		bool UseIPAsLineNumber { get; set; }

		void CloseBuffer();
		void CloseBuffer( bool bSave );
		bool CloseFindForm();
		bool CloseParent();
		bool CloseReplaceForm();
		bool DeleteLineOrDescr();
		void DeleteUnusedBuffers();
		void DisplayFindForm();
		void DisplayReplaceForm();
		bool EditCopy();
		bool EditCut();
		bool EditDelete();
		bool EditPaste();
		bool ExtendSelection( short line );
		bool FindNext( string findThis );
		void FlushLineBuffer();
		string GetBufferName( short number );
		short GetBufferNummerByName( string name );
		/// <summary>
		/// The call can replace the ref string, so text comes back alongside the short result.
		/// </summary>
		short GetLineOrDescr( ref string text );
		bool InsertLines( string text, int afterLineNumber );
		bool InsertLineOrDescr( string text );
		short IP2LineNumber( short iP );
		bool IsLinked( string fileName );
		void IWantANewSoftkeybarNow();
		bool Jump2Marker();
		bool Marker2Cursor();
		bool NewFile();
		/// <summary>
		/// The short overload opens with the edit mode alone. The longer one adds a cursorSatz and
		/// cursorColumn position and OpenModes flags.
		/// </summary>
		void OpenBuffer( string fullName, EditModes editMode );
		void OpenBuffer( string fullName, EditModes editMode, short cursorSatz, short cursorColumn, OpenModes mode );
		bool PrintFile( PrintFlags flags );
		/// <summary>
		/// PrintFiles takes the file names either as one string or as an array, and both forms
		/// return a short.
		/// </summary>
		short PrintFiles( string fileNames, PrintFlags flags );
		short PrintFiles( string[] fileNames, PrintFlags flags );
		bool RemoveSelection();
		bool ReplaceAll();
		bool ReplaceNext();
		bool SelectBuffer( string name );
		bool SelectBuffer( short number );
		short SetInstrPtr( short nr );
		bool SetMarker( bool showIt, short record );
		bool StartSelection( short line );
		void UnFoldAll( bool foldThem );
		void UnFoldAllParentsAndChilds( bool foldThem, bool foldChilds );
		bool FoldStateGlobal();
		/// <summary>
		/// These line methods use int numbers and counts, so they reach past the 32767 limit of the
		/// short members above.
		/// </summary>
		bool DeleteLines( int lineNumber, int numberOfLinesToDelete );
		bool ReplaceLines( int lineNumber, int numberOfLinesToReplace, string text );
		string GetLine( int lineNumber );
		string GetLines( int startLine, int nrOfLines );
		int GetLineCount();
		int GetStartOfSelection();
		int GetEndOfSelection();

		string FileName { get; }
	}

	/// <summary>
	/// Notifications of the editor.
	/// </summary>
	public enum Notify : int
	{
		/// <summary>
		/// Codes 1 to 13 report load, save, transfer and buffer outcomes, and the PDERR_ codes
		/// start at 4097 (0x1001).
		/// </summary>
		UPLOAD_OK				= 1,
		DOWNLOAD_OK				= 2,
		UPLOAD_FAIL				= 3,
		DOWNLOAD_FAIL			= 4,
		LOAD_OK					= 5,
		SAVE_OK					= 6,
		LOAD_FAIL				= 7,
		SAVE_FAIL				= 8,
		XDOWNLOAD_OK			= 9,
		XDOWNLOAD_FAIL			= 10,
		AUTOLOAD_COMPLETE		= 11,
		EDITMODE_DIFFERENT		= 12,
		BUFFER_FOR_DISPLAY		= 13,
		/// <summary>
		/// The PDERR_ values run from 0x1001 to 0x100C, which leaves a wide gap above 13 so they
		/// never collide with the outcome codes.
		/// </summary>
		PDERR_SETUPFAILURE		= 4097,
		PDERR_PARSEFAILURE		= 4098,
		PDERR_RETDEFFAILURE		= 4099,
		PDERR_LOADDRVFAILURE	= 4100,
		PDERR_GETDEVMODEFAIL	= 4101,
		PDERR_INITFAILURE		= 4102,
		PDERR_NODEVICES			= 4103,
		PDERR_NODEFAULTPRN		= 4104,
		PDERR_DNDMMISMATCH		= 4105,
		PDERR_CREATEICFAILURE	= 4106,
		PDERR_PRINTERNOTFOUND	= 4107,
		PDERR_DEFAULTDIFFERENT	= 4108
	}

	/// <summary>
	/// Modes for opening a buffer.
	/// </summary>
	[Flags]
	public enum OpenModes : int
	{
		/// <summary>
		/// These values repeat the low open bits of the Editor EditModes flags, from Read = 1 to
		/// AutoSelect = 1024.
		/// </summary>
		None		= 0,
		Read		= 1,
		Write		= 2,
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
		/// ReadWrite is 3 = Read | Write.
		/// </summary>
		ReadWrite	= 3
	}

	/// <summary>
	/// Print options.
	/// </summary>
	[Flags]
	public enum PrintFlags : int
	{
		/// <summary>
		/// Normal is 0, the absence of every flag. The selection bits 1 and 2 are separate from the
		/// DontAsk bits 16 and 32, so a choice and its no-prompt variant can be combined.
		/// </summary>
		Normal					= 0,
		SelectionOnly			= 1,
		AllLines				= 2,
		DontAskSelectionOnly	= 16,
		DontAskAllLines			= 32
	}
}
