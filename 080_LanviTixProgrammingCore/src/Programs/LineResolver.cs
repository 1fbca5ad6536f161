/*
 * Maps line numbers of a managed program to the statements and routines that cover them.
 * Statements are walked once, on the first lookup, into a dictionary from line to covering
 * statements. That dictionary stays cached until Reset clears it, and the next lookup then
 * rebuilds it from the current OriginalProgram. Routine lookup is not cached: each call scans the
 * main routine and then the other routines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelveVo.Create3D;
using LanviTix.ProgrammingCore.Statements;

namespace LanviTix.ProgrammingCore.Programs
{
    internal class LineResolver : ILineResolver
    {
        /// <summary>
        /// Null until the first lookup. Each line maps to every statement whose span covers it, in
        /// the order the walker yields them.
        /// </summary>
        private Dictionary<int, List<IStatement>> statementLineDictionary;

        public LineResolver(IManagedProgram program)
        {
            Program = program;
            statementLineDictionary = null;
        }

        public IManagedProgram Program { get; }

        /// <summary>
        /// Builds the dictionary on first access. After Reset the next access rebuilds it from
        /// scratch.
        /// </summary>
        private Dictionary<int, List<IStatement>> StatementLineDictionary => statementLineDictionary ?? (statementLineDictionary = BuildStatementLineDictionary());

        internal void Reset()
        {
            statementLineDictionary = null;
        }

        private static bool IsInLineSpan(int line, LineSpan span)
        {
            return span.LineCount != 0 && line >= span.StartLine && line <= span.EndLine;
        }

        private static void AddStatementForLine(int line, IStatement statement, Dictionary<int, List<IStatement>> dictionary)
        {
            if (!dictionary.TryGetValue(line, out var statements))
            {
                statements = new List<IStatement>(2) { statement };
                dictionary.Add(line, statements);
            }
            else
            {
                statements.Add(statement);
            }
        }

        public IStatement GetStatement(int line)
        {
            if (StatementLineDictionary.TryGetValue(line, out var statements))
            {
                // When several statements cover one line, the one the walker yielded last is
                // returned.
                return statements.LastOrDefault();
            }

            return null;
        }

        public IList<IStatement> GetStatements(int line)
        {
            if (StatementLineDictionary.TryGetValue(line, out var statements))
            {
                // Returns the cached list itself, not a copy, so anything added to it stays in the
                // cache until Reset.
                return statements;
            }

            // A line with no statements gives an empty array, never null.
            return Array.Empty<IStatement>();
        }

        public IRoutine GetRoutine(int line)
        {
            // The main routine is checked first, so a line that falls in both its span and another
            // routine's span resolves to the main routine. If no routine covers the line,
            // FirstOrDefault returns null.
            if (IsInLineSpan(line, Program.OriginalProgram.MainRoutine.GetLineSpan()))
            {
                return Program.OriginalProgram.MainRoutine;
            }

            return Program.OriginalProgram.Routines.FirstOrDefault(r => IsInLineSpan(line, r.GetLineSpan()));
        }

        private Dictionary<int, List<IStatement>> BuildStatementLineDictionary()
        {
            var dictionary = new Dictionary<int, List<IStatement>>();

            foreach (var statement in StatementWalker.GetAllStatements(Program.OriginalProgram))
            {
                var span = statement.GetLineSpan();
                // A statement with an empty span adds no lines, so it cannot be found by line.
                if (span.LineCount == 0)
                {
                    continue;
                }

                foreach (var line in span)
                {
                    AddStatementForLine(line, statement, dictionary);
                }
            }

            return dictionary;
        }
    }
}
