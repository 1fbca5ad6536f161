namespace LanviTix.Programming.PropertyEditor.ViewModels
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using LanviTix.Programming.Ui;
    using LanviTix.ProgrammingCore;
    using LanviTix.ProgrammingCore.Statements;
    using TelveVo.Create3D;

    /// <summary>
    /// Edits one routine parameter or local declaration. It must be disposed to detach from the
    /// declaration's invalidation event.
    /// </summary>
    public class FunctionParameterViewModel : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// The force refresh
        /// </summary>
        private readonly Action forceRefresh;

        /// <summary>
        /// The deleted
        /// </summary>
        private readonly Action<FunctionParameterViewModel> onDeleted;

        /// <summary>
        /// The disposed
        /// </summary>
        private bool disposed;

        /// <summary>
        /// The routine
        /// </summary>
        private readonly IRoutine routine;

        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionParameterViewModel"/> class.
        /// </summary>
        /// <param name="routine">The routine.</param>
        /// <param name="variableDeclaration">The variable declaration.</param>
        /// <param name="forceRefresh">Action to refresh</param>
        /// <param name="onDeleted">Action to be run after deleting.</param>
        /// <exception cref="ArgumentNullException">
        /// routine
        /// or
        /// variableDeclaration
        /// or
        /// forceRefresh
        /// or
        /// onDeleted
        /// </exception>
        public FunctionParameterViewModel(IRoutine routine, ILanviTixVariableDeclarationStatement variableDeclaration, Action forceRefresh, Action<FunctionParameterViewModel> onDeleted)
        {
            // Index is computed from the routine passed in here, while the move commands use
            // VariableDeclaration.Routine.
            this.routine = routine ?? throw new ArgumentNullException(nameof(routine));
            this.forceRefresh = forceRefresh ?? throw new ArgumentNullException(nameof(forceRefresh));
            this.onDeleted = onDeleted ?? throw new ArgumentNullException(nameof(onDeleted));

            this.VariableDeclaration = variableDeclaration ?? throw new ArgumentNullException(nameof(variableDeclaration));

            // Invalidation calls onDeleted, so the owner can remove and dispose this row.
            this.VariableDeclaration.ObjectInvalidated += this.OnDeclarationInvalidated;

            this.MoveUpCommand = new RelayCommand(o => this.MoveUp(), o => this.CanMoveUp());
            this.MoveDownCommand = new RelayCommand(o => this.MoveDown(), o => this.CanMoveDown());
        }

        /// <summary>
        /// Occurs when [property changed].
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gets the type of the data.
        /// </summary>
        /// <value>
        /// The type of the data.
        /// </value>
        public string DataType
        {
            get
            {
                return this.VariableDeclaration.DataType;
            }

            set
            {
                this.VariableDeclaration.DataType = value;
            }
        }

        /// <summary>
        /// Gets the index.
        /// </summary>
        /// <value>
        /// The index.
        /// </value>
        public string Index
        {
            get
            {
                var index = this.ComputeIndex();
                if (index < 0)
                {
                    // A declaration that is not a parameter, such as a local, shows an empty
                    // index.
                    return string.Empty;
                }

                return index.ToString();
            }
        }

        /// <summary>
        /// Gets the index of the parameter.
        /// </summary>
        /// <value>
        /// The index of the parameter.
        /// </value>
        public int ParameterIndex
        {
            get
            {
                return this.VariableDeclaration.ParameterIndex;
            }
        }

        /// <summary>
        /// Gets the move down command.
        /// </summary>
        /// <value>
        /// The move down command.
        /// </value>
        public RelayCommand MoveDownCommand { get; }

        /// <summary>
        /// Gets the move up command.
        /// </summary>
        /// <value>
        /// The move up command.
        /// </value>
        public RelayCommand MoveUpCommand { get; }

        /// <summary>
        /// Gets the variable declaration.
        /// </summary>
        /// <value>
        /// The variable declaration.
        /// </value>
        public ILanviTixVariableDeclarationStatement VariableDeclaration { get;  }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get
            {
                return this.VariableDeclaration.VariableName;
            }

            set
            {
                this.VariableDeclaration.VariableName = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of the parameter.
        /// </summary>
        /// <value>
        /// The type of the parameter.
        /// </value>
        public FunctionParameterType ParameterType
        {
            get
            {
                return this.VariableDeclaration.ParameterType;
            }

            set
            {
                this.VariableDeclaration.ParameterType = value;
                this.RaisePropertyChanged();
                // Changing between parameter and local alters ordering and indices of other rows,
                // so the whole list is refreshed.
                this.forceRefresh();
            }
        }

        /// <summary>
        /// Deletes this instance.
        /// </summary>
        public void Delete()
        {
            // Deleting invalidates the declaration, which reaches onDeleted through the
            // subscription.
            this.VariableDeclaration.ParentScope.DeleteStatement(this.VariableDeclaration);
        }

        /// <summary>
        /// Raises the property changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Called when the variable declaration is invalidated.
        /// </summary>
        private void OnDeclarationInvalidated(object sender, EventArgs e)
        {
            this.onDeleted(this);
        }

        /// <summary>
        /// Dispose unmanaged resources if disposing.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected virtual void Dispose(bool disposing)
        {
            // The handler is detached once only, and only on an explicit Dispose.
            if (!this.disposed && disposing)
            {
                this.VariableDeclaration.ObjectInvalidated -= this.OnDeclarationInvalidated;
            }

            this.disposed = true;
        }

        /// <summary>
        /// Determines whether this instance can move down.
        /// </summary>
        /// <returns>True if this instance can move down, false otherwise.</returns>
        private bool CanMoveDown()
        {
            // Locals have no parameter order, so they can never be moved.
            if (this.VariableDeclaration.ParameterType == FunctionParameterType.LOCAL)
            {
                return false;
            }

            var list = this.VariableDeclaration.Routine.GetParameterDeclarations().ToList();
            return list.IndexOf(this.VariableDeclaration) < list.Count - 1;
        }

        /// <summary>
        /// Determines whether this instance can move up.
        /// </summary>
        /// <returns>True if this instance can move up, false otherwise.</returns>
        private bool CanMoveUp()
        {
            if (this.VariableDeclaration.ParameterType == FunctionParameterType.LOCAL)
            {
                return false;
            }

            return this.VariableDeclaration.Routine.GetParameterDeclarations().ToList().IndexOf(this.VariableDeclaration) > 0;
        }

        private int ComputeIndex()
        {
            return this.routine.GetParameterDeclarations().ToList().IndexOf(this.VariableDeclaration);
        }

        /// <summary>
        /// Exchanges the items.
        /// </summary>
        /// <param name="first">The first.</param>
        /// <param name="second">The second.</param>
        private void ExchangeItems(ILanviTixVariableDeclarationStatement first, ILanviTixVariableDeclarationStatement second)
        {
            // Swaps ParameterIndex values, e.g. 2 and 3 become 3 and 2; the list order follows
            // from these indices, so a refresh is needed afterwards.
            var i = first.ParameterIndex;
            first.ParameterIndex = second.ParameterIndex;
            second.ParameterIndex = i;
            this.forceRefresh();
        }

        /// <summary>
        /// Moves this instance down.
        /// </summary>
        private void MoveDown()
        {
            var orderedStatements = this.VariableDeclaration.Routine.GetParameterDeclarations().ToList();
            int index = orderedStatements.IndexOf(this.VariableDeclaration);
            // Checked again at run time because the command may fire after the list has changed
            // since CanExecute.
            if (index < 0 || index >= orderedStatements.Count - 1)
            {
                return;
            }

            var toLowerItem = orderedStatements[index + 1];
            this.ExchangeItems(toLowerItem, this.VariableDeclaration);
        }

        /// <summary>
        /// Moves this instance up.
        /// </summary>
        private void MoveUp()
        {
            var orderedStatements = this.VariableDeclaration.Routine.GetParameterDeclarations().ToList();
            int index = orderedStatements.IndexOf(this.VariableDeclaration);
            if (index <= 0)
            {
                return;
            }

            var toUpperItem = orderedStatements[index - 1];
            this.ExchangeItems(toUpperItem, this.VariableDeclaration);
        }
    }
}
