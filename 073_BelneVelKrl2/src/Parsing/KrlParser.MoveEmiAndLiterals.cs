/*
 * Parses the MoveEmi statement, its device-name operands and literal values into trees using the
 * ANTLR 3 runtime. Each rule method reads from the shared token stream `input`, picks an
 * alternative by looking one or two tokens ahead, then either matches tokens or calls sub-rules,
 * building nodes through the shared `adaptor`. moveEmiStmt calls moveEmiDeviceName twice and
 * expression for each optional clause, then reshapes the collected pieces with a tree rewrite. lit
 * routes to litEnum, naturalNumber or naturalReal, and litEnum builds an EnumValue node. Every
 * rule catches RecognitionException itself, reports it, recovers, and returns an error node
 * instead of propagating the exception.
 */
namespace  BelneVel.Krl2.Parsing 
{
using System.Collections.Generic;
using System.IO;
using Antlr.Runtime;
using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;


using Antlr.Runtime.Tree;

public partial class KrlParser : Parser
{
	/// <summary>
	/// Of these two hooks, only LeaveRule_moveEmiDeviceName is called in this rule, from the
	/// finally block, so it runs on both the success and the error path.
	/// </summary>
	partial void EnterRule_moveEmiDeviceName();
	partial void LeaveRule_moveEmiDeviceName();

	// moveEmiDeviceName
	// moveEmiDeviceName : ( LiteralString | idWithArray );
	[GrammarRule("moveEmiDeviceName")]
	private AstParserRuleReturnScope<object, IToken> moveEmiDeviceName()
	{
		// The return scope carries the first token (Start), the last consumed token (Stop) and the
		// built subtree. Start is captured before anything is consumed, so error nodes and token
		// boundaries cover the whole attempt.
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		object root_0 = null;

		IToken LiteralString202=null;
		AstParserRuleReturnScope<object, IToken> idWithArray203 = default(AstParserRuleReturnScope<object, IToken>);

		object LiteralString202_tree=null;

		try 
    	{
    		// One token of lookahead chooses the alternative: LiteralString picks the quoted name
    		// and Id picks idWithArray. Any other token throws NoViableAltException, which the
    		// catch below turns into an error node. alt84 starts at 2 but is overwritten or
    		// abandoned on every path.
    		int alt84 = 2;
    		try { DebugEnterDecision(84);
    		int LA84_0 = input.LA(1);

    		if ((LA84_0 == LiteralString))
    		{
    		    alt84 = 1;
    		}
    		else if ((LA84_0 == Id))
    		{
    		    alt84 = 2;
    		}
    		else 
    		{
    		    NoViableAltException nvae_d84s0 =
    		        new NoViableAltException("", 84, 0, input);

    		    DebugRecognitionException(nvae_d84s0);
    		    throw nvae_d84s0;
    		}
    		} finally { DebugExitDecision(84); }
    		switch (alt84) 
    		{
    		    case 1 :
    		        DebugEnterAlt(1);
    		        {
    		        	// Nil creates an empty list root; RulePostProcessing later collapses it to
    		        	// its single child, so the rule returns the bare LiteralString node rather
    		        	// than a wrapper.
    		        	root_0 = (object)adaptor.Nil();

    		        	DebugLocation(816, 13);
    		        	// Match consumes the token only if it has the expected type. The follow
    		        	// set lets the runtime try single-token recovery on a mismatch before
    		        	// raising an exception.
    		        	LiteralString202=(IToken)Match(input,LiteralString,Follow._LiteralString_in_moveEmiDeviceName7144); 
    		        		LiteralString202_tree = (object)adaptor.Create(LiteralString202);
    		        		adaptor.AddChild(root_0, LiteralString202_tree);


    		        }
    		        break;
    		    case 2 :
    		        DebugEnterAlt(2);
    		        {
    		        	root_0 = (object)adaptor.Nil();

    		        	DebugLocation(817, 13);
    		        	// The follow set is pushed so that if idWithArray fails, recovery can
    		        	// resync to tokens that may follow a device name; it is popped as soon as
    		        	// the call returns.
    		        	PushFollow(Follow._idWithArray_in_moveEmiDeviceName7148);
    		        	idWithArray203 = idWithArray();
    		        	PopFollow();

    		        	// idWithArray has already built its own subtree, which is attached as-is
    		        	// with no rewrite.
    		        	adaptor.AddChild(root_0, idWithArray203.Tree);

    		        }
    		        break;

    		}
    		retval.Stop = input.LT(-1);

    		// RulePostProcessing collapses the nil root, so for alternative 2 the result is
    		// idWithArray's own tree.
    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

    	}
    	catch (RecognitionException e) 
    	{
	        // ReportError records the problem and Recover skips tokens toward the follow set. The
	        // error node then replaces any partial tree, spanning Start to the last consumed
	        // token.
	        ReportError(e);
	        Recover(input,e);
	        retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
	    }
        finally 
    	{
	        // TraceOut and LeaveRule sit in finally so they execute whether the rule returns
	        // normally or leaves through the catch.
	        TraceOut("moveEmiDeviceName", 67);
	    	LeaveRule("moveEmiDeviceName", 67);
	    	LeaveRule_moveEmiDeviceName();	    
	    }
		return retval;
	}
	// $ANTLR end "moveEmiDeviceName"

	partial void EnterRule_moveEmiStmt();
	partial void LeaveRule_moveEmiStmt();

	// moveEmiStmt
	// moveEmiStmt : MoveEmi moveEmiDeviceName moveEmiDeviceName ( Flt filter= expression )? ( Exec execute= expression )? Newline -> ^( MoveEmi moveEmiDeviceName moveEmiDeviceName ( $filter)? ( $execute)? Newline ) ;
	[GrammarRule("moveEmiStmt")]
	public AstParserRuleReturnScope<object, IToken> moveEmiStmt()
	{
    	// Unlike moveEmiDeviceName and lit, this rule also calls the enter hook and TraceIn,
    	// matching the exit calls in its finally block.
    	EnterRule_moveEmiStmt();
    	EnterRule("moveEmiStmt", 68);
    	TraceIn("moveEmiStmt", 68);
    	AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		object root_0 = null;

		IToken MoveEmi204=null;
		IToken Flt206=null;
		IToken Exec208=null;
		IToken Newline210=null;
		AstParserRuleReturnScope<object, IToken> expression207 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> expression209 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> moveEmiDeviceName205 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> moveEmiDeviceName211 = default(AstParserRuleReturnScope<object, IToken>);

		// Rewrite streams collect matched tokens and subtrees during matching. Nothing is added to
		// root_0 until the rewrite section pulls them out in order.
		RewriteRuleTokenStream stream_Exec = new RewriteRuleTokenStream(adaptor, "token Exec");
		RewriteRuleTokenStream stream_MoveEmi = new RewriteRuleTokenStream(adaptor, "token MoveEmi");
		RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor, "token Newline");
		RewriteRuleTokenStream stream_Flt = new RewriteRuleTokenStream(adaptor, "token Flt");
		RewriteRuleSubtreeStream stream_expression = new RewriteRuleSubtreeStream(adaptor, "rule expression");
		RewriteRuleSubtreeStream stream_moveEmiDeviceName = new RewriteRuleSubtreeStream(adaptor, "rule moveEmiDeviceName");
		try { DebugEnterRule(GrammarFileName, "moveEmiStmt");
		if (RuleLevel == 0) {DebugLocation(819, 1);}
    	try
    	{
    		DebugEnterAlt(1);
    		{
    			DebugLocation(820, 13);
    			// A mismatch on the leading MoveEmi raises a RecognitionException that this rule's
    			// catch handles.
    			MoveEmi204=(IToken)Match(input,MoveEmi,Follow._MoveEmi_in_moveEmiStmt7089); 
    			stream_MoveEmi.Add(MoveEmi204);

    			DebugLocation(821, 13);
    			PushFollow(Follow._moveEmiDeviceName_in_moveEmiStmt7091);
    			moveEmiDeviceName205 = moveEmiDeviceName();
    			PopFollow();

    			// Both device names go into the same stream and NextTree returns them in insertion
    			// order. For example, if a LiteralString name comes first and an Id-started name
    			// second, the string node becomes child 0 and the idWithArray tree child 1 under
    			// MoveEmi.
    			stream_moveEmiDeviceName.Add(moveEmiDeviceName205.Tree);
    			DebugLocation(823, 13);
    			PushFollow(Follow._moveEmiDeviceName_in_moveEmiStmt7093);
    			moveEmiDeviceName211 = moveEmiDeviceName();
    			PopFollow();

    			stream_moveEmiDeviceName.Add(moveEmiDeviceName211.Tree);
    			DebugLocation(825, 13);
    			// The Flt clause is optional: only a next token of Flt enters it, and any other
    			// token leaves alt25 at 2 and skips the clause without error. Because Flt is
    			// tested before Exec, the order is fixed: Exec followed by Flt fails when Match
    			// expects Newline and sees Flt.
    			int alt25 = 2;
    			try { DebugEnterSubRule(25);
    			try { DebugEnterDecision(25, false);
    			int LA25_0 = input.LA(1);

    			if ((LA25_0 == Flt))
    			{
    			    alt25 = 1;
    			}
    			} finally { DebugExitDecision(25); }
    			switch (alt25) 
    			{
    			    case 1 :
    			        DebugEnterAlt(1);
    			        {
    			        	DebugLocation(825, 14);
    			        	Flt206=(IToken)Match(input,Flt,Follow._Flt_in_moveEmiStmt7096); 
    			        	stream_Flt.Add(Flt206);

    			        	DebugLocation(825, 18);
    			        	PushFollow(Follow._expression_in_moveEmiStmt7100);
    			        	expression207 = expression();
    			        	PopFollow();

    			        	stream_expression.Add(expression207.Tree);

    			        }
    			        break;

    			}
    			} finally { DebugExitSubRule(25); }

    			DebugLocation(827, 13);
    			// The optional Exec clause uses the same one-token test and may appear with or
    			// without a preceding Flt clause.
    			int alt26 = 2;
    			try { DebugEnterSubRule(26);
    			try { DebugEnterDecision(26, false);
    			int LA26_0 = input.LA(1);

    			if ((LA26_0 == Exec))
    			{
    			    alt26 = 1;
    			}
    			} finally { DebugExitDecision(26); }
    			switch (alt26) 
    			{
    			    case 1 :
    			        DebugEnterAlt(1);
    			        {
    			        	DebugLocation(827, 14);
    			        	Exec208=(IToken)Match(input,Exec,Follow._Exec_in_moveEmiStmt7105); 
    			        	stream_Exec.Add(Exec208);

    			        	DebugLocation(827, 18);
    			        	PushFollow(Follow._expression_in_moveEmiStmt7109);
    			        	expression209 = expression();
    			        	PopFollow();

    			        	stream_expression.Add(expression209.Tree);

    			        }
    			        break;

    			}
    			} finally { DebugExitSubRule(26); }

    			DebugLocation(829, 13);
    			// Newline closes the statement and is kept as the last child of the MoveEmi node.
    			Newline210=(IToken)Match(input,Newline,Follow._Newline_in_moveEmiStmt7113); 
    			stream_Newline.Add(Newline210);



    			// AST REWRITE
    			// elements:          Newline, moveEmiDeviceName, moveEmiDeviceName, filter, MoveEmi, execute
    			// token labels:      
    			// rule labels:       retval, filter, execute
    			// token list labels: 
    			// rule list labels:  
    			// wildcard labels: 
    			retval.Tree = root_0;
    			// Each labeled expression gets its own stream, built from the saved result. When
    			// the clause was absent, the result is null and the stream is empty, which makes
    			// HasNext false below.
    			RewriteRuleSubtreeStream stream_filter = new RewriteRuleSubtreeStream(adaptor, "rule filter", expression207!=null ? expression207.Tree : null);
    			RewriteRuleSubtreeStream stream_execute = new RewriteRuleSubtreeStream(adaptor, "rule execute", expression209!=null ? expression209.Tree : null);
    			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    			// root_0 is rebuilt from scratch for the rewritten tree; the subtrees collected
    			// during matching are reached only through the streams.
    			root_0 = (object)adaptor.Nil();
    			// 830:17: -> ^( MoveEmi moveEmiDeviceName moveEmiDeviceName ( $filter)? ( $execute)? Newline )
    			{
    				DebugLocation(830, 21);
    				{
    				object root_1 = (object)adaptor.Nil();
    				DebugLocation(830, 24);
    				// BecomeRoot makes the MoveEmi token node the parent of every child added to
    				// root_1 afterwards.
    				root_1 = (object)adaptor.BecomeRoot(stream_MoveEmi.NextNode(), root_1);

    				DebugLocation(831, 25);
    				// The two NextTree calls consume the two device-name subtrees in parse order.
    				adaptor.AddChild(root_1, stream_moveEmiDeviceName.NextTree());
    				DebugLocation(832, 25);
    				adaptor.AddChild(root_1, stream_moveEmiDeviceName.NextTree());
    				DebugLocation(833, 25);
    				// Flt and Exec tokens are not placed in the tree; only their expressions are
    				// added, filter before execute. With only Exec present the node gets dev, dev,
    				// execute, Newline, which is the same four-child shape as with only Flt.
    				if (stream_filter.HasNext)
    				{
    				    DebugLocation(834, 29);
    				    adaptor.AddChild(root_1, stream_filter.NextTree());

    				}
    				// Reset rewinds the stream after the optional element so its position does not
    				// carry into any later use in this rewrite.
    				stream_filter.Reset();
    				DebugLocation(837, 25);
    				if (stream_execute.HasNext)
    				{
    				    DebugLocation(838, 29);
    				    adaptor.AddChild(root_1, stream_execute.NextTree());

    				}
    				stream_execute.Reset();
    				DebugLocation(841, 25);
    				// NextNode creates a fresh node for the saved Newline token.
    				adaptor.AddChild(root_1, stream_Newline.NextNode());

    				adaptor.AddChild(root_0, root_1);
    				}

    			}

    			retval.Tree = root_0;retval.Tree = root_0;
    		}

    		// Stop is read after the rewrite, which consumes no input, so on success it is still
    		// the Newline token.
    		retval.Stop = input.LT(-1);

    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

    	}
    	catch (RecognitionException e) 
    	{
	        // Only failures raised in this rule's own Match calls land here. Sub-rules catch their
	        // own errors and return error-node trees, which are added like normal subtrees.
	        ReportError(e);
	        Recover(input,e);
	        retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
	    }
    	finally 
    	{
        	TraceOut("moveEmiStmt", 68);
        	LeaveRule("moveEmiStmt", 68);
        	LeaveRule_moveEmiStmt();
    	}
     	DebugLocation(842, 5);
    	} finally { DebugExitRule(GrammarFileName, "moveEmiStmt"); }
    	return retval;

	}
	// $ANTLR end "moveEmiStmt"

	partial void EnterRule_lit();
	partial void LeaveRule_lit();

	// lit
	// lit : ( LiteralBool | LiteralString | LiteralHex | LiteralBin | litEnum | naturalNumber | naturalReal );
	[GrammarRule("lit")]
	private AstParserRuleReturnScope<object, IToken> lit()
	{
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		object root_0 = null;

		IToken LiteralBool212=null;
		IToken LiteralString213=null;
		IToken LiteralHex214=null;
		IToken LiteralBin215=null;
		AstParserRuleReturnScope<object, IToken> litEnum216 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> naturalNumber217 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> naturalReal218 = default(AstParserRuleReturnScope<object, IToken>);

		object LiteralBool212_tree=null;
		object LiteralString213_tree=null;
		object LiteralHex214_tree=null;
		object LiteralBin215_tree=null;

		try 
    	{
    		// Seven alternatives are possible. Most are settled by the first token, but Plus and
    		// Minus need a second token to choose between the integer and real sub-rules.
    		int alt85 = 7;
    		try { DebugEnterDecision(85);
    		switch (input.LA(1)) 
    		{
    		case LiteralBool:
    			{
    		    alt85 = 1;
    		    }
    		    break;
    		case LiteralString:
    			{
    		    alt85 = 2;
    		    }
    		    break;
    		case LiteralHex:
    			{
    		    alt85 = 3;
    		    }
    		    break;
    		case LiteralBin:
    			{
    		    alt85 = 4;
    		    }
    		    break;
    		// NrSign starts an enum literal and is handed to litEnum, which then requires an Id.
    		case NrSign:
    			{
    		    alt85 = 5;
    		    }
    		    break;
    		// A leading Minus is not consumed here. LA(2) selects naturalNumber when the next
    		// token is LiteralNumber and naturalReal when it is LiteralReal. Minus followed by
    		// anything else, such as Id, throws NoViableAltException with state 7.
    		case Minus:
    			{
    		    int LA85_7 = input.LA(2);

    		    if ((LA85_7 == LiteralNumber))
    		    {
    		        alt85 = 6;
    		    }
    		    else if ((LA85_7 == LiteralReal))
    		    {
    		        alt85 = 7;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae_d85s7 =
    		            new NoViableAltException("", 85, 7, input);

    		        DebugRecognitionException(nvae_d85s7);
    		        throw nvae_d85s7;
    		    }
    		    }
    		    break;
    		// Plus is decided the same way as Minus, reporting decision state 6 in its exception.
    		case Plus:
    			{
    		    int LA85_6 = input.LA(2);

    		    if ((LA85_6 == LiteralNumber))
    		    {
    		        alt85 = 6;
    		    }
    		    else if ((LA85_6 == LiteralReal))
    		    {
    		        alt85 = 7;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae_d85s6 =
    		            new NoViableAltException("", 85, 6, input);

    		        DebugRecognitionException(nvae_d85s6);
    		        throw nvae_d85s6;
    		    }
    		    }
    		    break;
    		// Unsigned LiteralNumber and LiteralReal reach the same sub-rules as the signed forms;
    		// any sign is left for those rules to match.
    		case LiteralNumber:
    			{
    		    alt85 = 6;
    		    }
    		    break;
    		case LiteralReal:
    			{
    		    alt85 = 7;
    		    }
    		    break;
    			// Any other token, including Id, is not a literal here and raises
    			// NoViableAltException before anything is consumed.
    			default:
    			    NoViableAltException nvae_d85s0 =
    			        new NoViableAltException("", 85, 0, input);

    			    DebugRecognitionException(nvae_d85s0);
    			    throw nvae_d85s0;
    		}

    		} finally { DebugExitDecision(85); }
    		// Alternatives 1 to 4 wrap the single literal token in a node; alternatives 5 to 7
    		// attach the subtree returned by a sub-rule.
    		switch (alt85) 
    		{
    		    case 1 :
    		        DebugEnterAlt(1);
    		        {
    		        	root_0 = (object)adaptor.Nil();

    		        	DebugLocation(873, 13);
    		        	LiteralBool212=(IToken)Match(input,LiteralBool,Follow._LiteralBool_in_lit7162); 
    		        	LiteralBool212_tree = (object)adaptor.Create(LiteralBool212);
    		        	adaptor.AddChild(root_0, LiteralBool212_tree);

    		        }
    		        break;
    		    case 2 :
    		        DebugEnterAlt(2);
    		        {
    		        	root_0 = (object)adaptor.Nil();

    		        	DebugLocation(877, 13);
    		        	LiteralString213=(IToken)Match(input,LiteralString,Follow._LiteralString_in_lit7173); 
    		        	LiteralString213_tree = (object)adaptor.Create(LiteralString213);
    		        	adaptor.AddChild(root_0, LiteralString213_tree);

    		        }
    		        break;
    		    case 3 :
    		        DebugEnterAlt(3);
    		        {
    		        	root_0 = (object)adaptor.Nil();

    		        	DebugLocation(881, 13);
    		        	LiteralHex214=(IToken)Match(input,LiteralHex,Follow._LiteralHex_in_lit7185); 
    		        	LiteralHex214_tree = (object)adaptor.Create(LiteralHex214);
    		        	adaptor.AddChild(root_0, LiteralHex214_tree);

    		        }
    		        break;
    		    case 4 :
    		        DebugEnterAlt(4);
    		        {
    		        	root_0 = (object)adaptor.Nil();

    		        	DebugLocation(885, 13);
    		        	LiteralBin215=(IToken)Match(input,LiteralBin,Follow._LiteralBin_in_lit7197); 
    		        	LiteralBin215_tree = (object)adaptor.Create(LiteralBin215);
    		        	adaptor.AddChild(root_0, LiteralBin215_tree);

    		        }
    		        break;
    		    case 5 :
    		        DebugEnterAlt(5);
    		        {
    		        	root_0 = (object)adaptor.Nil();

    		        	DebugLocation(888, 13);
    		        	PushFollow(Follow._litEnum_in_lit7209);
    		        	litEnum216 = litEnum();
    		        	PopFollow();

    		        	adaptor.AddChild(root_0, litEnum216.Tree);

    		        }
    		        break;
    		    case 6 :
    		        DebugEnterAlt(6);
    		        {
    		        	root_0 = (object)adaptor.Nil();

    		        	DebugLocation(890, 13);
    		        	PushFollow(Follow._naturalNumber_in_lit7221);
    		        	naturalNumber217 = naturalNumber();
    		        	PopFollow();

    		        	adaptor.AddChild(root_0, naturalNumber217.Tree);

    		        }
    		        break;
    		    case 7 :
    		        DebugEnterAlt(7);
    		        {
    		        	root_0 = (object)adaptor.Nil();

    		        	DebugLocation(892, 13);
    		        	PushFollow(Follow._naturalReal_in_lit7233);
    		        	naturalReal218 = naturalReal();
    		        	PopFollow();

    		        	adaptor.AddChild(root_0, naturalReal218.Tree);

    		        }
    		        break;

    		}
    		// For a signed number, Start is the Plus or Minus token and Stop is the last token the
    		// sub-rule consumed, so the recorded span covers the sign too.
    		retval.Stop = input.LT(-1);

    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

    	}
    	catch (RecognitionException e) 
    	{
	        // As in the other rules, the error node replaces whatever partial tree was built, and
	        // parsing continues after Recover.
	        ReportError(e);
	        Recover(input,e);
	        retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
	    }
        finally 
    	{
	        TraceOut("lit", 69);
	    	LeaveRule("lit", 69);
	    	LeaveRule_lit();	    
	    }
		return retval;
	}
	// $ANTLR end "lit"

	partial void EnterRule_litEnum();
	/// <summary>
	/// Only the leave hook is called in litEnum, from its finally block.
	/// </summary>
	partial void LeaveRule_litEnum();

	// litEnum
	// litEnum : NrSign Id -> ^( EnumValue[$NrSign, $Id.text] Id ) ;
	[GrammarRule("litEnum")]
	private AstParserRuleReturnScope<object, IToken> litEnum()
	{
    	TraceIn("litEnum", 70);
    	AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		object root_0 = null;

		IToken NrSign219=null;
		IToken Id220=null;

		RewriteRuleTokenStream stream_NrSign = new RewriteRuleTokenStream(adaptor, "token NrSign");
		RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor, "token Id");

		try { DebugEnterRule(GrammarFileName, "litEnum");
		if (RuleLevel == 0) {DebugLocation(896, 1);}
    	try
    	{
    		DebugEnterAlt(1);
    		{
    			DebugLocation(897, 13);
    			// NrSign must come first with Id right after it. lit routes here only when NrSign
    			// is next, so on that path this match does not fail.
    			NrSign219=(IToken)Match(input,NrSign,Follow._NrSign_in_litEnum7252); 
    			stream_NrSign.Add(NrSign219);

    			DebugLocation(897, 20);
    			Id220=(IToken)Match(input,Id,Follow._Id_in_litEnum7254); 
    			stream_Id.Add(Id220);



    			// AST REWRITE
    			// elements:          Id
    			// token labels:      
    			// rule labels:       retval
    			// token list labels: 
    			// rule list labels:  
    			// wildcard labels: 
    			retval.Tree = root_0;
    			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    			root_0 = (object)adaptor.Nil();
    			// 898:17: -> ^( EnumValue[$NrSign, $Id.text] Id )
    			{
    				DebugLocation(899, 21);
    				{
    				object root_1 = (object)adaptor.Nil();
    				DebugLocation(899, 24);
    				// The EnumValue node is created from the NrSign token, so it keeps that
    				// token's position, but its text is the Id text. For example, NrSign followed
    				// by an Id with text RED yields EnumValue with text RED over an Id child RED.
    				root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(EnumValue, NrSign219, (Id220!=null ? Id220.Text : null)), root_1);

    				DebugLocation(900, 25);
    				// The Id node stays as the only child, so the name can be read either from the
    				// root's text or from the child.
    				adaptor.AddChild(root_1, stream_Id.NextNode());

    				adaptor.AddChild(root_0, root_1);
    				}

    			}

    			retval.Tree = root_0;retval.Tree = root_0;
    		}

    		// Stop is the Id token, so the token span runs from NrSign to Id.
    		retval.Stop = input.LT(-1);

    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

    	}
    	catch (RecognitionException e) 
    	{
	        // If Match cannot recover from a missing or wrong token after NrSign, the exception
	        // lands here and the rule returns an error node starting at NrSign.
	        ReportError(e);
	        Recover(input,e);
	        retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
	    }
    	finally 
    	{
        	TraceOut("litEnum", 70);
        	LeaveRule("litEnum", 70);
        	LeaveRule_litEnum();
    	}
     	DebugLocation(902, 5);
    	} finally { DebugExitRule(GrammarFileName, "litEnum"); }
    	return retval;

	}
	// $ANTLR end "litEnum"
}
}
