namespace LanviTix.ProgrammingCore.Statements
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using TelveVo.Create3D;

	public static class StatementWalker
	{
		/// <summary>
		/// Determines whether we find a loop statement in the statement hierarchy.
		/// </summary>
		public static bool IsScopeInsideLoop(this IStatementScope activeScope)
		{
			IStatement statementScope = activeScope?.ParentStatement;
			while (statementScope != null)
			{
				if (statementScope.IsLoop)
				{
					return true;
				}

				// Climbs statement-by-statement; reaching a scope without a parent statement, such
				// as a routine, ends the search.
				statementScope = statementScope.ParentScope?.ParentStatement;
			}

			return false;
		}

		/// <summary>
		/// Gets all statements contained in the given program.
		/// </summary>
		public static IEnumerable<IStatement> GetAllStatements(this IProgram program)
		{
			// Main routine statements come before those of the other routines.
			foreach (IStatement statement in program.MainRoutine.GetAllStatements())
				yield return statement;

			foreach (var routine in program.Routines)
			{
				foreach (IStatement statement in routine.GetAllStatements())
				{
					yield return statement;
				}
			}
		}

		/// <summary>
		/// Gets all statements contained within the given scope.
		/// </summary>
		/// <param name="scope">The statement scope.</param>
		public static IEnumerable<IStatement> GetAllStatements(this IStatementScope scope)
		{
			if (scope?.Statements == null)
				yield break;

			foreach (var statement in scope.Statements)
			{
				// Pre-order: a scope statement is returned before its contents.
				yield return statement;

				if (statement is IStatementScope childScope)
				{
					foreach (var containedStatement in childScope.GetAllStatements())
					{
						yield return containedStatement;
					}
				}
			}
		}

		/// <summary>
		/// Gets all parent scopes of the given statement.
		/// </summary>
		public static IEnumerable<IStatementScope> GetAllParents(this IStatement statement)
		{
			IStatementScope parent = statement.ParentScope;
			while (parent != null)
			{
				yield return parent;

				// Stop following the chain when we get to a routine
				if (parent is IRoutine)
					parent = null;

				if (parent is IStatement parentStatement)
					parent = parentStatement.ParentScope;
				else if (parent != null)
					parent = parent.ParentStatement as IStatementScope ?? parent.ParentStatement?.ParentScope;
			}
		}

		/// <summary>
		/// Gets all parent scopes of the given statement scope.
		/// </summary>
		public static IEnumerable<IStatementScope> GetAllParents(this IStatementScope scope)
		{
			// Only scopes that are themselves statements have parents here; anything else yields
			// an empty sequence.
			return scope is IStatement statement ? statement.GetAllParents() : Array.Empty<IStatementScope>();
		}

		/// <summary>
		/// Gets the next parent scope of the given statement that matches
		/// the given type.
		/// </summary>
		public static T GetParent<T>(this IStatement statement) where T : IStatementScope
		{
			return statement.GetAllParents().OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Gets the next parent scope of the given statement scope that matches
		/// the given type.
		/// </summary>
		public static T GetParent<T>(this IStatementScope scope) where T : IStatementScope
		{
			return scope.GetAllParents().OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Gets the routine this scope is contained in, even if the scope is deeply nested
		/// in the program structure.
		/// </summary>
		public static IRoutine GetRoutine(this IStatementScope scope)
		{
			if (scope is IRoutine routine)
				return routine;

			return scope.GetParent<IRoutine>();
		}

		/// <summary>
		/// Gets the program this scope is contained in, even if the scope is deeply nested
		/// in the program structure.
		/// </summary>
		public static IProgram GetProgram(this IStatementScope scope)
		{
			if (scope is IRoutine routine)
				return routine.Program;

			if (scope is IStatement statement)
				return statement.Routine?.Program;

			return scope.ParentStatement?.Routine?.Program;
		}

		/// <summary>
		/// Gets the next statement in the same scope as the current statement.
		/// </summary>
		public static IStatement GetNextStatement(this IStatement statement)
		{
			// A statement that is not in its parent's list yields no next statement.
			int index = statement.ParentScope.Statements.IndexOf(statement);
			if (index < 0)
				return null;

			if (index + 1 < statement.ParentScope.StatementCount)
				return statement.ParentScope.Statements[index + 1];

			return null;
		}

		public static IStatement GetPreviousStatement(this IStatement statement)
		{
			int index = statement.ParentScope.Statements.IndexOf(statement);
			// A statement missing from the list gives index -1 and so also yields null.
			if (index - 1 < 0)
				return null;

			return statement.ParentScope.Statements[index - 1];
		}

		/// <summary>
		/// Gets all statements that appears to be executed before the given statement.
		/// </summary>
		public static IEnumerable<PreviousStatement> GetAllPreviousStatements(this IStatement statement)
		{
			// Parent list is computed once and reused to classify each earlier statement.
			var parents = statement.GetAllParents().ToArray();
			foreach (var previous in statement.IterateAllPreviousStatements())
			{
				var isUnconditional = previous.IsUnconditionalPreviousOf(parents);
				yield return new PreviousStatement(previous, isUnconditional ? PreviousStatementType.Unconditional : PreviousStatementType.Conditional);
			}
		}

		private static IEnumerable<IStatement> IterateAllPreviousStatements(this IStatement statement)
		{
			// Check scopes before the statement in the given scope
			var previous = statement.GetPreviousStatement();
			while (previous != null)
			{
				if (previous is IStatementScope scope)
				{
					// Reversed so nested contents come out nearest-first, before the scope
					// statement itself, walking backwards in execution order.
					foreach (var previousStatement in scope.GetAllStatements().Reverse())
						yield return previousStatement;
				}

				yield return previous;
				previous = previous.GetPreviousStatement();
			}

			// Search up the tree through all statement scopes
			var parentStatement = statement.ParentScope as IStatement;
			while (parentStatement != null)
			{
				yield return parentStatement;

				// Search up the tree only through all case entry statements
				//   Every other scope joins the tree to a specific part of the execution.
				//   With a case entry the part of the execution is uncertain, as the
				//   value at simulation time determines the code to be executed.
				if (parentStatement is ILanviTixCaseScopeStatement)
				{
					parentStatement = parentStatement.ParentScope as IStatement;
					continue;
				}

				// For any other statement break out of the search
				foreach (var s in parentStatement.IterateAllPreviousStatements())
					yield return s;
				// The recursive call already covers everything above this parent, so the outer
				// loop stops.
				break;
			}
		}

		private static bool IsUnconditionalPreviousOf(this IStatement previous, IStatementScope[] requestedParents)
		{
			var previousParents = previous.GetAllParents().ToArray();
			if (previousParents.IsSameExecutionPath(requestedParents))
				return true;

			// If the parent scopes are not in the same execution path then
			//   any conditional result in a conditional execution path.
			return previousParents.All(p => !(p is ILanviTixConditionalEntryStatement));
		}

		private static bool IsSameExecutionPath(this IStatementScope[] previousParents,
			IStatementScope[] requestedParents)
		{
			// If the number of parents don't even match, then the
			//   execution path is not the same.
			if (previousParents.Length > requestedParents.Length)
				return false;

			// Loop through all parents of the execution path to see if the
			// "previous" execution path is a subsection of the "requested"
			// execution path.
			var prevIt = previousParents.Length - 1;
			var reqIt = requestedParents.Length - 1;
			while (prevIt >= 0)
			{
				// The previous parent was not in the same execution path as
				//   the requested parent.
				if (!Equals(requestedParents[reqIt], previousParents[prevIt]))
					return false;

				--prevIt;
				--reqIt;
			}

			return true;
		}
	}
}
