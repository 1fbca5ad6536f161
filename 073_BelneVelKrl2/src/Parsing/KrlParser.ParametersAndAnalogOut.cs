/*
 * Recognizes three constructs from the token stream and rebuilds each as an ANTLR tree rooted at
 * an imaginary node: Parameter, AnoutParameter, or AnoutOn/AnoutOff. Each rule peeks ahead with
 * input.LA to pick an alternative, consumes tokens with Match, and adds the matched tokens and
 * child subtrees to rewrite streams. It then reads those streams back in a new order to build the
 * result, leaving out punctuation such as Colon, the square brackets and Equal. analogOutStmt is
 * the public entry here and calls anoutOnParameter once for each trailing pair that starts with an
 * Id; addition, onKey, offKey and arrayIndexWithoutNumbers parse the sub-parts. All three rules
 * share the parser's input stream and tree adaptor and catch RecognitionException themselves, so a
 * malformed construct gives back an error node instead of an exception.
 */
#pragma warning disable 168, 219, 414
#pragma warning disable 162
#pragma warning disable 219


using Antlr.Runtime;

namespace BelneVel.Krl2.Parsing
{
	using Antlr.Runtime.Tree;


	public partial class KrlParser : Parser
	{
	// $ANTLR start "parameter"
	// Krl-2.g:3429:1: parameter : ( Id ( Colon Id )? -> ^( Parameter $first ( $second)? ) | Id BracketSquareLeft ( arrayIndexWithoutNumbers )* BracketSquareRight ( Colon Id )? -> ^( Parameter $first ( arrayIndexWithoutNumbers )* ( $second)? ) );
	[GrammarRule("parameter")]
	private AstParserRuleReturnScope<object, IToken> parameter()
	{
	    // The result scope records the first and last tokens the rule covers and the tree it
	    // builds; it is returned even when parsing fails.
	    AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
	    // LT(1) is the first token not yet consumed, so Start marks where this rule begins; it is
	    // used again for the token span and for the error node.
	    retval.Start = input.LT(1);
	    // root_0 stays null until an alternative replaces it with a nil list root for the rewrite.
	    object root_0 = null;

	    IToken first = null;
	    IToken Colon2 = null;
	    IToken second = null;
	    IToken Id3 = null;
	    IToken BracketSquareLeft4 = null;
	    IToken BracketSquareRight6 = null;
	    IToken Colon7 = null;
	    IToken second1 = null;
	    AstParserRuleReturnScope<object, IToken> arrayIndexWithoutNumbers5 = null;

	    // Each matched token or child tree is added to one of these streams in match order, and
	    // the rewrite reads them back with NextNode or NextTree. The bracket and Colon streams are
	    // never read, so those tokens do not appear in the result tree.
	    RewriteRuleTokenStream stream_BracketSquareLeft = new RewriteRuleTokenStream(adaptor, "token BracketSquareLeft");
	    RewriteRuleTokenStream stream_BracketSquareRight = new RewriteRuleTokenStream(adaptor, "token BracketSquareRight");
	    RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor, "token Id");
	    RewriteRuleTokenStream stream_Colon = new RewriteRuleTokenStream(adaptor, "token Colon");
	    RewriteRuleSubtreeStream stream_arrayIndexWithoutNumbers = new RewriteRuleSubtreeStream(adaptor, "rule arrayIndexWithoutNumbers");
	    try 
	    {
    		// Krl-2.g:3431:5: ( Id ( Colon Id )? -> ^( Parameter $first ( $second)? ) | Id BracketSquareLeft ( arrayIndexWithoutNumbers )* BracketSquareRight ( Colon Id )? -> ^( Parameter $first ( arrayIndexWithoutNumbers )* ( $second)? ) )
    		int alt23 = 2;
    		try 
    		{
    		    // Both alternatives begin with Id, so choosing between them needs two tokens of
    		    // lookahead.
    		    int LA23_0 = input.LA(1);

    		    // Any first token other than Id fails at once with NoViableAltException, which the
    		    // catch at the end of the method handles.
    		    if ( (LA23_0 == Id) )
    		    {
    		        int LA23_1 = input.LA(2);

    		        // A square bracket right after the name selects the array form, alternative 2.
    		        if ( (LA23_1 == BracketSquareLeft) )
    		        {
    		            alt23 = 2;
    		        }
    		        else if ( ((LA23_1 >= Colon && LA23_1 <= Comma) || LA23_1 == BracketRight) )
    		        {
    		            // A second token whose type lies between Colon and Comma inclusive, or
    		            // BracketRight, selects the plain form. The range test depends on the
    		            // numeric order of the token types.
    		            alt23 = 1;
    		        }
    		        else 
    		        {
    		            // Any other second token is rejected before anything has been consumed.
    		            NoViableAltException nvae_d23s1 =
    		                new NoViableAltException("", 232, 1, input);

    		            throw nvae_d23s1;
    		        }
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae_d23s0 =
    		            new NoViableAltException("", 232, 0, input);

    		        throw nvae_d23s0;
    		    }
    		}
    		finally 
    		{
    		}
    		switch (alt23) 
    		{
    		    case 1 :
    		        // Krl-2.g:3432:7: Id ( Colon Id )?
    		        {
    		        	// first is the name token. Match consumes the expected token, and a
    		        	// mismatch can surface in the catch at the end of the method.
    		        	first=(IToken)Match(input,Id,Follow._Id_in_parameter11696); 
    		        	stream_Id.Add(first);

    		        	// Krl-2.g:3432:10: ( Colon Id )?
    		        	int alt21 = 2;
    		        	try 
    		        	{
    		        	    int LA21_0 = input.LA(1);

    		        	    // The optional colon-and-name suffix is taken only when the very next
    		        	    // token is Colon; otherwise alt21 stays 2 and the switch skips it.
    		        	    if ( (LA21_0 == Colon) )
    		        	    {
    		        	        alt21 = 1;
    		        	    }
    		        	}
    		        	finally 
    		        	{
    		        	}
    		        	switch (alt21) 
    		        	{
    		        	    case 1 :
    		        	        // Krl-2.g:3432:11: Colon Id
    		        	        {
    		        	        	Colon2=(IToken)Match(input,Colon,Follow._Colon_in_parameter11699); 
    		        	        	stream_Colon.Add(Colon2);

    		        	        	// second goes into the same Id stream as first, so the stream
    		        	        	// holds one or two Id tokens in source order, and $first and
    		        	        	// $second are simply its first and second entries.
    		        	        	second=(IToken)Match(input,Id,Follow._Id_in_parameter11701); 
    		        	        	stream_Id.Add(second);


    		        	        }
    		        	        break;

    		        	}



    		        	// AST REWRITE
    		        	// elements:          Id
    		        	// rule labels:       retval
    		        	retval.Tree = root_0;
    		        	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    		        	// A nil node serves as a list root. RulePostProcessing later collapses a
    		        	// nil root with a single child into that child, so the caller receives the
    		        	// Parameter node itself.
    		        	root_0 = (object)adaptor.Nil();
    		        	// 3433:7: -> ^( Parameter $first ( $second)? )
    		        	{
    		        	    // Krl-2.g:3433:10: ^( Parameter $first ( $second)? )
    		        	    {
    		        	    object root_1 = (object)adaptor.Nil();
    		        	    // Creates an imaginary Parameter node and makes it the root of root_1,
    		        	    // so everything added next becomes its child.
    		        	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(Parameter, "Parameter"), root_1);

    		        	    // The first NextNode yields the name. If a second Id was matched,
    		        	    // HasNext is true and it becomes the second child. Example: x : y
    		        	    // gives Parameter(x, y), and x alone gives Parameter(x).
    		        	    adaptor.AddChild(root_1, stream_Id.NextNode());
    		        	    // Krl-2.g:3433:29: ( $second)?
    		        	    if ( stream_Id.HasNext )
    		        	    {
    		        	        adaptor.AddChild(root_1, stream_Id.NextNode());

    		        	    }
    		        	    stream_Id.Reset();

    		        	    adaptor.AddChild(root_0, root_1);
    		        	    }

    		        	}

    		        	retval.Tree = root_0;
    		        }
    		        break;
    		    case 2 :
    		        // Krl-2.g:3434:7: Id BracketSquareLeft ( arrayIndexWithoutNumbers )* BracketSquareRight ( Colon Id )?
    		        {
    		        	// In the array form the name goes into the same Id stream, so the rewrite
    		        	// below again reads the name first and the optional second Id after it.
    		        	Id3=(IToken)Match(input,Id,Follow._Id_in_parameter11726); 
    		        	stream_Id.Add(Id3);

    		        	BracketSquareLeft4=(IToken)Match(input,BracketSquareLeft,Follow._BracketSquareLeft_in_parameter11728); 
    		        	stream_BracketSquareLeft.Add(BracketSquareLeft4);

    		        	// Krl-2.g:3434:28: ( arrayIndexWithoutNumbers )*
    		        	try 
    		        	{
    		        	    // Index subtrees are parsed only while the next token is Comma. An
    		        	    // immediate closing bracket ends the loop with none, so a[] yields no
    		        	    // index children.
    		        	    while ( true )
    		        	    {
    		        	        int alt22 = 2;
    		        	        try 
    		        	        {
    		        	            int LA22_0 = input.LA(1);

    		        	            if ( (LA22_0 == Comma) )
    		        	            {
    		        	                alt22 = 1;
    		        	            }


    		        	        }
    		        	        finally 
    		        	        {
    		        	        }
    		        	        if ( alt22 != 1 )
    		        	        {
    		        	            break;
    		        	        }

    		        	        // Krl-2.g:3434:28: arrayIndexWithoutNumbers
    		        	        PushFollow(Follow._arrayIndexWithoutNumbers_in_parameter11730);
    		        	        // PushFollow and PopFollow bracket the call so that error recovery
    		        	        // inside arrayIndexWithoutNumbers knows which tokens may follow it
    		        	        // here.
    		        	        arrayIndexWithoutNumbers5 = arrayIndexWithoutNumbers();
    		        	        PopFollow();
    		        	        stream_arrayIndexWithoutNumbers.Add(arrayIndexWithoutNumbers5.Tree);
    		        	    }
    		        	}
    		        	finally 
    		        	{
    		        	}

    		        	// The closing bracket must come next; any other token after the indexes is
    		        	// a mismatch.
    		        	BracketSquareRight6=(IToken)Match(input,BracketSquareRight,Follow._BracketSquareRight_in_parameter11733); 
    		        	stream_BracketSquareRight.Add(BracketSquareRight6);

    		        	// Krl-2.g:3434:56: ( Colon Id )?
    		        	int alt24 = 2;
    		        	try 
    		        	{
    		        	    int LA24_0 = input.LA(1);

    		        	    // As in the plain form, the colon suffix is taken only when Colon is
    		        	    // the next token.
    		        	    if ( (LA24_0 == Colon) )
    		        	    {
    		        	        alt24 = 1;
    		        	    }
    		        	}
    		        	finally 
    		        	{
    		        	}
    		        	switch (alt24) 
    		        	{
    		        	    case 1 :
    		        	        // Krl-2.g:3434:57: Colon Id
    		        	        {
    		        	        	Colon7=(IToken)Match(input,Colon,Follow._Colon_in_parameter11736); 
    		        	        	stream_Colon.Add(Colon7);

    		        	        	second1=(IToken)Match(input,Id,Follow._Id_in_parameter11738); 
    		        	        	stream_Id.Add(second1);


    		        	        }
    		        	        break;

    		        	}



    		        	// AST REWRITE
    		        	// elements:          Id, arrayIndexWithoutNumbers
    		        	// rule labels:       retval
    		        	retval.Tree = root_0;
    		        	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    		        	root_0 = (object)adaptor.Nil();
    		        	// 3435:7: -> ^( Parameter $first ( arrayIndexWithoutNumbers )* ( $second)? )
    		        	{
    		        	    // Krl-2.g:3435:10: ^( Parameter $first ( arrayIndexWithoutNumbers )* ( $second)? )
    		        	    {
    		        	    object root_1 = (object)adaptor.Nil();
    		        	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(Parameter, "Parameter"), root_1);

    		        	    // Children are ordered as the name, then every index subtree in parse
    		        	    // order, then the Id after Colon if one was matched. Example: a[] : b
    		        	    // yields Parameter(a, b).
    		        	    adaptor.AddChild(root_1, stream_Id.NextNode());
    		        	    // Krl-2.g:3435:29: ( arrayIndexWithoutNumbers )*
    		        	    while ( stream_arrayIndexWithoutNumbers.HasNext )
    		        	    {
    		        	        adaptor.AddChild(root_1, stream_arrayIndexWithoutNumbers.NextTree());

    		        	    }
    		        	    stream_arrayIndexWithoutNumbers.Reset();
    		        	    // Krl-2.g:3435:55: ( $second)?
    		        	    if ( stream_Id.HasNext )
    		        	    {
    		        	        adaptor.AddChild(root_1, stream_Id.NextNode());

    		        	    }
    		        	    stream_Id.Reset();

    		        	    adaptor.AddChild(root_0, root_1);
    		        	    }

    		        	}

    		        	retval.Tree = root_0;
    		        }
    		        break;

    		}
    		// LT(-1) is the last token consumed, so Start and Stop bound exactly the tokens this
    		// rule read.
    		retval.Stop = input.LT(-1);

    		// RulePostProcessing turns the nil-rooted list into the final tree, which is then
    		// stamped with the Start..Stop token range so it records the tokens it came from.
    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
    	}
        catch (RecognitionException e)
    	{
    		// Errors are reported and recovered here instead of being thrown. Recover consumes
    		// tokens to resynchronize, and the returned tree is an error node spanning Start to
    		// the last consumed token, so callers may get that node in place of a Parameter.
    		ReportError(e);
    		Recover(input,e);
    		retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);
    	}
    	finally 
    	{
        }
        return retval;
    }

	// $ANTLR start "anoutOnParameter"
	// Krl-2.g:3449:1: anoutOnParameter : Id Equal addition -> ^( AnoutParameter addition Id ) ;
	[GrammarRule("anoutOnParameter")]
	private AstParserRuleReturnScope<object, IToken> anoutOnParameter()
	{
	    // Scope setup matches parameter: Start is the first unconsumed token and root_0 is filled
	    // only by the rewrite.
	    AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
	    retval.Start = input.LT(1);
	    object root_0 = null;

	    IToken Id8 = null;
	    IToken Equal9 = null;
	    AstParserRuleReturnScope<object, IToken> addition10 = null;

	    RewriteRuleTokenStream stream_Equal = new RewriteRuleTokenStream(adaptor, "token Equal");
	    RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor, "token Id");
	    RewriteRuleSubtreeStream stream_addition = new RewriteRuleSubtreeStream(adaptor, "rule addition");
	    try 
	    {
    		// Krl-2.g:3450:5: ( Id Equal addition -> ^( AnoutParameter addition Id ) )
    		// Krl-2.g:3452:7: Id Equal addition
    		{
    			// The rule has a single alternative, so no prediction step is needed; the name,
    			// Equal and an addition expression are matched in sequence.
    			Id8=(IToken)Match(input,Id,Follow._Id_in_anoutOnParameter11891); 
    			stream_Id.Add(Id8);

    			Equal9=(IToken)Match(input,Equal,Follow._Equal_in_anoutOnParameter11893); 
    			stream_Equal.Add(Equal9);

    			// The follow set pushed around addition lets recovery inside the expression stop
    			// at tokens that can follow this pair.
    			PushFollow(Follow._addition_in_anoutOnParameter11895);
    			addition10 = addition();
    			PopFollow();
    			stream_addition.Add(addition10.Tree);


    			// AST REWRITE
    			// elements:          addition, Id
    			// rule labels:       retval
    			retval.Tree = root_0;
    			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    			root_0 = (object)adaptor.Nil();
    			// 3453:7: -> ^( AnoutParameter addition Id )
    			{
    			    // Krl-2.g:3453:10: ^( AnoutParameter addition Id )
    			    {
    			    object root_1 = (object)adaptor.Nil();
    			    // The rewrite puts the expression first and the name second, the reverse of
    			    // source order, and leaves out Equal. Example: k = 3 yields
    			    // AnoutParameter(addition tree for 3, k).
    			    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(AnoutParameter, "AnoutParameter"), root_1);

    			    adaptor.AddChild(root_1, stream_addition.NextTree());
    			    adaptor.AddChild(root_1, stream_Id.NextNode());

    			    adaptor.AddChild(root_0, root_1);
    			    }

    			}

    			retval.Tree = root_0;
    		}

    		retval.Stop = input.LT(-1);

    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
    	}
        catch (RecognitionException e)
    	{
    		// When a match fails, the pair becomes an error node; analogOutStmt still adds
    		// whatever tree comes back to its parameter stream.
    		ReportError(e);
    		Recover(input,e);
    		retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);
    	}
    	finally 
    	{
        }
        return retval;
    }

	// $ANTLR start "analogOutStmt"
	// Krl-2.g:3490:1: analogOutStmt : (AnOut onKey Id Equal first= addition ( Delay Equal second= addition )? ( anoutOnParameter )* Newline -> ^( AnoutOn ^( IdReference Id ) $first ( ^( Delay $second) )? ( anoutOnParameter )* Newline ) | AnOut offKey Id Newline -> ^( AnoutOff ^( IdReference Id ) Newline ) );
	[GrammarRule("analogOutStmt")]
	public AstParserRuleReturnScope<object, IToken> analogOutStmt()
	{
	    // Public entry for one AnOut statement line; Start is recorded before anything is
	    // consumed.
	    AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
	    retval.Start = input.LT(1);
	    object root_0 = null;

	    IToken AnOut11 = null;
	    IToken Id13 = null;
	    IToken Equal14 = null;
	    IToken Delay15 = null;
	    IToken Equal16 = null;
	    IToken Newline19 = null;
	    IToken AnOut20 = null;
	    IToken Id22 = null;
	    IToken Newline23 = null;
	    AstParserRuleReturnScope<object, IToken> first = null;
	    AstParserRuleReturnScope<object, IToken> second = null;
	    AstParserRuleReturnScope<object, IToken> onKey12 = null;
	    AstParserRuleReturnScope<object, IToken> anoutOnParameter17 = null;
	    AstParserRuleReturnScope<object, IToken> offKey21 = null;

	    // Only the Id, Newline, Delay and anoutOnParameter streams and the label streams are read
	    // by the rewrites, so AnOut, the on or off keyword tree and each Equal are left out of the
	    // result.
	    RewriteRuleTokenStream stream_Equal = new RewriteRuleTokenStream(adaptor, "token Equal");
	    RewriteRuleTokenStream stream_AnOut = new RewriteRuleTokenStream(adaptor, "token AnOut");
	    RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor, "token Id");
	    RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor, "token Newline");
	    RewriteRuleTokenStream stream_Delay = new RewriteRuleTokenStream(adaptor, "token Delay");
	    RewriteRuleSubtreeStream stream_anoutOnParameter = new RewriteRuleSubtreeStream(adaptor, "rule anoutOnParameter");
	    RewriteRuleSubtreeStream stream_offKey = new RewriteRuleSubtreeStream(adaptor, "rule offKey");
	    RewriteRuleSubtreeStream stream_onKey = new RewriteRuleSubtreeStream(adaptor, "rule onKey");
	    RewriteRuleSubtreeStream stream_addition = new RewriteRuleSubtreeStream(adaptor, "rule addition");
	    try 
	    {
    		// Krl-2.g:3491:5: ( AnOut onKey Id Equal first= addition ( Delay Equal second= addition )? ( anoutOnParameter )* Newline -> ^( AnoutOn ^( IdReference Id ) $first ( ^( Delay $second) )? ( anoutOnParameter )* Newline ) | AnOut offKey Id Newline -> ^( AnoutOff ^( IdReference Id ) Newline ) )
    		int alt32 = 2;
    		try 
    		{
    		    // Both alternatives start with AnOut followed by two Ids, so four tokens of
    		    // lookahead are needed. The token after AnOut is tested as an Id, so the on and
    		    // off forms are told apart only by what follows the target name.
    		    int LA32_0 = input.LA(1);

    		    if ( (LA32_0 == AnOut) )
    		    {
    		        int LA32_1 = input.LA(2);

    		        if ( (LA32_1 == Id) )
    		        {
    		            int LA32_2 = input.LA(3);

    		            if ( (LA32_2 == Id) )
    		            {
    		                // A fourth token of Equal means the on form with a value, alternative
    		                // 1; Newline means the short off form, alternative 2. Example: AnOut,
    		                // Id, Id, Equal predicts 1, and AnOut, Id, Id, Newline predicts 2.
    		                int LA32_3 = input.LA(4);

    		                if ( (LA32_3 == Equal) )
    		                {
    		                    alt32 = 1;
    		                }
    		                else if ( (LA32_3 == Newline) )
    		                {
    		                    alt32 = 2;
    		                }
    		                else 
    		                {
    		                    // Any other fourth token, and any failure at an earlier position
    		                    // in the else branches below, throws before a token is consumed;
    		                    // the catch reports it and returns an error node.
    		                    NoViableAltException nvae_d32s3 =
    		                        new NoViableAltException("", 235, 3, input);

    		                    throw nvae_d32s3;
    		                }
    		            }
    		            else 
    		            {
    		                NoViableAltException nvae_d32s2 =
    		                    new NoViableAltException("", 235, 2, input);

    		                throw nvae_d32s2;
    		            }
    		        }
    		        else 
    		        {
    		            NoViableAltException nvae_d32s1 =
    		                new NoViableAltException("", 235, 1, input);

    		            throw nvae_d32s1;
    		        }
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae_d32s0 =
    		            new NoViableAltException("", 235, 0, input);

    		        throw nvae_d32s0;
    		    }
    		}
    		finally 
    		{
    		}
    		switch (alt32) 
    		{
    		    case 1 :
    		        // Krl-2.g:3493:7: AnOut onKey Id Equal first= addition ( Delay Equal second= addition )? ( anoutOnParameter )* Newline
    		        {
    		        	// Alternative 1 consumes AnOut, the onKey rule, the target Id and Equal,
    		        	// then parses the value as an addition labelled first.
    		        	AnOut11=(IToken)Match(input,AnOut,Follow._AnOut_in_analogOutStmt11775); 
    		        	stream_AnOut.Add(AnOut11);

    		        	PushFollow(Follow._onKey_in_analogOutStmt11777);
    		        	onKey12 = onKey();
    		        	PopFollow();
    		        	stream_onKey.Add(onKey12.Tree);
    		        	Id13=(IToken)Match(input,Id,Follow._Id_in_analogOutStmt11779); 
    		        	stream_Id.Add(Id13);

    		        	Equal14=(IToken)Match(input,Equal,Follow._Equal_in_analogOutStmt11781); 
    		        	stream_Equal.Add(Equal14);

    		        	PushFollow(Follow._addition_in_analogOutStmt11785);
    		        	first = addition();
    		        	PopFollow();
    		        	// first is kept under its label so the rewrite can place it through
    		        	// stream_first; its tree is also added to stream_addition.
    		        	stream_addition.Add(first.Tree);
    		        	// Krl-2.g:3494:7: ( Delay Equal second= addition )?
    		        	int alt26 = 2;
    		        	try 
    		        	{
    		        	    // The Delay clause is optional and taken only when Delay is the next
    		        	    // token.
    		        	    int LA26_0 = input.LA(1);

    		        	    if ( (LA26_0 == Delay) )
    		        	    {
    		        	        alt26 = 1;
    		        	    }
    		        	}
    		        	finally 
    		        	{
    		        	}
    		        	switch (alt26) 
    		        	{
    		        	    case 1 :
    		        	        // Krl-2.g:3495:9: Delay Equal second= addition
    		        	        {
    		        	        	Delay15=(IToken)Match(input,Delay,Follow._Delay_in_analogOutStmt11788); 
    		        	        	stream_Delay.Add(Delay15);

    		        	        	Equal16=(IToken)Match(input,Equal,Follow._Equal_in_analogOutStmt11790); 
    		        	        	stream_Equal.Add(Equal16);

    		        	        	PushFollow(Follow._addition_in_analogOutStmt11794);
    		        	        	// second stays null when no Delay clause is present, and the
    		        	        	// rewrite relies on that to omit the Delay child.
    		        	        	second = addition();
    		        	        	PopFollow();
    		        	        	stream_addition.Add(second.Tree);

    		        	        }
    		        	        break;

    		        	}

    		        	// Krl-2.g:3496:7: ( anoutOnParameter )*
    		        	try 
    		        	{
    		        	    // Trailing name = expression pairs are parsed while the next token is
    		        	    // Id. The loop ends at the first other token, which must be the
    		        	    // Newline matched below; zero pairs is allowed.
    		        	    while ( true )
    		        	    {
    		        	        int alt27 = 2;
    		        	        try 
    		        	        {
    		        	            int LA27_0 = input.LA(1);

    		        	            if ( (LA27_0 == Id) )
    		        	            {
    		        	                alt27 = 1;
    		        	            }


    		        	        }
    		        	        finally 
    		        	        {
    		        	        }
    		        	        if ( alt27 != 1 )
    		        	        {
    		        	            break;
    		        	        }

    		        	        // Krl-2.g:3496:8: anoutOnParameter
    		        	        PushFollow(Follow._anoutOnParameter_in_analogOutStmt11798);
    		        	        anoutOnParameter17 = anoutOnParameter();
    		        	        PopFollow();
    		        	        stream_anoutOnParameter.Add(anoutOnParameter17.Tree);
    		        	    }
    		        	}
    		        	finally 
    		        	{
    		        	}

    		        	// A Newline is required to end the statement; if it is missing, control
    		        	// goes to the catch.
    		        	Newline19=(IToken)Match(input,Newline,Follow._Newline_in_analogOutStmt11801); 
    		        	stream_Newline.Add(Newline19);



    		        	// AST REWRITE
    		        	// elements:          first, Delay, anoutOnParameter, second, Newline, Id
    		        	// rule labels:       second, first, retval
    		        	retval.Tree = root_0;
    		        	// Label streams wrap the labelled subtrees; when second.Tree is null,
    		        	// stream_second has nothing to offer.
    		        	RewriteRuleSubtreeStream stream_first = new RewriteRuleSubtreeStream(adaptor, "rule first", first!=null ? first.Tree : null);
    		        	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
    		        	RewriteRuleSubtreeStream stream_second = new RewriteRuleSubtreeStream(adaptor, "rule second", second!=null ? second.Tree : null);

    		        	root_0 = (object)adaptor.Nil();
    		        	// 3499:7: -> ^( AnoutOn ^( IdReference Id ) $first ( ^( Delay $second) )? ( anoutOnParameter )* Newline )
    		        	{
    		        	    // Krl-2.g:3499:10: ^( AnoutOn ^( IdReference Id ) $first ( ^( Delay $second) )? ( anoutOnParameter )* Newline )
    		        	    {
    		        	    object root_1 = (object)adaptor.Nil();
    		        	    // The AnoutOn root receives, in order: an IdReference node wrapping
    		        	    // the target Id, the value expression, an optional Delay subtree,
    		        	    // every AnoutParameter tree, and finally the Newline token.
    		        	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(AnoutOn, "AnoutOn"), root_1);

    		        	    // Krl-2.g:3499:26: ^( IdReference Id )
    		        	    {
    		        	    object root_2 = (object)adaptor.Nil();
    		        	    root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(IdReference, "IdReference"), root_2);

    		        	    // stream_Id holds only the target name here, because the Ids inside
    		        	    // each pair live in their own subtrees.
    		        	    adaptor.AddChild(root_2, stream_Id.NextNode());

    		        	    adaptor.AddChild(root_1, root_2);
    		        	    }
    		        	    adaptor.AddChild(root_1, stream_first.NextTree());
    		        	    // Krl-2.g:3500:23: ( ^( Delay $second) )?
    		        	    if ( stream_second.HasNext || stream_Delay.HasNext )
    		        	    {
    		        	        // Krl-2.g:3500:23: ^( Delay $second)
    		        	        {
    		        	        // This block runs only when a Delay clause was parsed. The matched
    		        	        // Delay token itself becomes the root of the subtree, with second
    		        	        // as its only child.
    		        	        object root_2 = (object)adaptor.Nil();
    		        	        root_2 = (object)adaptor.BecomeRoot(stream_Delay.NextNode(), root_2);

    		        	        adaptor.AddChild(root_2, stream_second.NextTree());

    		        	        adaptor.AddChild(root_1, root_2);
    		        	        }

    		        	    }
    		        	    stream_second.Reset();
    		        	    stream_Delay.Reset();
    		        	    // Krl-2.g:3500:37: ( anoutOnParameter )*
    		        	    while ( stream_anoutOnParameter.HasNext )
    		        	    {
    		        	        // Pairs are appended in source order. Example: AnOut kw sig = e1
    		        	        // Delay = e2 p = e3 Newline yields AnoutOn(IdReference(sig), e1,
    		        	        // Delay(e2), AnoutParameter(e3, p), Newline), where kw is the on
    		        	        // keyword.
    		        	        adaptor.AddChild(root_1, stream_anoutOnParameter.NextTree());

    		        	    }
    		        	    stream_anoutOnParameter.Reset();
    		        	    // The Newline token is kept as the last child rather than dropped.
    		        	    adaptor.AddChild(root_1, stream_Newline.NextNode());

    		        	    adaptor.AddChild(root_0, root_1);
    		        	    }

    		        	}

    		        	retval.Tree = root_0;
    		        }
    		        break;
    		    case 2 :
    		        // Krl-2.g:3502:7: AnOut offKey Id Newline
    		        {
    		        	// Alternative 2 reads AnOut, the offKey rule, the target Id and Newline,
    		        	// with no value, delay or pairs.
    		        	AnOut20=(IToken)Match(input,AnOut,Follow._AnOut_in_analogOutStmt11846); 
    		        	stream_AnOut.Add(AnOut20);

    		        	PushFollow(Follow._offKey_in_analogOutStmt11848);
    		        	offKey21 = offKey();
    		        	PopFollow();
    		        	stream_offKey.Add(offKey21.Tree);
    		        	Id22=(IToken)Match(input,Id,Follow._Id_in_analogOutStmt11850); 
    		        	stream_Id.Add(Id22);

    		        	Newline23=(IToken)Match(input,Newline,Follow._Newline_in_analogOutStmt11852); 
    		        	stream_Newline.Add(Newline23);



    		        	// AST REWRITE
    		        	// elements:          Newline, Id
    		        	// rule labels:       retval
    		        	retval.Tree = root_0;
    		        	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    		        	root_0 = (object)adaptor.Nil();
    		        	// 3505:7: -> ^( AnoutOff ^( IdReference Id ) Newline )
    		        	{
    		        	    // Krl-2.g:3505:10: ^( AnoutOff ^( IdReference Id ) Newline )
    		        	    {
    		        	    object root_1 = (object)adaptor.Nil();
    		        	    // The result is AnoutOff(IdReference(name), Newline); the AnOut token
    		        	    // and the offKey tree are not included.
    		        	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(AnoutOff, "AnoutOff"), root_1);

    		        	    // Krl-2.g:3505:27: ^( IdReference Id )
    		        	    {
    		        	    object root_2 = (object)adaptor.Nil();
    		        	    root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(IdReference, "IdReference"), root_2);

    		        	    adaptor.AddChild(root_2, stream_Id.NextNode());

    		        	    adaptor.AddChild(root_1, root_2);
    		        	    }
    		        	    adaptor.AddChild(root_1, stream_Newline.NextNode());

    		        	    adaptor.AddChild(root_0, root_1);
    		        	    }

    		        	}

    		        	retval.Tree = root_0;
    		        }
    		        break;

    		}
    		// Stop is the last consumed token, which is the Newline when either alternative
    		// succeeds.
    		retval.Stop = input.LT(-1);

    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
    	}
        catch (RecognitionException e)
    	{
    		// A malformed statement is reported and recovered here, so analogOutStmt always
    		// returns a scope; its Tree is then an error node covering the tokens from Start to
    		// the last one consumed.
    		ReportError(e);
    		Recover(input,e);
    		retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);
    	}
    	finally 
    	{
        }
        return retval;
    }
	}
}
