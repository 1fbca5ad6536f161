/*
 * Snapshot of one interpreter call-stack step. Its line is shifted into the program file's
 * numbering, and its routine and statement are resolved lazily through the program's line
 * resolver.
 */
using BelneVel.KrlController.Core;
using TelveVo.Create3D;
using LanviTix.ProgrammingCore.Programs;

namespace LanviTix.ProgrammingCore.Debugging
{
	internal class ProgramStep : IProgramStep
	{
		#region Private Fields

		private IStatement statement;
		private bool statementRequested;
		private IRoutine routine;
		private bool routineRequested;

		#endregion

		#region Public Constructors

		public ProgramStep(IInterpreterStep originalStep, int krlModuleAttributeCount, IManagedProgram program)
		{
			Path = originalStep.Path;
			Program = program;

			// Adds the main function's offset so Line matches the file; for example, 3 + 4 gives
			// 7.
			Line = originalStep.Line + krlModuleAttributeCount;
			IsExecuted = originalStep.IsExecuted;
			IsInterrupt = originalStep.IsInterrupt;
		}

		#endregion

		#region Properties

		public bool IsInterrupt { get; }
		public bool IsExecuted { get; }

		public string Path { get; }
		public IManagedProgram Program { get; }
		public int Line { get; }

		public IStatement Statement
		{
			get
			{
				// The flag, not a null check, marks a finished lookup, so a null result is cached
				// too and the resolver is asked at most once.
				if (statementRequested)
				{
					return statement;
				}

				statement = SearchStatement();
				statementRequested = true;
				return statement;
			}
		}

		public IRoutine Routine
		{
			get
			{
				if (routineRequested)
				{
					return routine;
				}

				routine = SearchRoutine();
				routineRequested = true;
				return routine;
			}
		}

		#endregion

		#region Public Methods

		public override string ToString()
		{
			// Reading Routine and Statement here triggers and caches their lookups.
			return Program != null ? $"Program: {Program.Name}, Line: {Line}, Routine: {Routine?.Name ?? "null"}, Statement: {Statement?.ToString() ?? "null"}" : $"Path: {Path}, Line: {Line}, Routine: null, Statement: null";
		}

		#endregion

		#region Private Methods

		private IRoutine SearchRoutine()
		{
			return Program?.LineResolver.GetRoutine(Line);
		}

		private IStatement SearchStatement()
		{
			return Program?.LineResolver.GetStatement(Line);
		}

		#endregion
	}

}
