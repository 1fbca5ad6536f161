/*
 * Holds a process sequence and a selection manager for the process sequence editor, and raises
 * change notifications when either is replaced.
 */
using LanviTix.Properties.Editors.ProcessSequence.Models;
using LanviTix.Utils.Disposables;
using LanviTix.Utils.Selections;

namespace LanviTix.Properties.Editors.ProcessSequence.Data
{
    public class ProcessSequenceData : DisposableNotifyPropertyChanged, IProcessSequenceData
    {
        private IProcessSequence processSequence;
        private ISelectionManager selectionManager;

        public IProcessSequence ProcessSequence
        {
            // The first read creates a default ProcessSequence without raising a notification;
            // assigning null makes the next read create a fresh one.
            get => this.processSequence ?? (this.processSequence = new Models.ProcessSequence());
            set
            {
                this.processSequence = value;
                this.FirePropertyChanged(() => this.ProcessSequence);
            }
        }

        public ISelectionManager SelectionManager
        {
            // Lazily creates a SelectionManager the same way on first read or after null is
            // assigned.
            get => this.selectionManager ?? (this.selectionManager = new SelectionManager(false));
            set
            {
                this.selectionManager = value;
                this.FirePropertyChanged(() => this.SelectionManager);
            }
        }
    }
}
