/*
 * Parses a WHILE loop into one While subtree. The subtree holds the condition, the newline after
 * it, the body statements in order, and an EndWhile node that carries the closing newline.
 */
using Antlr.Runtime;

namespace BelneVel.Krl.Parsing
{
    public partial class KrlParser
    {
        // whileStmt : While expression firstNewline= Newline ( programStmt )* EndWhile lastNewline= Newline
        //   -> ^( While expression $firstNewline ( programStmt )* ^( EndWhile $lastNewline ) ) ;
        [GrammarRule("whileStmt")]
        private AstParserRuleReturnScope<object, IToken> whileStmt()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);
            object root_0 = null;
            try
            {
                root_0 = adaptor.Nil();
                object root_1 = MatchNode(While, Follow._While_in_whileStmt6732);
                adaptor.AddChild(root_1, SubRule(expression, Follow._expression_in_whileStmt6734));
                adaptor.AddChild(root_1, MatchNode(Newline, Follow._Newline_in_whileStmt6739));
                // The body ends at the first token that IsProgramStmtStart rejects, so an empty
                // body is accepted. Whatever stops the loop must then match EndWhile.
                while (IsProgramStmtStart(input.LA(1)))
                {
                    adaptor.AddChild(root_1, SubRule(programStmt, Follow._programStmt_in_whileStmt6741));
                }
                // EndWhile becomes its own node with the closing newline under it, rather than a
                // sibling of the body statements.
                object root_2 = MatchNode(EndWhile, Follow._EndWhile_in_whileStmt6744);
                adaptor.AddChild(root_2, MatchNode(Newline, Follow._Newline_in_whileStmt6748));
                adaptor.AddChild(root_1, root_2);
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
