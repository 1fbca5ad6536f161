/*
 * Parses constant array suffixes after an identifier into trees whose index slots can hold at most
 * a literal number. idMaybeWithArrayConst matches an Id and, only when the next token is an
 * opening square bracket, hands off to arrayConst. arrayConst emits one ArrayIndexConst for the
 * slot before the first comma and calls arrayIndexConst once for each further comma, so an
 * ArrayConst always has one more index child than it has commas. Each rule builds its node under a
 * nil root, and on a RecognitionException passes the exception and its return scope to FailRule.
 */
using Antlr.Runtime;

namespace BelneVel.Krl2.Parsing
{
    public partial class KrlParser
    {
        // idMaybeWithArrayConst : Id ( arrayConst )? -> ^( IdMaybeWithArrayConst Id ( arrayConst )? ) ;
        [GrammarRule("idMaybeWithArrayConst")]
        public AstParserRuleReturnScope<object, IToken> idMaybeWithArrayConst()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);
            object root_0 = null;
            try
            {
                root_0 = adaptor.Nil();
                object root_1 = adaptor.Create(IdMaybeWithArrayConst, "IdMaybeWithArrayConst");
                adaptor.AddChild(root_1, MatchNode(Id, Follow._Id_in_idMaybeWithArrayConst11578));
                // The bracket is only peeked at here, and arrayConst matches it itself; a bare Id
                // yields an IdMaybeWithArrayConst node whose only child is the Id.
                if (input.LA(1) == BracketSquareLeft)
                    adaptor.AddChild(root_1, SubRule(arrayConst, Follow._arrayConst_in_idMaybeWithArrayConst11580));
                adaptor.AddChild(root_0, root_1);
                EndRule(retval, root_0);
            }
            catch (RecognitionException re)
            {
                FailRule(retval, re);
            }
            return retval;
        }

        // arrayConst : BracketSquareLeft ( LiteralNumber )? ( arrayIndexConst )* BracketSquareRight
        //   -> ^( ArrayConst ^( ArrayIndexConst ( LiteralNumber )? ) ( arrayIndexConst )* ) ;
        [GrammarRule("arrayConst")]
        private AstParserRuleReturnScope<object, IToken> arrayConst()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);
            object root_0 = null;
            try
            {
                root_0 = adaptor.Nil();
                Match(input, BracketSquareLeft, Follow._BracketSquareLeft_in_arrayConst11606);
                object root_1 = adaptor.Create(ArrayConst, "ArrayConst");
                // The first index node is created even for "[]", which gives ArrayConst one empty
                // ArrayIndexConst. For "[3,,5]" the children are ArrayIndexConst(3),
                // ArrayIndexConst() and ArrayIndexConst(5).
                object root_2 = adaptor.Create(ArrayIndexConst, "ArrayIndexConst");
                if (input.LA(1) == LiteralNumber)
                    adaptor.AddChild(root_2, MatchNode(LiteralNumber, Follow._LiteralNumber_in_arrayConst11608));
                adaptor.AddChild(root_1, root_2);
                // Each pass consumes exactly one comma inside arrayIndexConst, so the loop stops
                // at the first token that is not a comma. Anything other than the closing bracket
                // is then left to the Match below to reject.
                while (input.LA(1) == Comma)
                {
                    adaptor.AddChild(root_1, SubRule(arrayIndexConst, Follow._arrayIndexConst_in_arrayConst11611));
                }
                Match(input, BracketSquareRight, Follow._BracketSquareRight_in_arrayConst11614);
                adaptor.AddChild(root_0, root_1);
                EndRule(retval, root_0);
            }
            catch (RecognitionException re)
            {
                FailRule(retval, re);
            }
            return retval;
        }

        // arrayIndexConst : Comma ( LiteralNumber )? -> ^( ArrayIndexConst ( LiteralNumber )? ) ;
        [GrammarRule("arrayIndexConst")]
        private AstParserRuleReturnScope<object, IToken> arrayIndexConst()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);
            object root_0 = null;
            try
            {
                root_0 = adaptor.Nil();
                Match(input, Comma, Follow._Comma_in_arrayIndexConst11654);
                object root_1 = adaptor.Create(ArrayIndexConst, "ArrayIndexConst");
                // The number after the comma is optional. For ",," the first call sees another
                // Comma, adds no child, and leaves that comma for the next loop pass in
                // arrayConst.
                if (input.LA(1) == LiteralNumber)
                    adaptor.AddChild(root_1, MatchNode(LiteralNumber, Follow._LiteralNumber_in_arrayIndexConst11656));
                adaptor.AddChild(root_0, root_1);
                EndRule(retval, root_0);
            }
            catch (RecognitionException re)
            {
                FailRule(retval, re);
            }
            return retval;
        }

        // arrayIndexWithoutNumbers : Comma -> ^( ArrayIndexConst ) ;
        [GrammarRule("arrayIndexWithoutNumbers")]
        private AstParserRuleReturnScope<object, IToken> arrayIndexWithoutNumbers()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);
            object root_0 = null;
            try
            {
                root_0 = adaptor.Nil();
                Match(input, Comma, Follow._Comma_in_arrayIndexWithoutNumbers11677);
                // Produces the same node kind that arrayIndexConst produces for a comma without a
                // number, but never looks for a LiteralNumber after the comma.
                adaptor.AddChild(root_0, adaptor.Create(ArrayIndexConst, "ArrayIndexConst"));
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
