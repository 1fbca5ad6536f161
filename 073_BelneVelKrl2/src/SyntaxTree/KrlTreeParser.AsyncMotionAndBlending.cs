/*
 * Turns token sequences for several KRL statement forms into abstract syntax trees, using the
 * ANTLR runtime's parser and tree adaptor. Three rules share one shape: a keyword token, an
 * expression and a newline, rebuilt under an imaginary AsyncStop, AsyncContinue or AsyncCancel
 * node. ptpRelStatement reads a PtpRel keyword, a geometric expression, optional blending and an
 * optional enum literal, then a newline, and makes the PtpRel token the root. The cartesian
 * blending rules map each single blending token to its own imaginary parameter node. Every rule
 * records its first and last token on the resulting tree and turns a recognition failure into an
 * error node instead of throwing.
 */
namespace BelneVel.Krl2.SyntaxTree {
	using Antlr.Runtime;
	using Antlr.Runtime.Tree;

	public partial class KrlTreeParser : Parser {
		#region Rules
        /// <summary>
        /// Parses "AsyStop expression newline" and returns a tree whose AsyncStop root has three
        /// children in this order: a node made from the AsyStop token, the expression tree and the
        /// newline tree.
        /// </summary>
        [GrammarRule("asyStopStatement")]
        public AstParserRuleReturnScope<object, IToken> asyStopStatement() {
            // retval carries the rule's result: the start and stop tokens and, once the rewrite
            // finishes, the built tree.
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            // The start token is read with LT(1) before anything is consumed, so both the token
            // boundaries and any error node cover the whole statement.
            retval.Start = input.LT( 1 );
            object root_0 = null;

            IToken AsyStop134 = null;
            AstParserRuleReturnScope<object, IToken> expression135 = null;
            AstParserRuleReturnScope<object, IToken> newline136 = null;

            // These rewrite streams collect what was matched so that the tree can be built
            // afterwards in a new shape; the string arguments only label the streams.
            RewriteRuleTokenStream stream_AsyStop = new RewriteRuleTokenStream( adaptor, "token AsyStop" );
            RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream( adaptor, "rule newline" );
            RewriteRuleSubtreeStream stream_expression = new RewriteRuleSubtreeStream( adaptor, "rule expression" );
            try {
                {
                    {
                        // Consumes the keyword; if it does not match, a RecognitionException goes
                        // to the catch block below.
                        AsyStop134 = (IToken)Match( input, AsyStop, Follow._AsyStop_in_asyStopStatement9158 );
                        stream_AsyStop.Add( AsyStop134 );

                        // PushFollow and PopFollow bracket each sub-rule call so that error
                        // recovery inside expression() knows which tokens may follow it here; the
                        // pushes and pops must stay balanced.
                        PushFollow( Follow._expression_in_asyStopStatement9160 );
                        expression135 = expression();
                        PopFollow();

                        // Only the sub-rule's tree is buffered; the return scope itself is dropped
                        // once its tree has been taken.
                        stream_expression.Add( expression135.Tree );
                        PushFollow( Follow._newline_in_asyStopStatement9162 );
                        newline136 = newline();
                        PopFollow();

                        stream_newline.Add( newline136.Tree );

                        // AST REWRITE
                        // elements:          AsyncStop, expression, newline
                        // token labels:      
                        // rule labels:       retval
                        // token list labels: 
                        // rule list labels:  
                        retval.Tree = root_0;
                        RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream( adaptor, "rule retval", (retval != null ? retval.Tree : null) );

                        // root_0 starts again as a nil list, because the rewritten tree replaces
                        // whatever was gathered during matching.
                        root_0 = adaptor.Nil();
                        // -> ^( AsyncStop expression newline )
                        {
                            {
                                object root_1 = adaptor.Nil();
                                // BecomeRoot puts a newly created imaginary AsyncStop node above
                                // the empty nil list, so that node becomes the statement's root.
                                root_1 = adaptor.BecomeRoot( (object)adaptor.Create( AsyncStop, "AsyncStop" ), root_1 );

                                // The children come out in the order the streams are read, not the
                                // order they were added; reordering these three calls changes the
                                // child order that later tree walkers see.
                                adaptor.AddChild( root_1, stream_AsyStop.NextNode() );
                                adaptor.AddChild( root_1, stream_expression.NextTree() );
                                adaptor.AddChild( root_1, stream_newline.NextTree() );

                                // The finished subtree is hung under the nil list root_0, which
                                // RulePostProcessing later unwraps.
                                adaptor.AddChild( root_0, root_1 );
                            }

                        }

                        retval.Tree = root_0;
                    }

                    // LT(-1) is the last token consumed, here the token ending the newline rule.
                    retval.Stop = input.LT( -1 );

                    // RulePostProcessing normalises the nil-rooted result, so callers get the
                    // AsyncStop node itself rather than a list wrapper.
                    retval.Tree = (object)adaptor.RulePostProcessing( root_0 );
                    // Records the token range on the tree so later stages can map the node back to
                    // its place in the source.
                    adaptor.SetTokenBoundaries( retval.Tree, retval.Start, retval.Stop );

                }
            }
            catch ( RecognitionException re ) {
                // The error is reported first and resynchronisation happens second, so the message
                // refers to the token where the failure happened.
                ReportError( re );
                Recover( input, re );
                // The error node spans from the statement's first token to the last token consumed
                // during recovery, and it takes the place of the normal tree in the result.
                retval.Tree = (object)adaptor.ErrorNode( input, retval.Start, input.LT( -1 ), re );
            }
            finally {
            }
            return retval;
        }

        /// <summary>
        /// Same steps as asyStopStatement, but it matches AsyCont and roots the tree at an
        /// imaginary AsyncContinue node. Its children are the AsyCont token node, the expression
        /// tree and the newline tree.
        /// </summary>
        [GrammarRule("asyContStatement")]
        public AstParserRuleReturnScope<object, IToken> asyContStatement() {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT( 1 );
            object root_0 = null;

            IToken AsyCont138 = null;
            AstParserRuleReturnScope<object, IToken> expression139 = null;
            AstParserRuleReturnScope<object, IToken> newline140 = null;

            RewriteRuleTokenStream stream_AsyCont = new RewriteRuleTokenStream( adaptor, "token AsyCont" );
            RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream( adaptor, "rule newline" );
            RewriteRuleSubtreeStream stream_expression = new RewriteRuleSubtreeStream( adaptor, "rule expression" );
            try {
                {
                    {
                        // A token other than AsyCont here raises a RecognitionException before any
                        // sub-rule runs, so the error node covers just the start token up to the
                        // last consumed one.
                        AsyCont138 = (IToken)Match( input, AsyCont, Follow._AsyCont_in_asyContStatement9187 );
                        stream_AsyCont.Add( AsyCont138 );

                        PushFollow( Follow._expression_in_asyContStatement9189 );
                        expression139 = expression();
                        PopFollow();

                        stream_expression.Add( expression139.Tree );
                        PushFollow( Follow._newline_in_asyContStatement9191 );
                        newline140 = newline();
                        PopFollow();

                        stream_newline.Add( newline140.Tree );

                        // AST REWRITE
                        // elements:          AsyncContinue, newline, expression
                        // token labels:      
                        // rule labels:       retval
                        // token list labels: 
                        // rule list labels:  
                        retval.Tree = root_0;
                        RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream( adaptor, "rule retval", (retval != null ? retval.Tree : null) );

                        root_0 = adaptor.Nil();
                        // -> ^( AsyncContinue expression newline )
                        {
                            {
                                object root_1 = adaptor.Nil();
                                // The root is an imaginary AsyncContinue node, so its token type
                                // and text come from the constant, not from the keyword token
                                // added as the first child.
                                root_1 = adaptor.BecomeRoot( (object)adaptor.Create( AsyncContinue, "AsyncContinue" ), root_1 );

                                // The keyword is still kept as a child, so the source text of the
                                // keyword stays in the tree.
                                adaptor.AddChild( root_1, stream_AsyCont.NextNode() );
                                adaptor.AddChild( root_1, stream_expression.NextTree() );
                                adaptor.AddChild( root_1, stream_newline.NextTree() );

                                adaptor.AddChild( root_0, root_1 );
                            }

                        }

                        retval.Tree = root_0;
                    }

                    retval.Stop = input.LT( -1 );

                    // RulePostProcessing removes the nil wrapper, leaving AsyncContinue as the top
                    // node handed back to the caller.
                    retval.Tree = (object)adaptor.RulePostProcessing( root_0 );
                    adaptor.SetTokenBoundaries( retval.Tree, retval.Start, retval.Stop );

                }
            }
            catch ( RecognitionException re ) {
                ReportError( re );
                Recover( input, re );
                // As in the other rules, a failing statement gives an error node, not an
                // exception, so a caller that parses a list of statements can carry on.
                retval.Tree = (object)adaptor.ErrorNode( input, retval.Start, input.LT( -1 ), re );
            }
            finally {
            }
            return retval;
        }

        /// <summary>
        /// Same steps as the other two keyword rules, but it matches AsyCancel and roots the result
        /// at an imaginary AsyncCancel node. The children are the AsyCancel token node, the
        /// expression tree and the newline tree.
        /// </summary>
        [GrammarRule("asyCancelStatement")]
        public AstParserRuleReturnScope<object, IToken> asyCancelStatement() {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT( 1 );
            object root_0 = null;

            IToken AsyCancel142 = null;
            AstParserRuleReturnScope<object, IToken> expression143 = null;
            AstParserRuleReturnScope<object, IToken> newline144 = null;

            RewriteRuleTokenStream stream_AsyCancel = new RewriteRuleTokenStream( adaptor, "token AsyCancel" );
            RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream( adaptor, "rule newline" );
            RewriteRuleSubtreeStream stream_expression = new RewriteRuleSubtreeStream( adaptor, "rule expression" );
            try {
                {
                    {
                        // The AsyCancel token must come first; the expression and newline are
                        // required, and neither has an alternative here.
                        AsyCancel142 = (IToken)Match( input, AsyCancel, Follow._AsyCancel_in_asyCancelStatement9216 );
                        stream_AsyCancel.Add( AsyCancel142 );

                        PushFollow( Follow._expression_in_asyCancelStatement9218 );
                        expression143 = expression();
                        PopFollow();

                        stream_expression.Add( expression143.Tree );
                        PushFollow( Follow._newline_in_asyCancelStatement9220 );
                        newline144 = newline();
                        PopFollow();

                        stream_newline.Add( newline144.Tree );

                        // AST REWRITE
                        // elements:          expression, AsyncCancel, newline
                        // token labels:      
                        // rule labels:       retval
                        // token list labels: 
                        // rule list labels:  
                        retval.Tree = root_0;
                        RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream( adaptor, "rule retval", (retval != null ? retval.Tree : null) );

                        root_0 = adaptor.Nil();
                        // -> ^( AsyncCancel expression newline )
                        {
                            {
                                object root_1 = adaptor.Nil();
                                // An imaginary AsyncCancel node is created as the root, and the
                                // three matched parts are then attached under it in a fixed order.
                                root_1 = adaptor.BecomeRoot( (object)adaptor.Create( AsyncCancel, "AsyncCancel" ), root_1 );

                                // The keyword node comes first, then the expression, then the
                                // newline; nothing else is added to this root.
                                adaptor.AddChild( root_1, stream_AsyCancel.NextNode() );
                                adaptor.AddChild( root_1, stream_expression.NextTree() );
                                adaptor.AddChild( root_1, stream_newline.NextTree() );

                                adaptor.AddChild( root_0, root_1 );
                            }

                        }

                        retval.Tree = root_0;
                    }

                    retval.Stop = input.LT( -1 );

                    retval.Tree = (object)adaptor.RulePostProcessing( root_0 );
                    // The token range runs from the AsyCancel keyword to the last token of the
                    // newline.
                    adaptor.SetTokenBoundaries( retval.Tree, retval.Start, retval.Stop );

                }
            }
            catch ( RecognitionException re ) {
                ReportError( re );
                Recover( input, re );
                retval.Tree = (object)adaptor.ErrorNode( input, retval.Start, input.LT( -1 ), re );
            }
            finally {
            }
            return retval;
        }


        /// <summary>
        /// Parses "PtpRel geometricExpression [ptpBlending] [litEnum] newline". Unlike the keyword
        /// rules above, it makes the matched PtpRel token the root of the tree. Each optional part
        /// is chosen by looking at one token ahead, and only the parts actually present become
        /// children, so the root has between two and four children.
        /// </summary>
        [GrammarRule("ptpRelStatement")]
        public AstParserRuleReturnScope<object, IToken> ptpRelStatement() {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT( 1 );
            object root_0 = null;

            IToken PtpRel147 = null;
            AstParserRuleReturnScope<object, IToken> geometricExpression148 = null;
            AstParserRuleReturnScope<object, IToken> ptpBlending149 = null;
            AstParserRuleReturnScope<object, IToken> litEnum150 = null;
            AstParserRuleReturnScope<object, IToken> newline153 = null;

            RewriteRuleTokenStream stream_PtpRel = new RewriteRuleTokenStream( adaptor, "token PtpRel" );
            RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream( adaptor, "rule newline" );
            RewriteRuleSubtreeStream stream_ptpBlending = new RewriteRuleSubtreeStream( adaptor, "rule ptpBlending" );
            RewriteRuleSubtreeStream stream_litEnum = new RewriteRuleSubtreeStream( adaptor, "rule litEnum" );
            RewriteRuleSubtreeStream stream_geometricExpression = new RewriteRuleSubtreeStream( adaptor, "rule geometricExpression" );
            try {
                {
                    {
                        // Consumes the PtpRel keyword that will later become the tree root.
                        PtpRel147 = (IToken)Match( input, PtpRel, Follow._PtpRel_in_ptpRelStatement9247 );
                        stream_PtpRel.Add( PtpRel147 );

                        // The target position is parsed by geometricExpression, and the tree it
                        // returns is always the root's first child.
                        PushFollow( Follow._geometricExpression_in_ptpRelStatement9249 );
                        geometricExpression148 = geometricExpression();
                        PopFollow();

                        stream_geometricExpression.Add( geometricExpression148.Tree );
                        // alt51 starts at 2, meaning "skip". Only a CDis or CPtp token next
                        // switches to 1 and runs ptpBlending; any other token leaves the blending
                        // part out and goes on.
                        int alt51 = 2;
                        int LA51_0 = input.LA( 1 );

                        // Example: "PtpRel pos CPtp newline" sees CPtp here and parses blending.
                        // "PtpRel pos newline" sees the newline's first token, so it skips
                        // blending.
                        if ( (LA51_0 == CDis || LA51_0 == CPtp) )
                            alt51 = 1;

                        switch ( alt51 ) {
                            case 1:
                                // ptpBlending
                                {
                                    PushFollow( Follow._ptpBlending_in_ptpRelStatement9251 );
                                    ptpBlending149 = ptpBlending();
                                    PopFollow();

                                    // ptpBlending's tree is buffered only when that branch runs,
                                    // so the stream stays empty when there is no blending.
                                    stream_ptpBlending.Add( ptpBlending149.Tree );

                                }
                                break;

                        }

                        // Same one-token check for the enum literal: an NrSign token selects
                        // litEnum, anything else skips it. The check runs after blending, so a
                        // literal must come after any blending part.
                        int alt52 = 2;
                        int LA52_0 = input.LA( 1 );

                        // Example: "PtpRel pos CDis #X newline" takes both optional branches,
                        // assuming litEnum begins with the NrSign token.
                        if ( (LA52_0 == NrSign) )
                            alt52 = 1;

                        switch ( alt52 ) {
                            case 1:
                                // litEnum
                                {
                                    PushFollow( Follow._litEnum_in_ptpRelStatement9254 );
                                    litEnum150 = litEnum();
                                    PopFollow();

                                    stream_litEnum.Add( litEnum150.Tree );

                                }
                                break;

                        }
                        // The newline is required; if it does not match, the catch block produces
                        // an error node for the whole statement.
                        PushFollow( Follow._newline_in_ptpRelStatement9258 );
                        newline153 = newline();
                        PopFollow();

                        stream_newline.Add( newline153.Tree );

                        // AST REWRITE
                        // elements:          PtpRel, geometricExpression, newline, litEnum, ptpBlending
                        // token labels:      
                        // rule labels:       retval
                        // token list labels: 
                        // rule list labels:  
                        retval.Tree = root_0;
                        RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream( adaptor, "rule retval", (retval != null ? retval.Tree : null) );

                        // The tree gathered during matching is thrown away and rebuilt from the
                        // streams.
                        root_0 = adaptor.Nil();
                        // -> ^( PtpRel geometricExpression ( ptpBlending )? ( litEnum )? newline )
                        {
                            {
                                object root_1 = adaptor.Nil();
                                // NextNode makes a node from the buffered PtpRel token and makes
                                // it the root, so the root's token type is PtpRel, not an
                                // imaginary type.
                                root_1 = adaptor.BecomeRoot( (object)stream_PtpRel.NextNode(), root_1 );

                                // The geometric expression is always the first child.
                                adaptor.AddChild( root_1, stream_geometricExpression.NextTree() );
                                // ( ptpBlending )?
                                if ( stream_ptpBlending.HasNext ) {
                                    adaptor.AddChild( root_1, stream_ptpBlending.NextTree() );

                                }
                                // Reset rewinds the stream's read position; each optional stream
                                // is read at most once in this rewrite.
                                stream_ptpBlending.Reset();
                                // ( litEnum )?
                                if ( stream_litEnum.HasNext ) {
                                    adaptor.AddChild( root_1, stream_litEnum.NextTree() );

                                }
                                stream_litEnum.Reset();
                                // The newline is always the last child, whichever optional parts
                                // were present.
                                adaptor.AddChild( root_1, stream_newline.NextTree() );

                                adaptor.AddChild( root_0, root_1 );
                            }

                        }

                        // The tree is set here; it is normalised and given its token range below.
                        retval.Tree = root_0;
                    }

                    retval.Stop = input.LT( -1 );

                    retval.Tree = (object)adaptor.RulePostProcessing( root_0 );
                    adaptor.SetTokenBoundaries( retval.Tree, retval.Start, retval.Stop );

                }
            }
            catch ( RecognitionException re ) {
                ReportError( re );
                Recover( input, re );
                // On failure the error node replaces the whole PtpRel tree, even if the geometric
                // expression was parsed successfully before the failure.
                retval.Tree = (object)adaptor.ErrorNode( input, retval.Start, input.LT( -1 ), re );
            }
            finally {
            }
            return retval;
        }

        // $ANTLR start "cartesianBlending"
        [GrammarRule("cartesianBlending")]
        private AstParserRuleReturnScope<object, IToken> cartesianBlending() {
            // Builds the result without a rewrite. The first blending parameter is always parsed,
            // and a second is parsed only when CDis or CPtp comes next. Both trees are added
            // directly to a nil list, so the result is either one node or a flat list of two.
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT( 1 );

            object root_0 = null;

            AstParserRuleReturnScope<object, IToken> cartesianBlendingFirst163 = null;
            AstParserRuleReturnScope<object, IToken> cartesianBlendingSecond164 = null;

            try {
                // cartesianBlendingFirst ( cartesianBlendingSecond )?
                {
                    // The nil root works as a list that holds the one or two parameter nodes side
                    // by side.
                    root_0 = (object)adaptor.Nil();

                    PushFollow( Follow._cartesianBlendingFirst_in_cartesianBlending9293 );
                    cartesianBlendingFirst163 = cartesianBlendingFirst();
                    PopFollow();

                    // cartesianBlendingFirst accepts only CDis, COri or CVel; any other token
                    // makes it give an error node, which is added here all the same.
                    adaptor.AddChild( root_0, cartesianBlendingFirst163.Tree );
                    // alt53 defaults to 2, so the second parameter is optional and is skipped
                    // unless the next token is CDis or CPtp.
                    int alt53 = 2;
                    int LA53_0 = input.LA( 1 );

                    // Example: "CDis CPtp" parses CDis as the first parameter, then sees CPtp and
                    // parses the second, giving two sibling nodes. "CVel" followed by a newline
                    // gives one node.
                    if ( (LA53_0 == CDis || LA53_0 == CPtp) )
                        alt53 = 1;

                    switch ( alt53 ) {
                        case 1:
                            // cartesianBlendingSecond
                            {
                                PushFollow( Follow._cartesianBlendingSecond_in_cartesianBlending9295 );
                                cartesianBlendingSecond164 = cartesianBlendingSecond();
                                PopFollow();

                                // Appended as a sibling of the first parameter, not as its child,
                                // so the order of the list matches the order in the source.
                                adaptor.AddChild( root_0, cartesianBlendingSecond164.Tree );

                            }
                            break;

                    }


                }

                retval.Stop = input.LT( -1 );

                // With one child, RulePostProcessing should hand back that child directly; with
                // two, the result stays a nil-rooted list that the caller adds as siblings.
                retval.Tree = (object)adaptor.RulePostProcessing( root_0 );
                adaptor.SetTokenBoundaries( retval.Tree, retval.Start, retval.Stop );
            }
            catch ( RecognitionException re ) {
                ReportError( re );
                Recover( input, re );
                retval.Tree = (object)adaptor.ErrorNode( input, retval.Start, input.LT( -1 ), re );
            }
            finally {
            }
            return retval;

        }

        // $ANTLR start "cartesianBlendingFirst"
        [GrammarRule("cartesianBlendingFirst")]
        private AstParserRuleReturnScope<object, IToken> cartesianBlendingFirst() {
            // Turns exactly one blending token into its matching imaginary node: CDis gives
            // BlendingParameterFirstCDis, COri gives BlendingParameterFirstCOri and CVel gives
            // BlendingParameterFirstCVel. The matched token itself is not kept in the tree.
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT( 1 );

            object root_0 = null;

            IToken CDis165 = null;
            IToken COri166 = null;
            IToken CVel167 = null;

            RewriteRuleTokenStream stream_CDis = new RewriteRuleTokenStream( adaptor, "token CDis" );
            RewriteRuleTokenStream stream_CVel = new RewriteRuleTokenStream( adaptor, "token CVel" );
            RewriteRuleTokenStream stream_COri = new RewriteRuleTokenStream( adaptor, "token COri" );

            try {
                // ( CDis -> BlendingParameterFirstCDis | COri -> BlendingParameterFirstCOri | CVel -> BlendingParameterFirstCVel )
                int alt54 = 3;
                // The next token alone picks the branch; nothing is consumed until the chosen
                // branch calls Match.
                switch ( input.LA( 1 ) ) {
                    case CDis:
                        {
                            alt54 = 1;
                        }
                        break;
                    case COri:
                        {
                            alt54 = 2;
                        }
                        break;
                    case CVel:
                        {
                            alt54 = 3;
                        }
                        break;
                    // Any other token throws NoViableAltException at once, before anything is
                    // consumed, and the catch block below handles it.
                    default:
                        NoViableAltException nvae = new NoViableAltException( "", 136, 0, input );
                        throw nvae;
                }

                switch ( alt54 ) {
                    case 1:
                        // CDis
                        {
                            // The token is buffered in its stream but never read back, because the
                            // rewrite below uses only the imaginary node.
                            CDis165 = (IToken)Match( input, CDis, Follow._CDis_in_cartesianBlendingFirst9310 );
                            stream_CDis.Add( CDis165 );



                            // AST REWRITE
                            // elements:          
                            // token labels:      
                            // rule labels:       retval
                            // token list labels: 
                            // rule list labels:  
                            retval.Tree = root_0;
                            RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream( adaptor, "rule retval", (retval != null ? retval.Tree : null) );

                            // The nil root is rebuilt and gets a single imaginary child, so the
                            // rule's tree is one node with no children.
                            root_0 = adaptor.Nil();
                            // -> BlendingParameterFirstCDis
                            {
                                {
                                    object root_1 = adaptor.Nil();
                                    // The new node's text is the constant name, not the source
                                    // spelling of the token.
                                    root_1 = adaptor.BecomeRoot( (object)adaptor.Create( BlendingParameterFirstCDis, "BlendingParameterFirstCDis" ), root_1 );

                                    adaptor.AddChild( root_0, root_1 );
                                }

                            }

                            retval.Tree = root_0;

                        }
                        break;
                    case 2:
                        // COri
                        {
                            // The COri branch works like the CDis branch and produces
                            // BlendingParameterFirstCOri.
                            COri166 = (IToken)Match( input, COri, Follow._COri_in_cartesianBlendingFirst9323 );
                            stream_COri.Add( COri166 );



                            // AST REWRITE
                            // elements:          
                            // token labels:      
                            // rule labels:       retval
                            // token list labels: 
                            // rule list labels:  
                            retval.Tree = root_0;
                            RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream( adaptor, "rule retval", (retval != null ? retval.Tree : null) );

                            root_0 = adaptor.Nil();
                            // -> BlendingParameterFirstCOri
                            {
                                {
                                    object root_1 = adaptor.Nil();
                                    root_1 = adaptor.BecomeRoot( (object)adaptor.Create( BlendingParameterFirstCOri, "BlendingParameterFirstCOri" ), root_1 );

                                    adaptor.AddChild( root_0, root_1 );
                                }

                            }

                            retval.Tree = root_0;

                        }
                        break;
                    case 3:
                        // CVel
                        {
                            // The CVel branch works the same way and produces
                            // BlendingParameterFirstCVel.
                            CVel167 = (IToken)Match( input, CVel, Follow._CVel_in_cartesianBlendingFirst9336 );
                            stream_CVel.Add( CVel167 );



                            // AST REWRITE
                            // elements:          
                            // token labels:      
                            // rule labels:       retval
                            // token list labels: 
                            // rule list labels:  
                            retval.Tree = root_0;
                            RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream( adaptor, "rule retval", (retval != null ? retval.Tree : null) );

                            root_0 = adaptor.Nil();
                            // -> BlendingParameterFirstCVel
                            {
                                {
                                    object root_1 = adaptor.Nil();
                                    root_1 = adaptor.BecomeRoot( (object)adaptor.Create( BlendingParameterFirstCVel, "BlendingParameterFirstCVel" ), root_1 );

                                    adaptor.AddChild( root_0, root_1 );
                                }

                            }

                            retval.Tree = root_0;

                        }
                        break;

                }
                // Stop is the single blending token just matched, so the node's token range is one
                // token wide.
                retval.Stop = input.LT( -1 );

                retval.Tree = (object)adaptor.RulePostProcessing( root_0 );
                adaptor.SetTokenBoundaries( retval.Tree, retval.Start, retval.Stop );
            }
            catch ( RecognitionException re ) {
                ReportError( re );
                Recover( input, re );
                // A NoViableAltException from the default case lands here as well, so the caller
                // gets an error node rather than an exception.
                retval.Tree = (object)adaptor.ErrorNode( input, retval.Start, input.LT( -1 ), re );
            }
            finally {
            }
            return retval;

        }

        // $ANTLR start "cartesianBlendingSecond"
        [GrammarRule("cartesianBlendingSecond")]
        private AstParserRuleReturnScope<object, IToken> cartesianBlendingSecond() {
            // Turns the second blending token into an imaginary node: CDis gives
            // BlendingParameterSecondCDis and CPtp gives BlendingParameterSecondCPtp. COri and
            // CVel are not accepted here, although the first parameter accepts them.
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT( 1 );

            object root_0 = null;

            IToken CDis168 = null;
            IToken CPtp169 = null;

            RewriteRuleTokenStream stream_CDis = new RewriteRuleTokenStream( adaptor, "token CDis" );
            RewriteRuleTokenStream stream_CPtp = new RewriteRuleTokenStream( adaptor, "token CPtp" );

            try {
                // ( CDis -> BlendingParameterSecondCDis | CPtp -> BlendingParameterSecondCPtp )
                int alt55 = 2;
                // An if/else chain does the same job as the switch in cartesianBlendingFirst,
                // because there are only two choices.
                int LA55_0 = input.LA( 1 );

                // Example: a CDis at this position is treated as the second parameter and becomes
                // BlendingParameterSecondCDis, even though the same token in first position
                // becomes BlendingParameterFirstCDis.
                if ( (LA55_0 == CDis) ) {
                    alt55 = 1;
                }
                else if ( (LA55_0 == CPtp) ) {
                    alt55 = 2;
                }
                else {
                    // Any token other than CDis or CPtp stops the rule here; the catch block turns
                    // the exception into an error node.
                    NoViableAltException nvae = new NoViableAltException( "", 137, 0, input );

                    throw nvae;
                }

                switch ( alt55 ) {
                    case 1:
                        // CDis
                        {
                            // Matching consumes the CDis token; its node is not put in the tree,
                            // only the imaginary Second node is.
                            CDis168 = (IToken)Match( input, CDis, Follow._CDis_in_cartesianBlendingSecond9357 );
                            stream_CDis.Add( CDis168 );



                            // AST REWRITE
                            // elements:          
                            // token labels:      
                            // rule labels:       retval
                            // token list labels: 
                            // rule list labels:  
                            retval.Tree = root_0;
                            RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream( adaptor, "rule retval", (retval != null ? retval.Tree : null) );

                            root_0 = adaptor.Nil();
                            // -> BlendingParameterSecondCDis
                            {
                                {
                                    object root_1 = adaptor.Nil();
                                    // The node type records the parameter's position as well as
                                    // its kind, so later stages can tell first from second without
                                    // counting siblings.
                                    root_1 = adaptor.BecomeRoot( (object)adaptor.Create( BlendingParameterSecondCDis, "BlendingParameterSecondCDis" ), root_1 );

                                    adaptor.AddChild( root_0, root_1 );
                                }

                            }

                            retval.Tree = root_0;

                        }
                        break;
                    case 2:
                        // CPtp
                        {
                            // The CPtp branch consumes its token and, like the CDis branch,
                            // rewrites it to one imaginary node.
                            CPtp169 = (IToken)Match( input, CPtp, Follow._CPtp_in_cartesianBlendingSecond9371 );
                            stream_CPtp.Add( CPtp169 );



                            // AST REWRITE
                            // elements:          
                            // token labels:      
                            // rule labels:       retval
                            // token list labels: 
                            // rule list labels:  
                            retval.Tree = root_0;
                            RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream( adaptor, "rule retval", (retval != null ? retval.Tree : null) );

                            root_0 = adaptor.Nil();
                            // -> BlendingParameterSecondCPtp
                            {
                                {
                                    object root_1 = adaptor.Nil();
                                    // BlendingParameterSecondCPtp has no matching First variant,
                                    // because CPtp is not accepted by cartesianBlendingFirst.
                                    root_1 = adaptor.BecomeRoot( (object)adaptor.Create( BlendingParameterSecondCPtp, "BlendingParameterSecondCPtp" ), root_1 );

                                    adaptor.AddChild( root_0, root_1 );
                                }

                            }

                            retval.Tree = root_0;

                        }
                        break;

                }
                // The token range again covers just the one blending token consumed by this rule.
                retval.Stop = input.LT( -1 );

                retval.Tree = (object)adaptor.RulePostProcessing( root_0 );
                adaptor.SetTokenBoundaries( retval.Tree, retval.Start, retval.Stop );
            }
            catch ( RecognitionException re ) {
                ReportError( re );
                Recover( input, re );
                retval.Tree = (object)adaptor.ErrorNode( input, retval.Start, input.LT( -1 ), re );
            }
            finally {
            }
            // The result holds either the single imaginary node or an error node;
            // cartesianBlending appends either one as the second sibling.
            return retval;

        }

		#endregion
	}
}
