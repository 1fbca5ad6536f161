/*
 * Reports functions that declare a return type but whose body does not return on every path,
 * placing a marker at the function's end. Returns scans a statement list in order, and the list
 * counts as returning once it meets one of three things. Those are a Return, an If whose then and
 * else branches both return, or a Switch whose cases, and its default when present, all return. No
 * other statement kind counts as returning, whatever it contains.
 */
using System.Collections.Generic;
using BelneVel.Krl.Interfaces;
using BelneVel.Krl.Parsing;

namespace BelneVel.Krl.Analysers
{

    public class ReturnPathsAnalyser : BackgroundAnalyser
    {
        private const string NotAllCodePathsReturning = "NotAllCodePathsReturning";
        private readonly Dictionary<string, AnalyserResultType> defaultIds;

        public ReturnPathsAnalyser()
        {
            defaultIds = new Dictionary<string, AnalyserResultType>();
            defaultIds.Add(NotAllCodePathsReturning, AnalyserResultType.Error);
        }

        public override IDictionary<string, AnalyserResultType> DefaultResultTypes => defaultIds;

        public override void Analyse(KrlModel model, Module module)
        {
            foreach(var function in module.GetFunctions())
            {
                // Functions without a Type are not checked. A missing End also suppresses the
                // result, since there is nowhere to place it.
                if (function.Type != null && !Returns(function.Statements) && function.End != null)
                {
                    AddResult(new AnalyserResult(this, NotAllCodePathsReturning)
                    {
                        Line = function.End.ParsedFromLine,
                        Column = function.End.ParsedFromColumn,
                        Length = 6,
                        Path = module.Path + ".src",
                        ResultType = GetResultType(NotAllCodePathsReturning),
                        Message = AnalyserResources.NoCodePathsReturn
                    });
                }
            }
        }

        private bool Returns(IEnumerable<Statement> statements)
        {
            // A null list counts as not returning. This is what makes an If without an else branch
            // non-returning.
            if (statements == null)
            {
                return false;
            }
            foreach(var statement in statements)
            {
                if (statement is Return)
                {
                    return true;
                }
                var branch = statement as If;
                if(branch != null)
                {
                    // Example: IF a THEN RETURN 1 ELSE RETURN 2 ENDIF gives true for both
                    // branches, so the list returns. Dropping the ELSE makes elsee false.
                    var then = Returns(branch.StatementsThen.GetStatements());
                    var elsee = branch.StatementsElse != null ? Returns(branch.StatementsElse.GetStatements()) : false;
                    if (then && elsee)
                    {
                        return true;
                    }
                }
                var fork = statement as Switch;
                if(fork != null)
                {
                    // The result starts at true and is ANDed with every case. The Default block is
                    // included only when one exists.
                    var result = true;
                    foreach(var @case in fork.Cases)
                    {
                        result &= Returns(@case.Statements);
                    }
                    if(fork.Default != null)
                    {
                        result &= Returns(fork.Default.Statements);
                    }
                    if (result)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }          
}
