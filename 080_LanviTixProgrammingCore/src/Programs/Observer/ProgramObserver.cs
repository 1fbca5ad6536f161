/*
 * Watches one program: its own properties, its routines and its positions. Each routine gets a
 * StatementsObserver and each position a PositionObserver, kept in dictionaries. The constructor
 * fills them from the program's current contents, and the program's add and remove events keep
 * them up to date. Events from these child observers and from the program are raised again with
 * this object as sender, so ExecutorProgramsObserver subscribes once per program. Dispose detaches
 * from the program and tears down every child observer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Programs.Observer
{
	public class ProgramObserver : IDisposable
	{
		private readonly PropertyMonitor propertiesObserver;
		/// <summary>
		/// Registering a routine already present throws ArgumentException from Dictionary.Add, so
		/// MainRoutine must not also appear in Routines.
		/// </summary>
		private readonly Dictionary<IRoutine, StatementsObserver> observedRoutines;
		private readonly Dictionary<IPositionFrame, PositionObserver> observedPositions;
		private bool disposed;
		
		public ProgramObserver(IProgram program)
		{
			Program = program;
			Program.ObjectInvalidated += OnProgramInvalidated;
			Program.RoutineAdded += OnRoutineAdded;
			Program.RoutineRemoving += OnRoutineRemoving;
			Program.PositionAdded += OnPositionAdded;
			Program.PositionRemoving += OnPositionRemoving;
			propertiesObserver = new PropertyMonitor(program);
			propertiesObserver.PropertyChanged += OnPropertyChanged;
			observedRoutines = new Dictionary<IRoutine, StatementsObserver>();
			// MainRoutine is optional; when present it is observed before the other routines.
			if (program.MainRoutine != null)
			{
				RegisterRoutine(program.MainRoutine);
			}
			
			foreach (var routine in program.Routines)
			{
				RegisterRoutine(routine);
			}
			observedPositions = new Dictionary<IPositionFrame, PositionObserver>();
			foreach (var position in Program.Positions)
			{
				RegisterPosition(position);
			}
		}

		public event EventHandler<RoutineAddedEventArgs> RoutineAdded;
		public event EventHandler<RoutineRemovingEventArgs> RoutineRemoving;
		public event EventHandler<StatementAddedEventArgs> StatementAdded;
		public event EventHandler<StatementRemovingEventArgs> StatementRemoving;
		public event EventHandler<StatementRemovedEventArgs> StatementRemoved;
		public event EventHandler<StatementMovedEventArgs> StatementMoved;
		public event EventHandler<StatementScopePropertyChangedEventArgs> StatementScopePropertyChanged;
		public event EventHandler<StatementPropertyChangedEventArgs> StatementPropertyChanged;
		public event EventHandler<StatementPositionChangedEventArgs> StatementPositionChanged;
		public event EventHandler<ProgramPropertyChangedEventArgs> ProgramPropertyChanged;
		public event EventHandler<ProgramEventArgs> ProgramObjectInvalidated;
		public event EventHandler<PositionChangedEventArgs> PositionChanged;

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public IProgram Program { get; }

		/// <summary>
		/// A live view of the map's values, so it reflects later registrations and removals;
		/// enumerating it while routines are added or removed throws.
		/// </summary>
		public IEnumerable<StatementsObserver> ObservedRoutines => observedRoutines.Values;
		public StatementsObserver GetStatementsObserver(IStatementScope scope)
		{
			return GetStatementsObserver(scope, ObservedRoutines);
		}
		
		public override string ToString()
		{
			return "ProgramObserver: " + Program?.Name;
		}
		protected virtual void Dispose(bool disposing)
		{
			if (!disposed & disposing)
			{
				Program.ObjectInvalidated -= OnProgramInvalidated;
				Program.RoutineAdded -= OnRoutineAdded;				
				Program.RoutineRemoving -= OnRoutineRemoving;
				Program.PositionAdded -= OnPositionAdded;
				Program.PositionRemoving -= OnPositionRemoving;
				propertiesObserver.PropertyChanged -= OnPropertyChanged;
				propertiesObserver.Dispose();
				// Key snapshots are taken because the unregister methods remove entries, and
				// changing a Dictionary while enumerating it throws.
				foreach (var routine in observedRoutines.Keys.ToArray())
				{
					UnregisterRoutine(routine);
				}
				foreach (var position in observedPositions.Keys.ToArray())
				{
					UnregisterPosition(position);
				}
			}
			disposed = true;
		}
		
		/// <summary>
		/// Depth-first search. Each routine observer's Scope is compared with object.Equals, which
		/// is null-safe, and then its ChildScopes are searched recursively before the next routine
		/// is tried. For a scope two levels inside the second routine, the first routine's whole
		/// tree is searched, then the second routine, its child and finally the grandchild, which
		/// is returned. Returns null when nothing matches.
		/// </summary>
		private static StatementsObserver GetStatementsObserver(IStatementScope scope, IEnumerable<StatementsObserver> observers)
		{
			foreach (var observer in observers)
			{
				if (Equals(observer.Scope,scope))
				{
					return observer;
				}
				var childObserver = GetStatementsObserver(scope, observer.ChildScopes);
				if (childObserver != null)
				{
					return childObserver;
				}
			}
			return null;
		}


		private void RegisterRoutine(IRoutine routine)
		{
			var observer = new StatementsObserver(this, routine);
			observer.StatementMoved += OnStatementMoved;
			observer.StatementAdded += OnStatementAdded;
			observer.StatementRemoving += OnStatementRemoving;
			observer.StatementRemoved += OnStatementRemoved;
			observer.StatementPropertyChanged += OnStatementPropertyChanged;
			observer.StatementPositionChanged += OnStatementPositionChanged;
			observer.StatementScopePropertyChanged += OnStatementScopePropertyChanged;
			observedRoutines.Add(routine, observer);
		}

		private void UnregisterRoutine(IRoutine routine)
		{
			if (!observedRoutines.TryGetValue(routine, out var observer))
			{
				return;
			}
			observer.StatementMoved -= OnStatementMoved;
			observer.StatementAdded -= OnStatementAdded;
			observer.StatementRemoving -= OnStatementRemoving;
			observer.StatementRemoved -= OnStatementRemoved;
			observer.StatementPropertyChanged -= OnStatementPropertyChanged;
			observer.StatementPositionChanged -= OnStatementPositionChanged;
			observer.StatementScopePropertyChanged -= OnStatementScopePropertyChanged;
			observedRoutines.Remove(routine);
			observer.Dispose();
		}

		/// <summary>
		/// The observer is stored before subscribing; UnregisterPosition reverses this by
		/// unsubscribing, disposing and removing.
		/// </summary>
		private void RegisterPosition(IPositionFrame positionFrame)
		{
			var positionObserver = new PositionObserver(positionFrame);
			observedPositions.Add(positionFrame, positionObserver);
			positionObserver.Changed += OnPositionChanged;
		}

		private void UnregisterPosition(IPositionFrame positionFrame)
		{
			if (!observedPositions.TryGetValue(positionFrame, out var positionObserver))
			{
				return;
			}
			positionObserver.Changed -= OnPositionChanged;
			positionObserver.Dispose();
			observedPositions.Remove(positionFrame);
		}

		/// <summary>
		/// The Invalidated change is forwarded first; then the observer, which has already disposed
		/// itself, is dropped from the map.
		/// </summary>
		private void OnPositionChanged(object sender, PositionChangedEventArgs e)
		{
			PositionChanged?.Invoke(this, e);
			if (e.ChangeType == PositionChangeType.Invalidated)
			{
				UnregisterPosition(e.PositionFrame);
			}
		}

		/// <summary>
		/// The routine is observed before Added is raised, so handlers find its statements observer
		/// and their changes to it are reported.
		/// </summary>
		private void OnRoutineAdded(object sender, RoutineAddedEventArgs e)
		{
			RegisterRoutine(e.Routine);
			RoutineAdded?.Invoke(this, e);
		}

		/// <summary>
		/// Removing is raised while the routine is still observed, so handlers can still reach its
		/// StatementsObserver through GetStatementsObserver; the observer is dropped afterwards.
		/// </summary>
		private void OnRoutineRemoving(object sender, RoutineRemovingEventArgs e)
		{
			RoutineRemoving?.Invoke(this, e);
			UnregisterRoutine(e.Routine);
		}

		private void OnStatementScopePropertyChanged(object sender, StatementScopePropertyChangedEventArgs e)
		{
			StatementScopePropertyChanged?.Invoke(this, e);
		}

		private void OnStatementPropertyChanged(object sender, StatementPropertyChangedEventArgs e)
		{
			StatementPropertyChanged?.Invoke(this, e);
		}

		private void OnStatementPositionChanged(object sender, StatementPositionChangedEventArgs e)
		{
			StatementPositionChanged?.Invoke(this, e);
		}

		private void OnStatementRemoving(object sender, StatementRemovingEventArgs e)
		{
			StatementRemoving?.Invoke(this, e);
		}
		private void OnStatementRemoved(object sender, StatementRemovedEventArgs e)
		{
			StatementRemoved?.Invoke(this, e);
		}


		private void OnStatementAdded(object sender, StatementAddedEventArgs e)
		{
			StatementAdded?.Invoke(this, e);
		}

		private void OnStatementMoved(object sender, StatementMovedEventArgs e)
        {
            StatementMoved?.Invoke(this, e);
		}
		
		/// <summary>
		/// Added and Removed changes are built here with no property and no old value. On add the
		/// position is observed before the event; on removal it is dropped before Removed is
		/// raised, so no later changes of it are reported.
		/// </summary>
		private void OnPositionAdded(object sender, PositionFrameAddedEventArgs e)
		{
			RegisterPosition(e.Position);
			PositionChanged?.Invoke(this, new PositionChangedEventArgs(e.Position, PositionChangeType.Added, PropertyChangeType.ValueChanged, null, null));
		}

		private void OnPositionRemoving(object sender, PositionFrameRemovingEventArgs e)
		{
			UnregisterPosition(e.Position);
			PositionChanged?.Invoke(this, new PositionChangedEventArgs(e.Position, PositionChangeType.Removed, PropertyChangeType.ValueChanged, null, null));
		}

		/// <summary>
		/// Only forwarded; the program's routine and position observers stay registered here until
		/// Dispose.
		/// </summary>
		private void OnProgramInvalidated(object sender, EventArgs e)
		{
			ProgramObjectInvalidated?.Invoke(this, new ProgramEventArgs(Program));
		}

		/// <summary>
		/// The PropertyMonitor arguments are wrapped again together with the program, so
		/// subscribers know which program changed.
		/// </summary>
		private void OnPropertyChanged(object sender, PropertyEventArgs e)
		{
			ProgramPropertyChanged?.Invoke(this, new ProgramPropertyChangedEventArgs(Program, e.ChangeType, e.Property, e.OldValue));
		}
	}
}
