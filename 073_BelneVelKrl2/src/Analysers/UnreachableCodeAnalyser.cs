/*
 * Reports statements that follow one that always returns within the same statement list, for src
 * and sub files only. AnalyseSourceFile hands every function body to AnalyseStatements. That
 * method first recurses into If branches and other statement holders, then tests each statement
 * with Returns. After a returning statement with real code following it, one result spans from the
 * first such statement to the end of the list's last statement. Returns counts a RETURN, an IF
 * whose both branches return, and a SWITCH whose every path returns; an enum switch that covers
 * every member needs no DEFAULT.
 */
using System.Linq;
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Analysers
{
    public class UnreachableCodeAnalyser : BackgroundFileAnalyser
    {
        internal const string UnreachableCode = nameof(UnreachableCode);

        private readonly Dictionary<string, AnalyserResultType> defaultIds = new Dictionary<string, AnalyserResultType>
        {
            {UnreachableCode, AnalyserResultType.Information | AnalyserResultType.Unused}
        };

        public override IDictionary<string, AnalyserResultType> DefaultResultTypes => defaultIds;

        public override FileType GetAnalyserType()
        {
            return FileType.Src | FileType.Sub;
        }

        public override object Clone()
        {
            return new UnreachableCodeAnalyser();
        }

        protected override void AnalyseSourceFile(ISourceFile sourceFile)
        {
            if (IsSuppressed(UnreachableCode))
                return;

            foreach (var function in sourceFile.GetFunctions())
                AnalyseFunction(function);
        }

        /// <summary>
        /// Builds a map keyed by "#" plus each lowercased member name and marks the members that
        /// case ids match. For example, with enum members RED and GREEN, cases #Red and #green
        /// produce "#red" and "#green", so the result is true. It is false when the enum
        /// declaration is not visible from the switch.
        /// </summary>
        private bool AllEnumMembersSwitched(Switch switchStatement, CustomDataType type)
        {
            var enumDeclaration = KrlNodeExtensions.GetVisibleEnumDeclaration(switchStatement, type.Name);
            if (enumDeclaration == null)
                return false;

            Dictionary<string, bool> enumMembers = new Dictionary<string, bool>();
            foreach (var member in enumDeclaration.Items)
                enumMembers.Add("#" + member.Name.ToLowerInvariant(), false);

            foreach (var switchCase in switchStatement.Cases)
            {
                // Every id of each case is compared, so a case listing several values marks all
                // of them as switched.
                foreach (var switchId in switchCase.SwitchIds)
                {
                    // Lowercasing the id's KRL text makes the match ignore case; ids that are not
                    // enum members are ignored.
                    var id = switchId.ToKrl().ToLowerInvariant();

                    if (enumMembers.ContainsKey(id))
                        enumMembers[id] = true;
                }
            }

            return enumMembers.Values.All(v => v);
        }

        /// <summary>
        /// True when every case's statements return; an empty case list gives true.
        /// </summary>
        private bool AllSwitchBlocksReturn(IEnumerable<IKrlSwitchCase> cases)
        {
            foreach (var switchBlock in cases)
            {
                if (!Returns(switchBlock.Statements))
                    return false;
            }

            return true;
        }

        private void AnalyseFunction(IKrlFunction function)
        {
            AnalyseStatements(function.Statements);
        }

        private void AnalyseStatements(IList<IKrlStatement> statements)
        {
            int count = statements.Count;
            for (int i = 0; i < count; i++)
            {
                var statement = statements[i];

                // Children are analysed first, so code made unreachable inside a nested block is
                // reported even when the outer statement does not return.
                AnalyseChildren(statement);

                // The loop continues after a report, so a later returning statement in the same
                // list can yield another result.
                if (Returns(statement))
                {
                    int nextIndex = i + 1;
                    if (nextIndex < count)
                    {
                        IKrlStatement firstUnusedStatement = null;

                        // Empty lines and FoldEnd markers are skipped; if only those follow the
                        // return, nothing is reported.
                        for (int unusedIndex = nextIndex; unusedIndex < count; unusedIndex++)
                        {
                            var item = statements[unusedIndex];
                            if (!(item is IKrlEmptyLine || item is FoldEnd))
                            {
                                firstUnusedStatement = statements[unusedIndex];
                                break;
                            }
                        }

                        if (firstUnusedStatement != null)
                        {
                            var lastLine = GetLastUnusedLine(statements.Last());
                            var result = new AnalyserResult(this, UnreachableCode)
                            {
                                Line = firstUnusedStatement.Line,
                                EndLine = lastLine,
                                Path = firstUnusedStatement.GetPath(),
                                Message = AnalyserResources.UnrechableCodeDetected,
                                Node = firstUnusedStatement
                            };
                            AddResult(result);
                        }
                    }
                }
            }
        }

        private void AnalyseChildren(IKrlStatement statement)
        {
            if (statement is If ifStatement)
            {
                AnalyseStatements(ifStatement.ThenStatements.Statements);
                if (ifStatement.ElseStatements != null)
                    AnalyseStatements(ifStatement.ElseStatements.Statements);
            }
            else if (statement is IStatementHolder statementHolder)
            {
                // Other statement holders have their statements copied to a list so they can be
                // indexed.
                AnalyseStatements(statementHolder.GetStatements().ToList());
            }
        }

        private int GetLastUnusedLine(IKrlStatement lastUnusedStatement)
        {
            var lastUnusedLine = lastUnusedStatement.Line;

            if (lastUnusedStatement is ISpanLines spanLines)
                lastUnusedLine = spanLines.EndLine;

            return lastUnusedLine;
        }

        private bool Returns(IKrlStatement statement)
        {
            return Returns(new List<IKrlStatement> { statement });
        }

        /// <summary>
        /// A list counts as returning as soon as one statement in it returns; a null list counts as
        /// not returning.
        /// </summary>
        private bool Returns(IEnumerable<IKrlStatement> statements)
        {
            if (statements == null)
                return false;

            foreach (var statement in statements)
            {
                if (statement is IKrlReturn)
                    return true;

                if (statement is If ifStatement)
                {
                    bool thenReturns = Returns(ifStatement.ThenStatements.GetStatements());
                    // An IF without ELSE never counts as returning, because control can skip the
                    // THEN branch.
                    bool elseReturns = ifStatement.ElseStatements != null && Returns(ifStatement.ElseStatements.GetStatements());

                    if (thenReturns && elseReturns)
                        return true;
                }

                if (statement is Switch switchStatement)
                {
                    // A non-custom or non-enum expression type takes the general branch, which
                    // requires a DEFAULT.
                    var type = switchStatement.Expression.GetResultingType() as CustomDataType;
                    if (type != null && type.IsEnum())
                    {
                        if (AllEnumMembersSwitched(switchStatement, type))
                        {
                            // With every enum member covered, only the cases must return; DEFAULT
                            // is not consulted.
                            return AllSwitchBlocksReturn(switchStatement.Cases);
                        }
                        else
                        {
                            // With partial enum coverage, a DEFAULT that returns is required in
                            // addition to every case returning.
                            if (switchStatement.Default == null)
                                return false;

                            return Returns(switchStatement.Default.Statements) && AllSwitchBlocksReturn(switchStatement.Cases);
                        }
                    }
                    else
                    {
                        // Without a DEFAULT, some value reaches no case, so the switch cannot
                        // always return.
                        if (switchStatement.Default == null)
                            return false;

                        foreach (var switchCase in switchStatement.Cases)
                        {
                            if (!Returns(switchCase.Statements))
                                return false;
                        }

                        return Returns(switchStatement.Default.Statements);
                    }
                }
            }

            return false;
        }
    }
}
