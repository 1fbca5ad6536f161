/*
 * Holds the text, controller type and version filter values, and the localized show-all text that
 * turns a filter off.
 */
namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.Dialogs.SaveAsDialog
{
    public class CellsFilter
    {
        public string TextFilter { get; set; }

        public string ControllerTypeFilter { get; set; }

        public string VersionText { get; set; }

        public string LocalizedShowAllText { get; set; }
    }
}
