/*
 * Base model for process sequence elements that holds an observable list of UI actions, which is
 * either empty or filled from another element.
 */
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using LanviTix.Utils.Disposables;
using TelveVo.UX.Shared;

namespace LanviTix.Properties.Editors.ProcessSequence.Models
{
    public class ProcessSequenceElement : DisposableNotifyPropertyChanged, IProcessSequenceElement
    {
        private ObservableCollection<IActionItem> uiActions;

        protected ProcessSequenceElement()
        {
            this.Init();
        }

        /// <summary>
        /// The copy gets its own collection but holds the same IActionItem instances as the source.
        /// </summary>
        protected ProcessSequenceElement(IProcessSequenceElement origElement, bool copyRecursively)
        {
            this.Init(origElement);
        }

        public ObservableCollection<IActionItem> UiActions
        {
            get => this.uiActions;
            set
            {
                this.uiActions = value;
                this.FirePropertyChanged(() => this.UiActions);
            }
        }

        private void Init()
        {
            // Assigning through the property raises a change notification for UiActions.
            this.UiActions = new ObservableCollection<IActionItem>();
        }

        private void Init(IProcessSequenceElement origElement)
        {
            this.Init();
            if (origElement == null)
            {
                return;
            }

            // The source's UiActions must be non-null, or the loop throws.
            foreach (var actionItem in origElement.UiActions)
            {
                this.UiActions.Add(actionItem);
            }
        }
    }
}
