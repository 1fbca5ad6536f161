/*
 * Acts as a view model for a soft-key popup menu. MenuItems holds one SoftKeyViewModel for each
 * added inline-form command, and IsMenuOpen reports its changes through PropertyChanged. Choosing
 * an item closes the menu and then runs the command on the current editor's technology provider,
 * if that provider has the command.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using BelneVel.Common.ApplicationServices.Interfaces.SoftKeyBar;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Technology;
using BelneVel.Technology.InlineFormHandling;

namespace LanviTix.TechnologyManager.Ilf.SoftKeys
{
    class SimSoftKeyMenu : INotifyPropertyChanged
    {
        private readonly ITechnologyHandlerManager technologyHandlerManager;
        private readonly IEditorEnvironment editorEnvironment;
        private bool isMenuOpen;

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<SoftKeyViewModel> MenuItems { get; } = new ObservableCollection<SoftKeyViewModel>();

        public SimSoftKeyMenu(ITechnologyHandlerManager technologyHandlerManager,
            IEditorEnvironment editorEnvironment)
        {
            this.technologyHandlerManager = technologyHandlerManager;
            this.editorEnvironment = editorEnvironment;
        }

        #region Tree

        public bool IsMenuOpen
        {
            get
            {
                return isMenuOpen;
            }
            set
            {
                // Only a real change is stored and reported.
                if (value == isMenuOpen)
                {
                    return;
                }

                isMenuOpen = value;
                RaisePropertyChanged();
            }
        }

        public void AddItem(InlineFormCommand childCommand, int index, ISoftkeyBar owner)
        {
            // Soft key numbers are one-based, so index 0 becomes key 1.
            var softKey = new SimSoftKey(index + 1, owner, technologyHandlerManager, editorEnvironment);
            softKey.Set(childCommand.Command, childCommand.DisplayName, true);
            // The second delegate is the can-execute check, and it always allows execution.
            MenuItems.Add(new SoftKeyViewModel(softKey, () =>
            {
                // The menu closes before the command lookup, even when the command turns out not
                // to exist.
                IsMenuOpen = false;
                // The handler is resolved at click time from the current editor's file path, not
                // when the item is added.
                var techHandler = technologyHandlerManager.GetTechnologyHandler(editorEnvironment.CurrentEditor.FilePath);

                var commandExecutor = techHandler.CurrentProvider;

                // With no provider, or no command of that name, the click does nothing.
                if (commandExecutor != null && commandExecutor.Commands.IsCommandExisting(childCommand.Command))
                {
                    commandExecutor.Commands[childCommand.Command].Execute();
                }
            }, () => true));
        }

        /// <summary>
        /// CallerMemberName fills in the caller's name, so a call from the IsMenuOpen setter
        /// reports "IsMenuOpen".
        /// </summary>
        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
