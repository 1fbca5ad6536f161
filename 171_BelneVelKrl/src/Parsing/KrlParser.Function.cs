/*
 * Parses a function into one Function node whose children are, in source order, the header from
 * functionDef, every statement accepted while IsProgramStmtStart approves the next token, and
 * finally the closing EndFct token.
 */
using Antlr.Runtime;

namespace BelneVel.Krl.Parsing
{
    public partial class KrlParser
    {
        // function : functionDef ( programStmt )* EndFct -> ^( Function functionDef ( programStmt )* ^( EndFct ) ) ;
        [GrammarRule("function")]
        private AstParserRuleReturnScope<object, IToken> function()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);
            object root_0 = null;
            try
            {
                root_0 = adaptor.Nil();
                object root_1 = adaptor.Create(Function, "Function");
                adaptor.AddChild(root_1, SubRule(functionDef, Follow._functionDef_in_function4140));
                while (IsProgramStmtStart(input.LA(1)))
                {
                    adaptor.AddChild(root_1, SubRule(programStmt, Follow._programStmt_in_function4142));
                }
                // The loop stops at the first token IsProgramStmtStart rejects, and that token
                // must then be EndFct; the matched EndFct token is kept as the last child.
                adaptor.AddChild(root_1, MatchNode(EndFct, Follow._EndFct_in_function4145));
                adaptor.AddChild(root_0, root_1);
                EndRule(retval, root_0);
            }
            catch (RecognitionException re)
            {
                FailRule(retval, re);
            }
            return retval;
        }
    }
}
