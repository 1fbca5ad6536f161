/*
 * Holds five editor state flags, all false at construction, and derives from them whether the
 * editor is blocked or actively working.
 */
namespace BelneVel.CatalogEditor
{
	internal class BasicEditorInfos
	{
		public BasicEditorInfos()
		{
			EditorVisible = false;
			SolutionLoaded = false;
			Initialized = false;
			HasFocus = false;
			Blocked = false;
		}
		public bool EditorVisible { get; internal set; }
		public bool SolutionLoaded { get; internal set; }
		public bool Initialized { get; internal set; }
		public bool HasFocus { get; internal set; }
		public bool Blocked { get; internal set; }

		public bool BlockedOrNoSolutionLoaded
		{
			get
			{
				return Blocked || SolutionLoaded == false;
			}
		}

		public bool Working
		{
			get
			{
				// Working needs all three: the editor is initialized, it has focus, and a solution
				// is loaded and not blocked.
				return Initialized && BlockedOrNoSolutionLoaded == false && HasFocus;
			}
		}
	}
}
