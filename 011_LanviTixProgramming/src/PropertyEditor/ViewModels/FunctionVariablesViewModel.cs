/*
 * Keeps the list of child view models for a routine's variable declarations in step with the
 * routine by rebuilding it from the routine's declarations whenever a variable is added, a child
 * passes back the refresh callback, or the last item is deleted. Each rebuild assigns a new
 * collection, so `Items` raises a change notification, and only then disposes the children of the
 * previous set. `HasVariables` is recomputed only on a rebuild. Deletions reported by a child are
 * handled on the dispatcher passed to the constructor.
 */
namespace LanviTix.Programming.PropertyEditor.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Input;
    using System.Windows.Threading;
    using LanviTix.Programming.Statements.Commands;
    using LanviTix.Programming.Ui;
    using LanviTix.ProgrammingCore;
    using LanviTix.ProgrammingCore.Statements;
    using TelveVo.Create3D;
    
    internal class FunctionVariablesViewModel : INotifyPropertyChanged, IDisposable
    {
        private readonly Dispatcher dispatcher;
        private readonly RelayCommand addCommand;

        private bool disposed;
        private ObservableCollection<FunctionParameterViewModel> items;
        private bool hasVariables;

        public FunctionVariablesViewModel(IRoutine routine, Dispatcher dispatcher)
        {
            this.Routine = routine;
            this.dispatcher = dispatcher;
            // The command parameter is ignored; executing the command always adds one by-value
            // variable.
            this.addCommand = new RelayCommand(_ => {
                this.Add();
            });
            // Fills `Items` and `HasVariables` before any binding reads them; without this call
            // `Items` stays null until the first add.
            this.RefreshItems();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public ICommand AddCommand
        {
            get
            {
                return this.addCommand;
            }
        }

        public IRoutine Routine { get; }

        public ObservableCollection<FunctionParameterViewModel> Items
        {
            get
            {
                return this.items;
            }

            private set
            {
                // `RefreshItems` always builds a new collection, so this guard only skips the
                // notification when the same instance is assigned again.
                if (Equals(value, this.items))
                    return;
                this.items = value;
                this.OnPropertyChanged("Items");
            }
        }

        public bool HasVariables
        {
            get
            {
                return this.hasVariables;
            }

            private set
            {
                if (value == this.hasVariables)
                    return;
                this.hasVariables = value;
                this.OnPropertyChanged("HasVariables");
            }
        }
        
        protected virtual void Dispose(bool disposing)
        {
            // Children are disposed and the list emptied only on the first call that comes from
            // `Dispose()`; `disposed` is set even when nothing was cleaned up.
            if (!this.disposed & disposing && this.Items != null)
            {
                foreach (var item in this.Items)
                    item.Dispose();
                this.Items.Clear();
            }

            this.disposed = true;
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void Add()
        {
            // The new declaration goes into the routine; it reaches `Items` only because the next
            // line queries the routine again, not by being appended here.
            var cmd = CreateVariableDeclarationStatementCommand.CreateDeclaration(this.Routine);
            cmd.ParameterType = FunctionParameterType.ByValue;
            this.RefreshItems();
        }

        private void RefreshItems()
        {
            var old = this.Items;
            // The new set is bound before the old children are disposed, so the view never shows
            // disposed items.
            this.Items = new ObservableCollection<FunctionParameterViewModel>(
                this.CreateParameterViewModels());
            this.HasVariables = this.Items.Count > 0;

            if (old != null)
            {
                foreach (var item in old)
                    item.Dispose();
                old.Clear();
            }
        }

        private IEnumerable<FunctionParameterViewModel> CreateParameterViewModels()
        {
            foreach (var d in this.Routine.GetVariableDeclarations(false))
            {
                // Each child receives `RefreshItems` and `OnParamterDeleted` as callbacks, so a
                // child can start a rebuild or report its own removal.
                yield return new FunctionParameterViewModel(this.Routine, d, this.RefreshItems, this.OnParamterDeleted);
            }
        }

        private void OnParamterDeleted(FunctionParameterViewModel obj)
        {
            // `Invoke` runs the body synchronously on the dispatcher's thread, so the collection
            // is changed on the thread that owns it.
            this.dispatcher.Invoke(() =>
            {
                if (this.Items.Contains(obj))
                {
                    this.Items.Remove(obj);
                }

                // The child is disposed even when it is no longer in `Items`, for example when it
                // belonged to a set that a rebuild already replaced.
                obj.Dispose();

                // Removing an item does not update `HasVariables`, so an empty list forces a
                // rebuild; for example, deleting the only variable leaves a count of 0, the
                // routine is queried again, and `HasVariables` becomes false if it now returns no
                // declarations.
                if (this.Items.Count == 0)
                {
                    this.RefreshItems();
                }
            });
        }
    }
}
