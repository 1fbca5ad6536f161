/*
 * Recognises slash-separated paths and comma-separated enum and struc declarations in the token
 * stream and turns each match into a tree through the tree adaptor. Each rule records its start
 * token, then matches tokens with Match or calls a sub-rule between PushFollow and PopFollow. It
 * then rebuilds its result tree and stamps the token boundaries on it. enumDeclaration and
 * strucDeclaration are the public entry points: they call enumMember or strucMember once per
 * member and, after the closing Newline is matched, pass the declared name to AddType. On a
 * RecognitionException a rule reports it, recovers and returns an error node spanning the tokens
 * it had consumed.
 */
namespace  BelneVel.Krl2.Parsing 
{

using System;
using Antlr.Runtime;
using BelneVel.Krl2.ObjectModel;


using Antlr.Runtime.Tree;
	public partial class KrlParser : Parser
	{

    // $ANTLR start "path"
    // Krl.g: path : ( pathPart )* Div ;
    [GrammarRule("path")]
    private AstParserRuleReturnScope<object, IToken> path()
    {
        // retval carries the start and stop tokens and the finished tree; Start is taken before
        // anything is consumed so the boundaries cover the whole match, also when an error node is
        // built.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken Div3 = null;
        AstParserRuleReturnScope<object, IToken> pathPart2 = default(AstParserRuleReturnScope<object, IToken>);

        object Div3_tree=null;

        try 
    	{
            {
            	// A nil root works as a flat list, so each pathPart subtree and the closing Div
            	// are added side by side rather than nested under one parent.
            	root_0 = (object)adaptor.Nil();

            	// Krl.g: ( pathPart )*
            	bool more1 = true;
            	// Repeats zero or more times; each pass either consumes one pathPart or ends the
            	// loop, which then falls through to the mandatory closing Div.
            	do 
            	{
            	    int alt1 = 2;
            	    try 
            	    {
            	    	// Three tokens of lookahead are needed because every part starts with Div,
            	    	// and so does the closing Div. Only the sequence Div Id Div starts another
            	    	// part. For Div Id Div Id Div the first two passes each consume Div Id,
            	    	// and the third sees Div not followed by Id, so the loop exits with one
            	    	// Div left.
            	    	int LA1_0 = input.LA(1);

            	    	 if ( (LA1_0 == Div) ) 
            	    	 {
            	    	     int LA1_2 = input.LA(2);

            	    	     if ( (LA1_2 == Id) ) 
            	    	     {
            	    	         int LA1_3 = input.LA(3);

            	    	         if ( (LA1_3 == Div) ) 
            	    	         {
            	    	             alt1 = 1;
            	    	         }


            	    	     }


            	    	 }


            	    }
            	    finally 
            	    {
            	    }
            	    switch (alt1) 
            		{
            			case 1 :
            			    // Krl.g: pathPart
            			    {
            			    	// The pushed follow set tells error recovery inside pathPart which
            			    	// tokens may follow here; PopFollow must run after the call to
            			    	// keep the stack balanced.
            			    	PushFollow(Follow._pathPart_in_path5896);
            			    	pathPart2 = pathPart();
            			    	PopFollow();

            			    	adaptor.AddChild(root_0, pathPart2.Tree);

            			    }
            			    break;

            			default:
            			    more1 = false;
            			    break;
            	    }
            	} while (more1);

            	// When Div Id is followed by anything other than Div, no part is taken and only
            	// this Div is consumed, which leaves the Id to the caller; a lone Div is a path
            	// with zero parts.
            	Div3=(IToken)Match(input,Div,Follow._Div_in_path5899); 
            		Div3_tree = (object)adaptor.Create(Div3);
            		adaptor.AddChild(root_0, Div3_tree);


            }

            // LT(-1) is the last token consumed, so Stop marks the end of this rule's match.
            retval.Stop = input.LT(-1);
            // RulePostProcessing collapses the nil list when it holds a single child; with several
            // children the flat list is returned as is.
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

        }
    	catch (RecognitionException e)
    	{
            // ReportError reports the failure and Recover resynchronises the input, so parsing can
            // carry on after this rule.
            ReportError(e);
            Recover(input, e);
    		// The error node replaces any partial tree and spans from the rule's first token to
    		// the last one consumed before or during recovery.
    		retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);

        }
    	finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "path"

    // $ANTLR start "pathPart"
    // Krl.g: pathPart : Div Id -> ^( Path Div Id ) ;
    [GrammarRule("pathPart")]
    private AstParserRuleReturnScope<object, IToken> pathPart()
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken Div4 = null;
        IToken Id5 = null;

        // Matched tokens are queued in these streams so the rewrite below can pull them out in
        // whatever order the output tree needs.
        RewriteRuleTokenStream stream_Div = new RewriteRuleTokenStream(adaptor,"token Div");
        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");

        try 
    	{
            // Krl.g: Div Id
            {
            	// Match throws a RecognitionException on the wrong token type, which skips the
            	// rewrite and lands in the catch below.
            	Div4=(IToken)Match(input,Div,Follow._Div_in_pathPart5910);  
            	stream_Div.Add(Div4);

            	Id5=(IToken)Match(input,Id,Follow._Id_in_pathPart5912);  
            	stream_Id.Add(Id5);



            	// AST REWRITE
            	// elements:          Div, Id
            	// rule labels:       retval
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	root_0 = (object)adaptor.Nil();
            	// -> ^( Path Div Id )
            	{
            	    {
            	    object root_1 = (object)adaptor.Nil();
            	    // Path is an imaginary token type created here, not read from the input; the
            	    // matched Div and Id become its two children in that order.
            	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(Path, "Path"), root_1);

            	    adaptor.AddChild(root_1, stream_Div.NextNode());
            	    adaptor.AddChild(root_1, stream_Id.NextNode());

            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	// The rewritten list replaces the empty root_0 assigned before the rewrite, and
            	// RulePostProcessing below reduces it to the single Path subtree.
            	retval.Tree = root_0;}

            retval.Stop = input.LT(-1);
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

        }
    	catch (RecognitionException e)
    	{
            ReportError(e);
            Recover(input, e);
    		retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);

        }
    	finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "pathPart"

    // $ANTLR start "enumDeclaration"
    // Krl.g: enumDeclaration : ( Global )? Enum Id enumMember ( Comma enumMember )* Newline -> ^( Enum ( Global )? Id ( enumMember )+ Newline ) ;
    [GrammarRule("enumDeclaration")]
    public AstParserRuleReturnScope<object, IToken> enumDeclaration()
    {
        // As in the other rules, Start is captured first so both a normal tree and an error node
        // cover the full declaration.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken Global6 = null;
        IToken Enum7 = null;
        IToken Id8 = null;
        IToken Comma10 = null;
        IToken Newline11 = null;
        AstParserRuleReturnScope<object, IToken> enumMember9 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> enumMember12 = default(AstParserRuleReturnScope<object, IToken>);

        // One stream per token or sub-rule referenced by the rewrite; tokens such as Comma are
        // collected but never placed in the output tree.
        RewriteRuleTokenStream stream_Enum = new RewriteRuleTokenStream(adaptor,"token Enum");
        RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor,"token Comma");
        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
        RewriteRuleTokenStream stream_Global = new RewriteRuleTokenStream(adaptor,"token Global");
        RewriteRuleSubtreeStream stream_enumMember = new RewriteRuleSubtreeStream(adaptor,"rule enumMember");
        try 
    	{
            // Krl.g: ( Global )? Enum Id enumMember ( Comma enumMember )* Newline
            {
            	// Krl.g: ( Global )?
            	int alt2 = 2;
            	try 
            	{
            	    // A single token of lookahead decides the optional Global prefix; any other
            	    // token skips it and Enum must come next.
            	    int LA2_0 = input.LA(1);

            	    if ( (LA2_0 == Global) )
            	    {
            	        alt2 = 1;
            	    }
            	}
            	finally 
            	{
            	}
            	switch (alt2) 
            	{
            	    case 1 :
            	        // Krl.g: Global
            	        {
            	        	Global6=(IToken)Match(input,Global,Follow._Global_in_enumDeclaration5941);  
            	        	stream_Global.Add(Global6);


            	        }
            	        break;

            	}

            	// Enum and the name are both required; if either is missing, Match throws, and
            	// nothing below runs, including AddType.
            	Enum7=(IToken)Match(input,Enum,Follow._Enum_in_enumDeclaration5944);  
            	stream_Enum.Add(Enum7);

            	Id8=(IToken)Match(input,Id,Follow._Id_in_enumDeclaration5946);  
            	stream_Id.Add(Id8);

            	// The first member is required, so its tree is always added to the stream before
            	// the optional repetition.
            	PushFollow(Follow._enumMember_in_enumDeclaration5948);
            	enumMember9 = enumMember();
            	PopFollow();

            	stream_enumMember.Add(enumMember9.Tree);

            	// Krl.g: ( Comma enumMember )*
            	bool more3 = true;
            	do 
            	{
            	    int alt3 = 2;
            	    try 
            	    {
            	    	// Any Comma at this point must introduce another member, so one token of
            	    	// lookahead is enough here, unlike the member loop inside strucMember.
            	    	int LA3_0 = input.LA(1);

            	    	 if ( (LA3_0 == Comma) ) 
            	    	 {
            	    	     alt3 = 1;
            	    	 }


            	    }
            	    finally 
            	    {
            	    }
            	    switch (alt3) 
            		{
            			case 1 :
            			    // Krl.g: Comma enumMember
            			    {
            			    	Comma10=(IToken)Match(input,Comma,Follow._Comma_in_enumDeclaration5951);  
            			    	stream_Comma.Add(Comma10);

            			    	PushFollow(Follow._enumMember_in_enumDeclaration5953);
            			    	enumMember12 = enumMember();
            			    	PopFollow();

            			    	stream_enumMember.Add(enumMember12.Tree);

            			    }
            			    break;

            			default:
            			    more3 = false;
            			    break;
            	    }
            	} while (more3);

            	// The declaration must end on Newline; a missing one raises a RecognitionException
            	// before the type is registered.
            	Newline11=(IToken)Match(input,Newline,Follow._Newline_in_enumDeclaration5957);  
            	stream_Newline.Add(Newline11);

            	// AddType runs only after the whole declaration, up to Newline, has matched, and
            	// it receives the declared name's text together with KnownCustomTypes.Enum.
            	AddType(Id8.Text, KnownCustomTypes.Enum);

            	// AST REWRITE
            	// elements:          Newline, Enum, Id, enumMember, Global
            	// rule labels:       retval
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	root_0 = (object)adaptor.Nil();
            	// -> ^( Enum ( Global )? Id ( enumMember )+ Newline )
            	{
            	    {
            	    object root_1 = (object)adaptor.Nil();
            	    // The matched Enum token becomes the root. Its children follow in this order:
            	    // Global when present, then Id, every member tree, then Newline.
            	    root_1 = (object)adaptor.BecomeRoot(stream_Enum.NextNode(), root_1);

            	    // ( Global )?
            	    if ( stream_Global.HasNext )
            	    {
            	        adaptor.AddChild(root_1, stream_Global.NextNode());

            	    }
            	    stream_Global.Reset();
            	    adaptor.AddChild(root_1, stream_Id.NextNode());
            	    // ( enumMember )+
            	    if ( !(stream_enumMember.HasNext) ) {
            	        throw new RewriteEarlyExitException();
            	    }
            	    // Every member tree is appended in source order; Comma tokens are dropped, so
            	    // members sit directly under the Enum root.
            	    while ( stream_enumMember.HasNext )
            	    {
            	        adaptor.AddChild(root_1, stream_enumMember.NextTree());

            	    }
            	    stream_enumMember.Reset();
            	    adaptor.AddChild(root_1, stream_Newline.NextNode());

            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	retval.Tree = root_0;}

            retval.Stop = input.LT(-1);
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

        }
    	catch (RecognitionException e)
    	{
            ReportError(e);
            Recover(input, e);
    		retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);

        }
    	finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "enumDeclaration"

    // $ANTLR start "enumMember"
    // Krl.g: enumMember : Id -> ^( DeclarationEnumMember Id ) ;
    [GrammarRule("enumMember")]
    private AstParserRuleReturnScope<object, IToken> enumMember()
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken Id13 = null;

        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");

        try 
    	{
            // Krl.g: Id
            {
            	// A member is a bare identifier; no value or other token is accepted here.
            	Id13=(IToken)Match(input,Id,Follow._Id_in_enumMember5992);  
            	stream_Id.Add(Id13);



            	// AST REWRITE
            	// elements:          Id
            	// rule labels:       retval
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	root_0 = (object)adaptor.Nil();
            	// -> ^( DeclarationEnumMember Id )
            	{
            	    {
            	    object root_1 = (object)adaptor.Nil();
            	    // DeclarationEnumMember is an imaginary node with the identifier as its only
            	    // child, which marks the name as a member rather than a type name.
            	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(DeclarationEnumMember, "DeclarationEnumMember"), root_1);

            	    adaptor.AddChild(root_1, stream_Id.NextNode());

            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	retval.Tree = root_0;}

            retval.Stop = input.LT(-1);
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

        }
    	catch (RecognitionException e)
    	{
            ReportError(e);
            Recover(input, e);
    		retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);

        }
    	finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "enumMember"

    // $ANTLR start "strucDeclaration"
    // Krl.g: strucDeclaration : ( Global )? Struc Id strucMember ( Comma strucMember )* Newline -> ^( Struc Id ( Global )? ( strucMember )+ Newline ) ;
    [GrammarRule("strucDeclaration")]
    public AstParserRuleReturnScope<object, IToken> strucDeclaration()
    {
        // Follows the same shape as enumDeclaration, but with Struc and strucMember in place of
        // Enum and enumMember.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken Global14 = null;
        IToken Struc15 = null;
        IToken Id16 = null;
        IToken Comma18 = null;
        IToken Newline19 = null;
        AstParserRuleReturnScope<object, IToken> strucMember17 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> strucMember20 = default(AstParserRuleReturnScope<object, IToken>);

        RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor,"token Comma");
        RewriteRuleTokenStream stream_Struc = new RewriteRuleTokenStream(adaptor,"token Struc");
        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
        RewriteRuleTokenStream stream_Global = new RewriteRuleTokenStream(adaptor,"token Global");
        RewriteRuleSubtreeStream stream_strucMember = new RewriteRuleSubtreeStream(adaptor,"rule strucMember");
        try 
    	{
            // Krl.g: ( Global )? Struc Id strucMember ( Comma strucMember )* Newline
            {
            	// Krl.g: ( Global )?
            	int alt4 = 2;
            	try 
            	{
            	    // One token of lookahead decides the optional Global prefix before the
            	    // mandatory Struc keyword.
            	    int LA4_0 = input.LA(1);

            	    if ( (LA4_0 == Global) )
            	    {
            	        alt4 = 1;
            	    }
            	}
            	finally 
            	{
            	}
            	switch (alt4) 
            	{
            	    case 1 :
            	        // Krl.g: Global
            	        {
            	        	Global14=(IToken)Match(input,Global,Follow._Global_in_strucDeclaration6015);  
            	        	stream_Global.Add(Global14);


            	        }
            	        break;

            	}

            	Struc15=(IToken)Match(input,Struc,Follow._Struc_in_strucDeclaration6018);  
            	stream_Struc.Add(Struc15);

            	Id16=(IToken)Match(input,Id,Follow._Id_in_strucDeclaration6020);  
            	stream_Id.Add(Id16);

            	// The first member is required; its tree is queued before the optional
            	// Comma-separated repetition.
            	PushFollow(Follow._strucMember_in_strucDeclaration6022);
            	strucMember17 = strucMember();
            	PopFollow();

            	stream_strucMember.Add(strucMember17.Tree);

            	// Krl.g: ( Comma strucMember )*
            	bool more5 = true;
            	do 
            	{
            	    int alt5 = 2;
            	    try 
            	    {
            	    	// A Comma left here always begins a new member, because strucMember's own
            	    	// loop stops before any Comma that is not followed by another name for the
            	    	// same type.
            	    	int LA5_0 = input.LA(1);

            	    	 if ( (LA5_0 == Comma) ) 
            	    	 {
            	    	     alt5 = 1;
            	    	 }


            	    }
            	    finally 
            	    {
            	    }
            	    switch (alt5) 
            		{
            			case 1 :
            			    // Krl.g: Comma strucMember
            			    {
            			    	Comma18=(IToken)Match(input,Comma,Follow._Comma_in_strucDeclaration6025);  
            			    	stream_Comma.Add(Comma18);

            			    	PushFollow(Follow._strucMember_in_strucDeclaration6027);
            			    	strucMember20 = strucMember();
            			    	PopFollow();

            			    	stream_strucMember.Add(strucMember20.Tree);

            			    }
            			    break;

            			default:
            			    more5 = false;
            			    break;
            	    }
            	} while (more5);

            	Newline19=(IToken)Match(input,Newline,Follow._Newline_in_strucDeclaration6032);  
            	stream_Newline.Add(Newline19);

            	// The name is handed to AddType with KnownCustomTypes.Struc only once the closing
            	// Newline has matched, so a failed declaration registers nothing.
            	AddType(Id16.Text, KnownCustomTypes.Struc);

            	// AST REWRITE
            	// elements:          strucMember, Global, Newline, Id, Struc
            	// rule labels:       retval
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	root_0 = (object)adaptor.Nil();
            	// -> ^( Struc Id ( Global )? ( strucMember )+ Newline )
            	{
            	    {
            	    object root_1 = (object)adaptor.Nil();
            	    // The Struc token is the root. Unlike the enum tree, Id comes before the
            	    // optional Global here, so code reading children by position must treat the
            	    // two kinds of tree differently.
            	    root_1 = (object)adaptor.BecomeRoot(stream_Struc.NextNode(), root_1);

            	    adaptor.AddChild(root_1, stream_Id.NextNode());
            	    // ( Global )?
            	    if ( stream_Global.HasNext )
            	    {
            	        adaptor.AddChild(root_1, stream_Global.NextNode());

            	    }
            	    stream_Global.Reset();
            	    // ( strucMember )+
            	    if ( !(stream_strucMember.HasNext) ) {
            	        throw new RewriteEarlyExitException();
            	    }
            	    // All member subtrees are appended in source order, followed by Newline;
            	    // separators are not kept.
            	    while ( stream_strucMember.HasNext )
            	    {
            	        adaptor.AddChild(root_1, stream_strucMember.NextTree());

            	    }
            	    stream_strucMember.Reset();
            	    adaptor.AddChild(root_1, stream_Newline.NextNode());

            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	retval.Tree = root_0;}

            retval.Stop = input.LT(-1);
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

        }
    	catch (RecognitionException e)
    	{
            ReportError(e);
            Recover(input, e);
    		retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);

        }
    	finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "strucDeclaration"

    // $ANTLR start "strucMember"
    // Krl.g: strucMember : ( Bool | Int | Real | Char | Id | InternalStrucs ) strucMemberId ( ( Comma strucMemberId )=> Comma strucMemberId )* -> ^( Member ( Bool )? ( Int )? ( Real )? ( Char )? ( ^( DataTypeCustom Id ) )? ( InternalStrucs )? ( strucMemberId )+ ) ;
    [GrammarRule("strucMember")]
    private AstParserRuleReturnScope<object, IToken> strucMember()
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken Bool21 = null;
        IToken Int22 = null;
        IToken Real23 = null;
        IToken Char24 = null;
        IToken Id25 = null;
        IToken InternalStrucs26 = null;
        IToken Comma28 = null;
        AstParserRuleReturnScope<object, IToken> strucMemberId27 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> strucMemberId29 = default(AstParserRuleReturnScope<object, IToken>);

        RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor,"token Comma");
        RewriteRuleTokenStream stream_Bool = new RewriteRuleTokenStream(adaptor,"token Bool");
        RewriteRuleTokenStream stream_Char = new RewriteRuleTokenStream(adaptor,"token Char");
        RewriteRuleTokenStream stream_Real = new RewriteRuleTokenStream(adaptor,"token Real");
        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
        RewriteRuleTokenStream stream_Int = new RewriteRuleTokenStream(adaptor,"token Int");
        RewriteRuleTokenStream stream_InternalStrucs = new RewriteRuleTokenStream(adaptor,"token InternalStrucs");
        RewriteRuleSubtreeStream stream_strucMemberId = new RewriteRuleSubtreeStream(adaptor,"rule strucMemberId");
        try 
    	{
            // Krl.g: ( Bool | Int | Real | Char | Id | InternalStrucs ) strucMemberId ( ( Comma strucMemberId )=> Comma strucMemberId )*
            {
            	// Krl.g: ( Bool | Int | Real | Char | Id | InternalStrucs )
            	int alt6 = 6;
            	try 
            	{
            	    // The member's type is chosen from one token: one of the built-in type
            	    // keywords, an Id naming a custom type, or InternalStrucs.
            	    switch ( input.LA(1) ) 
            	    {
            	    case Bool:
            	    	{
            	        alt6 = 1;
            	        }
            	        break;
            	    case Int:
            	    	{
            	        alt6 = 2;
            	        }
            	        break;
            	    case Real:
            	    	{
            	        alt6 = 3;
            	        }
            	        break;
            	    case Char:
            	    	{
            	        alt6 = 4;
            	        }
            	        break;
            	    case Id:
            	    	{
            	        alt6 = 5;
            	        }
            	        break;
            	    case InternalStrucs:
            	    	{
            	        alt6 = 6;
            	        }
            	        break;
            			
            		// Any other token cannot start a member; the exception is a
            		// RecognitionException, so the outer catch turns the whole member into an
            		// error node.
            		default:
            		    NoViableAltException nvae_d6s0 =
            		        new NoViableAltException("", 64, 0, input);

            		    throw nvae_d6s0;
            	    }

            	}
            	finally 
            	{
            	}
            	switch (alt6) 
            	{
            	    case 1 :
            	        // Krl.g: Bool
            	        {
            	        	Bool21=(IToken)Match(input,Bool,Follow._Bool_in_strucMember6080);  
            	        	stream_Bool.Add(Bool21);


            	        }
            	        break;
            	    case 2 :
            	        // Krl.g: Int
            	        {
            	        	Int22=(IToken)Match(input,Int,Follow._Int_in_strucMember6084);  
            	        	stream_Int.Add(Int22);


            	        }
            	        break;
            	    case 3 :
            	        // Krl.g: Real
            	        {
            	        	Real23=(IToken)Match(input,Real,Follow._Real_in_strucMember6088);  
            	        	stream_Real.Add(Real23);


            	        }
            	        break;
            	    case 4 :
            	        // Krl.g: Char
            	        {
            	        	Char24=(IToken)Match(input,Char,Follow._Char_in_strucMember6092);  
            	        	stream_Char.Add(Char24);


            	        }
            	        break;
            	    case 5 :
            	        // Krl.g: Id
            	        {
            	        	// An Id in this position is the member's type name, not the member's
            	        	// own name; the names come from strucMemberId below.
            	        	Id25=(IToken)Match(input,Id,Follow._Id_in_strucMember6096);  
            	        	stream_Id.Add(Id25);


            	        }
            	        break;
            	    case 6 :
            	        // Krl.g: InternalStrucs
            	        {
            	        	InternalStrucs26=(IToken)Match(input,InternalStrucs,Follow._InternalStrucs_in_strucMember6100);  
            	        	stream_InternalStrucs.Add(InternalStrucs26);


            	        }
            	        break;

            	}

            	PushFollow(Follow._strucMemberId_in_strucMember6104);
            	strucMemberId27 = strucMemberId();
            	PopFollow();

            	stream_strucMemberId.Add(strucMemberId27.Tree);

            	// Krl.g: ( ( Comma strucMemberId )=> Comma strucMemberId )*
            	bool more7 = true;
            	// Collects further names of the same type separated by commas, such as a member
            	// that declares two names after one type.
            	do 
            	{
            	    int alt7 = 2;
            	    try 
            	    {
            	    	// Three tokens of lookahead tell another name of this member apart from
            	    	// the start of the next member in strucDeclaration. For Int Id Comma Id
            	    	// Comma Real Id Newline, the first pass sees Comma Id Comma and takes the
            	    	// second name. The next pass sees Comma followed by Real, so it stops and
            	    	// leaves that Comma to strucDeclaration.
            	    	switch ( input.LA(1) ) 
            	    	{
            	    	case Comma:
            	    		{
            	    	    int LA7_2 = input.LA(2);

            	    	    if ( (LA7_2 == Id) )
            	    	    {
            	    	        int LA7_5 = input.LA(3);

            	    	        // Comma Id Id is rejected, so a following member whose type is a
            	    	        // custom Id is left to strucDeclaration rather than read as
            	    	        // another name here.
            	    	        if ( (LA7_5 == 38 || LA7_5 == Comma || LA7_5 == Newline) )
            	    	        {
            	    	            alt7 = 1;
            	    	        }


            	    	    }


            	    		}
            	    		break;

            	    	}

            	    }
            	    finally 
            	    {
            	    }
            	    switch (alt7) 
            		{
            			case 1 :
            			    // Krl.g: ( Comma strucMemberId )=> Comma strucMemberId
            			    {
            			    	Comma28=(IToken)Match(input,Comma,Follow._Comma_in_strucMember6107);  
            			    	stream_Comma.Add(Comma28);

            			    	PushFollow(Follow._strucMemberId_in_strucMember6109);
            			    	strucMemberId29 = strucMemberId();
            			    	PopFollow();

            			    	stream_strucMemberId.Add(strucMemberId29.Tree);

            			    }
            			    break;

            			default:
            			    more7 = false;
            			    break;
            	    }
            	} while (more7);



            	// AST REWRITE
            	// elements:          Bool, Char, Real, Id, InternalStrucs, Int, strucMemberId
            	// rule labels:       retval
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	root_0 = (object)adaptor.Nil();
            	// -> ^( Member ( Bool )? ( Int )? ( Real )? ( Char )? ( ^( DataTypeCustom Id ) )? ( InternalStrucs )? ( strucMemberId )+ )
            	{
            	    {
            	    object root_1 = (object)adaptor.Nil();
            	    // Member is an imaginary node whose first child is the type and whose
            	    // remaining children are the member names.
            	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(Member, "Member"), root_1);

            	    // ( Bool )?
            	    if ( stream_Bool.HasNext )
            	    {
            	        adaptor.AddChild(root_1, stream_Bool.NextNode());

            	    }
            	    stream_Bool.Reset();
            	    // ( Int )?
            	    if ( stream_Int.HasNext )
            	    {
            	        adaptor.AddChild(root_1, stream_Int.NextNode());

            	    }
            	    stream_Int.Reset();
            	    // ( Real )?
            	    if ( stream_Real.HasNext )
            	    {
            	        adaptor.AddChild(root_1, stream_Real.NextNode());

            	    }
            	    stream_Real.Reset();
            	    // ( Char )?
            	    if ( stream_Char.HasNext )
            	    {
            	        adaptor.AddChild(root_1, stream_Char.NextNode());

            	    }
            	    stream_Char.Reset();
            	    // ( ^( DataTypeCustom Id ) )?
            	    if ( stream_Id.HasNext )
            	    {
            	        // ^( DataTypeCustom Id )
            	        {
            	        object root_2 = (object)adaptor.Nil();
            	        root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(DataTypeCustom, "DataTypeCustom"), root_2);

            	        adaptor.AddChild(root_2, stream_Id.NextNode());

            	        adaptor.AddChild(root_1, root_2);
            	        }

            	    }
            	    stream_Id.Reset();
            	    // ( InternalStrucs )?
            	    if ( stream_InternalStrucs.HasNext )
            	    {
            	        adaptor.AddChild(root_1, stream_InternalStrucs.NextNode());

            	    }
            	    stream_InternalStrucs.Reset();
            	    // ( strucMemberId )+
            	    if ( !(stream_strucMemberId.HasNext) ) {
            	        throw new RewriteEarlyExitException();
            	    }
            	    while ( stream_strucMemberId.HasNext )
            	    {
            	        // Each name subtree is appended in source order after the type child.
            	        adaptor.AddChild(root_1, stream_strucMemberId.NextTree());

            	    }
            	    stream_strucMemberId.Reset();

            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	retval.Tree = root_0;}

            retval.Stop = input.LT(-1);
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

        }
    	catch (RecognitionException e)
    	{
            // Errors anywhere in the member, including a token that cannot start one, are reported
            // and recovered here, so the enclosing declaration receives an error node and
            // continues with its own loop.
            ReportError(e);
            Recover(input, e);
    		retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);

        }
    	finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "strucMember"

	}
}
