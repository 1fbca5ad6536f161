using System;
using System.Collections.Concurrent;
using System.ComponentModel.Composition;
using BelneVel.Krl2;
using BelneVel.Krl2.DataModel;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Programs.Observer;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Variables
{
	/// <summary>
	/// Provides convenience methods for accessing and writing variables to KRL programs when landalia:sim is running.
	/// </summary>
	[Export(typeof(IProgramVariableManager))]
	public class ProgramVariableManager : IProgramVariableManager
	{
		/// <summary>Used to propagate variables across <seealso cref="IProgramScope"/> instances.</summary>
		private readonly IProgramsObserver programsObserver;

		/// <summary>
		/// Holds one handler per robot component, filled on first request and emptied when the
		/// component leaves the world.
		/// </summary>
		private readonly ConcurrentDictionary<ISimComponent, RobotComponentVariablesHandler> variablesCache;

		/// <summary>
		/// Initializes a new instance of the <see cref="ProgramVariableManager"/> class.
		/// </summary>
		/// <param name="application">Provides reference to the current world the logic is running in.</param>
		/// <param name="programsObserver">Provides <seealso cref="IProgramScope"/> instances for a given robot controller and is used to communicate variable value changes of a parent to its inner programs.</param>
		/// <exception cref="ArgumentNullException"><paramref name="programsObserver"/> is <see langword="null" />.</exception>
		[ImportingConstructor]
		public ProgramVariableManager(
		[Import] IApplication application,
		[Import] IProgramsObserver programsObserver)
		{
			this.programsObserver = programsObserver ??
									 throw new ArgumentNullException(nameof(programsObserver));
			variablesCache = new ConcurrentDictionary<ISimComponent, 
												RobotComponentVariablesHandler>();
			// The subscription lives as long as this manager and is never detached, so the world
			// keeps the manager reachable.
			application.World.ComponentRemoving += OnComponentRemoving;
		}

		/// <inheritdoc/>
		public IModuleVariables GetVariables(IProgram program)
		{
			if (program is null)
				throw new ArgumentNullException(nameof(program));

			// Returns null rather than throwing when the program has no executor, node or
			// component.
			var component = program.Executor?.Node?.Component;
			return component != null
				? GetVariablesHandler(component)?.GetVariables(program)
				: null;
		}

		/// <inheritdoc/>
		public IModuleVariables GetVariables(IStatement statement)
		{
			if (statement is null)
				throw new ArgumentNullException(nameof(statement));

			var program = statement.Routine?.Program;
			var component = program?.Executor?.Node?.Component;
			return component != null
				? GetVariablesHandler(component)?.GetVariables(program)
				: null;
		}

		/// <inheritdoc/>
		public IModuleVariables GetVariables(IManagedProgram program)
		{
			if (program is null)
				throw new ArgumentNullException(nameof(program));

			// Manager is not null-checked here, so a managed program without a manager throws
			// NullReferenceException.
			var component = program.Manager.Component;
			return component != null
				? GetVariablesHandler(component)?.GetVariables(program)
				: null;
		}

		private RobotComponentVariablesHandler GetVariablesHandler(ISimComponent component)
		{
			// Invalid components get no handler and are not cached, so a removed component cannot
			// be re-added to the cache.
			return component.IsValid ? variablesCache.GetOrAdd(component,
							  c => new RobotComponentVariablesHandler(c, programsObserver))
						  : null;
		}

		/// <summary>
		/// Removing the cache entry before disposing keeps later lookups from receiving a handler
		/// that has already been disposed.
		/// </summary>
		private void OnComponentRemoving(object sender, ComponentRemovingEventArgs e)
		{
			var component = e.Component;
			// TryRemove lets only one caller win, so a handler is disposed at most once even when
			// removal events overlap.
			if (component != null && variablesCache.TryRemove(component, out var wrapper))
			{
				wrapper.Dispose();
			}
		}
	}
}
