/*
 * Declares the file handler contract: four events with their own handler delegates, an
 * editor-active flag, a tree ratio, selection retrieval and two refresh calls. It also declares
 * ModulProcs, the numbered procedure codes.
 */
namespace BelneVel.PlugIn.FileHandler
{
	public delegate void AfterMPEventHandler( object sender, AfterMPEventArgs ea );
	public delegate void DoMPEventHandler( object sender, DoMPEventArgs ea );
	public delegate void EditFileEventHandler( object sender, EditFileEventArgs ea );
	public delegate void UserFunctionEventHandler( object sender, UserFunctionEventArgs ea );

	public interface IFileHandler
	{
		event AfterMPEventHandler AfterMP;
		event DoMPEventHandler DoMP;
		event EditFileEventHandler EditFile;
		event UserFunctionEventHandler UserFunction;

		bool EditorActive { get; set; }
		short TreeRatio { get; set; }

		string GetSelection( bool bRecursive, bool bExploded );
		void RefreshConfig();
		void RefreshDirectory();
	}

	/// <summary>
	/// Module procedures of the file handler.
	/// </summary>
	public enum ModulProcs : int
	{
		/// <summary>
		/// Codes 0 to 5 are dialog answers, and the rest are grouped by tens. The 10s create,
		/// delete and rename; the 20s open and edit; the 30s save and restore; 39 to 42 select and
		/// run; the 50s are clipboard actions; the 60s, 70 and 80s are further tools.
		/// </summary>
		Cancel			= 0,
		Yes				= 1,
		CancelAll		= 2,
		YesAll			= 3,
		No				= 4,
		NoAll			= 5,
		NewFile_Folder	= 10,
		Delete			= 11,
		Rename			= 12,
		OpenFileFolder	= 20,
		EditDAT			= 21,
		EditERR			= 22,
		Save			= 30,
		Restore			= 31,
		SaveAll			= 32,
		RestoreAll		= 33,
		SelectPopup		= 39,
		Select			= 40,
		SelectWithParam	= 41,
		Run				= 42,
		Cut				= 50,
		Copy			= 51,
		Paste			= 52,
		Duplicate		= 53,
		SelectAll		= 60,
		Diff			= 61,
		Format			= 62,
		FileFilter		= 70,
		Attrib			= 80,
		RefreshConfig	= 81,
		ResizeWindows	= 82,
		/// <summary>
		/// UserFunctionN has the value 89 + N; for example, UserFunction4 is 93, and UserFunction10
		/// at 99 ends the range.
		/// </summary>
		UserFunction1	= 90,
		UserFunction2	= 91,
		UserFunction3	= 92,
		UserFunction4	= 93,
		UserFunction5	= 94,
		UserFunction6	= 95,
		UserFunction7	= 96,
		UserFunction8	= 97,
		UserFunction9	= 98,
		UserFunction10	= 99
	}
}
