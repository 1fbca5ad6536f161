/*
 * Adds an empty routine with a free name of the form MethodN, either to the simulation program
 * that holds the active scope or, when the KRL view is active, as a DEF/END block appended to the
 * end of the active KRL file through the editor's refactoring manager. CanExecute and Execute
 * branch on the same IsKrlViewActive flag, so the check always matches the branch that runs. The
 * constructor subscribes to four context and simulation events whose handlers only raise
 * CanExecuteChanged so the UI can re-query, and Dispose(bool) removes those subscriptions. Name
 * selection gathers existing names into a case-insensitive set and counts upward from Method1.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Krl;
using BelneVel.Krl2.Contracts;
using LanviTix.ProgrammingCore;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Properties;
using TelveVo.Create3D;

namespace LanviTix.Programming.Statements.Commands
{
    /// <summary>
    /// A command to create and insert an <see cref="IRoutine"/>.
    /// </summary>
    [Export(typeof(IStatementCommand))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CreateRoutineCommand
        : IStatementContextCommand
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
        public CreateRoutineCommand([Import] IProgrammingContext programmingContext, ISimulationControl simulationControl)
        {
            this.programmingContext = programmingContext;
            this.simulationControl = simulationControl;

            // These subscriptions keep this instance reachable from the context and simulation
            // objects until Dispose removes them, so every instance, including ones made by
            // CreateForContext, should be disposed.
            programmingContext.IsKrlViewActiveChanged += OnIsKrlViewActiveChanged;
            programmingContext.StatementTeachContext.Changed += OnActiveStatementChanged;
            programmingContext.KrlTeachContext.Changed += OnKrlTeachContextChange;
            simulationControl.SimulationStateChanged += OnSimulationStateChanged;
            GroupDescriptions = new[]
            {
                new GroupDescription("Functions", 0)
            };
        }

        /// <inheritdoc />
        public event EventHandler CanExecuteChanged;

        /// <inheritdoc />
        public event EventHandler OnExecuted;

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc />
        public IStatementContextCommand CreateForContext(IProgrammingContext context)
        {
            // The new instance subscribes to the events of the given context but shares this
            // instance's simulation control; the imported Application property is not carried over
            // and stays null unless something sets it.
            return new CreateRoutineCommand(context, simulationControl);
        }

        /// <inheritdoc />
        public string Identifier => "CreateRoutineCommand";

        /// <inheritdoc />
        public string DisplayName => Resources.CreateFunctionCommand;

        /// <inheritdoc />
        public string Description => Resources.CreateFunctionCommandToolTip;

        /// <inheritdoc />
        public GroupDescription[] GroupDescriptions { get; }

        /// <inheritdoc />
        public string IconName => IconNames.FunctionIcon;

        /// <inheritdoc />
        public bool CanExecute()
        {
            // While the simulation is in the Start state the command is never executable, in
            // either view.
            if (simulationControl.SimulationState == SimulationState.Start)
                return false;

            // In the simulation view an active scope is enough here; CreateSimRoutine still does
            // nothing if walking up from that scope finds no routine or the routine has no
            // program.
            if (!programmingContext.IsKrlViewActive)
                return programmingContext.StatementTeachContext.ActiveScope != null;

            // In the KRL view the teach context must be synchronized with the module and a source
            // file must be selected; the null checks on the editor and module happen later in
            // CreateKrlFunction.
            return programmingContext.KrlTeachContext.IsSynchronizedWithKrlModule
                   && programmingContext.KrlTeachContext.IsKrlSourceFileSelected();
        }

        /// <inheritdoc />
        public void Execute()
        {
            if (!programmingContext.IsKrlViewActive)
            {
                CreateSimRoutine();
                return;
            }

            CreateKrlFunction();
        }

        /// <summary>
        /// The application instance to which the command belongs to.
        /// </summary>
        [Import]
        public IApplication Application { get; set; }

        /// <summary>
        /// Disposes the object.
        /// </summary>
        /// <param name="disposing">
        /// Pass <c>true</c> to dispose the object.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // The handlers are removed only on the first call with disposing true; the flag is set
            // on every call, so any later call does nothing.
            if (!disposed && disposing)
            {
                programmingContext.IsKrlViewActiveChanged -= OnIsKrlViewActiveChanged;
                programmingContext.StatementTeachContext.Changed -= OnActiveStatementChanged;
                programmingContext.KrlTeachContext.Changed -= OnKrlTeachContextChange;
                simulationControl.SimulationStateChanged -= OnSimulationStateChanged;
            }

            disposed = true;
        }

        /// <summary>
        /// Raises the <see cref="OnExecuted"/> event.
        /// </summary>
        protected void RaiseOnExecuted()
        {
            OnExecuted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Includes the main routine's name as well as the other routines' names, so the new
        /// routine never takes the main routine's name.
        /// </summary>
        private static string GetFreeRoutineName(IProgram program)
        {
            HashSet<string> existingNames =
                new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);

            if (program.MainRoutine != null)
            {
                existingNames.Add(program.MainRoutine.Name);
            }

            foreach (IRoutine routine in program.Routines)
            {
                if (!existingNames.Contains(routine.Name))
                {
                    existingNames.Add(routine.Name);
                }
            }

            return GetFreeRoutineName(existingNames);
        }

        /// <summary>
        /// Uses the function names found in the module's source file; there is no separate
        /// main-routine case here.
        /// </summary>
        private static string GetFreeRoutineName(IKrlModule module)
        {
            HashSet<string> existingNames =
                new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);

            foreach (IKrlFunction function in module.SourceFile.GetFunctions())
            {
                if (!existingNames.Contains(function.Name))
                {
                    existingNames.Add(function.Name);
                }
            }

            return GetFreeRoutineName(existingNames);
        }

        /// <summary>
        /// Matching uses the comparer of the set that is passed in, which is case-insensitive for
        /// both callers. Example: with {"method1", "Method2"}, Method1 matches "method1" and
        /// Method2 is taken, so the result is Method3.
        /// </summary>
        private static string GetFreeRoutineName(
            ICollection<string> existingNames)
        {
            int defaultRoutineIndex = 1;
            string name = $"Method{defaultRoutineIndex}";

            while (existingNames.Contains(name))
            {
                defaultRoutineIndex++;
                name = $"Method{defaultRoutineIndex}";
            }

            return name;
        }

        /// <summary>
        /// Walks up from the active scope: a statement moves to its ParentScope, any other scope
        /// moves to its ParentStatement if that is also a scope; returns null when the chain ends
        /// before reaching a routine.
        /// </summary>
        private static IRoutine GetRoutine(IStatementTeachContext teachContext)
        {
            IStatementScope scope = teachContext.ActiveScope;
            while (scope != null)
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
                    scope = scope.ParentStatement as IStatementScope;
                }
            }

            return null;
        }

        /// <summary>
        /// Document line numbers start at 1, so LineCount addresses the last line; a line that is
        /// only whitespace counts as empty.
        /// </summary>
        private static bool IsLastLineEmpty(KrlEditor krlEditor)
        {
            return string.IsNullOrWhiteSpace(
                krlEditor.Document.GetText(
                    krlEditor.Document.GetLineByNumber(krlEditor.Document.LineCount)));
        }

        private void CreateSimRoutine()
        {
            IRoutine routine = GetRoutine(programmingContext.StatementTeachContext);
            IProgram program = routine?.Program;

            if (routine == null || program == null)
                return;

            IRoutine newRoutine =  program.AddRoutine(GetFreeRoutineName(program));
            // The new routine is added with a null return type.
            newRoutine.SetReturnType(null);
            // Application is imported and may be null, so the layout is marked modified only when
            // it is set.
            Application?.SetLayoutModified();
            RaiseOnExecuted();
        }

        private void CreateKrlFunction()
        {
            IKrlTeachContext krlTeachContext = programmingContext.KrlTeachContext;

            if (krlTeachContext.ActiveEditor == null
                || krlTeachContext.KrlModule == null)
            {
                return;
            }

            IRefactoringManager refManager =
                krlTeachContext.ActiveEditor?.GetService<IRefactoringManager>();

            if (refManager == null)
                return;

            string newRoutineName = GetFreeRoutineName(krlTeachContext.KrlModule);

            // When the file already ends in a blank line, one line break is enough to start DEF on
            // a new line; otherwise two are used so that a blank line separates it from the
            // previous content. Example: a file ending in "END" gets "\r\n\r\nDEF
            // Method1()\r\nEND".
            string insertedText = IsLastLineEmpty(krlTeachContext.ActiveEditor)
                ? $"\r\nDEF {newRoutineName}()\r\nEND"
                : $"\r\n\r\nDEF {newRoutineName}()\r\nEND";

            // The text is appended after the last line of the active editor's document, addressed
            // by its line count, in the active KRL file.
            AppendTextChange change = new AppendTextChange(
                krlTeachContext.GetActiveKrlFile(),
                krlTeachContext.ActiveEditor.Document.LineCount,
                insertedText);

            refManager.MakeChange(change);

            RaiseOnExecuted();
        }

        private void OnActiveStatementChanged(object sender, EventArgs e)
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnIsKrlViewActiveChanged(object sender, EventArgs e)
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnSimulationStateChanged(object sender, SimulationStateChangedEventArgs e)
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnKrlTeachContextChange(object sender, EventArgs e)
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Both fields are set once in the constructor and reused by CreateForContext and by the
        /// event subscribe and unsubscribe pairs.
        /// </summary>
        private readonly IProgrammingContext programmingContext;
        private readonly ISimulationControl simulationControl;
        private bool disposed;
    }
}
