using System;
using System.Collections.Concurrent;
using BelneVel.Krl2;
using BelneVel.Krl2.DataModel;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Programs.Observer;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Variables
{
	/// <summary>
	/// Provides convenience methods for accessing and writing variables to KRL programs for a group of
	/// allocated and selectable variables - e.g. of a robot controller.
	/// </summary>
	internal class RobotComponentVariablesHandler : IDisposable
	{
		/// <summary>Serves as central KRL data provider.</summary>
		private readonly KrlModel krlModel;

		/// <summary>Used as central connection between managed program and KRL program variables.</summary>
		private readonly ConcurrentDictionary<IManagedProgram,
				ProgramVariableHandler> programHandlers;

		/// <summary>Used to propagate variables across <seealso cref="IProgramScope"/> instances.</summary>
		private readonly IProgramsObserver programsObserver;

		/// <summary>
		/// Guards against disposing the KRL model and program handlers twice.
		/// </summary>
		private bool disposed;

		/// <summary>
		/// Initializes a new instance of the <see cref="RobotComponentVariablesHandler"/> class.
		/// </summary>
		/// <param name="component">Represents the robot these variables are bound to.</param>
		/// <param name="programsObserver">Provides <seealso cref="IProgramScope"/> instances for a given robot controller and is used to communicate variable value changes of a parent to its inner programs.</param>
		/// <exception cref="ArgumentNullException"><paramref name="component"/> is <see langword="null" />.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="programsObserver"/> is <see langword="null" />.</exception>
		public RobotComponentVariablesHandler(
		ISimComponent component,
		IProgramsObserver programsObserver)
		{
			Component = component ??
						 throw new ArgumentNullException(nameof(component));
			this.programsObserver = programsObserver ??
									 throw new ArgumentNullException(nameof(programsObserver));
			// Each robot component owns its own KRL model, which this handler disposes.
			krlModel = new KrlModelBuilder().Build();
			programHandlers =
				new ConcurrentDictionary<IManagedProgram,
				ProgramVariableHandler>();
		}

		/// <summary>
		/// Releases all used resources.
		/// </summary>
		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Gets the target of this variable management.
		/// </summary>
		public ISimComponent Component { get; }

		/// <summary>
		/// Gets the variables for the given program, represented as <see cref="IModuleVariables"/>.
		/// </summary>
		/// <param name="program">Identifies the program to get all variables for.</param>
		/// <returns>Returns the <see cref="IModuleVariables"/> instance for the passed program or <see langword="null"/> if there is currently no program execution, the program represented as an invalid IProgram instance or the program is not referenced by the controller.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="program"/> is <see langword="null" />.</exception>
		public IModuleVariables GetVariables(IProgram program)
		{
			if (program is null)
				throw new ArgumentNullException(nameof(program));

			// A program with no managed counterpart yields null instead of an empty set of
			// variables.
			var managedProgram = program.GetManagedProgram();

			return managedProgram != null
				? GetVariables(managedProgram)
				: null;
		}

		/// <summary>
		/// Gets the variables for the given program, represented as <see cref="IModuleVariables"/>.
		/// </summary>
		/// <param name="program">Identifies the program to get all variables for.</param>
		/// <returns>Returns the <see cref="IModuleVariables"/> instance for the passed program or <see langword="null"/> if there is currently no program execution, the program represented as an invalid IProgram instance or the program is not referenced by the controller.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="program"/> is <see langword="null" />.</exception>
		public IModuleVariables GetVariables(IManagedProgram program)
		{
			if (program is null)
				throw new ArgumentNullException(nameof(program));

			// Handlers are cached per managed program; a missing or invalid original program gets
			// null and creates no handler.
			return program.OriginalProgram is not null && program.OriginalProgram.IsValid
				? programHandlers.GetOrAdd(program, CreateProgramHandler)?
									.ModuleVariables
					: null;
		}

		/// <summary>
		/// Gives implementations the opportunity to implement cleanup depending on
		/// whether they are called explicitly (<paramref name="disposing"/> <c>true</c>) or
		/// implicitly (by finalizer).
		/// </summary>
		/// <param name="disposing"><c>True</c> if called explicitly.</param>
		protected virtual void Dispose(bool disposing)
		{
			// Without a finalizer, disposing is always true here, but the flag is set regardless
			// so a second call does nothing.
			if (!disposed && disposing)
			{
				krlModel.Dispose();
				foreach (var handler in programHandlers.Values)
				{
					// Unsubscribing first keeps an Invalidated raised during disposal from trying
					// to remove the handler from the dictionary being walked.
					handler.Invalidated -= OnProgramHandlerInvalidated;
					handler.Dispose();
				}

				programHandlers.Clear();
			}

			disposed = true;
		}

		/// <summary>
		/// Every handler is subscribed exactly once here, which is what the unsubscribes in Dispose
		/// and OnProgramHandlerInvalidated undo.
		/// </summary>
		private ProgramVariableHandler CreateProgramHandler(IManagedProgram program)
		{
			var handler =
				new ProgramVariableHandler(program, krlModel, programsObserver);
			handler.Invalidated += OnProgramHandlerInvalidated;
			return handler;
		}

		/// <summary>
		/// An invalidated handler is removed and disposed so the next GetVariables call builds a
		/// fresh one for that program.
		/// </summary>
		private void OnProgramHandlerInvalidated(object sender, EventArgs e)
		{
			var programHandler = (ProgramVariableHandler)sender;
			programHandlers.TryRemove(programHandler.Program,
				out _);
			programHandler.Invalidated -= OnProgramHandlerInvalidated;
			programHandler.Dispose();
		}
	}
}
