using System;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.DataModel;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Programs.Observer;
using LanviTix.ProgrammingCore.Transformation.ModelToKrl;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Variables
{
	/// <summary>
	/// Connects one managed program with its KRL variables: the program's data (its .dat file or the
	/// data stored with the program) is parsed into the robot's KRL model and offered as
	/// <see cref="IModuleVariables"/>. When the program is removed or invalidated or its stored data
	/// changes, <see cref="Invalidated"/> is raised so that the owner builds a fresh handler.
	/// </summary>
	internal sealed class ProgramVariableHandler : IDisposable
	{
		/// <summary>The name of the program property that holds the program's KRL data.</summary>
		private const string ProgramDataPropertyName = "ProgramData";

		private readonly KrlModel krlModel;

		private readonly IProgramsObserver programsObserver;

		private readonly VariableSessionSource source;

		private IModuleVariables moduleVariables;

		private bool disposed;

		/// <summary>
		/// Initializes a new instance of the <see cref="ProgramVariableHandler"/> class.
		/// </summary>
		/// <param name="program">The program whose variables are handled.</param>
		/// <param name="krlModel">The KRL model of the robot the program belongs to.</param>
		/// <param name="programsObserver">Reports removed, invalidated and changed programs.</param>
		public ProgramVariableHandler(IManagedProgram program, KrlModel krlModel, IProgramsObserver programsObserver)
		{
			Program = program ?? throw new ArgumentNullException(nameof(program));
			this.krlModel = krlModel ?? throw new ArgumentNullException(nameof(krlModel));
			this.programsObserver = programsObserver ?? throw new ArgumentNullException(nameof(programsObserver));
			source = new VariableSessionSource(program);
			programsObserver.ProgramRemoving += OnProgramRemoving;
			programsObserver.ProgramObjectInvalidated += OnProgramObjectInvalidated;
			programsObserver.ProgramPropertyChanged += OnProgramPropertyChanged;
		}

		/// <summary>
		/// Raised once when the variables no longer match the program.
		/// </summary>
		public event EventHandler Invalidated;

		/// <summary>
		/// Gets the program whose variables are handled.
		/// </summary>
		public IManagedProgram Program { get; }

		/// <summary>
		/// Gets the program's variables; the data is parsed on first use.
		/// </summary>
		public IModuleVariables ModuleVariables
		{
			get
			{
				if (disposed)
				{
					throw new ObjectDisposedException(nameof(ProgramVariableHandler));
				}

				if (moduleVariables == null)
				{
					IKrlModule module = krlModel.Parse(source.FilePath, source.Text ?? string.Empty);
					moduleVariables = new ModuleVariables(module, m => source);
				}

				return moduleVariables;
			}
		}

		/// <summary>
		/// Stops observing the program and removes its module from the KRL model.
		/// </summary>
		public void Dispose()
		{
			if (disposed)
			{
				return;
			}

			disposed = true;
			programsObserver.ProgramRemoving -= OnProgramRemoving;
			programsObserver.ProgramObjectInvalidated -= OnProgramObjectInvalidated;
			programsObserver.ProgramPropertyChanged -= OnProgramPropertyChanged;
			if (moduleVariables != null && krlModel.ContainsModule(source.FilePath))
			{
				krlModel.Remove(source.FilePath);
			}

			moduleVariables = null;
		}

		private bool IsOwnProgram(IProgram program)
		{
			return program != null && ReferenceEquals(program, Program.OriginalProgram);
		}

		private void OnProgramRemoving(object sender, ProgramRemovingEventArgs e)
		{
			if (IsOwnProgram(e.Program))
			{
				RaiseInvalidated();
			}
		}

		private void OnProgramObjectInvalidated(object sender, ProgramEventArgs e)
		{
			if (IsOwnProgram(e.Program))
			{
				RaiseInvalidated();
			}
		}

		/// <summary>
		/// Only a change of the stored program data makes the parsed variables stale.
		/// </summary>
		private void OnProgramPropertyChanged(object sender, ProgramPropertyChangedEventArgs e)
		{
			if (IsOwnProgram(e.Program) && e.Property?.Name == ProgramDataPropertyName)
			{
				RaiseInvalidated();
			}
		}

		private void RaiseInvalidated()
		{
			if (!disposed)
			{
				Invalidated?.Invoke(this, EventArgs.Empty);
			}
		}
	}
}
