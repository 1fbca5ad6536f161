using BelneVel.BrisaLio.ProjectManager;

namespace BelneVel.BrisaLio
{
    public partial class BrisaLioComponent
    {
        /// <summary>
        /// The "Save as" dialog, created on first use in the default project directory and kept for
        /// later saves, so it opens again in the directory chosen last.
        /// </summary>
        private SaveDialog SaveDialog
        {
            get
            {
                return saveDialog ?? (saveDialog = new SaveDialog(ObjectStore.Configuration.DefaultSolutionDirectory));
            }
        }
    }
}
