using System;

using UX.LanviTix.ProcessLayer.Shared.Extensions;

using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.Shared.Extensions
{
	/// <summary>
	/// Represents the static main class for managing Statements (like IStatement as MotionStatement e.g.)
	/// Contains an implementation of an <see cref="IStatementExtensions"/> acceesing the implementation.
	/// </summary>
	public static class StatementExtensions
	{
		/// <summary>The actual implementation.</summary>
		public static IStatementExtensions Implementation { get; set; } = new StatementExtensionsImplementation();

		/// <summary>
		/// Streamlined <see cref="IStatement"/> method for <see cref="StatementExtensions"/>
		/// Returns the <see cref="ISimComponent"/> (which may be <null/>).
		/// </summary>
		/// <param name="statement">The statement.</param>
		/// <returns>The corresponding <see cref="ISimComponent"/> or <null/>.</returns>
		public static ISimComponent GetRobot(this IStatement statement)
		{
			// Any code can swap Implementation at runtime, so this call reaches whatever instance
			// is set at that moment and not always StatementExtensionsImplementation.
			return Implementation.GetRobot(statement);
		}

		/// <summary>
		/// Streamlined <see cref="IStatement"/> method for <see cref="StatementExtensions"/>
		/// Returns <see cref="IRobotExecutor"/> (which may be <null/>).
		/// </summary>
		/// <param name="statement">The statement.</param>
		/// <returns>Returns the corresponing <see cref="IRobotExecutor"/> or <null/> if there is none.</returns>
		public static IRobotExecutor? GetRobotExecutor(this IStatement statement)
		{
			// Same delegation as GetRobot; a null statement throws in the default implementation
			// instead of yielding null.
			return Implementation.GetRobotExecutor(statement);
		}
	}

	/// <summary>The implementation for the <see cref="StatementExtensions"/>.</summary>
	public class StatementExtensionsImplementation : IStatementExtensions
	{
		/// <summary>
		/// Implementation of <see cref="StatementExtensions.GetRobot"/>.
		/// </summary>
		/// <inheritdoc cref="StatementExtensions.GetRobot"/>
		public ISimComponent? GetRobot(IStatement statement)
		{
			// A null statement throws rather than returning null; null is kept for a broken chain,
			// not for a missing argument.
			if (statement == null)
			{
				throw new ArgumentNullException(nameof(statement));
			}

			var robotExecutor = GetRobotExecutor(statement);
			// Each link passes through ValidOrDefault, so an invalid wrapper anywhere from
			// executor to component gives null instead of an exception.
			return robotExecutor?.ValidOrDefault()?.Controller?.ValidOrDefault()?.Node?.ValidOrDefault()?.Component?.ValidOrDefault();
		}

		/// <summary>
		/// Implementation of <see cref="StatementExtensions.GetRobotExecutor"/>.
		/// </summary>
		/// <inheritdoc cref="StatementExtensions.GetRobotExecutor"/>
		public IRobotExecutor? GetRobotExecutor(IStatement statement)
		{
			if (statement == null)
			{
				throw new ArgumentNullException(nameof(statement));
			}

			// The "as" cast gives null when the program's executor is not a robot executor, so
			// callers see the same null as for a broken chain.
			return statement?.ValidOrDefault()?.Routine?.ValidOrDefault()?.Program?.ValidOrDefault()?.Executor?.ValidOrDefault() as IRobotExecutor;
		}
	}
}
