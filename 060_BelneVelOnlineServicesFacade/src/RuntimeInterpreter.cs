/*
 * Keeps a change-notifying mirror of one program interpreter and sends commands for it to a
 * runtime manager. The constructor and Update copy a ProgramInformation snapshot into the
 * properties. Each setter stores a value and raises PropertyChanged only when the value really
 * differs. The State setter also raises StateChanged with the old and new state. Commands such as
 * Start, Stop, Deselect, Reset, SetLine and Attach forward to the runtime manager with the current
 * Interpreter value, so that value must have come from a snapshot before commands reach the right
 * interpreter. Stop and Deselect then poll through Refresh until the expected state shows up or
 * the retry limit is reached.
 */
using BelneVel.Contracts;
using BelneVel.Contracts.RuntimeManager;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;

namespace BelneVel.OnlineServicesFacade
{
    /// <summary>
    /// Exposes two notification paths: PropertyChanged for any property, and the narrower
    /// StateChanged for State alone. UpdateCompleted marks the end of a whole snapshot.
    /// </summary>
    public class RuntimeInterpreter : IRuntimeInterpreter, INotifyPropertyChanged
    {
        #region Field
        /// <summary>
        /// Every command method except Refresh and Select checks this for null first and throws
        /// InvalidOperationException.
        /// </summary>
        private readonly RuntimeManagerFacade runtimeManager;
        /// <summary>
        /// Compared element by element, not by reference, so a new list with the same items counts
        /// as unchanged.
        /// </summary>
        private IList<CallStackItem> callStack;
        private LinePragma dryRunLine;
        private bool instructionExecuted;
        private InterpreterType interpreter;
        private bool isAttached;
        private LinePragma line;
        private ProModes mode;
        private LinePragma moveLine;
        private PathStates pathState;
        private string pointName;
        private string selectedProgram;
        private ProStates state;
        #endregion

        #region Constructors
        /// <summary>
        /// Update dereferences programInformation, so a null snapshot throws NullReferenceException
        /// here. No handler can be subscribed yet, so the change events raised during construction
        /// reach nobody.
        /// </summary>
        internal RuntimeInterpreter(RuntimeManagerFacade runtimeManager, ProgramInformation programInformation)
        {
            this.runtimeManager = runtimeManager;

            Update(programInformation);
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised only from the State setter, and only when the new value differs from the stored
        /// one.
        /// </summary>
        public event EventHandler<RuntimeInterpreterStateChangedEventArgs> StateChanged;

        /// <summary>
        /// Occurs when all properties are updated.
        /// </summary>
        public event EventHandler UpdateCompleted;

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Properties
        public ProStates State
        {
            get { return state; }
            // The field is written before both events fire, so handlers that read State already
            // see the new value.
            private set
            {
                if (state == value)
                    return;

                // Captured before the overwrite, because StateChanged needs both the old and the
                // new state.
                var previouseState = state;

                state = value;
                FirePropertyChanged(() => State);
                FireStateChanged(previouseState, state);
            }
        }

        /// <summary>
        /// Starts this instance.
        /// </summary>
        /// <exception cref="InvalidOperationException"></exception>
        public void Start()
        {
            if (runtimeManager == null)
                throw new InvalidOperationException("No runtime manager specified!");

            runtimeManager.Start(Interpreter);
        }

        /// <summary>
        /// Stops this instance.
        /// </summary>
        /// <exception cref="InvalidOperationException"></exception>
        public void Stop()
        {
            if (runtimeManager == null)
                throw new InvalidOperationException("No runtime manager specified!");

            runtimeManager.Stop(Interpreter);
            // Returns once State is no longer Active, or after the retry limit in
            // WaitForInterpreter, even if the interpreter is still active.
            WaitForInterpreter(() => State != ProStates.Active);
        }

        /// <summary>
        /// Deselects this instance.
        /// </summary>
        /// <exception cref="InvalidOperationException"></exception>
        public void Deselect()
        {
            if (runtimeManager == null)
                throw new InvalidOperationException("No runtime manager specified!");

            runtimeManager.Deselect(Interpreter);
            // Waits until State reaches Inactive, with the same retry limit as Stop.
            WaitForInterpreter(() => State == ProStates.Inactive);
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        /// <exception cref="InvalidOperationException"></exception>
        public void Reset()
        {
            if (runtimeManager == null)
                throw new InvalidOperationException("No runtime manager specified!");

            runtimeManager.Reset(Interpreter);
        }

        public IList<CallStackItem> CallStack
        {
            get { return callStack; }
            set
            {
                // When the contents match, the old list instance is kept and the new one is
                // discarded.
                if (IsEqual(callStack, value))
                    return;

                callStack = value;
                FirePropertyChanged(() => CallStack);
            }
        }

        public LinePragma DryRunLine
        {
            get { return dryRunLine; }
            set
            {
                // Uses value equality on Line and File, so an equal but new LinePragma instance
                // leaves the stored one in place.
                if (IsEqual(dryRunLine, value))
                    return;
                dryRunLine = value;
                FirePropertyChanged(() => DryRunLine);
            }
        }

        public bool InstructionExecuted
        {
            get { return instructionExecuted; }
            set
            {
                if (instructionExecuted == value)
                    return;
                instructionExecuted = value;
                FirePropertyChanged(() => InstructionExecuted);
            }
        }

        /// <summary>
        /// The setter is public, unlike most others here. Changing it redirects every later command
        /// to another interpreter.
        /// </summary>
        public InterpreterType Interpreter
        {
            get { return interpreter; }
            set
            {
                if (interpreter == value)
                    return;
                interpreter = value;
                FirePropertyChanged(() => Interpreter);
            }
        }

        public bool IsAttached
        {
            get { return isAttached; }
            private set
            {
                if (isAttached == value)
                    return;
                isAttached = value;
                FirePropertyChanged(() => IsAttached);
            }
        }

        public LinePragma Line
        {
            get { return line; }
            private set
            {
                if (IsEqual(line, value))
                    return;
                line = value;
                FirePropertyChanged(() => Line);
            }
        }

        public ProModes Mode
        {
            get { return mode; }
            private set
            {
                if (mode == value)
                    return;
                mode = value;
                FirePropertyChanged(() => Mode);
            }
        }

        public LinePragma MoveLine
        {
            get { return moveLine; }
            private set
            {
                if (IsEqual(moveLine, value))
                    return;
                moveLine = value;
                FirePropertyChanged(() => MoveLine);
            }
        }

        public PathStates PathState
        {
            get { return pathState; }
            private set
            {
                if (pathState == value)
                    return;
                pathState = value;
                FirePropertyChanged(() => PathState);
            }
        }

        public string PointName
        {
            get { return pointName; }
            private set
            {
                if (pointName == value)
                    return;
                pointName = value;
                FirePropertyChanged(() => PointName);
            }
        }

        public string SelectedProgram
        {
            get { return selectedProgram; }
            private set
            {
                if (selectedProgram == value)
                    return;
                selectedProgram = value;
                FirePropertyChanged(() => SelectedProgram);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Attaches the specified instance.
        /// </summary>
        /// <exception cref="InvalidOperationException"></exception>
        public void Attach(bool includeProgramPointerUpdates)
        {
            if (runtimeManager == null)
                throw new InvalidOperationException("No runtime manager specified!");

            runtimeManager.Attach(interpreter, includeProgramPointerUpdates);
            // Set only after the runtime manager call returns, so if that call throws, IsAttached
            // keeps its previous value.
            IsAttached = true;
        }

        /// <summary>
        /// Detaches the specified instance.
        /// </summary>
        /// <exception cref="InvalidOperationException"></exception>
        public void Detach()
        {
            if (runtimeManager == null)
                throw new InvalidOperationException("No runtime manager specified!");

            runtimeManager.Detach(interpreter);
            IsAttached = false;
        }

        /// <summary>
        /// Gets the linked files.
        /// </summary>
        /// <exception cref="InvalidOperationException"></exception>
        public IList<string> GetLinkedFiles()
        {
            if (runtimeManager == null)
                throw new InvalidOperationException("No runtime manager specified!");

            // The list comes straight from the runtime manager for the current Interpreter.
            return runtimeManager.GetLinkList(Interpreter);
        }

        /// <summary>
        /// Refreshes the specified instance.
        /// </summary>
        public void Refresh()
        {
            // WaitForInterpreter calls this on every pass before it re-checks its condition. The
            // return value of GetInterpreter is not used here.
            runtimeManager.GetInterpreter(this.Interpreter);
        }

        /// <summary>
        /// Selects the specified program.
        /// </summary>
        /// <param name="path">Program.</param>
        public void Select(string path)
        {
            // Unlike the other commands, this call does not pass Interpreter. It forwards the path
            // with an empty second argument and false.
            runtimeManager.Select(path, string.Empty, false);
        }

        /// <summary>
        /// Sets the line.
        /// </summary>
        /// <param name="lineNumber">The line number.</param>
        /// <exception cref="InvalidOperationException"></exception>
        public void SetLine(int lineNumber)
        {
            if (runtimeManager == null)
                throw new InvalidOperationException("No runtime manager specified!");

            runtimeManager.SetLine(Interpreter, lineNumber);
        }

        /// <summary>
        /// Sets the mode.
        /// </summary>
        /// <param name="mode">The mode.</param>
        /// <exception cref="InvalidOperationException"></exception>
        public void SetProgramMode(ProModes mode)
        {
            if (runtimeManager == null)
                throw new InvalidOperationException("No runtime manager specified!");

            runtimeManager.SetProgramMode(Interpreter, mode);
        }

        /// <summary>
        /// Accepts a lambda whose body is a member access, or a member access wrapped in a unary
        /// node such as a conversion. Any other body shape fails the cast with
        /// InvalidCastException.
        /// </summary>
        private static MemberInfo GetMemberInfo(LambdaExpression expression)
        {
            MemberExpression member;

            UnaryExpression unaryExpression = expression.Body as UnaryExpression;
            if (unaryExpression != null)
                member = (MemberExpression)unaryExpression.Operand;
            else
                member = (MemberExpression)expression.Body;

            return member.Member;
        }

        /// <summary>
        /// Two nulls are equal, and one null is not. Lists of different length are unequal before
        /// any item is looked at.
        /// </summary>
        private static bool IsEqual(ICollection<CallStackItem> lst1, IList<CallStackItem> lst2)
        {
            if (lst1 == null && lst2 == null)
                return true;

            if (lst1 == null)
                return false;

            if (lst2 == null)
                return false;

            if (lst1.Count != lst2.Count)
                return false;

            // Compares items position by position: [A, B] against [A, C] finds a mismatch at index
            // 1 and returns false. [A, B] against [B, A] is also unequal, because order matters.
            return !lst1.Where((t, i) => !IsEqual(t, lst2[i])).Any();
        }

        /// <summary>
        /// Only Interrupt, Line and Visible decide equality. Any other data on CallStackItem is
        /// ignored, so a change limited to other data raises no PropertyChanged.
        /// </summary>
        private static bool IsEqual(CallStackItem item1, CallStackItem item2)
        {
            if (item1 == null && item2 == null)
                return true;

            if (item1 == null)
                return false;

            if (item2 == null)
                return false;

            if (item1.Interrupt != item2.Interrupt)
                return false;

            if (item1.Line != item2.Line)
                return false;

            if (item1.Visible != item2.Visible)
                return false;

            return true;
        }

        private static bool IsEqual(LinePragma item1, LinePragma item2)
        {
            if (item1 == null && item2 == null)
                return true;

            if (item1 == null)
                return false;

            if (item2 == null)
                return false;

            if (item1.Line != item2.Line)
                return false;

            if (item1.File != item2.File)
                return false;

            return true;
        }

        private void FirePropertyChanged(string propertyName)
        {
            // Reads the handler once for the null test and again for the call, unlike
            // FireStateChanged, which uses the null-conditional call.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Turns the lambda into the property's name, so () =&gt; Line raises PropertyChanged for
        /// "Line".
        /// </summary>
        private void FirePropertyChanged<TProperty>(Expression<Func<TProperty>> property)
        {
            FirePropertyChanged(GetMemberInfo(property).Name);
        }

        /// <summary>
        /// Raises the instance state changed event.
        /// </summary>
        private void FireStateChanged(ProStates previousState, ProStates currentState)
        {
            StateChanged?.Invoke(this, new RuntimeInterpreterStateChangedEventArgs(previousState, currentState));
        }
        /// <summary>
        /// Raises the <see cref="UpdateCompleted" /> event.
        /// </summary>
        protected virtual void RaiseUpdateCompleted()
        {
            // Called once per Update, after every property has been assigned.
            if (UpdateCompleted != null)
                UpdateCompleted(this, EventArgs.Empty);
        }

        /// <summary>
        /// Waits for interpreter.
        /// </summary>
        /// <param name="waitUntil">The wait until.</param>
        private void WaitForInterpreter(Func<bool> waitUntil)
        {
            // Counts passes. On each pass it refreshes and then tests the condition. If the
            // condition holds on pass 3, run becomes false and the loop ends after three Refresh
            // calls.
            int i = 0;
            var run = true;

            while (run)
            {
                i++;
                this.Refresh();
                if (waitUntil())
                    run = false;

                // If the condition never holds, pass 11 makes i equal to 11, which exceeds 10. The
                // method then returns after eleven Refresh calls, with no delay between them.
                if (i > 10)
                    return;
            }
        }
        #endregion

        #region Update
        /// <summary>
        /// Updates the specified program information.
        /// </summary>
        /// <param name="programInformation">The program information.</param>
        internal void Update(ProgramInformation programInformation)
        {
            // Every assignment goes through a property setter, so only properties whose values
            // actually changed raise PropertyChanged.
            this.CallStack = programInformation.CallStack;
            this.DryRunLine = programInformation.DryRunLine;
            this.InstructionExecuted = programInformation.InstructionExecuted;
            this.Interpreter = programInformation.Interpreter;
            this.Line = programInformation.Line;
            this.Mode = programInformation.Mode;
            this.MoveLine = programInformation.MoveLine;
            this.DryRunLine = programInformation.DryRunLine;
            this.PathState = programInformation.PathState;
            this.PointName = programInformation.PointName;
            this.SelectedProgram = programInformation.SelectedProgram;
            // Assigned last, so StateChanged handlers see the other properties of the same
            // snapshot already updated.
            this.State = programInformation.State;
            // Fires even when no property changed, so subscribers learn that a snapshot was
            // processed.
            this.RaiseUpdateCompleted();
        }
        #endregion

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // The 300 is only the builder's starting capacity, and longer output still grows it.
            var sb = new StringBuilder("ProgramInformation:\n\r", 300);

            sb.Append("Type: ").AppendLine(Interpreter.ToString());
            // When Line is null, AppendLine(null) writes just the line terminator after the label.
            sb.Append("Line: ").AppendLine(Line?.ToString());
            if (CallStack != null && CallStack.Count > 0)
            {
                sb.AppendLine("CallStack:");
                foreach (var item in CallStack)
                {
                    sb.AppendLine(item.ToString());
                }
                sb.AppendLine();
            }
            // MoveLine, DryRunLine, PathState and PointName are written only when MoveLine is
            // non-null, so the DryRunLine label is skipped without it.
            if (MoveLine != null)
            {
                sb.Append("MoveLine: ").AppendLine(MoveLine.ToString());
                sb.Append("DryRunLine: ").AppendLine(DryRunLine?.ToString());
                sb.Append("PathState: ").AppendLine(PathState.ToString());
                sb.Append("PointName: ").AppendLine(PointName);
            }
            sb.Append("InstructionExecuted: ").AppendLine(InstructionExecuted.ToString());
            sb.Append("Mode: ").AppendLine(Mode.ToString());
            sb.Append("State: ").AppendLine(State.ToString());
            sb.Append("SelectedProgram: ").AppendLine(SelectedProgram);

            return sb.ToString();
        }

    }
}
