/*
 * Shows a routine as a scope node in the statement tree, labelled with the routine's name and its
 * parameter signatures, such as "Pick( A, B )". At construction it creates a program-wide observer
 * and subscribes to it. The four handlers share one filter: when a variable declaration statement
 * is added, moved, changed or removed, they raise a change notice for Description, so the label is
 * computed again. DisconnectSource disposes the observer and unhooks the handlers before the base
 * teardown runs.
 */
using System.Linq;
using System.Text;

using TelveVo.Create3D;
using TelveVo.UX.Shared;

using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Programs.Observer;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Programming.Editor.Ui.Controls;
using LanviTix.Programming.Icons;

namespace LanviTix.Programming.Editor.Ui.Nodes
{
    internal class RoutineTreeNode : ScopeTreeNode
    {
        #region Constructor

        /// <summary>
        /// The base constructor is told to expand by default only when this routine is the
        /// program's main routine; a cached expanded state for the scope still takes precedence.
        /// </summary>
        public RoutineTreeNode(IRoutine routine, StatementTree ownerTree)
            : base(routine, routine.Program.MainRoutine == routine, ownerTree)
        {
            Routine = routine;
            // The observer is created here, not in ConnectSource, so it watches the program from
            // construction until DisconnectSource disposes it.
            AttachToStatementsEvents();
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Every read rebuilds the label through ComputeName, so nothing is cached. Assigning
        /// throws NotSupportedException, so callers must never set it.
        /// </summary>
        public override string Description
        {
            get => ComputeName();

            set => throw new System.NotSupportedException();
        }

        public override string Icon => IconNames.MethodStatementIcon;

        public IRoutine Routine { get; }

        /// <summary>
        /// While the owning tree is read-only, every drop is refused; otherwise the base class
        /// decides.
        /// </summary>
        public override bool CanAcceptData(System.Windows.IDataObject data, int position = -1)
        {
            return !Owner.IsReadOnly && base.CanAcceptData(data, position);
        }

        public override void DisconnectSource()
        {
            // The observer is disposed first, and then all four handlers are detached from it,
            // before the base disconnect runs.
            _observer.Dispose();
            _observer.StatementPropertyChanged -= OnStatementPropertyChanged;
            _observer.StatementAdded -= OnStatementAdded;
            _observer.StatementMoved -= OnStatementMoved;
            _observer.StatementRemoved -= OnStatementRemoved;

            base.DisconnectSource();
        }

        #endregion Public Methods

        #region Private Methods

        private void AppendParameter(StringBuilder builder)
        {
            // Each parameter declaration becomes its signature string, and the strings are joined
            // with ", ". With no parameters the join is empty, so the label reads "Name(  )".
            var parametersString = Routine.GetParameterDeclarations().Select(x => x.ToSignatureString());
            builder.Append(string.Join(", ", parametersString));
        }

        private void AttachToStatementsEvents()
        {
            _observer = new ProgramObserver(Routine.Program);
            _observer.StatementPropertyChanged += OnStatementPropertyChanged;
            _observer.StatementAdded += OnStatementAdded;
            _observer.StatementMoved += OnStatementMoved;
            _observer.StatementRemoved += OnStatementRemoved;
        }

        /// <summary>
        /// An invalid routine gets an empty label, and its name and parameters are not read. For a
        /// routine "Pick" whose parameter signatures are "A" and "B", the builder produces "Pick" +
        /// "( " + "A, B" + " )" = "Pick( A, B )".
        /// </summary>
        private string ComputeName()
        {
            if (!Routine.IsValid)
            {
                return string.Empty;
            }

            var builder = new StringBuilder();
            builder.Append(Routine.Name);

            builder.Append("( ");
            AppendParameter(builder);
            builder.Append(" )");
            return builder.ToString();
        }

        /// <summary>
        /// Statements of any other kind are ignored. Only variable declarations trigger a refresh
        /// of Description.
        /// </summary>
        private void OnStatementAdded(object sender, StatementAddedEventArgs e)
        {
            if (e.Statement is not ILanviTixVariableDeclarationStatement)
            {
                return;
            }

            NotifyOfPropertyChange(nameof(Description));
        }

        private void OnStatementMoved(object sender, StatementMovedEventArgs e)
        {
            if (e.Statement is not ILanviTixVariableDeclarationStatement)
            {
                return;
            }

            NotifyOfPropertyChange(nameof(Description));
        }

        private void OnStatementPropertyChanged(object sender, StatementPropertyChangedEventArgs e)
        {
            if (e.Statement is not ILanviTixVariableDeclarationStatement)
            {
                return;
            }

            NotifyOfPropertyChange(nameof(Description));
        }

        private void OnStatementRemoved(object sender, StatementRemovedEventArgs e)
        {
            if (e.Statement is not ILanviTixVariableDeclarationStatement)
            {
                return;
            }

            NotifyOfPropertyChange(nameof(Description));
        }

        #endregion Private Methods

        #region Members

        /// <summary>
        /// This field is set in AttachToStatementsEvents during construction and is disposed in
        /// DisconnectSource.
        /// </summary>
        private ProgramObserver _observer;

        #endregion Members
    }
}
