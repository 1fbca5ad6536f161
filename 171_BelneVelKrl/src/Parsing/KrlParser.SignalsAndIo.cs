// $ANTLR 3.4 Krl.g 2016-08-12 08:16:49

#pragma warning disable 168, 219
#pragma warning disable 162


using Antlr.Runtime;
using Hashtable = System.Collections.Hashtable;
using Antlr.Runtime.Tree;

namespace  BelneVel.Krl.Parsing 
{
public partial class KrlParser : Parser
{
    // AST REWRITE
    // elements:          offKey, onKey, DigIn, assignStmtWithoutComment, Id, Newline
    // token labels:      
    // rule labels:       retval
    // token list labels: 
    // rule list labels:  
    // wildcard labels: 
    [GrammarRule("digInStmt")]
    private AstParserRuleReturnScope<object, IToken> digInStmt()
    {
        // The return scope gathers the rule's start token, stop token and finished tree. Start is
        // read before anything is consumed, so both the token boundaries and any error node cover
        // the whole statement from its first token.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        // root_0 stays null while tokens are matched. It only receives a tree during the rewrite
        // step, which rebuilds the output from the buffered elements.
        object root_0 = null;

        IToken DigIn165 = null;
        IToken Id166 = null;
        IToken Newline169 = null;
        AstParserRuleReturnScope<object, IToken> offKey164 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> onKey167 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> assignStmtWithoutComment170 = default(AstParserRuleReturnScope<object, IToken>);

        object DigIn165_tree=null;
        object Id166_tree=null;
        object Newline169_tree=null;
        // Each rewrite stream buffers what one grammar element matched, so the rewrite can emit
        // those elements in its own order. Token streams give back nodes through NextNode, and
        // subtree streams give back whole trees through NextTree.
        RewriteRuleTokenStream stream_DigIn = new RewriteRuleTokenStream(adaptor,"token DigIn");
        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
        RewriteRuleSubtreeStream stream_offKey = new RewriteRuleSubtreeStream(adaptor,"rule offKey");
        RewriteRuleSubtreeStream stream_assignStmtWithoutComment = new RewriteRuleSubtreeStream(adaptor,"rule assignStmtWithoutComment");
        RewriteRuleSubtreeStream stream_onKey = new RewriteRuleSubtreeStream(adaptor,"rule onKey");
         
        try 
    	{
            // Krl.g:231:3: ( DigIn ( ( Id )=> offKey Id | onKey assignStmtWithoutComment ) Newline -> ^( DigIn ( offKey )? ( onKey )? ( Id )? ( assignStmtWithoutComment )? Newline ) )
            // Krl.g:232:4: DigIn ( ( Id )=> offKey Id | onKey assignStmtWithoutComment ) Newline
            {
            // A DigIn statement must begin with DigIn. If Match cannot consume or repair the
            // expected token, it raises a RecognitionException that the handler at the end of the
            // method catches.
            DigIn165=(IToken)Match(input,DigIn,Follow._DigIn_in_digInStmt9434); 
            	stream_DigIn.Add(DigIn165);

            	// alt28 chooses between the off form, offKey followed by a bare Id, and the on
            	// form, onKey followed by an assignment. Both forms begin with two Id tokens, so
            	// the choice needs up to three tokens of lookahead.
            	int alt28 = 2;
            	try { DebugEnterSubRule(28);
            	try { DebugEnterDecision(28, false);
            	int LA28_0 = input.LA(1);

            	// The first token after DigIn must be Id. Any other token fits neither form and
            	// reaches the final else, which throws.
            	if ( (LA28_0 == Id) )
            	{
            	    int LA28_1 = input.LA(2);

            	    if ( (LA28_1 == Id) )
            	    {
            	        int LA28_3 = input.LA(3);

            	        // The third token decides the form. If it is Newline, the line ends right
            	        // after the second Id, which only the off form allows. Example: DigIn Id
            	        // Id Newline selects alternative 1.
            	        if ( (LA28_3 == Newline) )
            	        {
            	            alt28 = 1;
            	        }
            	        else if ( ((LA28_3 == BracketSquareLeft) || LA28_3 == 118 || LA28_3 == Period) )
            	        {
            	            // A square bracket, a Period or the other listed token type after the
            	            // second Id means an assignment target continues there, so the on form
            	            // is chosen. Example: DigIn Id Id BracketSquareLeft … selects
            	            // alternative 2.
            	            alt28 = 2;
            	        }
            	        else 
            	        {
            	            // Two Ids followed by a token outside these sets fit neither form. The
            	            // exception is caught by the rule's handler, which reports it and
            	            // returns an error node instead of a statement tree.
            	            NoViableAltException nvae_d28s2 =
            	                new NoViableAltException("", 192, 2, input);

            	            DebugRecognitionException(nvae_d28s2);
            	            throw nvae_d28s2;
            	        }
            	    }
            	    else 
            	    {
            	        // A second token that is not Id rules out both forms, because each form
            	        // needs two Ids at the start.
            	        NoViableAltException nvae_d28s1 =
            	            new NoViableAltException("", 192, 1, input);

            	        DebugRecognitionException(nvae_d28s1);
            	        throw nvae_d28s1;
            	    }
            	}
            	else 
            	{
            	    NoViableAltException nvae_d28s0 =
            	        new NoViableAltException("", 192, 0, input);

            	    DebugRecognitionException(nvae_d28s0);
            	    throw nvae_d28s0;
            	}
            	} finally { DebugExitDecision(28); }
            	// Only the chosen alternative runs, so the subtree streams of the other form stay
            	// empty. The rewrite relies on those empty streams to leave that form's elements
            	// out.
            	switch (alt28) 
            	{
            	    case 1 :
            	        DebugEnterAlt(1);
            	        // Krl.g:232:10: ( Id )=> offKey Id
            	        {
            	        // PushFollow records which tokens may follow offKey, so error recovery
            	        // inside offKey can resynchronise on them. PopFollow removes that entry
            	        // once offKey returns.
            	        PushFollow(Follow._offKey_in_digInStmt9438);
            	        offKey164 = offKey();
            	        PopFollow();

            	        	// Only the subtree is buffered for the rewrite. The rest of the
            	        	// returned scope is not read again.
            	        	stream_offKey.Add(offKey164.Tree);
            	        	// Krl.g:233:8: ( Id )=> Id
            	        	{
            	        	// In the off form this Id stands alone after offKey and becomes its
            	        	// own child in the tree.
            	        	Id166=(IToken)Match(input,Id,Follow._Id_in_digInStmt9440); 
            	        		stream_Id.Add(Id166);


            	        	}


            	        }
            	        break;
            	    case 2 :
            	        DebugEnterAlt(2);
            	        // Krl.g:233:13: onKey assignStmtWithoutComment
            	        {
            	        // In the on form the Ids seen in lookahead are consumed inside onKey and
            	        // assignStmtWithoutComment, not by this method.
            	        PushFollow(Follow._onKey_in_digInStmt9445);
            	        onKey167 = onKey();
            	        PopFollow();

            	        	stream_onKey.Add(onKey167.Tree);
            	        PushFollow(Follow._assignStmtWithoutComment_in_digInStmt9447);
            	        assignStmtWithoutComment170 = assignStmtWithoutComment();
            	        PopFollow();

            	        	// The assignment subtree is emitted after onKey in the rewrite below.
            	        	stream_assignStmtWithoutComment.Add(assignStmtWithoutComment170.Tree);

            	        }
            	        break;

            	}
            	} finally { DebugExitSubRule(28); }

            	// Both forms must end in Newline. The Newline token is kept in the tree as the
            	// statement's last child.
            	Newline169=(IToken)Match(input,Newline,Follow._Newline_in_digInStmt9451); 
            	stream_Newline.Add(Newline169);



            	// AST REWRITE
            	// elements:          onKey, Id, DigIn, offKey, assignStmtWithoutComment, Newline
            	// token labels:      
            	// rule labels:       retval
            	// token list labels: 
            	// rule list labels:  
            	// wildcard labels: 
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	// The output tree is built fresh from the buffered streams. Nothing was attached
            	// to a tree while matching.
            	root_0 = (object)adaptor.Nil();

            	{
            	object root_1 = (object)adaptor.Nil();
            	// BecomeRoot makes the DigIn node the root of the statement's tree. Children are
            	// attached in a fixed order, offKey, onKey, Id, assignment, Newline, whichever
            	// form matched.
            	root_1 = (object)adaptor.BecomeRoot(stream_DigIn.NextNode(), root_1);

            	// Krl.g:235:4: ( offKey )?
            	if ( stream_offKey.HasNext )
            	{
            	    // Only one form's streams are filled. The result is either ^(DigIn offKey Id
            	    // Newline) or ^(DigIn onKey assignment Newline).
            	    adaptor.AddChild(root_1, stream_offKey.NextTree());

            	}
            	// Reset rewinds the stream's cursor. Each optional element is emitted at most once
            	// here.
            	stream_offKey.Reset();
            	// Krl.g:235:12: ( onKey )?
            	if ( stream_onKey.HasNext )
            	{
            	    adaptor.AddChild(root_1, stream_onKey.NextTree());

            	}
            	stream_onKey.Reset();
            	// Id is only buffered in the off form. In the on form this stream is empty and no
            	// Id child is added.
            	if ( stream_Id.HasNext )
            	{
            	    adaptor.AddChild(root_1, stream_Id.NextNode());
            	}
            	stream_Id.Reset();
            	if ( stream_assignStmtWithoutComment.HasNext )
            	{
            	    adaptor.AddChild(root_1, stream_assignStmtWithoutComment.NextTree());
            	}
            	stream_assignStmtWithoutComment.Reset();
            	// Newline is mandatory in both forms, so NextNode is called without first checking
            	// HasNext.
            	adaptor.AddChild(root_1, stream_Newline.NextNode());

                // root_0 is a nil list whose single child is the statement tree.
                adaptor.AddChild(root_0, (object)root_1);
            	}



            	retval.Tree = root_0;

            }

            // LT(-1) is the last token consumed, which here is the closing Newline.
            retval.Stop = input.LT(-1);

            // RulePostProcessing turns a nil root with exactly one child into that child. Callers
            // therefore receive the DigIn-rooted tree, not the nil wrapper.
            retval.Tree = (object)adaptor.RulePostProcessing(root_0); 
            // The token boundaries tie the tree to the source token range from Start to Stop, so
            // later stages can map nodes back to the input.
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start,(IToken) retval.Stop);
        }
        catch (RecognitionException re) { ReportError(re); Recover(input,re);
            // On a syntax error the parser reports it and Recover skips input to resynchronise.
            // The returned tree is an error node spanning from the statement's first token to the
            // last one consumed, so callers always get a tree and parsing can go on.
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

        }
        finally 
    	{
        }
        return retval;

    }
    // $ANTLR end "digInStmt"

    // AST REWRITE
    // elements:          PredefChannelName, Colon, Id, Newline, Channel, ChannelVariable
    // token labels:      channelVar, predefChannelName
    // rule labels:       retval
    // token list labels: 
    // rule list labels:  
    // wildcard labels: 
    [GrammarRule("declarationChannel")]
    private AstParserRuleReturnScope<object, IToken> declarationChannel()
    {
        // Start is taken before the Channel keyword is consumed, so an error node would cover the
        // whole declaration.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken predefChannelName171 = null;
        IToken channelVar172 = null;
        IToken Channel173 = null;
        IToken Colon174 = null;
        IToken Id175 = null;
        IToken Colon176 = null;
        IToken Newline178 = null;

        object predefChannelName171_tree=null;
        object channelVar172_tree=null;
        object Channel173_tree=null;
        object Colon174_tree=null;
        object Id175_tree=null;
        object Colon176_tree=null;
        object Newline178_tree=null;
        // These streams are filled during matching. The two labelled Ids also get their own
        // one-token streams just before the rewrite.
        RewriteRuleTokenStream stream_Channel = new RewriteRuleTokenStream(adaptor,"token Channel");
        RewriteRuleTokenStream stream_Colon = new RewriteRuleTokenStream(adaptor,"token Colon");
        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
         
        try 
    	{
            // Krl.g:294:2: ( Channel Colon Id Colon predefChannelName= Id channelVar= Id Newline -> ^( Channel Id ^( PredefChannelName $predefChannelName) ^( ChannelVariable $channelVar) Newline ) )
            // Krl.g:295:2: Channel Colon Id Colon predefChannelName= Id channelVar= Id Newline
            {
            // The declaration is a fixed sequence with no decision: Channel, Colon, Id, Colon, Id,
            // Id, Newline. Any missing or wrong token goes to the error handler.
            Channel173=(IToken)Match(input,Channel,Follow._Channel_in_declarationChannel9483); 
            	stream_Channel.Add(Channel173);

            Colon174=(IToken)Match(input,Colon,Follow._Colon_in_declarationChannel9485); 
            	stream_Colon.Add(Colon174);

            // This first Id is the channel's own name, and it is the first token placed in
            // stream_Id.
            Id175=(IToken)Match(input,Id,Follow._Id_in_declarationChannel9487); 
            	stream_Id.Add(Id175);

            Colon176=(IToken)Match(input,Colon,Follow._Colon_in_declarationChannel9489); 
            	// Both Colon tokens are buffered, but the rewrite never reads stream_Colon. Colons
            	// therefore do not appear in the output tree.
            	stream_Colon.Add(Colon176);

            // The labelled Id is also added to stream_Id, so stream_Id holds three tokens by the
            // end of matching. The rewrite reads this one through its own labelled stream instead.
            predefChannelName171=(IToken)Match(input,Id,Follow._Id_in_declarationChannel9493); 
            	stream_Id.Add(predefChannelName171);

            channelVar172=(IToken)Match(input,Id,Follow._Id_in_declarationChannel9497); 
            	// channelVar172 is the third Id and likewise lands in stream_Id as well as in its
            	// labelled stream.
            	stream_Id.Add(channelVar172);

            	Newline178=(IToken)Match(input,Newline,Follow._Newline_in_declarationChannel9499); 
            	stream_Newline.Add(Newline178);



            	// AST REWRITE
            	// elements:          ChannelVariable, PredefChannelName, Colon, Id, Channel, Newline
            	// token labels:      channelVar, predefChannelName
            	// rule labels:       retval
            	// token list labels: 
            	// rule list labels:  
            	// wildcard labels: 
            	retval.Tree = root_0;
            	// Each labelled stream holds exactly one token. Each NextNode below therefore
            	// returns the correct Id, whatever order stream_Id holds.
            	RewriteRuleTokenStream stream_predefChannelName = new RewriteRuleTokenStream(adaptor, "token predefChannelName", predefChannelName171);
            	RewriteRuleTokenStream stream_channelVar = new RewriteRuleTokenStream(adaptor, "token channelVar", channelVar172);
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	root_0 = (object)adaptor.Nil();

            	{
            	object root_1 = (object)adaptor.Nil();
            	// Channel becomes the root, and the children follow in the order name, predefined
            	// name, variable, Newline.
            	root_1 = (object)adaptor.BecomeRoot(stream_Channel.NextNode(), root_1);

            	// NextNode on stream_Id returns the first buffered Id, the name matched after the
            	// first Colon. The other two Ids in stream_Id are not emitted from it. Example:
            	// Channel Colon a Colon b c Newline gives ^(Channel a ^(PredefChannelName b)
            	// ^(ChannelVariable c) Newline).
            	adaptor.AddChild(root_1, stream_Id.NextNode());
            	// Krl.g:296:6: ^( PredefChannelName $predefChannelName)
            	{
            	object root_2 = (object)adaptor.Nil();
            	// PredefChannelName is an imaginary node created without a source token, with its
            	// text set to its type name. Wrapping the second Id in it lets later stages find
            	// that Id by node type rather than by position.
            	root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(PredefChannelName, "PredefChannelName"), root_2);

            	adaptor.AddChild(root_2, stream_predefChannelName.NextNode());

                adaptor.AddChild(root_1, (object)root_2);
            	}
            	// Krl.g:296:47: ^( ChannelVariable $channelVar)
            	{
            	object root_2 = (object)adaptor.Nil();
            	// The third Id gets the same treatment under a ChannelVariable node.
            	root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(ChannelVariable, "ChannelVariable"), root_2);

            	adaptor.AddChild(root_2, stream_channelVar.NextNode());

                adaptor.AddChild(root_1, (object)root_2);
            	}
            	// Newline is the last child, as in the other statement rules.
            	adaptor.AddChild(root_1, stream_Newline.NextNode());

                adaptor.AddChild(root_0, (object)root_1);
            	}



            	retval.Tree = root_0;

            }

            // Stop is the Newline, the last token this rule consumed.
            retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0); 
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start,(IToken) retval.Stop);
        }
        catch (RecognitionException re) { ReportError(re); Recover(input,re);
            // A malformed declaration yields one error node covering the tokens consumed so far.
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

        }
        finally 
    	{
        }
        return retval;

    }
    // $ANTLR end "declarationChannel"

    // AST REWRITE
    // elements:          io, signalTo, Signal, Newline, LiteralBool, Id, Global
    // token labels:      
    // rule labels:       retval
    // token list labels: 
    // rule list labels:  
    // wildcard labels: 
    [GrammarRule("declarationSignal")]
    private AstParserRuleReturnScope<object, IToken> declarationSignal()
    {
        // Start is taken before the optional Global, so the token range includes that keyword when
        // it is present.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken Global179 = null;
        IToken Signal180 = null;
        IToken Id181 = null;
        IToken Newline183 = null;
        IToken Global184 = null;
        IToken Signal185 = null;
        IToken Id186 = null;
        IToken LiteralBool187 = null;
        IToken Newline188 = null;
        // Only the trees of these sub-rule results are used, through the subtree streams.
        AstParserRuleReturnScope<object, IToken> io182 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> signalTo189 = default(AstParserRuleReturnScope<object, IToken>);

        object Global179_tree=null;
        object Signal180_tree=null;
        object Id181_tree=null;
        object Newline183_tree=null;
        object Global184_tree=null;
        object Signal185_tree=null;
        object Id186_tree=null;
        object LiteralBool187_tree=null;
        object Newline188_tree=null;
        // Both alternatives share these streams. Only one alternative runs per call, so the
        // streams never mix tokens from both.
        RewriteRuleTokenStream stream_Signal = new RewriteRuleTokenStream(adaptor,"token Signal");
        RewriteRuleTokenStream stream_LiteralBool = new RewriteRuleTokenStream(adaptor,"token LiteralBool");
        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
        RewriteRuleTokenStream stream_Global = new RewriteRuleTokenStream(adaptor,"token Global");
        RewriteRuleSubtreeStream stream_io = new RewriteRuleSubtreeStream(adaptor,"rule io");
        RewriteRuleSubtreeStream stream_signalTo = new RewriteRuleSubtreeStream(adaptor,"rule signalTo");
         
        try 
    	{
            // Krl.g:312:2: ( (Global )? Signal Id io ( signalTo )? Newline -> ^( Signal ( Global )? Id io ( signalTo )? Newline ) | (Global )? Signal Id LiteralBool Newline -> ^( Signal ( Global )? Id LiteralBool Newline ) )
            int alt33 = 2;
            // alt33 separates a signal bound to an io reference from a signal set to a bool
            // literal. The deciding token is the one after the signal name: LA(4) when Global
            // leads, LA(3) otherwise.
            try { DebugEnterDecision(33, false);
            switch (input.LA(1)) 
            {
            case Global:
            	{
                // With a leading Global, the next two tokens must be Signal and Id before the
                // deciding token is reached.
                int LA33_1 = input.LA(2);

                if ( (LA33_1 == Signal) )
                {
                    int LA33_3 = input.LA(3);

                    if ( (LA33_3 == Id) )
                    {
                        // An Id at this position starts an io reference, which begins with Id, and
                        // gives alternative 1. A LiteralBool gives alternative 2. Example: Global
                        // Signal Id LiteralBool Newline selects 2.
                        switch (input.LA(4)) 
                        {
                        case Id:
                        	{
                            alt33 = 1;
                            }
                            break;
                        case LiteralBool:
                        	{
                            alt33 = 2;
                            }
                            break;
                        	default:
                        	    // Any other fourth token fits neither alternative. The exception
                        	    // goes to the rule's handler.
                        	    NoViableAltException nvae_d33s3 =
                        	        new NoViableAltException("", 196, 3, input);

                        	    DebugRecognitionException(nvae_d33s3);
                        	    throw nvae_d33s3;
                        }

                    }
                    else 
                    {
                        // After Global and Signal the name Id is required. Without it neither
                        // alternative can apply.
                        NoViableAltException nvae_d33s2 =
                            new NoViableAltException("", 196, 2, input);

                        DebugRecognitionException(nvae_d33s2);
                        throw nvae_d33s2;
                    }
                }
                else 
                {
                    // Global not followed by Signal is not a signal declaration.
                    NoViableAltException nvae_d33s1 =
                        new NoViableAltException("", 196, 1, input);

                    DebugRecognitionException(nvae_d33s1);
                    throw nvae_d33s1;
                }
                }
                break;
            case Signal:
            	{
                // Without Global the same checks apply one token earlier.
                int LA33_2 = input.LA(2);

                if ( (LA33_2 == Id) )
                {
                    // Example: Signal Id Id … selects alternative 1, while Signal Id LiteralBool …
                    // selects alternative 2.
                    switch (input.LA(3)) 
                    {
                    case Id:
                    	{
                        alt33 = 1;
                        }
                        break;
                    case LiteralBool:
                    	{
                        alt33 = 2;
                        }
                        break;
                    	default:
                    	    NoViableAltException nvae_d33s3 =
                    	        new NoViableAltException("", 196, 3, input);

                    	    DebugRecognitionException(nvae_d33s3);
                    	    throw nvae_d33s3;
                    }

                }
                else 
                {
                    NoViableAltException nvae_d33s2 =
                        new NoViableAltException("", 196, 2, input);

                    DebugRecognitionException(nvae_d33s2);
                    throw nvae_d33s2;
                }
                }
                break;
            	default:
            	    // A statement starting with neither Global nor Signal cannot be parsed by this
            	    // rule.
            	    NoViableAltException nvae_d33s0 =
            	        new NoViableAltException("", 196, 0, input);

            	    DebugRecognitionException(nvae_d33s0);
            	    throw nvae_d33s0;
            }

            } finally { DebugExitDecision(33); }
            switch (alt33) 
            {
                case 1 :
                    DebugEnterAlt(1);
                    // Krl.g:313:3: (Global )? Signal Id io ( signalTo )? Newline
                    {
                    	// Krl.g:313:3: (Global )?
                    	int alt30 = 2;
                    	try { DebugEnterSubRule(30);
                    	try { DebugEnterDecision(30, false);
                    	// The outer decision only looked ahead and consumed nothing, so the
                    	// optional Global is tested again here before it is matched.
                    	int LA30_0 = input.LA(1);

                    	if ( (LA30_0 == Global) )
                    	{
                    	    alt30 = 1;
                    	}
                    	} finally { DebugExitDecision(30); }
                    	switch (alt30) 
                    	{
                    	    case 1 :
                    	        DebugEnterAlt(1);
                    	        // Krl.g:0:0: Global
                    	        {
                    	        	Global179=(IToken)Match(input,Global,Follow._Global_in_declarationSignal9549); 
                    	        	stream_Global.Add(Global179);


                    	        }
                    	        break;

                    	}
                    	} finally { DebugExitSubRule(30); }

                    	// Signal is required after the optional Global.
                    	Signal180=(IToken)Match(input,Signal,Follow._Signal_in_declarationSignal9552); 
                    	stream_Signal.Add(Signal180);

                    	Id181=(IToken)Match(input,Id,Follow._Id_in_declarationSignal9554); 
                    	stream_Id.Add(Id181);

                    	// io consumes the io reference and returns its ^(Io …) subtree.
                    	PushFollow(Follow._io_in_declarationSignal9556);
                    	io182 = io();
                    	PopFollow();

                    	stream_io.Add(io182.Tree);
                    	// Krl.g:313:21: ( signalTo )?
                    	int alt31 = 2;
                    	try { DebugEnterSubRule(31);
                    	try { DebugEnterDecision(31, false);
                    	// signalTo is entered only when the next token is To. Otherwise the
                    	// statement must end here with Newline.
                    	int LA31_0 = input.LA(1);

                    	if ( (LA31_0 == To) )
                    	{
                    	    alt31 = 1;
                    	}
                    	} finally { DebugExitDecision(31); }
                    	switch (alt31) 
                    	{
                    	    case 1 :
                    	        DebugEnterAlt(1);
                    	        // Krl.g:313:22: signalTo
                    	        {
                    	        PushFollow(Follow._signalTo_in_declarationSignal9558);
                    	        signalTo189 = signalTo();
                    	        PopFollow();

                    	        	stream_signalTo.Add(signalTo189.Tree);

                    	        }
                    	        break;

                    	}
                    	} finally { DebugExitSubRule(31); }

                    	// The closing Newline is required whether or not a signalTo part was
                    	// present.
                    	Newline183=(IToken)Match(input,Newline,Follow._Newline_in_declarationSignal9561); 
                    	stream_Newline.Add(Newline183);



                    	// AST REWRITE
                    	// elements:          Global, Id, Signal, io, signalTo, Newline
                    	// token labels:      
                    	// rule labels:       retval
                    	// token list labels: 
                    	// rule list labels:  
                    	// wildcard labels: 
                    	retval.Tree = root_0;
                    	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                    	root_0 = (object)adaptor.Nil();

                    	{
                    	object root_1 = (object)adaptor.Nil();
                    	// Signal becomes the root. Children are attached in the order Global if
                    	// present, Id, io, signalTo if present, Newline.
                    	root_1 = (object)adaptor.BecomeRoot(stream_Signal.NextNode(), root_1);

                    	// Krl.g:314:4: ( Global )?
                    	if ( stream_Global.HasNext )
                    	{
                    	    // Global appears as a child only when it was matched, so the name Id
                    	    // can be either the first or the second child.
                    	    adaptor.AddChild(root_1, stream_Global.NextNode());

                    	}
                    	stream_Global.Reset();
                    	adaptor.AddChild(root_1, stream_Id.NextNode());
                    	// io is mandatory in this alternative, so NextTree is called without
                    	// checking HasNext.
                    	adaptor.AddChild(root_1, stream_io.NextTree());
                    	// Krl.g:315:4: ( signalTo )?
                    	if ( stream_signalTo.HasNext )
                    	{
                    	    // Example: Signal Id io To io Newline gives ^(Signal Id ^(Io …)
                    	    // ^(SignalTo ^(Io …)) Newline).
                    	    adaptor.AddChild(root_1, stream_signalTo.NextTree());

                    	}
                    	stream_signalTo.Reset();
                    	adaptor.AddChild(root_1, stream_Newline.NextNode());

                        adaptor.AddChild(root_0, (object)root_1);
                    	}



                    	retval.Tree = root_0;

                    }
                    break;
                case 2 :
                    DebugEnterAlt(2);
                    // Krl.g:316:5: (Global )? Signal Id LiteralBool Newline
                    {
                    	// Krl.g:316:5: (Global )?
                    	int alt32 = 2;
                    	try { DebugEnterSubRule(32);
                    	try { DebugEnterDecision(32, false);
                    	int LA32_0 = input.LA(1);

                    	// Same optional-Global test as in alternative 1. The earlier lookahead
                    	// consumed nothing.
                    	if ( (LA32_0 == Global) )
                    	{
                    	    alt32 = 1;
                    	}
                    	} finally { DebugExitDecision(32); }
                    	switch (alt32) 
                    	{
                    	    case 1 :
                    	        DebugEnterAlt(1);
                    	        // Krl.g:0:0: Global
                    	        {
                    	        	Global184=(IToken)Match(input,Global,Follow._Global_in_declarationSignal9586); 
                    	        	stream_Global.Add(Global184);


                    	        }
                    	        break;

                    	}
                    	} finally { DebugExitSubRule(32); }

                    	Signal185=(IToken)Match(input,Signal,Follow._Signal_in_declarationSignal9589); 
                    	stream_Signal.Add(Signal185);

                    	Id186=(IToken)Match(input,Id,Follow._Id_in_declarationSignal9591); 
                    	stream_Id.Add(Id186);

                    	// In this form the bool literal takes the place of the io reference.
                    	LiteralBool187=(IToken)Match(input,LiteralBool,Follow._LiteralBool_in_declarationSignal9593); 
                    	stream_LiteralBool.Add(LiteralBool187);

                    	Newline188=(IToken)Match(input,Newline,Follow._Newline_in_declarationSignal9595); 
                    	stream_Newline.Add(Newline188);



                    	// AST REWRITE
                    	// elements:          Id, Global, Signal, Newline, LiteralBool
                    	// token labels:      
                    	// rule labels:       retval
                    	// token list labels: 
                    	// rule list labels:  
                    	// wildcard labels: 
                    	retval.Tree = root_0;
                    	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                    	root_0 = (object)adaptor.Nil();

                    	{
                    	object root_1 = (object)adaptor.Nil();
                    	// The tree is ^(Signal Global-if-present Id LiteralBool Newline), which
                    	// has no io or SignalTo children.
                    	root_1 = (object)adaptor.BecomeRoot(stream_Signal.NextNode(), root_1);

                    	// Krl.g:317:4: ( Global )?
                    	if ( stream_Global.HasNext )
                    	{
                    	    adaptor.AddChild(root_1, stream_Global.NextNode());

                    	}
                    	stream_Global.Reset();
                    	adaptor.AddChild(root_1, stream_Id.NextNode());
                    	// The literal's node sits in the same position that the io subtree takes
                    	// in alternative 1.
                    	adaptor.AddChild(root_1, stream_LiteralBool.NextNode());
                    	adaptor.AddChild(root_1, stream_Newline.NextNode());

                        adaptor.AddChild(root_0, (object)root_1);
                    	}



                    	retval.Tree = root_0;

                    }
                    break;

            }
            // Stop is set after whichever alternative ran and is the Newline in both.
            retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0); 
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start,(IToken) retval.Stop);
        }
        catch (RecognitionException re) { ReportError(re); Recover(input,re);
            // An error in either alternative produces one error node starting at the first token
            // of the statement.
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

        }
        finally 
    	{
        }
        return retval;

    }
    // $ANTLR end "declarationSignal"

    // AST REWRITE
    // elements:          To, io
    // token labels:      
    // rule labels:       retval
    // token list labels: 
    // rule list labels:  
    // wildcard labels: 
    [GrammarRule("signalTo")]
    private AstParserRuleReturnScope<object, IToken> signalTo()
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken To190 = null;
        AstParserRuleReturnScope<object, IToken> io191 = default(AstParserRuleReturnScope<object, IToken>);

        object To190_tree=null;
        RewriteRuleTokenStream stream_To = new RewriteRuleTokenStream(adaptor,"token To");
        RewriteRuleSubtreeStream stream_io = new RewriteRuleSubtreeStream(adaptor,"rule io");
         
        try 
    	{
            // Krl.g:320:3: ( To io -> ^( SignalTo io ) )
            // Krl.g:321:3: To io
            {
            // To is matched and buffered, but the rewrite leaves it out. The imaginary SignalTo
            // node marks the target instead.
            To190=(IToken)Match(input,To,Follow._To_in_signalTo9622); 
            	stream_To.Add(To190);

            // The target must itself be a complete io reference.
            PushFollow(Follow._io_in_signalTo9624);
            io191 = io();
            PopFollow();

            	stream_io.Add(io191.Tree);


            	// AST REWRITE
            	// elements:          io
            	// token labels:      
            	// rule labels:       retval
            	// token list labels: 
            	// rule list labels:  
            	// wildcard labels: 
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	root_0 = (object)adaptor.Nil();

            	{
            	object root_1 = (object)adaptor.Nil();
            	// SignalTo is created without a source token. Its only child is the io subtree.
            	root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(SignalTo, "SignalTo"), root_1);

            	// Example: To Id BracketSquareLeft LiteralNumber BracketSquareRight gives
            	// ^(SignalTo ^(Io Id LiteralNumber)).
            	adaptor.AddChild(root_1, stream_io.NextTree());

                adaptor.AddChild(root_0, (object)root_1);
            	}



            	retval.Tree = root_0;

            }

            // Stop is the closing bracket that io consumed.
            retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0); 
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start,(IToken) retval.Stop);
        }
        catch (RecognitionException re) { ReportError(re); Recover(input,re);
            // If io or To fails, the error node replaces the SignalTo subtree in the caller's
            // tree.
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

        }
        finally 
    	{
        }
        return retval;

    }
    // $ANTLR end "signalTo"

    // AST REWRITE
    // elements:          BracketSquareLeft, BracketSquareRight, LiteralNumber, Id
    // token labels:      
    // rule labels:       retval
    // token list labels: 
    // rule list labels:  
    // wildcard labels: 
    [GrammarRule("io")]
    private AstParserRuleReturnScope<object, IToken> io()
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken Id192 = null;
        IToken BracketSquareLeft193 = null;
        IToken LiteralNumber194 = null;
        IToken BracketSquareRight195 = null;

        object Id192_tree=null;
        object BracketSquareLeft193_tree=null;
        object LiteralNumber194_tree=null;
        object BracketSquareRight195_tree=null;
        RewriteRuleTokenStream stream_BracketSquareLeft = new RewriteRuleTokenStream(adaptor,"token BracketSquareLeft");
        RewriteRuleTokenStream stream_BracketSquareRight = new RewriteRuleTokenStream(adaptor,"token BracketSquareRight");
        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
        RewriteRuleTokenStream stream_LiteralNumber = new RewriteRuleTokenStream(adaptor,"token LiteralNumber");
         
        try 
    	{
            // Krl.g:333:5: ( Id BracketSquareLeft LiteralNumber BracketSquareRight -> ^( Io Id LiteralNumber ) )
            // Krl.g:334:4: Id BracketSquareLeft LiteralNumber BracketSquareRight
            {
            // An io reference is exactly Id, an opening square bracket, one LiteralNumber and a
            // closing square bracket. Any other token inside the brackets does not match.
            Id192=(IToken)Match(input,Id,Follow._Id_in_io9640); 
            	stream_Id.Add(Id192);

            // The brackets are matched to check the syntax and buffered, but the rewrite never
            // reads their streams.
            BracketSquareLeft193=(IToken)Match(input,BracketSquareLeft,Follow._BracketSquareLeft_in_io9642); 
            	stream_BracketSquareLeft.Add(BracketSquareLeft193);

            LiteralNumber194=(IToken)Match(input,LiteralNumber,Follow._LiteralNumber_in_io9644); 
            	stream_LiteralNumber.Add(LiteralNumber194);

            BracketSquareRight195=(IToken)Match(input,BracketSquareRight,Follow._BracketSquareRight_in_io9646); 
            	stream_BracketSquareRight.Add(BracketSquareRight195);



            	// AST REWRITE
            	// elements:          Id, LiteralNumber
            	// token labels:      
            	// rule labels:       retval
            	// token list labels: 
            	// rule list labels:  
            	// wildcard labels: 
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	root_0 = (object)adaptor.Nil();

            	{
            	object root_1 = (object)adaptor.Nil();
            	// An imaginary Io node becomes the root and the brackets are dropped. The result
            	// is ^(Io Id LiteralNumber), so the index is read from the second child.
            	root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(Io, "Io"), root_1);

            	adaptor.AddChild(root_1, stream_Id.NextNode());
            	adaptor.AddChild(root_1, stream_LiteralNumber.NextNode());

                adaptor.AddChild(root_0, (object)root_1);
            	}



            	retval.Tree = root_0;

            }

            // Stop is the closing bracket.
            retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0); 
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start,(IToken) retval.Stop);
        }
        catch (RecognitionException re) { ReportError(re); Recover(input,re);
            // A malformed io reference returns an error node, which the callers add to their
            // buffered streams like any other subtree.
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

        }
        finally 
    	{
        }
        return retval;

    }
    // $ANTLR end "io"
}
}
