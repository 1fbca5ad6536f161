/*
 * Parses single-line statements, each ending in Newline, into one AST subtree per statement. Most
 * rules delegate to KeywordStmt, which matches a keyword, may parse one argument through a
 * passed-in rule delegate, and then requires Newline, with the keyword's node as the parent. The
 * remaining rules build their trees by hand with the same helpers, MatchNode, SubRule, EndRule and
 * FailRule. Every rule starts its return scope at the current lookahead token and builds under a
 * nil root. On a RecognitionException it passes the scope to FailRule instead of throwing.
 */
using System;
using Antlr.Runtime;

namespace BelneVel.Krl.Parsing
{
    public partial class KrlParser
    {
        // haltStmt : Halt Newline -> ^( Halt Newline ) ;
        [GrammarRule("haltStmt")]
        private AstParserRuleReturnScope<object, IToken> haltStmt()
        {
            // Halt takes no argument, so both argument parameters are null and the tree is ^(Halt
            // Newline).
            return KeywordStmt(Halt, Follow._Halt_in_haltStmt6780, null, null, Follow._Newline_in_haltStmt6782);
        }

        // continueStmt : Continue Newline -> ^( Continue Newline ) ;
        [GrammarRule("continueStmt")]
        private AstParserRuleReturnScope<object, IToken> continueStmt()
        {
            return KeywordStmt(Continue, Follow._Continue_in_continueStmt8912, null, null, Follow._Newline_in_continueStmt8914);
        }

        // onErrorProceedStmt : OnErrorProceed Newline -> ^( OnErrorProceed Newline ) ;
        [GrammarRule("onErrorProceedStmt")]
        private AstParserRuleReturnScope<object, IToken> onErrorProceedStmt()
        {
            // A keyword-only statement just like Halt, giving ^(OnErrorProceed Newline).
            return KeywordStmt(OnErrorProceed, Follow._OnErrorProceed_in_onErrorProceedStmt8956, null, null, Follow._Newline_in_onErrorProceedStmt8958);
        }

        // confirmStmt : Confirm expressionArithmetic Newline -> ^( Confirm expressionArithmetic Newline ) ;
        [GrammarRule("confirmStmt")]
        private AstParserRuleReturnScope<object, IToken> confirmStmt()
        {
            // expressionArithmetic is passed as a delegate, so KeywordStmt calls it only after the
            // Confirm keyword has been matched.
            return KeywordStmt(Confirm, Follow._Confirm_in_confirmStmt8931, expressionArithmetic, Follow._expressionArithmetic_in_confirmStmt8933, Follow._Newline_in_confirmStmt8935);
        }

        // returnStmt : Return ( expression )? Newline -> ^( Return ( expression )? Newline ) ;
        [GrammarRule("returnStmt")]
        private AstParserRuleReturnScope<object, IToken> returnStmt()
        {
            // The choice is made before anything is consumed, so LA(1) is still Return and LA(2)
            // is the token after it. When IsExpressionStart rejects that token, only Return
            // Newline is parsed and the argument follow set goes unused.
            return KeywordStmt(Return, Follow._Return_in_returnStmt8364, IsExpressionStart(input.LA(2)) ? expression : null, Follow._expression_in_returnStmt8366, Follow._Newline_in_returnStmt8369);
        }

        // brakeStmt : Brake ( Id )? Newline -> ^( Brake ( Id )? Newline ) ;
        [GrammarRule("brakeStmt")]
        private AstParserRuleReturnScope<object, IToken> brakeStmt()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);
            object root_0 = null;
            try
            {
                root_0 = adaptor.Nil();
                // The node from the Brake match is the parent for the optional Id and for the
                // Newline.
                object root_1 = MatchNode(Brake, Follow._Brake_in_brakeStmt8887);
                // This check runs after Brake is consumed, so LA(1) is the token right after
                // Brake. Only an Id adds a child; anything else goes straight to the Newline
                // match.
                if (input.LA(1) == Id)
                    adaptor.AddChild(root_1, MatchNode(Id, Follow._Id_in_brakeStmt8889));
                adaptor.AddChild(root_1, MatchNode(Newline, Follow._Newline_in_brakeStmt8892));
                adaptor.AddChild(root_0, root_1);
                EndRule(retval, root_0);
            }
            catch (RecognitionException re)
            {
                FailRule(retval, re);
            }
            return retval;
        }

        // waitSecStmt : Wait Id expressionArithmetic Newline -> ^( WaitSec expressionArithmetic Newline ) ;
        [GrammarRule("waitSecStmt")]
        private AstParserRuleReturnScope<object, IToken> waitSecStmt()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);
            object root_0 = null;
            try
            {
                root_0 = adaptor.Nil();
                // Wait and the Id after it are consumed but not kept. The tree records an
                // imaginary WaitSec node instead, so the Id's text does not appear in the tree.
                Match(input, Wait, Follow._Wait_in_waitSecStmt8835);
                Match(input, Id, Follow._Id_in_waitSecStmt8837);
                object root_1 = adaptor.Create(WaitSec, "WaitSec");
                // The duration expression is the first child and Newline the second, giving
                // ^(WaitSec expressionArithmetic Newline).
                adaptor.AddChild(root_1, SubRule(expressionArithmetic, Follow._expressionArithmetic_in_waitSecStmt8839));
                adaptor.AddChild(root_1, MatchNode(Newline, Follow._Newline_in_waitSecStmt8842));
                adaptor.AddChild(root_0, root_1);
                EndRule(retval, root_0);
            }
            catch (RecognitionException re)
            {
                FailRule(retval, re);
            }
            return retval;
        }

        // waitForStmt : Wait For expression Newline -> ^( WaitFor expression Newline ) ;
        [GrammarRule("waitForStmt")]
        private AstParserRuleReturnScope<object, IToken> waitForStmt()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);
            object root_0 = null;
            try
            {
                root_0 = adaptor.Nil();
                Match(input, Wait, Follow._Wait_in_waitForStmt8862);
                Match(input, For, Follow._For_in_waitForStmt8864);
                // Wait and For are dropped in favour of an imaginary WaitFor node, whose children
                // are the condition expression and Newline.
                object root_1 = adaptor.Create(WaitFor, "WaitFor");
                adaptor.AddChild(root_1, SubRule(expression, Follow._expression_in_waitForStmt8866));
                adaptor.AddChild(root_1, MatchNode(Newline, Follow._Newline_in_waitForStmt8868));
                adaptor.AddChild(root_0, root_1);
                EndRule(retval, root_0);
            }
            catch (RecognitionException re)
            {
                FailRule(retval, re);
            }
            return retval;
        }

        // assignStmt : idReferenceWithPath Equal expression Newline -> ^( AssignStmt idReferenceWithPath expression Newline ) ;
        [GrammarRule("assignStmt")]
        private AstParserRuleReturnScope<object, IToken> assignStmt()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);
            object root_0 = null;
            try
            {
                root_0 = adaptor.Nil();
                // The AssignStmt node is created before parsing so that target, value and Newline
                // can be added as children in source order. Equal is matched but left out, giving
                // ^(AssignStmt target value Newline).
                object root_1 = adaptor.Create(AssignStmt, "AssignStmt");
                adaptor.AddChild(root_1, SubRule(idReferenceWithPath, Follow._idReferenceWithPath_in_assignStmt8391));
                Match(input, Equal, Follow._Equal_in_assignStmt8393);
                adaptor.AddChild(root_1, SubRule(expression, Follow._expression_in_assignStmt8395));
                adaptor.AddChild(root_1, MatchNode(Newline, Follow._Newline_in_assignStmt8397));
                adaptor.AddChild(root_0, root_1);
                EndRule(retval, root_0);
            }
            catch (RecognitionException re)
            {
                FailRule(retval, re);
            }
            return retval;
        }

        /// <summary>
        /// Keyword ( argument )? Newline -> ^( Keyword ( argument )? Newline ); no argument when argumentRule is null.
        /// </summary>
        private AstParserRuleReturnScope<object, IToken> KeywordStmt(int keyword, BitSet keywordFollow, Func<AstParserRuleReturnScope<object, IToken>> argumentRule, BitSet argumentFollow, BitSet newlineFollow)
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);
            object root_0 = null;
            try
            {
                root_0 = adaptor.Nil();
                // The keyword's node is the parent, and any argument child is added before the
                // Newline child.
                object root_1 = MatchNode(keyword, keywordFollow);
                // A null argumentRule skips the argument entirely. argumentFollow is then never
                // used, so callers may pass any follow set.
                if (argumentRule != null)
                    adaptor.AddChild(root_1, SubRule(argumentRule, argumentFollow));
                adaptor.AddChild(root_1, MatchNode(Newline, newlineFollow));
                adaptor.AddChild(root_0, root_1);
                EndRule(retval, root_0);
            }
            catch (RecognitionException re)
            {
                // A RecognitionException from the keyword, the argument or the Newline lands here,
                // so a failed statement still returns its scope rather than throwing.
                FailRule(retval, re);
            }
            return retval;
        }
    }
}
