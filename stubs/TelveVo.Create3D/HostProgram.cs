// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelveVo.Create3D
{
    /// <summary>
    /// The host's robot program: a main routine, further routines and the program's positions, held by an executor.
    /// </summary>
    public class HostProgram : HostPropertyContainer, IProgram
    {
        private readonly List<IRoutine> routines = new List<IRoutine>();

        private readonly List<IPositionFrame> positions = new List<IPositionFrame>();

        public HostProgram(string name, IExecutor executor = null)
        {
            this.Name = name;
            this.Executor = executor;
            this.MainRoutine = new HostRoutine(this, name);
        }

        public event EventHandler<RoutineAddedEventArgs> RoutineAdded;

        public event EventHandler<RoutineRemovingEventArgs> RoutineRemoving;

        public event EventHandler<PositionFrameAddedEventArgs> PositionAdded;

        public event EventHandler<PositionFrameRemovingEventArgs> PositionRemoving;

        public string Name { get; set; }

        public bool IsPublic { get; set; }

        public bool IsSystem { get; set; }

        public bool IsPositionsLockedToWorld { get; set; }

        public IExecutor Executor { get; }

        public IRoutine MainRoutine { get; }

        public IList<IRoutine> Routines => this.routines.AsReadOnly();

        public IList<IPositionFrame> Positions => this.positions.AsReadOnly();

        public IRoutine AddRoutine(string name)
        {
            var routine = new HostRoutine(this, name);
            this.routines.Add(routine);
            this.RoutineAdded?.Invoke(this, new RoutineAddedEventArgs(routine));
            return routine;
        }

        public void RemoveRoutine(IRoutine routine)
        {
            if (!this.routines.Contains(routine))
            {
                return;
            }

            this.RoutineRemoving?.Invoke(this, new RoutineRemovingEventArgs(routine));
            routine.Clear();
            this.routines.Remove(routine);
        }

        /// <summary>The program's positions are the host's 3D frames; a plain program makes none.</summary>
        public IPositionFrame CreatePosition(string name)
        {
            throw new NotSupportedException("Positions are frames of the host's 3D world, which is not here.");
        }

        public IPositionFrame GetOrCreatePosition(string name)
        {
            return this.positions.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)) ?? this.CreatePosition(name);
        }

        public void DeletePosition(IPositionFrame position)
        {
            if (!this.positions.Contains(position))
            {
                return;
            }

            this.PositionRemoving?.Invoke(this, new PositionFrameRemovingEventArgs(position));
            this.positions.Remove(position);
        }

        public void ClearPositions()
        {
            foreach (IPositionFrame position in this.positions.ToArray())
            {
                this.DeletePosition(position);
            }
        }

        public IEnumerable<IStatement> GetAllStatements()
        {
            return new[] { this.MainRoutine }.Concat(this.routines).SelectMany(r => Walk(r.Statements));
        }

        private static IEnumerable<IStatement> Walk(IEnumerable<IStatement> statements)
        {
            foreach (IStatement statement in statements)
            {
                yield return statement;
                if (statement is IStatementScope scope)
                {
                    foreach (IStatement child in Walk(scope.Statements))
                    {
                        yield return child;
                    }
                }
            }
        }
    }
}
