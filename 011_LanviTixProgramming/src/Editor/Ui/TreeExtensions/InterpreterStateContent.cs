/*
 * Computes the interpreter-state value shown beside a program-tree node for a routine or a
 * statement. Refresh turns the owner extension's interpreter state and program call stack into a
 * TreeInterpreterState and stores it in Value, with None stored as null. Main-routine nodes also
 * report program-wide states: NotExecuting when the owner's program is absent from the call stack,
 * Reset and End. Other routines and statements show nothing in those cases. Statements differ by
 * mode: while executing, only caller entries are marked, as active calls. In any other state the
 * current step shows Stop and callers show inactive calls. Collapsed expandable nodes also take
 * marks from steps inside their line span.
 */
using BelneVel.KrlController.Core;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Debugging;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.ProgrammingCore.Tree;
using TelveVo.Create3D;

namespace LanviTix.Programming.Editor.Ui.TreeExtensions
{
    internal class InterpreterStateContent : AdditionalNodeContent
    {
        /// <summary>
        /// Routine form: isMainRoutine switches to the main-routine rules, and Statement stays
        /// null.
        /// </summary>
        public InterpreterStateContent(IExtensibleNode node, IRoutine routine, bool isMainRoutine, InterpreterStateTreeExtension owner)
        {
            Statement = null;
            Node = node;
            Routine = routine;
            IsMainRoutine = isMainRoutine;
            Owner = owner;

            Refresh();
        }

        /// <summary>
        /// Statement form: Routine stays null, which sends GetCurrentStateValue to the statement
        /// rules.
        /// </summary>
        public InterpreterStateContent(IExtensibleNode node, IStatement statement, InterpreterStateTreeExtension owner)
        {
            Routine = null;
            IsMainRoutine = false;
            Node = node;
            Statement = statement;
            Owner = owner;

            Refresh();
        }

        public IStatement Statement { get; }

        public IExtensibleNode Node { get; }

        public IRoutine Routine { get; }

        public bool IsMainRoutine { get; }

        public InterpreterStateTreeExtension Owner { get; }

        public void Refresh()
        {
            var currentState = GetCurrentStateValue();
            Value = currentState == TreeInterpreterState.None ? null : currentState;
        }

        private TreeInterpreterState GetCurrentStateValue()
        {
            // Without a known state or a call stack, nothing is shown.
            if (!Owner.InterpreterState.HasValue || Owner.ProgramCallStack == null)
                return TreeInterpreterState.None;

            if (Routine != null)
                return IsMainRoutine ? GetStateForMainRoutine(Owner.InterpreterState.Value) : GetStateForRoutine(Owner.InterpreterState.Value);

            return GetStateForStatement(Owner.InterpreterState.Value);
        }

        private TreeInterpreterState GetStateForStatement(InterpreterState interpreterState)
        {
            // A statement only shows something while the owner's program is on the call stack and
            // the interpreter is neither reset nor ended.
            if (!Owner.IsProgramInCallStack || interpreterState == InterpreterState.Reset || interpreterState == InterpreterState.End)
                return TreeInterpreterState.None;

            return interpreterState == InterpreterState.Executing ? GetActiveInterpreterStateForStatement() : GetStoppedInterpreterStateForStatement();
        }

        private TreeInterpreterState GetActiveInterpreterStateForStatement()
        {
            // While executing, the statement itself on the stack and collapsed nodes that contain a
            // caller show an active call.
            if (IsStatementInCallStack())
                return TreeInterpreterState.ActiveCall;

            return !Node.IsExpanded && Node.IsExpandable ? (SpanStatementInCallStack() ? TreeInterpreterState.ActiveCall : TreeInterpreterState.None) : TreeInterpreterState.None;
        }

        private TreeInterpreterState GetStoppedInterpreterStateForStatement()
        {
            // The statement's own step wins over its being a caller, and both win over span
            // matches.
            if (IsStatementCurrentStep())
                return TreeInterpreterState.Stop;

            if (IsStatementInCallStack())
                return TreeInterpreterState.InactiveCall;

            if (!Node.IsExpanded && Node.IsExpandable)
            {
                if (SpanStatementCurrentStep())
                    return TreeInterpreterState.Stop;
                if (SpanStatementInCallStack())
                    return TreeInterpreterState.InactiveCall;
            }

            return TreeInterpreterState.None;
        }

        private bool IsStatementCurrentStep()
        {
            return Statement == Owner.ProgramCallStack.CurrentStep.Statement;
        }

        private bool SpanStatementCurrentStep()
        {
            var lineSpan = Statement.GetLineSpan();

            var currentStep = Owner.ProgramCallStack.CurrentStep;

            return currentStep.Program == Owner.Program && lineSpan.ContainsLine(currentStep.Line);
        }

        private bool IsStatementInCallStack()
        {
            var callStack = Owner.ProgramCallStack;
            if (callStack == null)
                return false;

            // The last entry is skipped, so only the entries before it count as callers.
            for (int i = 0; i < callStack.Count - 1; i++)
            {
                if (callStack[i].Statement == Statement)
                    return true;
            }

            return false;
        }

        private bool SpanStatementInCallStack()
        {
            var callStack = Owner.ProgramCallStack;
            if (callStack == null)
                return false;

            var lineSpan = Statement.GetLineSpan();
            for (int i = 0; i < callStack.Count - 1; i++)
            {
                var step = callStack[i];
                if (step.Program == Owner.Program && lineSpan.ContainsLine(step.Line))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Order matters: program-wide states come first and apply even to an expanded node. After
        /// that, an expanded main routine shows nothing, and a collapsed one shows Stop, then an
        /// active or inactive call.
        /// </summary>
        private TreeInterpreterState GetStateForMainRoutine(InterpreterState interpreterState)
        {
            if (!Owner.IsProgramInCallStack)
                return TreeInterpreterState.NotExecuting;
            if (interpreterState == InterpreterState.Reset)
                return TreeInterpreterState.Reset;
            if (interpreterState == InterpreterState.End)
                return TreeInterpreterState.End;

            if (Node.IsExpanded)
                return TreeInterpreterState.None;

            // Stop applies only while stopped and only when this program's last call-stack entry
            // lies in this routine.
            if (interpreterState == InterpreterState.Stop && IsRoutineNewestStepForThisProgram())
                return TreeInterpreterState.Stop;

            if (!IsRoutineInCallStack())
                return TreeInterpreterState.None;

            // Executing gives ActiveCall; any other remaining state gives InactiveCall.
            return interpreterState == InterpreterState.Executing ? TreeInterpreterState.ActiveCall : TreeInterpreterState.InactiveCall;
        }

        /// <summary>
        /// Same as the main-routine rules, except that the program-wide cases show nothing instead
        /// of their own state.
        /// </summary>
        private TreeInterpreterState GetStateForRoutine(InterpreterState interpreterState)
        {
            if (!Owner.IsProgramInCallStack || interpreterState == InterpreterState.Reset || interpreterState == InterpreterState.End)
                return TreeInterpreterState.None;

            if (Node.IsExpanded)
                return TreeInterpreterState.None;

            if (interpreterState == InterpreterState.Stop && IsRoutineNewestStepForThisProgram())
                return TreeInterpreterState.Stop;

            if (!IsRoutineInCallStack())
                return TreeInterpreterState.None;

            return interpreterState == InterpreterState.Executing ? TreeInterpreterState.ActiveCall : TreeInterpreterState.InactiveCall;
        }

        private bool IsRoutineNewestStepForThisProgram()
        {
            var callStack = Owner.ProgramCallStack;
            if (callStack == null)
                return false;

            // for routines it is enough to know in which program this routine was called
            // and this was saved in program call stack.
            for (int i = callStack.Count - 1; i >= 0; i--)
            {
                // Scanning from the end means only the last entry belonging to this program is
                // compared; unlike the caller checks, the final entry is included. Example: for
                // the stack A.main, B.sub, A.helper with owner program A, index 2 is found first,
                // so only helper matches.
                if (callStack[i].Program == Owner.Program)
                    return callStack[i].Routine == Routine;
            }

            return false;
        }

        private bool IsRoutineInCallStack()
        {
            var callStack = Owner.ProgramCallStack;
            if (callStack == null)
                return false;

            // Skips the last entry, as the other caller checks do.
            for (int i = 0; i < callStack.Count - 1; i++)
            {
                if (callStack[i].Routine == Routine)
                    return true;
            }

            return false;
        }
    }
}
