/*
 * Colours a program-tree node for a statement or routine by where the robot interpreter is.
 * Refresh derives a HighlightStyle from the owner extension's interpreter state and program call
 * stack. SetBrushes then maps that style to foreground, background, border and selected brushes
 * from the owner's current resources. Only the Stop and Executing states highlight anything. The
 * motion step and the current step get main-run and advance-run colours, and call-stack entries
 * other than the last get the call colour. Collapsed expandable nodes also react to steps inside
 * their line span. Both constructors call Refresh at once, so the owner must be non-null with its
 * resources available.
 */
using System;
using BelneVel.KrlController.Core;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.ProgrammingCore.Tree;
using TelveVo.Create3D;

namespace LanviTix.Programming.Editor.Ui.TreeExtensions
{
    internal class InterpreterStateBrushOverride : NodeBrushOverride
    {
        /// <summary>
        /// Statement form: Routine stays null, which makes GetHighlightStyle apply the statement
        /// rules.
        /// </summary>
        public InterpreterStateBrushOverride(IStatement statement, IExtensibleNode node, InterpreterStateTreeExtension owner)
        {
            Statement = statement;
            Node = node;
            Owner = owner;

            Refresh();
        }

        /// <summary>
        /// Routine form: Statement stays null and the routine rules apply.
        /// </summary>
        public InterpreterStateBrushOverride(IRoutine routine, IExtensibleNode node, InterpreterStateTreeExtension owner)
        {
            Routine = routine;
            Node = node;
            Owner = owner;

            Refresh();
        }

        public IRoutine Routine { get; }

        public IStatement Statement { get; }

        public IExtensibleNode Node { get; }

        public InterpreterStateTreeExtension Owner { get; }

        /// <summary>
        /// Nothing is cached: each call recomputes the style from the owner's present state and the
        /// node's expansion, then overwrites all four brushes.
        /// </summary>
        public void Refresh()
        {
            SetBrushes(this.GetHighlightStyle());
        }

        private HighlightStyle GetHighlightStyle()
        {
            // Without a known interpreter state or a call stack, every brush is cleared.
            if (!Owner.InterpreterState.HasValue || Owner.ProgramCallStack == null)
                return HighlightStyle.None;

            switch (Owner.InterpreterState.Value)
            {
            case InterpreterState.Stop:
            case InterpreterState.Executing:
                return Routine == null ? GetHighlightStyleForStatement() : GetHighlightStyleForRoutine();
            // Any other interpreter state clears the highlight.
            default:
                return HighlightStyle.None;
            }
        }

        /// <summary>
        /// Checks run in priority order, and the statement's own step beats being a caller. Only a
        /// collapsed, expandable node goes on to look at steps inside its line span, first the
        /// current and motion steps, then callers. For example, a collapsed block whose body holds
        /// the motion step gets MainRun.
        /// </summary>
        private HighlightStyle GetHighlightStyleForStatement()
        {
            if (IsStatementCurrentStep(out var style))
                return style;

            if (IsStatementInCallStack())
                return HighlightStyle.Call;

            if (Node.IsExpanded || !Node.IsExpandable)
                return HighlightStyle.None;

            if (SpanStatementCurrentStep(out style))
                return style;

            return SpanStatementInCallStack() ? HighlightStyle.Call : HighlightStyle.None;
        }

        private bool IsStatementCurrentStep(out HighlightStyle style)
        {
            bool currentStep = Statement == Owner.ProgramCallStack.CurrentStep?.Statement;
            bool motionStep = Statement == Owner.ProgramCallStack.MotionStep?.Statement;

            // The motion step is the main run pointer and the current step the advance run
            // pointer. When both are on this statement the combined style wins, then motion, then
            // current.
            if (currentStep && motionStep)
            {
                style = HighlightStyle.MainAndAdvanceRun;
                return true;
            }

            if (motionStep)
            {
                style = HighlightStyle.MainRun;
                return true;
            }

            if (currentStep)
            {
                style = HighlightStyle.AdvanceRun;
                return true;
            }

            style = HighlightStyle.None;
            return false;
        }

        private bool SpanStatementCurrentStep(out HighlightStyle style)
        {
            var lineSpan = Statement.GetLineSpan();

            var currentStep = Owner.ProgramCallStack.CurrentStep;
            var motionStep = Owner.ProgramCallStack.MotionStep;

            // A step counts only if it belongs to the owner's program, since line numbers from
            // another program do not refer to this statement's span.
            bool currentStepInSpan = currentStep != null && currentStep.Program == Owner.Program && lineSpan.ContainsLine(currentStep.Line);
            bool motionStepInSpan = motionStep != null && motionStep.Program == Owner.Program && lineSpan.ContainsLine(motionStep.Line);

            if (currentStepInSpan && motionStepInSpan)
            {
                style = HighlightStyle.MainAndAdvanceRun;
                return true;
            }

            if (motionStepInSpan)
            {
                style = HighlightStyle.MainRun;
                return true;
            }

            if (currentStepInSpan)
            {
                style = HighlightStyle.AdvanceRun;
                return true;
            }

            style = HighlightStyle.None;
            return false;
        }

        private bool IsStatementInCallStack()
        {
            var callStack = Owner.ProgramCallStack;
            if (callStack == null)
                return false;

            // The last entry is skipped, so a three-entry stack checks indexes 0 and 1, and a
            // stack with zero or one entries never matches.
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
        /// A routine node is only highlighted while collapsed; the routine of the current or motion
        /// step wins over a caller entry.
        /// </summary>
        private HighlightStyle GetHighlightStyleForRoutine()
        {
            if (Node.IsExpanded)
                return HighlightStyle.None;

            if (IsRoutineCurrentStep(out var style))
                return style;

            return IsRoutineInCallStack() ? HighlightStyle.Call : HighlightStyle.None;
        }

        private bool IsRoutineCurrentStep(out HighlightStyle style)
        {
            bool currentStep = Routine == Owner.ProgramCallStack.CurrentStep.Routine;
            bool motionStep = Routine == Owner.ProgramCallStack.MotionStep.Routine;

            if (currentStep && motionStep)
            {
                style = HighlightStyle.MainAndAdvanceRun;
                return true;
            }

            if (motionStep)
            {
                style = HighlightStyle.MainRun;
                return true;
            }

            if (currentStep)
            {
                style = HighlightStyle.AdvanceRun;
                return true;
            }

            style = HighlightStyle.None;
            return false;
        }

        private bool IsRoutineInCallStack()
        {
            var callStack = Owner.ProgramCallStack;
            if (callStack == null)
                return false;

            for (int i = 0; i < callStack.Count - 1; i++)
            {
                if (callStack[i].Routine == Routine)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// None clears all four brushes; Call leaves the foreground unset and paints the rest with
        /// the call-pointer brush. The combined style paints background and selection as main run
        /// but the border as advance run, so both pointers stay visible on one node.
        /// </summary>
        private void SetBrushes(HighlightStyle style)
        {
            var resources = this.Owner.CurrentResources;

            switch (style)
            {
            case HighlightStyle.None:
                Foreground = null;
                Background = null;
                Border = null;
                Selected = null;
                break;

            case HighlightStyle.Call:
                Foreground = null;
                Background = resources.CallPointerBrush;
                Border = resources.CallPointerBrush;
                Selected = resources.CallPointerBrush;
                break;

            case HighlightStyle.MainRun:
                Foreground = resources.HighlightForegroundBrush;
                Background = resources.ProgramRunPointerBrush;
                Border = resources.ProgramRunPointerBrush;
                Selected = resources.ProgramRunPointerBrush;
                break;

            case HighlightStyle.AdvanceRun:
                Foreground = resources.HighlightForegroundBrush;
                Background = resources.AdvanceRunPointerBrush;
                Border = resources.AdvanceRunPointerBrush;
                Selected = resources.AdvanceRunPointerBrush;
                break;

            case HighlightStyle.MainAndAdvanceRun:
                Foreground = resources.HighlightForegroundBrush;
                Background = resources.ProgramRunPointerBrush;
                Border = resources.AdvanceRunPointerBrush;
                Selected = resources.ProgramRunPointerBrush;
                break;

            default:
                throw new ArgumentOutOfRangeException(nameof(style), style, null);
            }
        }

        /// <summary>
        /// Outcome of the highlight rules; only SetBrushes turns it into brushes.
        /// </summary>
        private enum HighlightStyle
        {
            None,
            Call,
            MainRun,
            AdvanceRun,
            MainAndAdvanceRun
        }
    }
}
