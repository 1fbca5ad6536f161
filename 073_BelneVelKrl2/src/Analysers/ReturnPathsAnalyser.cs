/*
 * Reports an error at a function's end when the function declares a return type but no statement
 * path is shown to return. AnalyseSourceFile hands each function of the source file to
 * AnalyseFunction. AnalyseFunction skips functions without a return type, and also those without
 * an End node, since the result is anchored there. Returns scans one statement list. It accepts a
 * direct Return, an If whose then and else branches both return, or a Switch in which every case
 * and the default return.
 */
using System;
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Analysers
{
    public class ReturnPathsAnalyser : BackgroundFileAnalyser
    {
        internal const string NotAllCodePathsReturning = "NotAllCodePathsReturning";
        private readonly Dictionary<string, AnalyserResultType> defaultIds;

        public ReturnPathsAnalyser()
        {
            defaultIds = new Dictionary<string, AnalyserResultType>
            {
                { NotAllCodePathsReturning, AnalyserResultType.Error }
            };
        }

        public override IDictionary<string, AnalyserResultType> DefaultResultTypes => defaultIds;

        public override FileType GetAnalyserType() { return FileType.Src | FileType.Sub; }

        public override object Clone() { return new ReturnPathsAnalyser(); }

        /// <summary>
        /// A null source file throws before the suppression check runs.
        /// </summary>
        protected override void AnalyseSourceFile(ISourceFile sourceFile)
        {
            if (sourceFile == null)
            {
                throw new ArgumentNullException(nameof(sourceFile));
            }

            if (IsSuppressed(NotAllCodePathsReturning))
            {
                return;
            }

            var functions = sourceFile.GetFunctions();
            foreach (IKrlFunction function in functions)
            {
                AnalyseFunction(function);
            }
        }

        private void AnalyseFunction(IKrlFunction function)
        {
            if (function.ReturnType == null)
            {
                return;
            }

            if (!Returns(function.Statements))
            {
                // Without an End node there is no position for the result, so the function is
                // silently skipped.
                if (function.End == null)
                {
                    return;
                }
                AddResult(new AnalyserResult(this, NotAllCodePathsReturning)
                {
                    Line = function.End.Line,
                    Column = function.End.Column,
                    Length = 6,
                    Path = function.GetPath(),
                    Message = AnalyserResources.NoCodePathsReturn,
                    Node = function.End
                });
            }
        }

        /// <summary>
        /// Only the given list and the branches of If and Switch are searched. A Return inside any
        /// other block, such as a loop, does not count. For example, IF a THEN RETURN 1 ELSE RETURN
        /// 2 ENDIF counts as returning, while an If with no else never does.
        /// </summary>
        private bool Returns(IEnumerable<IKrlStatement> statements)
        {
            if (statements == null)
            {
                return false;
            }

            foreach (IKrlStatement statement in statements)
            {
                if (statement is Return)
                {
                    return true;
                }
                if (statement is If ifStatement)
                {
                    var returnsInThen = Returns(ifStatement.ThenStatements.GetStatements());
                    // A missing else branch counts as not returning, so the If alone cannot prove
                    // a return.
                    var returnsInElse = (ifStatement.ElseStatements != null) && Returns(ifStatement.ElseStatements.GetStatements());

                    if (returnsInThen & returnsInElse)
                    {
                        return true;
                    }
                }
                if (statement is Switch switchStatement)
                {
                    // Starts true and is ANDed per branch. A Switch whose cases all return counts
                    // as returning even without a default, and one with no cases and no default
                    // also counts.
                    var returns = true;

                    foreach (IKrlSwitchCase caseExpr in switchStatement.Cases)
                    {
                        returns &= Returns(caseExpr.Statements);
                    }
                    if (switchStatement.Default != null)
                    {
                        returns &= Returns(switchStatement.Default.Statements);
                    }

                    if (returns)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
