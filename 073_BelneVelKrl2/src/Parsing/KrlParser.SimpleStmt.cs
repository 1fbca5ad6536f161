/*
 * Parses one-line KRL statements that begin with a keyword and end with a Newline, building for
 * each an AST whose root is that keyword's token. Most rules pass KeywordStmt the keyword's token
 * type, its follow set, an optional subrule delegate with its follow set, and the Newline follow
 * set. A null delegate means the grammar has nothing between keyword and Newline. Where an operand
 * is optional or has two forms, the choice is made by looking at LA(2) before anything is
 * consumed, because LA(1) is still the keyword. brakeStatement and ptpRelStatement build their
 * trees by hand because they have more than one optional part, and they pass any
 * RecognitionException to FailRule.
 */
using Antlr.Runtime;

namespace BelneVel.Krl2.Parsing
{
    public partial class KrlParser
    {
        // continueStatement : Continue Newline -> ^( Continue Newline ) ;
        [GrammarRule("continueStatement")]
        public AstParserRuleReturnScope<object, IToken> continueStatement()
        {
            // Both subrule arguments are null because the grammar allows nothing between Continue
            // and Newline.
            return KeywordStmt(Continue, Follow._Continue_in_continueStatement11297, null, null, Follow._Newline_in_continueStatement11299);
        }

        // onErrorProceedStatement : OnErrorProceed Newline -> ^( OnErrorProceed Newline ) ;
        [GrammarRule("onErrorProceedStatement")]
        public AstParserRuleReturnScope<object, IToken> onErrorProceedStatement()
        {
            return KeywordStmt(OnErrorProceed, Follow._OnErrorProceed_in_onErrorProceedStatement11361, null, null, Follow._Newline_in_onErrorProceedStatement11363);
        }

        // confirmStatement : Confirm addition Newline -> ^( Confirm addition Newline ) ;
        [GrammarRule("confirmStatement")]
        public AstParserRuleReturnScope<object, IToken> confirmStatement()
        {
            // An addition is required after Confirm, so its delegate is passed without any
            // lookahead test, unlike the Asy rules below.
            return KeywordStmt(Confirm, Follow._Confirm_in_confirmStatement11322, addition, Follow._addition_in_confirmStatement11324, Follow._Newline_in_confirmStatement11326);
        }

        // asyStopStatement : AsyStop ( expression )? Newline -> ^( AsyStop ( expression )? Newline ) ;
        [GrammarRule("asyStopStatement")]
        public AstParserRuleReturnScope<object, IToken> asyStopStatement()
        {
            // LA(1) is still AsyStop here, so LA(2) is the token after it. If that token is
            // Newline, null is passed and no expression is parsed. Any other token starts the
            // optional expression, and the Newline must then follow it.
            return KeywordStmt(AsyStop, Follow._AsyStop_in_asyStopStatement8483, input.LA(2) != Newline ? expression : null, Follow._expression_in_asyStopStatement8485, Follow._Newline_in_asyStopStatement8487);
        }

        // asyContStatement : AsyCont ( expression )? Newline -> ^( AsyCont ( expression )? Newline ) ;
        [GrammarRule("asyContStatement")]
        public AstParserRuleReturnScope<object, IToken> asyContStatement()
        {
            // Same LA(2) test as asyStopStatement: a Newline right after AsyCont leaves out the
            // optional expression.
            return KeywordStmt(AsyCont, Follow._AsyCont_in_asyContStatement8510, input.LA(2) != Newline ? expression : null, Follow._expression_in_asyContStatement8512, Follow._Newline_in_asyContStatement8514);
        }

        // asyCancelStatement : AsyCancel ( expression )? Newline -> ^( AsyCancel ( expression )? Newline ) ;
        [GrammarRule("asyCancelStatement")]
        public AstParserRuleReturnScope<object, IToken> asyCancelStatement()
        {
            // Same LA(2) test as asyStopStatement, applied to AsyCancel.
            return KeywordStmt(AsyCancel, Follow._AsyCancel_in_asyCancelStatement8537, input.LA(2) != Newline ? expression : null, Follow._expression_in_asyCancelStatement8539, Follow._Newline_in_asyCancelStatement8541);
        }

        // asyPtpStatement : AsyPtp geometricExpression Newline -> ^( AsyPtp geometricExpression Newline )
        //                 | AsyPtp noPoint Newline -> ^( AsyPtp noPoint Newline ) ;
        [GrammarRule("asyPtpStatement")]
        public AstParserRuleReturnScope<object, IToken> asyPtpStatement()
        {
            // noPoint starts with an exclamation mark, as in linRelStatement.
            if (input.LA(2) == ExclamationMark)
                return KeywordStmt(AsyPtp, Follow._AsyPtp_in_asyPtpStatement8451, noPoint, Follow._noPoint_in_asyPtpStatement8453, Follow._Newline_in_asyPtpStatement8455);
            // Any token after AsyPtp other than ExclamationMark falls through to
            // geometricExpression, so a bad operand is reported by that subrule.
            return KeywordStmt(AsyPtp, Follow._AsyPtp_in_asyPtpStatement8427, geometricExpression, Follow._geometricExpression_in_asyPtpStatement8429, Follow._Newline_in_asyPtpStatement8432);
        }

        // brakeStatement : Brake ( Id )? Newline -> ^( Brake ( Id )? Newline ) ;
        [GrammarRule("brakeStatement")]
        public AstParserRuleReturnScope<object, IToken> brakeStatement()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);
            object root_0 = null;
            try
            {
                root_0 = adaptor.Nil();
                // The Brake node is made root over a fresh nil tree, so the optional Id and the
                // Newline are attached as its children, giving ^( Brake Id? Newline ).
                object root_1 = adaptor.BecomeRoot(MatchNode(Brake, Follow._Brake_in_brakeStatement11265), adaptor.Nil());
                // Brake has just been matched, so LA(1) is the token after it. Only an Id there is
                // added; any other token is left for the Newline match.
                if (input.LA(1) == Id)
                    adaptor.AddChild(root_1, MatchNode(Id, Follow._Id_in_brakeStatement11267));
                adaptor.AddChild(root_1, MatchNode(Newline, Follow._Newline_in_brakeStatement11270));
                adaptor.AddChild(root_0, root_1);
                EndRule(retval, root_0);
            }
            catch (RecognitionException re)
            {
                // A mismatch anywhere in the rule, for example a token after Brake that is neither
                // Id nor Newline, ends here with retval and the exception passed to FailRule.
                FailRule(retval, re);
            }
            return retval;
        }

        // ptpRelStatement : PtpRel geometricExpression ( blendingParameter )? ( litEnum )? Newline
        //                     -> ^( PtpRel geometricExpression ( blendingParameter )? ( litEnum )? Newline )
        //                 | PtpRel noPoint Newline -> ^( PtpRel noPoint Newline ) ;
        [GrammarRule("ptpRelStatement")]
        public AstParserRuleReturnScope<object, IToken> ptpRelStatement()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);
            object root_0 = null;
            try
            {
                root_0 = adaptor.Nil();
                // This test runs before PtpRel is consumed, so LA(2) is the first operand token.
                // ExclamationMark selects the noPoint form, which returns early and never reaches
                // the blending or litEnum checks.
                if (input.LA(2) == ExclamationMark)
                {
                    object root_n = adaptor.BecomeRoot(MatchNode(PtpRel, Follow._PtpRel_in_ptpRelStatement8601), adaptor.Nil());
                    adaptor.AddChild(root_n, SubRule(noPoint, Follow._noPoint_in_ptpRelStatement8603));
                    adaptor.AddChild(root_n, MatchNode(Newline, Follow._Newline_in_ptpRelStatement8605));
                    adaptor.AddChild(root_0, root_n);
                    EndRule(retval, root_0);
                    return retval;
                }

                object root_1 = adaptor.BecomeRoot(MatchNode(PtpRel, Follow._PtpRel_in_ptpRelStatement8565), adaptor.Nil());
                adaptor.AddChild(root_1, SubRule(geometricExpression, Follow._geometricExpression_in_ptpRelStatement8567));
                // The range test relies on the blending-parameter token types lying contiguously
                // from CApx to CVel. A token type outside that range skips blendingParameter.
                if (input.LA(1) >= CApx && input.LA(1) <= CVel)
                    adaptor.AddChild(root_1, SubRule(blendingParameter, Follow._blendingParameter_in_ptpRelStatement8569));
                // This test runs after the optional blending parameter, so their order is fixed. A
                // litEnum written before a blending parameter leaves the blending token where
                // Newline is expected, and the Newline match fails.
                if (input.LA(1) == NrSign)
                    adaptor.AddChild(root_1, SubRule(litEnum, Follow._litEnum_in_ptpRelStatement8572));
                adaptor.AddChild(root_1, MatchNode(Newline, Follow._Newline_in_ptpRelStatement8576));
                adaptor.AddChild(root_0, root_1);
                EndRule(retval, root_0);
            }
            catch (RecognitionException re)
            {
                // The exception goes to FailRule with retval, as in brakeStatement.
                FailRule(retval, re);
            }
            return retval;
        }
    }
}
