/*
 * Creates a signal declaration statement and groups declarations together instead of placing them
 * at the cursor. In a simulation program the base class inserts it at the index from
 * GetInsertionIndex: just after the last signal declaration in the enclosing routine, or at the
 * start when there is none. In the KRL view it inserts a fixed SIGNAL line at the selected
 * function's line through the refactoring manager, once CanExecuteKrlCreate has confirmed that a
 * function and a statement are selected and that the file is writable.
 */
using System.ComponentModel.Composition;
using System.Linq;
using LanviTix.ProgrammingCore;
using BelneVel.Editors.Common.Refactoring;
using LanviTix.Programming.Statements.Commands.Krl;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Properties;
using TelveVo.Create3D;

namespace LanviTix.Programming.Statements.Commands
{
    /// <summary>
    /// A command to create an <see cref="SignalDeclarationStatement"/> and 
    /// insert it into the sim program.
    /// </summary>
    [Export(typeof(IStatementCommand))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [CommandLocation("LogicVariables", 100)]
    public class CreateSignalDeclarationStatementCommand
        : CreateStatementCommand<SignalDeclarationStatement>, IStatementContextCommand
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="programmingContext">
        /// An instance of <see cref="IProgrammingContext"/>.
        /// </param>
        /// <param name="simulationControl">
        /// An instance of <see cref="ISimulationControl"/>.
        /// </param>
        [ImportingConstructor]
        public CreateSignalDeclarationStatementCommand(
            IProgrammingContext programmingContext,
            ISimulationControl simulationControl
        ) : base(
            programmingContext,
            simulationControl,
            "CreateSignalDeclarationStatementCommand",
            Resources.SignalDeclarationDisplayName,
            null,
            IconNames.SignalDeclarationStatementIcon)
        {
        }

        /// <summary>
        /// Creates an instance of  <see cref="CreateSignalDeclarationStatementCommand"/>
        /// for the specified programming environment.
        /// </summary>
        /// <param name="context">
        /// An instance of <see cref="IProgrammingContext"/>.  
        /// This parameter cannot be null.
        /// </param>
        /// <returns>
        /// The command instance for the specified environment.
        /// </returns>
        public IStatementContextCommand CreateForContext(IProgrammingContext context)
        {
            return new CreateSignalDeclarationStatementCommand(
                context, 
                SimulationControl);
        }

        /// <inheritdoc />
        protected override int GetInsertionIndex(IStatementTeachContext teachContext)
        {
            // The position of the active statement is ignored; only the enclosing scope's existing
            // declarations decide the index.
            var scope = GetScope(teachContext);
            return GetDeclarationInsertionIndex(scope);
        }

        /// <inheritdoc/>
        protected override bool CanExecuteKrlCreate()
        {
            IKrlTeachContext krlTeachContext = ProgrammingEnvironment.KrlTeachContext;
            // CreateAndInsertKrlStatement reads the selected function's line without a null check,
            // so this check on the selected function must stay in place.
            return krlTeachContext.IsSynchronizedWithKrlModule
                && !krlTeachContext.IsKrlReadOnly
                && krlTeachContext.GetSelectedFunction() != null
                && krlTeachContext.GetSelectedStatement() != null;
        }

        /// <inheritdoc/>
        protected override bool IsKrlCreationSupported()
        {
            return true;
        }

        /// <inheritdoc/>
        protected override void CreateAndInsertKrlStatement()
        {
            // The line comes from the selected function, not the selected statement, so the
            // declaration is placed relative to the function's header line.
            int functionLine = KrlTeachContext.GetSelectedFunction().Line;

            string insertedText = $"SIGNAL MySignal $IN[1] TO $IN[2]";

            KrlTeachContext.GetRefactoringManager().MakeChange(
                new InsertLineChange(
                    KrlTeachContext.ActiveEditor.FilePath, 
                    functionLine,
                    insertedText,
                    true));
        }

        /// <summary>
        /// Example: with statements [Signal, Signal, Move], the last declaration is at index 1, so
        /// the result is 2; with no declarations the result is 0, the start of the scope.
        /// </summary>
        private static int GetDeclarationInsertionIndex(IStatementScope scope)
        {
            var lastDeclaration = scope.Statements
                .LastOrDefault(s => s is SignalDeclarationStatement);

            if (lastDeclaration != null)
            {
                return scope.Statements.IndexOf(lastDeclaration) + 1;
            }

            return 0;
        }

        /// <summary>
        /// Walks from the active scope through statement parents to the enclosing routine. If it
        /// reaches a scope that is neither a routine nor a statement, or the chain runs out, it
        /// returns the active scope itself, so declarations then go into that scope.
        /// </summary>
        private IStatementScope GetScope(IStatementTeachContext teachContext)
        {
            IStatementScope scope = teachContext.ActiveScope;
            do
            {
                if (scope is IRoutine routine)
                {
                    return routine;
                }

                if (scope is IStatement statement)
                {
                    scope = statement.ParentScope;
                }
                else
                {
                    return teachContext.ActiveScope;
                }
            } while (scope != null);

            return teachContext.ActiveScope;
        }
    }
}
