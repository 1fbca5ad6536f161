/*
 * Parses one formal parameter with the ANTLR runtime and returns it as a Parameter subtree.
 * Lookahead of up to three tokens picks one of four forms: a bare name, a name led by a comma, and
 * each of those followed by square brackets holding zero or more arrayIndexWithoutNumbers
 * subtrees. Any form may end with a colon and a second identifier. Matched tokens and subtrees go
 * into rewrite streams in match order, and are then drawn back out in that order to build the
 * tree. A recognition error is reported and recovered from, and the caller gets an error node
 * rather than an exception.
 */
#pragma warning disable 168
#pragma warning disable 219

using System.IO;
using System.Collections.Generic;
using Antlr.Runtime;
using Hashtable = System.Collections.Hashtable;


using Antlr.Runtime.Tree;

using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

using IList = System.Collections.IList;
using ArrayList = System.Collections.ArrayList;

namespace BelneVel.Krl2.SyntaxTree
{
public partial class KrlTreeParser : Parser
{
	/// <summary>
	/// Returns a scope whose Start and Stop tokens bound the consumed input and whose Tree is the
	/// built Parameter node, or an error node if parsing failed.
	/// </summary>
	[GrammarRule("parameter")]
	private AstParserRuleReturnScope<object, IToken> parameter()
	{
		// Start is captured before anything is consumed, so the token boundaries and any error
		// node cover the whole parameter.
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		// Holds the rule result; each branch replaces it with a nil list node whose only child is
		// the Parameter subtree.
		object root_0 = null;

		// One local per token position across the four alternatives; only those of the chosen
		// branch are ever assigned.
		IToken Id71 = null;
		IToken Colon72 = null;
		IToken Id73 = null;
		IToken Comma74 = null;
		IToken Id75 = null;
		IToken Colon76 = null;
		IToken Id77 = null;
		IToken Id78 = null;
		IToken BracketSquareLeft79 = null;
		IToken BracketSquareRight81 = null;
		IToken Colon82 = null;
		IToken Id83 = null;
		IToken Comma84 = null;
		IToken Id85 = null;
		IToken BracketSquareLeft86 = null;
		IToken BracketSquareRight88 = null;
		IToken Colon89 = null;
		IToken Id90 = null;
		AstParserRuleReturnScope<object, IToken> arrayIndexWithoutNumbers80 = null;
		AstParserRuleReturnScope<object, IToken> arrayIndexWithoutNumbers87 = null;

		// Each rewrite stream keeps its elements in match order; stream_Id may hold two entries,
		// the name and then the identifier after the colon, and the rewrite relies on that order.
		RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor, "token Comma");
		RewriteRuleTokenStream stream_BracketSquareLeft = new RewriteRuleTokenStream(adaptor, "token BracketSquareLeft");
		RewriteRuleTokenStream stream_BracketSquareRight = new RewriteRuleTokenStream(adaptor, "token BracketSquareRight");
		RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor, "token Id");
		RewriteRuleTokenStream stream_Colon = new RewriteRuleTokenStream(adaptor, "token Colon");
		RewriteRuleSubtreeStream stream_arrayIndexWithoutNumbers = new RewriteRuleSubtreeStream(adaptor, "rule arrayIndexWithoutNumbers");
		// Match calls and the prediction below throw RecognitionException subtypes, which the
		// catch at the end turns into an error node.
		try
		{
		    // .\\Krl2\\TreeParser\\Krl.g:153:5: ( Id ( Colon Id )? -> ^( Parameter Id ( Colon )? ( Id )? ) | Comma Id ( Colon Id )? -> ^( Parameter Comma Id ( Colon )? ( Id )? ) | Id BracketSquareLeft ( arrayIndexWithoutNumbers )* BracketSquareRight ( Colon Id )? -> ^( Parameter Id ( arrayIndexWithoutNumbers )* ( Colon )? ( Id )? ) | Comma Id BracketSquareLeft ( arrayIndexWithoutNumbers )* BracketSquareRight ( Colon Id )? -> ^( Parameter Comma Id ( arrayIndexWithoutNumbers )* ( Colon )? ( Id )? ) )
		    int alt35 = 4;
		    try 
		    {
		        // A leading Id selects alternative 1 or 3 and a leading Comma selects 2 or 4; any
		        // other first token fails immediately.
		        int LA35_0 = input.LA(1);

		        if ( (LA35_0 == Id) )
		        {
		            int LA35_1 = input.LA(2);

		            // A square bracket right after the name marks the array form, e.g. "a["
		            // selects alternative 3.
		            if ( (LA35_1 == BracketSquareLeft) )
		            {
		                alt35 = 3;
		            }
		            else if ( (LA35_1 == BracketRight || (LA35_1 >= Colon && LA35_1 <= Comma) || LA35_1 == Id) )
		            {
		                alt35 = 1;
		            }
		            else 
		            {
		                // An unexpected second token raises a NoViableAltException naming decision
		                // 26, state 1; the catch below handles it.
		                NoViableAltException nvae_d35s1 =
		                    new NoViableAltException("", 26, 1, input);

		                throw nvae_d35s1;
		            }
		        }
		        else if ( (LA35_0 == Comma) )
		        {
		            // A comma must be followed by a name, and the third token then separates the
		            // plain and array forms.
		            int LA35_2 = input.LA(2);

		            if ( (LA35_2 == Id) )
		            {
		                int LA35_5 = input.LA(3);

		                // e.g. ", b[" selects alternative 4.
		                if ( (LA35_5 == BracketSquareLeft) )
		                {
		                    alt35 = 4;
		                }
		                else if ( (LA35_5 == BracketRight || (LA35_5 >= Colon && LA35_5 <= Comma) || LA35_5 == Id) )
		                {
		                    // e.g. ", b :" or ", b)" selects alternative 2.
		                    alt35 = 2;
		                }
		                else 
		                {
		                    NoViableAltException nvae_d35s5 =
		                        new NoViableAltException("", 26, 5, input);

		                    throw nvae_d35s5;
		                }
		            }
		            else 
		            {
		                // A comma not followed by an Id fails in state 2.
		                NoViableAltException nvae_d35s2 =
		                    new NoViableAltException("", 26, 2, input);

		                throw nvae_d35s2;
		            }
		        }
		        else 
		        {
		            // A first token that is neither Id nor Comma cannot start a parameter.
		            NoViableAltException nvae_d35s0 =
		                new NoViableAltException("", 26, 0, input);

		            throw nvae_d35s0;
		        }
		    }
		    finally 
		    {
		    }

		    // Each case consumes its tokens, then rewrites them into ^(Parameter ...) with the
		    // comma, name, index subtrees, colon and type in that order.
		    switch (alt35) 
		    {
		    	case 1 :
		    	    // .\\Krl2\\TreeParser\\Krl.g:153:9: Id ( Colon Id )?
		    	    {
		    	    	// Match consumes the token if its type is Id and otherwise throws; the
		    	    	// Follow set is used for resynchronisation during recovery.
		    	    	Id71 = (IToken)Match(input,Id,Follow._Id_in_parameter4867); 
		    	    	stream_Id.Add(Id71);

		    	    
		    	    	// The colon suffix is optional and is entered only when the next token is
		    	    	// Colon.
		    	    	int alt31 = 2;
		    	    	try 
		    	    	{
		    	    	    int LA31_0 = input.LA(1);

		    	    	    if ( (LA31_0 == Colon) )
		    	    	    {
		    	    	        alt31 = 1;
		    	    	    }
		    	    	}
		    	    	finally 
		    	    	{
		    	    	}

		    	    	switch (alt31) 
		    	    	{
		    	    	    case 1 :
		    	    	        // .\\Krl2\\TreeParser\\Krl.g:154:13: Colon Id
		    	    	        {
		    	    	        	// Once the colon is matched, an Id must follow; the second Id
		    	    	        	// goes into stream_Id behind the name.
		    	    	        	Colon72 = (IToken)Match(input,Colon,Follow._Colon_in_parameter4870); 
		    	    	        	stream_Colon.Add(Colon72);

		    	    	        
		    	    	        	Id73 = (IToken)Match(input,Id,Follow._Id_in_parameter4872); 
		    	    	        	stream_Id.Add(Id73);


		    	    	        }
		    	    	        break;

		    	    	}



		    	    	// AST REWRITE
		    	    	// elements:          Colon, Id, Id
		    	    	// token labels:      
		    	    	// rule labels:       retval
		    	    	// token list labels: 
		    	    	// rule list labels:  
		    	    	// wildcard labels: 
		    	    	retval.Tree = root_0;
		    	    	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

		    	    	// root_0 is reset to a nil node so the Parameter subtree becomes its only
		    	    	// child, which RulePostProcessing later lifts out.
		    	    	root_0 = (object)adaptor.Nil();
		    	    	// 155:13: -> ^( Parameter Id ( Colon )? ( Id )? )
		    	    	{
		    	    	    // .\\Krl2\\TreeParser\\Krl.g:155:16: ^( Parameter Id ( Colon )? ( Id )? )
		    	    	    {
		    	    	    object root_1 = (object)adaptor.Nil();
		    	    	    // BecomeRoot makes a new imaginary Parameter token the parent of every
		    	    	    // child added below.
		    	    	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(Parameter, "Parameter"), root_1);

		    	    	    // The first NextNode on stream_Id yields the name because it was added
		    	    	    // first.
		    	    	    adaptor.AddChild(root_1, stream_Id.NextNode());
		    	    	    // .\\Krl2\\TreeParser\\Krl.g:155:31: ( Colon )?
		    	    	    if ( stream_Colon.HasNext )
		    	    	    {
		    	    	        adaptor.AddChild(root_1, stream_Colon.NextNode());

		    	    	    }
		    	    	    stream_Colon.Reset();
		    	    	    // .\\Krl2\\TreeParser\\Krl.g:155:38: ( Id )?
		    	    	    if ( stream_Id.HasNext )
		    	    	    {
		    	    	        adaptor.AddChild(root_1, stream_Id.NextNode());

		    	    	    }
		    	    	    stream_Id.Reset();

		    	    	    // Attaches the finished Parameter node under the nil root.
		    	    	    adaptor.AddChild(root_0, root_1);
		    	    	    }

		    	    	}

		    	    	// Provisional result; after the switch it is replaced by the
		    	    	// post-processed tree.
		    	    	retval.Tree = root_0;
		    	    }
		    	    break;
		    	case 2 :
		    	    // .\\Krl2\\TreeParser\\Krl.g:156:9: Comma Id ( Colon Id )?
		    	    {
		    	    	// In this form the leading comma is kept as the first child, so tree
		    	    	// consumers can tell the two plain forms apart.
		    	    	Comma74 = (IToken)Match(input,Comma,Follow._Comma_in_parameter4898); 
		    	    	stream_Comma.Add(Comma74);

		    	    
		    	    	Id75 = (IToken)Match(input,Id,Follow._Id_in_parameter4900); 
		    	    	stream_Id.Add(Id75);

		    	    
		    	    	// Same optional colon-and-type suffix as in the first form.
		    	    	int alt32 = 2;
		    	    	try 
		    	    	{
		    	    	    int LA32_0 = input.LA(1);

		    	    	    if ( (LA32_0 == Colon) )
		    	    	    {
		    	    	        alt32 = 1;
		    	    	    }
		    	    	}
		    	    	finally 
		    	    	{
		    	    	}

		    	    	switch (alt32) 
		    	    	{
		    	    	    case 1 :
		    	    	        // .\\Krl2\\TreeParser\\Krl.g:157:13: Colon Id
		    	    	        {
		    	    	        	Colon76 = (IToken)Match(input,Colon,Follow._Colon_in_parameter4903); 
		    	    	        	stream_Colon.Add(Colon76);

		    	    	        
		    	    	        	Id77 = (IToken)Match(input,Id,Follow._Id_in_parameter4905); 
		    	    	        	stream_Id.Add(Id77);


		    	    	        }
		    	    	        break;

		    	    	}



		    	    	// AST REWRITE
		    	    	// elements:          Id, Comma, Id, Colon
		    	    	// token labels:      
		    	    	// rule labels:       retval
		    	    	// token list labels: 
		    	    	// rule list labels:  
		    	    	// wildcard labels: 
		    	    	retval.Tree = root_0;
		    	    	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

		    	    	root_0 = (object)adaptor.Nil();
		    	    	// 158:13: -> ^( Parameter Comma Id ( Colon )? ( Id )? )
		    	    	{
		    	    	    // .\\Krl2\\TreeParser\\Krl.g:158:16: ^( Parameter Comma Id ( Colon )? ( Id )? )
		    	    	    {
		    	    	    object root_1 = (object)adaptor.Nil();
		    	    	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(Parameter, "Parameter"), root_1);

		    	    	    // Child order is comma, name, then the optional colon and type; e.g.
		    	    	    // ", b : T" yields ^(Parameter , b : T).
		    	    	    adaptor.AddChild(root_1, stream_Comma.NextNode());
		    	    	    adaptor.AddChild(root_1, stream_Id.NextNode());
		    	    	    // .\\Krl2\\TreeParser\\Krl.g:158:38: ( Colon )?
		    	    	    if ( stream_Colon.HasNext )
		    	    	    {
		    	    	        adaptor.AddChild(root_1, stream_Colon.NextNode());

		    	    	    }
		    	    	    stream_Colon.Reset();
		    	    	    // .\\Krl2\\TreeParser\\Krl.g:158:45: ( Id )?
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
		    	case 3 :
		    	    // .\\Krl2\\TreeParser\\Krl.g:159:9: Id BracketSquareLeft ( arrayIndexWithoutNumbers )* BracketSquareRight ( Colon Id )?
		    	    {
		    	    	// Array form: the name, an opening bracket, zero or more index subtrees, a
		    	    	// closing bracket, and the optional suffix.
		    	    	Id78 = (IToken)Match(input,Id,Follow._Id_in_parameter4936); 
		    	    	stream_Id.Add(Id78);

		    	    
		    	    	BracketSquareLeft79 = (IToken)Match(input,BracketSquareLeft,Follow._BracketSquareLeft_in_parameter4938); 
		    	    	stream_BracketSquareLeft.Add(BracketSquareLeft79);

		    	    
		    	    	// .\\Krl2\\TreeParser\\Krl.g:160:13: ( arrayIndexWithoutNumbers )*
		    	    	try 
		    	    	{
		    	    	    // Each pass begins only when the next token is Comma; any other token,
		    	    	    // such as the closing bracket, ends the loop, so "a[]" collects no
		    	    	    // index subtrees.
		    	    	    while ( true )
		    	    	    {
		    	    	        int alt33 = 2;
		    	    	        try 
		    	    	    	{
		    	    	    	    int LA33_0 = input.LA(1);

		    	    	    	    if ( (LA33_0 == Comma) )
		    	    	    	    {
		    	    	    	        alt33 = 1;
		    	    	    	    }
		    	    	    	}
		    	    	    	finally 
		    	    	    	{
		    	    	    	}

		    	    	        switch (alt33) 
		    	    		{
		    	    			case 1 :
		    	    			    // .\\Krl2\\TreeParser\\Krl.g:160:14: arrayIndexWithoutNumbers
		    	    			    {
		    	    			    	// PushFollow records the follow set for recovery inside
		    	    			    	// the sub-rule, and the decrement after the call pops it
		    	    			    	// again; the two must stay paired.
		    	    			    	PushFollow(Follow._arrayIndexWithoutNumbers_in_parameter4940);
		    	    			    	arrayIndexWithoutNumbers80 = arrayIndexWithoutNumbers();
		    	    			    	state._fsp--;
		    	    			    	// Each index subtree is queued in order for the rewrite.
		    	    			    	stream_arrayIndexWithoutNumbers.Add(arrayIndexWithoutNumbers80.Tree);

		    	    			    }
		    	    			    break;

		    	    			default:
		    	    			    // The goto leaves the while loop, since a break here would
		    	    			    // only leave the switch.
		    	    			    goto loop33;
		    	        	    }
		    	    	    }
		    	    	    loop33:
		    	    			;	// Stops C# compiler whining that label 'loop33' has no statements

		    	    	}
		    	    	finally 
		    	    	{
		    	    	}

		    	    	// The closing bracket is required; if it is missing, Match throws and the
		    	    	// error path is taken.
		    	    	BracketSquareRight81 = (IToken)Match(input,BracketSquareRight,Follow._BracketSquareRight_in_parameter4943); 
		    	    	stream_BracketSquareRight.Add(BracketSquareRight81);

		    	    
		    	    	// Optional colon and type after the brackets, chosen by a single Colon
		    	    	// lookahead.
		    	    	int alt34 = 2;
		    	    	try 
		    	    	{
		    	    	    int LA34_0 = input.LA(1);

		    	    	    if ( (LA34_0 == Colon) )
		    	    	    {
		    	    	        alt34 = 1;
		    	    	    }
		    	    	}
		    	    	finally 
		    	    	{
		    	    	}

		    	    	switch (alt34) 
		    	    	{
		    	    	    case 1 :
		    	    	        // .\\Krl2\\TreeParser\\Krl.g:161:13: Colon Id
		    	    	        {
		    	    	        	Colon82 = (IToken)Match(input,Colon,Follow._Colon_in_parameter4946); 
		    	    	        	stream_Colon.Add(Colon82);

		    	    	        
		    	    	        	Id83 = (IToken)Match(input,Id,Follow._Id_in_parameter4948); 
		    	    	        	stream_Id.Add(Id83);


		    	    	        }
		    	    	        break;

		    	    	}



		    	    	// AST REWRITE
		    	    	// elements:          Colon, Id, Id, arrayIndexWithoutNumbers
		    	    	// token labels:      
		    	    	// rule labels:       retval
		    	    	// token list labels: 
		    	    	// rule list labels:  
		    	    	// wildcard labels: 
		    	    	retval.Tree = root_0;
		    	    	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

		    	    	root_0 = (object)adaptor.Nil();
		    	    	// 162:13: -> ^( Parameter Id ( arrayIndexWithoutNumbers )* ( Colon )? ( Id )? )
		    	    	{
		    	    	    // .\\Krl2\\TreeParser\\Krl.g:162:16: ^( Parameter Id ( arrayIndexWithoutNumbers )* ( Colon )? ( Id )? )
		    	    	    {
		    	    	    object root_1 = (object)adaptor.Nil();
		    	    	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(Parameter, "Parameter"), root_1);

		    	    	    // The name comes first, then every index subtree in parse order, then
		    	    	    // the optional colon and type.
		    	    	    adaptor.AddChild(root_1, stream_Id.NextNode());
		    	    	    // This copies all collected index subtrees; with none collected, no
		    	    	    // index children are added.
		    	    	    while ( stream_arrayIndexWithoutNumbers.HasNext )
		    	    	    {
		    	    	        adaptor.AddChild(root_1, stream_arrayIndexWithoutNumbers.NextTree());

		    	    	    }
		    	    	    // The stream is rewound after it has been drained, before the
		    	    	    // remaining children are added.
		    	    	    stream_arrayIndexWithoutNumbers.Reset();
		    	    	    // .\\Krl2\\TreeParser\\Krl.g:162:45: ( Colon )?
		    	    	    if ( stream_Colon.HasNext )
		    	    	    {
		    	    	        adaptor.AddChild(root_1, stream_Colon.NextNode());

		    	    	    }
		    	    	    stream_Colon.Reset();
		    	    	    // .\\Krl2\\TreeParser\\Krl.g:162:52: ( Id )?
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
		    	case 4 :
		    	    // .\\Krl2\\TreeParser\\Krl.g:163:9: Comma Id BracketSquareLeft ( arrayIndexWithoutNumbers )* BracketSquareRight ( Colon Id )?
		    	    {
		    	    	// Comma-led array form: like the previous case with the comma kept as the
		    	    	// first child.
		    	    	Comma84 = (IToken)Match(input,Comma,Follow._Comma_in_parameter4977); 
		    	    	stream_Comma.Add(Comma84);

		    	    
		    	    	Id85 = (IToken)Match(input,Id,Follow._Id_in_parameter4979); 
		    	    	stream_Id.Add(Id85);

		    	    
		    	    	BracketSquareLeft86 = (IToken)Match(input,BracketSquareLeft,Follow._BracketSquareLeft_in_parameter4981); 
		    	    	stream_BracketSquareLeft.Add(BracketSquareLeft86);

		    	    
		    	    	// .\\Krl2\\TreeParser\\Krl.g:164:13: ( arrayIndexWithoutNumbers )*
		    	    	try 
		    	    	{
		    	    	    // Same index loop as the plain array form; it is entered only while
		    	    	    // the next token is Comma.
		    	    	    while ( true )
		    	    	    {
		    	    	        int alt34 = 2;
		    	    	        try 
		    	    	    	{
		    	    	    	    int LA34_0 = input.LA(1);

		    	    	    	    if ( (LA34_0 == Comma) )
		    	    	    	    {
		    	    	    	        alt34 = 1;
		    	    	    	    }
		    	    	    	}
		    	    	    	finally 
		    	    	    	{
		    	    	    	}

		    	    	        switch (alt34) 
		    	    		{
		    	    			case 1 :
		    	    			    // .\\Krl2\\TreeParser\\Krl.g:164:14: arrayIndexWithoutNumbers
		    	    			    {
		    	    			    	PushFollow(Follow._arrayIndexWithoutNumbers_in_parameter4983);
		    	    			    	arrayIndexWithoutNumbers87 = arrayIndexWithoutNumbers();
		    	    			    	state._fsp--;
		    	    			    	stream_arrayIndexWithoutNumbers.Add(arrayIndexWithoutNumbers87.Tree);

		    	    			    }
		    	    			    break;

		    	    			default:
		    	    			    // This leaves the while loop, not just the switch.
		    	    			    goto loop34;
		    	        	    }
		    	    	    }
		    	    	    loop34:
		    	    			;	// Stops C# compiler whining that label 'loop34' has no statements

		    	    	}
		    	    	finally 
		    	    	{
		    	    	}

		    	    	// The closing bracket must follow the indices.
		    	    	BracketSquareRight88 = (IToken)Match(input,BracketSquareRight,Follow._BracketSquareRight_in_parameter4986); 
		    	    	stream_BracketSquareRight.Add(BracketSquareRight88);

		    	    
		    	    	int alt36 = 2;
		    	    	try 
		    	    	{
		    	    	    int LA36_0 = input.LA(1);

		    	    	    if ( (LA36_0 == Colon) )
		    	    	    {
		    	    	        alt36 = 1;
		    	    	    }
		    	    	}
		    	    	finally 
		    	    	{
		    	    	}

		    	    	switch (alt36) 
		    	    	{
		    	    	    case 1 :
		    	    	        // .\\Krl2\\TreeParser\\Krl.g:165:13: Colon Id
		    	    	        {
		    	    	        	Colon89 = (IToken)Match(input,Colon,Follow._Colon_in_parameter4989); 
		    	    	        	stream_Colon.Add(Colon89);

		    	    	        
		    	    	        	Id90 = (IToken)Match(input,Id,Follow._Id_in_parameter4991); 
		    	    	        	stream_Id.Add(Id90);


		    	    	        }
		    	    	        break;

		    	    	}



		    	    	// AST REWRITE
		    	    	// elements:          Comma, Colon, Id, Id, arrayIndexWithoutNumbers
		    	    	// token labels:      
		    	    	// rule labels:       retval
		    	    	// token list labels: 
		    	    	// rule list labels:  
		    	    	// wildcard labels: 
		    	    	retval.Tree = root_0;
		    	    	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

		    	    	root_0 = (object)adaptor.Nil();
		    	    	// 166:13: -> ^( Parameter Comma Id ( arrayIndexWithoutNumbers )* ( Colon )? ( Id )? )
		    	    	{
		    	    	    // .\\Krl2\\TreeParser\\Krl.g:166:16: ^( Parameter Comma Id ( arrayIndexWithoutNumbers )* ( Colon )? ( Id )? )
		    	    	    {
		    	    	    object root_1 = (object)adaptor.Nil();
		    	    	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(Parameter, "Parameter"), root_1);

		    	    	    // Child order is comma, name, indices, colon and type, e.g. ", b[...]
		    	    	    // : T".
		    	    	    adaptor.AddChild(root_1, stream_Comma.NextNode());
		    	    	    adaptor.AddChild(root_1, stream_Id.NextNode());
		    	    	    while ( stream_arrayIndexWithoutNumbers.HasNext )
		    	    	    {
		    	    	        adaptor.AddChild(root_1, stream_arrayIndexWithoutNumbers.NextTree());

		    	    	    }
		    	    	    stream_arrayIndexWithoutNumbers.Reset();
		    	    	    // .\\Krl2\\TreeParser\\Krl.g:166:51: ( Colon )?
		    	    	    if ( stream_Colon.HasNext )
		    	    	    {
		    	    	        adaptor.AddChild(root_1, stream_Colon.NextNode());

		    	    	    }
		    	    	    stream_Colon.Reset();
		    	    	    // .\\Krl2\\TreeParser\\Krl.g:166:58: ( Id )?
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
		    // Stop is the last consumed token, so the rule's token span runs from Start to here.
		    retval.Stop = input.LT(-1);

			// RulePostProcessing collapses the nil root that has a single child into that child,
			// so the caller receives the Parameter node itself.
			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
			// Records the token range on the tree so later stages can map nodes back to source
			// tokens.
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
		}
		catch (RecognitionException ex) 
		{

		    // The error is reported first, then Recover skips input to resynchronise, so parsing
		    // of the surrounding rule can continue.
		    ReportError(ex);
		    Recover(input,ex);
		// The error node spans from the rule's start to the last consumed token and replaces any
		// partial tree.
		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), ex);
		}
		finally 
		{
		}
		// Returned on success and on error alike; callers read Tree and the Start and Stop tokens.
		return retval;
	}

}
}
