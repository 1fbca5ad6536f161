using System;
using System.Collections.ObjectModel;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Windows;

namespace BelneVel.Debugging
{
    /// <summary>
    /// One debugger in the debug window: its current position and its call stack, updated when the debugger's position changes.
    /// </summary>
    public class DebuggerViewModel : NotifyPropertyChanged
    {
        private InterpreterPositionViewModel positionViewModel;

        public DebuggerViewModel([NotNull] IDebugger debugger)
        {
            this.Debugger = debugger ?? throw new ArgumentNullException(nameof(debugger));
            this.CallStack = new ObservableCollection<InterpreterPositionViewModel>();
            this.Debugger.PositionChanged += this.OnPositionChanged;
            this.UpdatePosition();
        }

        /// <summary>
        /// Gets the debugger.
        /// </summary>
        public IDebugger Debugger { get; }

        /// <summary>
        /// Gets the name shown for the debugger.
        /// </summary>
        public string DisplayName => this.Debugger.DisplayName;

        /// <summary>
        /// Gets the current position of the debugger, or null when it has none.
        /// </summary>
        public InterpreterPositionViewModel PositionViewModel
        {
            get => this.positionViewModel;
            private set
            {
                this.positionViewModel = value;
                this.FirePropertyChanged(() => this.PositionViewModel);
            }
        }

        /// <summary>
        /// Gets the call stack of the debugger, the innermost position first.
        /// </summary>
        public ObservableCollection<InterpreterPositionViewModel> CallStack { get; }

        /// <summary>
        /// Determines whether this view model shows the given debugger.
        /// </summary>
        public bool HasDebugger(IDebugger debugger)
        {
            return ReferenceEquals(this.Debugger, debugger);
        }

        private void OnPositionChanged(object sender, EventArgs e)
        {
            this.UpdatePosition();
        }

        private void UpdatePosition()
        {
            var position = this.Debugger.Position;
            this.PositionViewModel = position == null ? null : new InterpreterPositionViewModel(position, 0);
            this.CallStack.Clear();
            var stack = this.Debugger.CallStack;
            if (stack == null)
            {
                return;
            }

            int index = 0;
            foreach (var entry in stack.ToArray())
            {
                this.CallStack.Add(new InterpreterPositionViewModel(entry, index++));
            }
        }
    }
}
