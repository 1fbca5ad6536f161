/*
 * Parses KUKA KRL (robot program) MoveEmi statements and literal values into ANTLR AST nodes. All
 * four rules follow the same pattern: peek at the next one or two tokens to choose a branch, match
 * tokens or call sub-rules, then build a tree whose first and last tokens are recorded on the
 * returned scope. moveEmiStmt calls moveEmiDeviceName twice and the shared expression rule for its
 * optional parts. It then rewrites them into one MoveEmi-rooted node. lit hands off to litEnum,
 * naturalNumber or naturalReal for non-token literals. Every rule catches RecognitionException
 * itself and returns an error node rather than throwing to its caller.
 */
namespace  BelneVel.Krl.Parsing 
{
using System.Collections.Generic;
using Antlr.Runtime;
using IToken = Antlr.Runtime.IToken;
using Stack = System.Collections.Generic.Stack<object>;
using List = System.Collections.IList;
using ArrayList = System.Collections.Generic.List<object>;
using Antlr.Runtime.Tree;
using RewriteRuleITokenStream = Antlr.Runtime.Tree.RewriteRuleTokenStream;

public partial class KrlParser : Parser {

        // $ANTLR start "moveEmiStmt"
        [GrammarRule("moveEmiStmt")]
    private AstParserRuleReturnScope<object, IToken> moveEmiStmt()
    {
        var retval = new AstParserRuleReturnScope<object, IToken>();
        // The first lookahead token is saved before anything is consumed, so the result scope and
        // any error node span from where the rule began.
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken MoveEmi466 = null;
        IToken Flt468 = null;
        IToken Exec472 = null;
        IToken Newline474 = null;
        AstParserRuleReturnScope<object, IToken> filter = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> execute = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> moveEmiDeviceName467 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> moveEmiDeviceName469 = default(AstParserRuleReturnScope<object, IToken>);

        object MoveEmi466_tree=null;
        object Flt468_tree=null;
        object Exec472_tree=null;
        object Newline474_tree=null;
        // These streams collect each matched token and subtree, so the rewrite below can pull them
        // out again in the order the output tree needs.
        RewriteRuleTokenStream stream_Exec = new RewriteRuleTokenStream(adaptor,"token Exec");
        RewriteRuleTokenStream stream_MoveEmi = new RewriteRuleTokenStream(adaptor,"token MoveEmi");
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
        RewriteRuleTokenStream stream_Flt = new RewriteRuleTokenStream(adaptor,"token Flt");
        RewriteRuleSubtreeStream stream_expression = new RewriteRuleSubtreeStream(adaptor,"rule expression");
        RewriteRuleSubtreeStream stream_moveEmiDeviceName = new RewriteRuleSubtreeStream(adaptor,"rule moveEmiDeviceName");
        try 
    	{
            // src/main/antlr/landalia-krl/KrlParser.g:220:2: ( MoveEmi moveEmiDeviceName moveEmiDeviceName ( Flt expression )? ( Exec expression )? Newline -> ^( MoveEmi moveEmiDeviceName moveEmiDeviceName ( filter )? ( execute )? Newline ) )
            // src/main/antlr/landalia-krl/KrlParser.g:221:3: MoveEmi moveEmiDeviceName moveEmiDeviceName ( Flt expression )? ( Exec expression )? Newline
            {
            	// Match consumes the token only if it has the expected type; otherwise it throws
            	// RecognitionException, which the catch at the end of the method handles.
            	MoveEmi466=(IToken)Match(input,MoveEmi,Follow._MoveEmi_in_moveEmiStmt6134); 
            	stream_MoveEmi.Add(MoveEmi466);

            	// PushFollow and PopFollow must stay paired around each sub-rule call, because
            	// error recovery reads the stack of follow sets to know which tokens may come
            	// next.
            	PushFollow(Follow._moveEmiDeviceName_in_moveEmiStmt6136);
            	moveEmiDeviceName467 = moveEmiDeviceName();
            	PopFollow();

            	stream_moveEmiDeviceName.Add(moveEmiDeviceName467.Tree);
            	PushFollow(Follow._moveEmiDeviceName_in_moveEmiStmt6138);
            	// The second device name is parsed by the same rule. Its tree goes into the same
            	// stream after the first, so the rewrite reads them back in source order.
            	moveEmiDeviceName469 = moveEmiDeviceName();
            	PopFollow();

            	stream_moveEmiDeviceName.Add(moveEmiDeviceName469.Tree);
            	// src/main/antlr/landalia-krl/KrlParser.g:221:46: ( Flt expression )?
            	int alt114 = 2;
            	try 
            	{
            	    // LA(1) peeks at the type of the next token without consuming it. The optional
            	    // Flt part is taken only when that token is Flt.
            	    int LA114_0 = input.LA(1);

            	    if ( (LA114_0 == Flt) )
            	    {
            	        alt114 = 1;
            	    }
            	} finally 	{
            	}

            	switch (alt114) 
            	{
            	    case 1:
            	        // src/main/antlr/landalia-krl/KrlParser.g:221:48: Flt expression
            	        {
            	        	Flt468=(IToken)Match(input,Flt,Follow._Flt_in_moveEmiStmt6141); 
            	        	stream_Flt.Add(Flt468);

            	        	PushFollow(Follow._expression_in_moveEmiStmt6145);
            	        	// The filter label keeps this expression's result apart from the
            	        	// execute expression, even though both also go into the shared
            	        	// expression stream.
            	        	filter = expression();
            	        	PopFollow();

            	        	stream_expression.Add(filter.Tree);
            	        }
            	        break;

            	}

            	// src/main/antlr/landalia-krl/KrlParser.g:221:67: ( Exec expression )?
            	int alt115 = 2;
            	try 
            	{
            	    int LA115_0 = input.LA(1);

            	    // The Exec part is checked only after any filter part, so Exec must follow Flt
            	    // when both appear.
            	    if ( (LA115_0 == Exec) )
            	    {
            	        alt115 = 1;
            	    }
            	} finally 	{
            	}

            	switch (alt115) 
            	{
            	    case 1:
            	        // src/main/antlr/landalia-krl/KrlParser.g:221:69: Exec expression
            	        {
            	        	Exec472=(IToken)Match(input,Exec,Follow._Exec_in_moveEmiStmt6150); 
            	        	stream_Exec.Add(Exec472);

            	        	PushFollow(Follow._expression_in_moveEmiStmt6154);
            	        	execute = expression();
            	        	PopFollow();

            	        	stream_expression.Add(execute.Tree);
            	        }
            	        break;

            	}

            	// A Newline is required to end the statement; a missing one throws, and the whole
            	// statement becomes an error node.
            	Newline474=(IToken)Match(input,Newline,Follow._Newline_in_moveEmiStmt6158); 
            	stream_Newline.Add(Newline474);



            	// AST REWRITE
            	// elements:          MoveEmi, Newline, expression, moveEmiDeviceName, moveEmiDeviceName, expression
            	// rule labels:       retval, filter, execute
            	if (!ReferenceEquals(retval,null)) retval.Tree = root_0; else retval.Tree = null;
            	// Each labelled stream is built from its own result, or from null when that
            	// optional part was not matched. For example, with no Flt, filter is null,
            	// stream_filter has nothing, and no filter child is added.
            	RewriteRuleSubtreeStream stream_filter = new RewriteRuleSubtreeStream(adaptor, "rule filter", filter!=null ? filter.Tree : null);
            	RewriteRuleSubtreeStream stream_execute = new RewriteRuleSubtreeStream(adaptor, "rule execute", execute!=null ? execute.Tree : null);
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	// Nil creates an empty list node that holds the rewritten tree until
            	// post-processing.
            	root_0 = adaptor.Nil();
            	// 222:4: -> ^( MoveEmi moveEmiDeviceName moveEmiDeviceName ( filter )? ( execute )? Newline )
            	{
            	    // src/main/antlr/landalia-krl/KrlParser.g:222:7: ^( MoveEmi moveEmiDeviceName moveEmiDeviceName ( filter )? ( execute )? Newline )
            	    {
            	    object root_1 = (object)adaptor.Nil();
            	    // BecomeRoot makes the matched MoveEmi token the parent, so every later
            	    // AddChild on root_1 hangs under it.
            	    root_1 = (object)adaptor.BecomeRoot(stream_MoveEmi.NextNode(), root_1);

            	    // The two device names become the first two children, in the order they were
            	    // parsed.
            	    adaptor.AddChild(root_1, stream_moveEmiDeviceName.NextTree());
            	    adaptor.AddChild(root_1, stream_moveEmiDeviceName.NextTree());
            	    // src/main/antlr/landalia-krl/KrlParser.g:222:52: ( filter )?
            	    if ( stream_filter.HasNext )
            	    {
            	        // When only Exec is present, its expression becomes the third child, the
            	        // same slot a filter expression would take.
            	        adaptor.AddChild(root_1, stream_filter.NextTree());

            	    }
            	    // Resetting rewinds the stream so it could be read again; each optional
            	    // element is added at most once here.
            	    stream_filter.Reset();
            	    // src/main/antlr/landalia-krl/KrlParser.g:222:60: ( execute )?
            	    if ( stream_execute.HasNext )
            	    {
            	        adaptor.AddChild(root_1, stream_execute.NextTree());

            	    }
            	    stream_execute.Reset();
            	    // The Newline token is kept as the last child, after both device names and any
            	    // optional expressions.
            	    adaptor.AddChild(root_1, stream_Newline.NextNode());

            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	// The rewritten tree replaces whatever was built during matching, which was only
            	// the empty root.
            	retval.Tree = root_0;
            }

            // LT(-1) is the last token consumed, which marks the end of the span this rule covers.
            retval.Stop = input.LT(-1);

            // RulePostProcessing collapses a nil root with a single child into that child, so
            // callers get the MoveEmi node itself.
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            // Recording the start and stop tokens on the tree lets later stages map the node back
            // to its source text.
            adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);


        }
        catch (RecognitionException re) 
    	{
            // Errors are reported and recovered from here rather than passed up, so a bad
            // statement does not abort the caller's parse.
            ReportError(re);
            Recover(input,re);
    	// The error node covers the tokens from the rule's start through the last one consumed,
    	// including any that Recover skipped.
    	retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
        }
        finally 
    	{
        }
        // The returned scope always carries a tree: the rewritten statement on success, or an
        // error node on failure.
        return retval;
    }
    // $ANTLR end "moveEmiStmt"


    // $ANTLR start "moveEmiDeviceName"
    // src/main/antlr/landalia-krl/KrlParser.g:225:1: moveEmiDeviceName : ( LiteralString | idWithArray );
    [GrammarRule("moveEmiDeviceName")]
    private AstParserRuleReturnScope<object, IToken> moveEmiDeviceName()
    {
        var retval = new AstParserRuleReturnScope<object, IToken>();
        // Records the first token of this device name so the result's span starts there.
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken LiteralString475 = null;
        AstParserRuleReturnScope<object, IToken> idWithArray476 = default(AstParserRuleReturnScope<object, IToken>);

        object LiteralString475_tree=null;

        try 
    	{
            // src/main/antlr/landalia-krl/KrlParser.g:226:4: ( LiteralString | idWithArray )
            int alt116 = 2;
            try 
            {
            	// One token of lookahead decides the branch: a string literal, or an Id, which
            	// starts idWithArray.
            	int LA116_0 = input.LA(1);

            	if ( (LA116_0 == LiteralString) )
            	{
            	    alt116 = 1;
            	}
            	else if ( (LA116_0 == Id) )
            	{
            	    // An Id sends parsing into idWithArray, which may consume more than this
            	    // single token.
            	    alt116 = 2;
            	}
            	else 
            	{
            	    // Any other token makes both choices impossible; the exception is caught below
            	    // and turned into an error node.
            	    NoViableAltException nvae116 =
            	        new NoViableAltException("", 80, 0, input);

            	    throw nvae116;
            	}
            }
            finally 
            {
            }
            switch (alt116) 
            {
                case 1:
                    // src/main/antlr/landalia-krl/KrlParser.g:227:4: LiteralString
                    {
                    	// Each branch starts a fresh nil root, so the result holds only the one
                    	// matched alternative.
                    	root_0 = (object)adaptor.Nil();

                    	LiteralString475=(IToken)Match(input,LiteralString,Follow._LiteralString_in_moveEmiDeviceName6189); 
                    		LiteralString475_tree = (object)adaptor.Create(LiteralString475);
                    		// A string device name is stored as a single token node with no
                    		// children.
                    		adaptor.AddChild(root_0, LiteralString475_tree);


                    }
                    break;
                case 2:
                    // src/main/antlr/landalia-krl/KrlParser.g:228:4: idWithArray
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._idWithArray_in_moveEmiDeviceName6193);
                    	idWithArray476 = idWithArray();
                    	PopFollow();

                    	// The idWithArray subtree is added as-is and becomes the result after
                    	// post-processing collapses the nil root.
                    	adaptor.AddChild(root_0, idWithArray476.Tree);

                    }
                    break;

            }
            retval.Stop = input.LT(-1);

            // Post-processing unwraps the nil root, so the caller gets the literal or identifier
            // node directly.
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);


        }
        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
    	// An unexpected token yields an error node here. moveEmiStmt still adds it as a
    	// device-name child and goes on parsing.
    	retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
        }
        finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "moveEmiDeviceName"


    // $ANTLR start "lit"
    // src/main/antlr/landalia-krl/KrlParser.g:232:1: lit : ( LiteralBool | LiteralString | LiteralHex | LiteralBin | litEnum | naturalNumber | naturalReal );
    [GrammarRule("lit")]
    private AstParserRuleReturnScope<object, IToken> lit()
    {
        var retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken LiteralBool477 = null;
        IToken LiteralString478 = null;
        IToken LiteralHex479 = null;
        IToken LiteralBin480 = null;
        AstParserRuleReturnScope<object, IToken> litEnum481 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> naturalNumber482 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> naturalReal483 = default(AstParserRuleReturnScope<object, IToken>);

        object LiteralBool477_tree=null;
        object LiteralString478_tree=null;
        object LiteralHex479_tree=null;
        object LiteralBin480_tree=null;

        try 
    	{
            // src/main/antlr/landalia-krl/KrlParser.g:233:2: ( LiteralBool | LiteralString | LiteralHex | LiteralBin | litEnum | naturalNumber | naturalReal )
            int alt117 = 7;
            try 
            {
            	// Most literal kinds are chosen from the first token alone; only the two token
            	// types written as numbers need a second token to decide.
            	int LA117_0 = input.LA(1);

            	// The switch maps each possible first token to one of seven alternatives, and any
            	// other token fails at once.
            	switch ( LA117_0 ) 
            	{
            	case LiteralBool:
            		{
            	    alt117 = 1;
            	    }
            	    break;
            	case LiteralString:
            		{
            	    alt117 = 2;
            	    }
            	    break;
            	case LiteralHex:
            		{
            	    alt117 = 3;
            	    }
            	    break;
            	case LiteralBin:
            		{
            	    alt117 = 4;
            	    }
            	    break;
            	// NrSign always starts an enum literal, so that branch goes to litEnum with no
            	// further lookahead.
            	case NrSign:
            		{
            	    alt117 = 5;
            	    }
            	    break;
            	case 215:
            		{
            		// After this token, LA(2) picks the rule. For example, if LiteralNumber comes
            		// next, alternative 6 calls naturalNumber; if LiteralReal comes next,
            		// alternative 7 calls naturalReal.
            		int LA117_6 = input.LA(2);

            		if ( (LA117_6 == LiteralNumber) )
            		{
            		    alt117 = 6;
            		}
            		else if ( (LA117_6 == LiteralReal) )
            		{
            		    alt117 = 7;
            		}
            		else 
            		{
            		    // The extra numbers passed to the exception identify the decision and the
            		    // lookahead state that failed, so the two numbered-token cases report
            		    // differently.
            		    NoViableAltException nvae117 =
            		        new NoViableAltException("", 81, 6, input);

            		    throw nvae117;
            		}
            	    }
            	    break;
            	case 196:
            		{
            		// Same second-token test as the case above: a number or a real must follow
            		// this token too.
            		int LA117_7 = input.LA(2);

            		if ( (LA117_7 == LiteralNumber) )
            		{
            		    alt117 = 6;
            		}
            		else if ( (LA117_7 == LiteralReal) )
            		{
            		    alt117 = 7;
            		}
            		else 
            		{
            		    NoViableAltException nvae117 =
            		        new NoViableAltException("", 81, 7, input);

            		    throw nvae117;
            		}
            	    }
            	    break;
            	// A bare LiteralNumber or LiteralReal goes to the same rules as the cases above,
            	// so naturalNumber and naturalReal each accept both forms.
            	case LiteralNumber:
            		{
            	    alt117 = 6;
            	    }
            	    break;
            	case LiteralReal:
            		{
            	    alt117 = 7;
            	    }
            	    break;
            		// Any token not listed cannot begin a literal, and the resulting error is
            		// turned into an error node by the catch below.
            		default:
            		{
            		    NoViableAltException nvae117 =
            		        new NoViableAltException("", 81, 0, input);

            		    throw nvae117;
            		}
            	}

            }
            finally 
            {
            }
            // The chosen alternative is known before any token is consumed, so each branch can
            // match without backtracking.
            switch (alt117) 
            {
                case 1:
                    // src/main/antlr/landalia-krl/KrlParser.g:234:2: LiteralBool
                    {
                    	root_0 = (object)adaptor.Nil();

                    	LiteralBool477=(IToken)Match(input,LiteralBool,Follow._LiteralBool_in_lit6205); 
                    		// Bool, string, hex and binary literals each become one token node
                    		// with no rewrite applied.
                    		LiteralBool477_tree = (object)adaptor.Create(LiteralBool477);
                    		adaptor.AddChild(root_0, LiteralBool477_tree);


                    }
                    break;
                case 2:
                    // src/main/antlr/landalia-krl/KrlParser.g:235:2: LiteralString
                    {
                    	root_0 = (object)adaptor.Nil();

                    	LiteralString478=(IToken)Match(input,LiteralString,Follow._LiteralString_in_lit6211); 
                    		LiteralString478_tree = (object)adaptor.Create(LiteralString478);
                    		adaptor.AddChild(root_0, LiteralString478_tree);


                    }
                    break;
                case 3:
                    // src/main/antlr/landalia-krl/KrlParser.g:236:2: LiteralHex
                    {
                    	root_0 = (object)adaptor.Nil();

                    	LiteralHex479=(IToken)Match(input,LiteralHex,Follow._LiteralHex_in_lit6217); 
                    		LiteralHex479_tree = (object)adaptor.Create(LiteralHex479);
                    		adaptor.AddChild(root_0, LiteralHex479_tree);


                    }
                    break;
                case 4:
                    // src/main/antlr/landalia-krl/KrlParser.g:237:2: LiteralBin
                    {
                    	root_0 = (object)adaptor.Nil();

                    	LiteralBin480=(IToken)Match(input,LiteralBin,Follow._LiteralBin_in_lit6223); 
                    		LiteralBin480_tree = (object)adaptor.Create(LiteralBin480);
                    		adaptor.AddChild(root_0, LiteralBin480_tree);


                    }
                    break;
                case 5:
                    // src/main/antlr/landalia-krl/KrlParser.g:238:4: litEnum
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._litEnum_in_lit6229);
                    	// The enum literal's tree comes from litEnum's rewrite, so it arrives
                    	// already rooted at an EnumValue node.
                    	litEnum481 = litEnum();
                    	PopFollow();

                    	adaptor.AddChild(root_0, litEnum481.Tree);

                    }
                    break;
                case 6:
                    // src/main/antlr/landalia-krl/KrlParser.g:239:4: naturalNumber
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._naturalNumber_in_lit6235);
                    	// naturalNumber is entered with the first lookahead token still
                    	// unconsumed, so it consumes that token as well as the number.
                    	naturalNumber482 = naturalNumber();
                    	PopFollow();

                    	adaptor.AddChild(root_0, naturalNumber482.Tree);

                    }
                    break;
                case 7:
                    // src/main/antlr/landalia-krl/KrlParser.g:240:4: naturalReal
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._naturalReal_in_lit6241);
                    	// naturalReal is entered the same way, with the token that started this
                    	// decision still unconsumed.
                    	naturalReal483 = naturalReal();
                    	PopFollow();

                    	adaptor.AddChild(root_0, naturalReal483.Tree);

                    }
                    break;

            }
            retval.Stop = input.LT(-1);

            // Every branch leaves exactly one child under the nil root, so post-processing always
            // returns that child as the literal's tree.
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);


        }
        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
    	// A failed literal gives an error node spanning from the rule's first token to the last
    	// one consumed.
    	retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
        }
        finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "lit"


    // $ANTLR start "litEnum"
    // src/main/antlr/landalia-krl/KrlParser.g:243:1: litEnum : NrSign Id -> ^( EnumValue Id ) ;
    [GrammarRule("litEnum")]
    private AstParserRuleReturnScope<object, IToken> litEnum()
    {
        var retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken NrSign484 = null;
        IToken Id485 = null;

        object NrSign484_tree=null;
        object Id485_tree=null;
        RewriteRuleTokenStream stream_NrSign = new RewriteRuleTokenStream(adaptor,"token NrSign");
        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");

        try 
    	{
            // src/main/antlr/landalia-krl/KrlParser.g:244:2: ( NrSign Id -> ^( EnumValue Id ) )
            // src/main/antlr/landalia-krl/KrlParser.g:244:4: NrSign Id
            {
            	// NrSign is matched and then dropped: the rewrite below never reads stream_NrSign,
            	// so the sign does not appear in the tree.
            	NrSign484=(IToken)Match(input,NrSign,Follow._NrSign_in_litEnum6249); 
            	stream_NrSign.Add(NrSign484);

            	// The Id must come right after the sign; any other token throws and yields an
            	// error node.
            	Id485=(IToken)Match(input,Id,Follow._Id_in_litEnum6251); 
            	stream_Id.Add(Id485);



            	// AST REWRITE
            	// elements:          Id
            	// rule labels:       retval
            	if (!ReferenceEquals(retval,null)) retval.Tree = root_0; else retval.Tree = null;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	root_0 = adaptor.Nil();
            	// 245:3: -> ^( EnumValue Id )
            	{
            	    // src/main/antlr/landalia-krl/KrlParser.g:245:6: ^( EnumValue Id )
            	    {
            	    object root_1 = (object)adaptor.Nil();
            	    // The imaginary EnumValue root is created with the Id's text. For an Id whose
            	    // text is RED, the root node reads RED and has type EnumValue.
            	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(EnumValue, (Id485 != null ? Id485.Text : null)), root_1);

            	    // The Id token is also kept as the only child, so consumers can read the name
            	    // from the root or from its child.
            	    adaptor.AddChild(root_1, stream_Id.NextNode());

            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	retval.Tree = root_0;
            }

            retval.Stop = input.LT(-1);

            // Post-processing unwraps the nil root, and the returned tree is the EnumValue node
            // with its single Id child.
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);


        }
        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
    	retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
        }
        finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "litEnum"
}
}
