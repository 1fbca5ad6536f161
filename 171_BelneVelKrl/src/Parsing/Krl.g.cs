namespace  BelneVel.Krl.Parsing {
using System;
using Antlr.Runtime;

using Antlr.Runtime.Tree;
using KnownCustomTypes=BelneVel.Krl.KnownCustomTypes;

 public partial  class KrlParser : Parser
{
	// $ANTLR start "declarationEnumSrc"
	// Krl.g:1217:1: declarationEnumSrc : Enum Id declarationEnumMember ( Comma declarationEnumMember )* Newline -> ^( Enum Id ( declarationEnumMember )+ Newline ) ;
	[GrammarRule("declarationEnumSrc")]
	private AstParserRuleReturnScope<object, IToken> declarationEnumSrc()
	{
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		object root_0 = null;

		IToken Enum169 = null;
		IToken Id170 = null;
		IToken Comma172 = null;
		IToken Newline174 = null;
		AstParserRuleReturnScope<object, IToken> declarationEnumMember171 = null;
		AstParserRuleReturnScope<object, IToken> declarationEnumMember173 = null;

		RewriteRuleTokenStream stream_Enum = new RewriteRuleTokenStream(adaptor,"token Enum");
		RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor,"token Comma");
		RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
		RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
		RewriteRuleSubtreeStream stream_declarationEnumMember = new RewriteRuleSubtreeStream(adaptor,"rule declarationEnumMember");
		try 
    	{
    	    // Krl.g:1220:5: ( Enum Id declarationEnumMember ( Comma declarationEnumMember )* Newline -> ^( Enum Id ( declarationEnumMember )+ Newline ) )
    	    // Krl.g:1221:5: Enum Id declarationEnumMember ( Comma declarationEnumMember )* Newline
    	    {
    	    	Enum169=(IToken)Match(input,Enum,Follow._Enum_in_declarationEnumSrc5306);
    	    	stream_Enum.Add(Enum169);

    	    	Id170=(IToken)Match(input,Id,Follow._Id_in_declarationEnumSrc5308);
    	    	stream_Id.Add(Id170);

    	    	PushFollow(Follow._declarationEnumMember_in_declarationEnumSrc5310);
    	    	declarationEnumMember171 = declarationEnumMember();
    	    	PopFollow();
    	    	stream_declarationEnumMember.Add(declarationEnumMember171.Tree);
    	    	// Krl.g:1221:36: ( Comma declarationEnumMember )*
    	    	do 
    	    	{
    	    	    int alt4 = 2;
    	    	    int LA4_0 = input.LA(1);

    	    	    if ( (LA4_0 == Comma) )
    	    	    {
    	    	        alt4 = 1;
    	    	    }


    	    	    switch (alt4) 
    			{
    				case 1 :
    				    // Krl.g:1221:37: Comma declarationEnumMember
    				    {
    				    	Comma172=(IToken)Match(input,Comma,Follow._Comma_in_declarationEnumSrc5313);
    				    	stream_Comma.Add(Comma172);

    				    	PushFollow(Follow._declarationEnumMember_in_declarationEnumSrc5315);
    				    	declarationEnumMember173 = declarationEnumMember();
    				    	PopFollow();
    				    	stream_declarationEnumMember.Add(declarationEnumMember173.Tree);

    				    }
    				    break;

    			default:
    			    goto loop4;
    	    	    }
    	    	} while (true);

    	    	loop4:
    	    		;	// Stops C# compiler whinging that label 'loop4' has no statements

    	    	Newline174=(IToken)Match(input,Newline,Follow._Newline_in_declarationEnumSrc5319);
    	    	stream_Newline.Add(Newline174);

    	    	AddType(Id170.Text, KnownCustomTypes.Enum);


    	    	// AST REWRITE
    	    	// elements:          Newline, Id, Enum, declarationEnumMember
    	    	// rule labels:       retval
    	    	retval.Tree = root_0;
    	    	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	    	root_0 = (object)adaptor.Nil();
    	    	// 1222:5: -> ^( Enum Id ( declarationEnumMember )+ Newline )
    	    	{
    	    	    // ANTLR.g:1222:8: ^( Enum Id ( declarationEnumMember )+ Newline )
    	    	    {
    	    	    object root_1 = (object)adaptor.Nil();
    	    	    root_1 = (object)adaptor.BecomeRoot(stream_Enum.NextNode(), root_1);

    	    	    adaptor.AddChild(root_1, stream_Id.NextNode());
    	    	    if ( !(stream_declarationEnumMember.HasNext) ) {
    	    	        throw new RewriteEarlyExitException();
    	    	    }
    	    	    while ( stream_declarationEnumMember.HasNext )
    	    	    {
    	    	        adaptor.AddChild(root_1, stream_declarationEnumMember.NextTree());

    	    	    }
    	    	    stream_declarationEnumMember.Reset();
    	    	    adaptor.AddChild(root_1, stream_Newline.NextNode());

    	    	    adaptor.AddChild(root_0, root_1);
    	    	    }

    	    	}

    	    	retval.Tree = root_0;
    	    }

    		retval.Stop = input.LT(-1);

    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        	catch(RecognitionException e)
    	{
    	    ReportError(e);
    	    Recover(input, e);
    	    retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
    	}
    	finally 
    	{
        }
        return retval;
    }
	// $ANTLR end "declarationEnumSrc"

	// $ANTLR start "declarationEnumDat"
	// Krl.g:1226:1: declarationEnumDat : ( Global )? Enum Id declarationEnumMember ( Comma declarationEnumMember )* Newline -> ^( Enum ( Global )? Id ( declarationEnumMember )+ Newline ) ;
	[GrammarRule("declarationEnumDat")]
	private AstParserRuleReturnScope<object, IToken> declarationEnumDat()
	{
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		object root_0 = null;

		IToken Global175 = null;
		IToken Enum176 = null;
		IToken Id177 = null;
		IToken Comma179 = null;
		IToken Newline181 = null;
		AstParserRuleReturnScope<object, IToken> declarationEnumMember178 = null;
		AstParserRuleReturnScope<object, IToken> declarationEnumMember180 = null;

		RewriteRuleTokenStream stream_Enum = new RewriteRuleTokenStream(adaptor,"token Enum");
		RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor,"token Comma");
		RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
		RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
		RewriteRuleTokenStream stream_Global = new RewriteRuleTokenStream(adaptor,"token Global");
		RewriteRuleSubtreeStream stream_declarationEnumMember = new RewriteRuleSubtreeStream(adaptor,"rule declarationEnumMember");
		try 
    	{
    	    // Krl.g:1229:5: ( ( Global )? Enum Id declarationEnumMember ( Comma declarationEnumMember )* Newline -> ^( Enum ( Global )? Id ( declarationEnumMember )+ Newline ) )
    	    // Krl.g:1230:5: ( Global )? Enum Id declarationEnumMember ( Comma declarationEnumMember )* Newline
    	    {
    	    	// Krl.g:1230:5: ( Global )?
    	    	int alt5 = 2;
    	    	try 
    	    	{
    	    		int LA5_0 = input.LA(1);

    	    		if ( (LA5_0 == Global) )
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
    	    	        // Krl.g:1230:6: Global
    	    	        {
    	    	        	Global175=(IToken)Match(input,Global,Follow._Global_in_declarationEnumDat5347);
    	    	        	stream_Global.Add(Global175);


    	    	        }
    	    	        break;

    	    	}

    	    	Enum176=(IToken)Match(input,Enum,Follow._Enum_in_declarationEnumDat5350);
    	    	stream_Enum.Add(Enum176);

    	    	Id177=(IToken)Match(input,Id,Follow._Id_in_declarationEnumDat5352);
    	    	stream_Id.Add(Id177);

    	    	PushFollow(Follow._declarationEnumMember_in_declarationEnumDat5354);
    	    	declarationEnumMember178 = declarationEnumMember();
    	    	PopFollow();
    	    	stream_declarationEnumMember.Add(declarationEnumMember178.Tree);
    	    	// Krl.g:1233:5: ( Comma declarationEnumMember )*
    	    	do 
    	    	{
    	    	    int alt6 = 2;
    	    	    int LA6_0 = input.LA(1);

    	    	    if ( (LA6_0 == Comma) )
    	    	    {
    	    	        alt6 = 1;
    	    	    }


    	    	    switch (alt6) 
    			{
    				case 1 :
    				    // Krl.g:1233:6: Comma declarationEnumMember
    				    {
    				    	Comma179=(IToken)Match(input,Comma,Follow._Comma_in_declarationEnumDat5357);
    				    	stream_Comma.Add(Comma179);

    				    	PushFollow(Follow._declarationEnumMember_in_declarationEnumDat5359);
    				    	declarationEnumMember180 = declarationEnumMember();
    				    	PopFollow();
    				    	stream_declarationEnumMember.Add(declarationEnumMember180.Tree);

    				    }
    				    break;

    			default:
    			    goto loop6;
    	    	    }
    	    	} while (true);

    	    	loop6:
    	    		;	// Stops C# compiler whinging that label 'loop6' has no statements

    	    	Newline181=(IToken)Match(input,Newline,Follow._Newline_in_declarationEnumDat5363);
    	    	stream_Newline.Add(Newline181);

    	    	AddType(Id177.Text, KnownCustomTypes.Enum);


    	    	// AST REWRITE
    	    	// elements:          Id, Global, declarationEnumMember, Newline, Enum
    	    	// rule labels:       retval
    	    	retval.Tree = root_0;
    	    	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	    	root_0 = (object)adaptor.Nil();
    	    	// 1235:5: -> ^( Enum ( Global )? Id ( declarationEnumMember )+ Newline )
    	    	{
    	    	    // ANTLR.g:1235:8: ^( Enum ( Global )? Id ( declarationEnumMember )+ Newline )
    	    	    {
    	    	    object root_1 = (object)adaptor.Nil();
    	    	    root_1 = (object)adaptor.BecomeRoot(stream_Enum.NextNode(), root_1);

    	    	    // Krl.g:1236:24: ( Global )?
    	    	    if ( stream_Global.HasNext )
    	    	    {
    	    	        adaptor.AddChild(root_1, stream_Global.NextNode());

    	    	    }
    	    	    stream_Global.Reset();
    	    	    adaptor.AddChild(root_1, stream_Id.NextNode());
    	    	    if ( !(stream_declarationEnumMember.HasNext) ) {
    	    	        throw new RewriteEarlyExitException();
    	    	    }
    	    	    while ( stream_declarationEnumMember.HasNext )
    	    	    {
    	    	        adaptor.AddChild(root_1, stream_declarationEnumMember.NextTree());

    	    	    }
    	    	    stream_declarationEnumMember.Reset();
    	    	    adaptor.AddChild(root_1, stream_Newline.NextNode());

    	    	    adaptor.AddChild(root_0, root_1);
    	    	    }

    	    	}

    	    	retval.Tree = root_0;
    	    }

    		retval.Stop = input.LT(-1);

    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        	catch(RecognitionException e)
    	{
    	    ReportError(e);
    	    Recover(input, e);
    	    retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
    	}
    	finally 
    	{
        }
        return retval;
    }
	// $ANTLR end "declarationEnumDat"

	// $ANTLR start "declarationEnumMember"
	// Krl.g:1239:1: declarationEnumMember : Id -> ^( DeclarationEnumMember Id ) ;
	[GrammarRule("declarationEnumMember")]
	private AstParserRuleReturnScope<object, IToken> declarationEnumMember()
	{
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		object root_0 = null;

		IToken Id182 = null;

		RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");

		try 
    	{
    	    // Krl.g:1240:3: ( Id -> ^( DeclarationEnumMember Id ) )
    	    // Krl.g:1241:3: Id
    	    {
    	    	Id182=(IToken)Match(input,Id,Follow._Id_in_declarationEnumMember5392);
    	    	stream_Id.Add(Id182);



    	    	// AST REWRITE
    	    	// elements:          Id
    	    	// rule labels:       retval
    	    	retval.Tree = root_0;
    	    	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	    	root_0 = (object)adaptor.Nil();
    	    	// 1242:5: -> ^( DeclarationEnumMember Id )
    	    	{
    	    	    // ANTLR.g:1242:8: ^( DeclarationEnumMember Id )
    	    	    {
    	    	    object root_1 = (object)adaptor.Nil();
    	    	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(DeclarationEnumMember, "DeclarationEnumMember"), root_1);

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
        	catch(RecognitionException e)
    	{
    	    ReportError(e);
    	    Recover(input, e);
    	    retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
    	}
    	finally 
    	{
        }
        return retval;
    }
	// $ANTLR end "declarationEnumMember"

	// $ANTLR start "declarationStrucDat"
	// Krl.g:1245:1: declarationStrucDat : ( Global )? Struc Id strucMem ( Comma strucMem )* Newline -> ^( Struc Id ( Global )? ( strucMem )+ Newline ) ;
	[GrammarRule("declarationStrucDat")]
	private AstParserRuleReturnScope<object, IToken> declarationStrucDat()
	{
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		object root_0 = null;

		IToken Global183 = null;
		IToken Struc184 = null;
		IToken Id185 = null;
		IToken Comma187 = null;
		IToken Newline189 = null;
		AstParserRuleReturnScope<object, IToken> strucMem186 = null;
		AstParserRuleReturnScope<object, IToken> strucMem188 = null;

		RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor,"token Comma");
		RewriteRuleTokenStream stream_Struc = new RewriteRuleTokenStream(adaptor,"token Struc");
		RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
		RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
		RewriteRuleTokenStream stream_Global = new RewriteRuleTokenStream(adaptor,"token Global");
		RewriteRuleSubtreeStream stream_strucMem = new RewriteRuleSubtreeStream(adaptor,"rule strucMem");
		try 
    	{
    	    // Krl.g:1248:5: ( ( Global )? Struc Id strucMem ( Comma strucMem )* Newline -> ^( Struc Id ( Global )? ( strucMem )+ Newline ) )
    	    // Krl.g:1249:5: ( Global )? Struc Id strucMem ( Comma strucMem )* Newline
    	    {
    	    	// Krl.g:1249:5: ( Global )?
    	    	int alt7 = 2;
    	    	try 
    	    	{
    	    		int LA7_0 = input.LA(1);

    	    		if ( (LA7_0 == Global) )
    	    		{
    	    		    alt7 = 1;
    	    		}
    	    	}
    			finally 
    			{
    			}
    	    	switch (alt7) 
    	    	{
    	    	    case 1 :
    	    	        // Krl.g:1249:6: Global
    	    	        {
    	    	        	Global183=(IToken)Match(input,Global,Follow._Global_in_declarationStrucDat5410);
    	    	        	stream_Global.Add(Global183);


    	    	        }
    	    	        break;

    	    	}

    	    	Struc184=(IToken)Match(input,Struc,Follow._Struc_in_declarationStrucDat5413);
    	    	stream_Struc.Add(Struc184);

    	    	Id185=(IToken)Match(input,Id,Follow._Id_in_declarationStrucDat5415);
    	    	stream_Id.Add(Id185);

    	    	PushFollow(Follow._strucMem_in_declarationStrucDat5417);
    	    	strucMem186 = strucMem();
    	    	PopFollow();
    	    	stream_strucMem.Add(strucMem186.Tree);
    	    	// Krl.g:1252:5: ( Comma strucMem )*
    	    	do 
    	    	{
    	    	    int alt8 = 2;
    	    	    int LA8_0 = input.LA(1);

    	    	    if ( (LA8_0 == Comma) )
    	    	    {
    	    	        alt8 = 1;
    	    	    }


    	    	    switch (alt8) 
    			{
    				case 1 :
    				    // Krl.g:1252:6: Comma strucMem
    				    {
    				    	Comma187=(IToken)Match(input,Comma,Follow._Comma_in_declarationStrucDat5420);
    				    	stream_Comma.Add(Comma187);

    				    	PushFollow(Follow._strucMem_in_declarationStrucDat5422);
    				    	strucMem188 = strucMem();
    				    	PopFollow();
    				    	stream_strucMem.Add(strucMem188.Tree);

    				    }
    				    break;

    			default:
    			    goto loop8;
    	    	    }
    	    	} while (true);

    	    	loop8:
    	    		;	// Stops C# compiler whinging that label 'loop8' has no statements

    	    	Newline189=(IToken)Match(input,Newline,Follow._Newline_in_declarationStrucDat5427);
    	    	stream_Newline.Add(Newline189);

    	    	AddType(Id185.Text, KnownCustomTypes.Struc);


    	    	// AST REWRITE
    	    	// elements:          Id, Newline, Global, Struc, strucMem
    	    	// rule labels:       retval
    	    	retval.Tree = root_0;
    	    	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	    	root_0 = (object)adaptor.Nil();
    	    	// 1253:5: -> ^( Struc Id ( Global )? ( strucMem )+ Newline )
    	    	{
    	    	    // ANTLR.g:1253:8: ^( Struc Id ( Global )? ( strucMem )+ Newline )
    	    	    {
    	    	    object root_1 = (object)adaptor.Nil();
    	    	    root_1 = (object)adaptor.BecomeRoot(stream_Struc.NextNode(), root_1);

    	    	    adaptor.AddChild(root_1, stream_Id.NextNode());
    	    	    // Krl.g:1254:17: ( Global )?
    	    	    if ( stream_Global.HasNext )
    	    	    {
    	    	        adaptor.AddChild(root_1, stream_Global.NextNode());

    	    	    }
    	    	    stream_Global.Reset();
    	    	    if ( !(stream_strucMem.HasNext) ) {
    	    	        throw new RewriteEarlyExitException();
    	    	    }
    	    	    while ( stream_strucMem.HasNext )
    	    	    {
    	    	        adaptor.AddChild(root_1, stream_strucMem.NextTree());

    	    	    }
    	    	    stream_strucMem.Reset();
    	    	    adaptor.AddChild(root_1, stream_Newline.NextNode());

    	    	    adaptor.AddChild(root_0, root_1);
    	    	    }

    	    	}

    	    	retval.Tree = root_0;
    	    }

    		retval.Stop = input.LT(-1);

    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        	catch(RecognitionException e)
    	{
    	    ReportError(e);
    	    Recover(input, e);
    	    retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
    	}
    	finally 
    	{
        }
        return retval;
    }
	// $ANTLR end "declarationStrucDat"

	// $ANTLR start "declarationStrucSrc"
	// Krl.g:1258:1: declarationStrucSrc : Struc Id strucMem ( Comma strucMem )* Newline -> ^( Struc Id ( strucMem )+ Newline ) ;
	[GrammarRule("declarationStrucSrc")]
	private AstParserRuleReturnScope<object, IToken> declarationStrucSrc()
	{
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		object root_0 = null;

		IToken Struc190 = null;
		IToken Id191 = null;
		IToken Comma193 = null;
		IToken Newline195 = null;
		AstParserRuleReturnScope<object, IToken> strucMem192 = null;
		AstParserRuleReturnScope<object, IToken> strucMem194 = null;

		RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor,"token Comma");
		RewriteRuleTokenStream stream_Struc = new RewriteRuleTokenStream(adaptor,"token Struc");
		RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
		RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
		RewriteRuleSubtreeStream stream_strucMem = new RewriteRuleSubtreeStream(adaptor,"rule strucMem");
		try 
    	{
    	    // Krl.g:1261:5: ( Struc Id strucMem ( Comma strucMem )* Newline -> ^( Struc Id ( strucMem )+ Newline ) )
    	    // Krl.g:1262:5: Struc Id strucMem ( Comma strucMem )* Newline
    	    {
    	    	Struc190=(IToken)Match(input,Struc,Follow._Struc_in_declarationStrucSrc5456);
    	    	stream_Struc.Add(Struc190);

    	    	Id191=(IToken)Match(input,Id,Follow._Id_in_declarationStrucSrc5458);
    	    	stream_Id.Add(Id191);

    	    	PushFollow(Follow._strucMem_in_declarationStrucSrc5460);
    	    	strucMem192 = strucMem();
    	    	PopFollow();
    	    	stream_strucMem.Add(strucMem192.Tree);
    	    	// Krl.g:1263:5: ( Comma strucMem )*
    	    	do 
    	    	{
    	    	    int alt9 = 2;
    	    	    int LA9_0 = input.LA(1);

    	    	    if ( (LA9_0 == Comma) )
    	    	    {
    	    	        alt9 = 1;
    	    	    }


    	    	    switch (alt9) 
    			{
    				case 1 :
    				    // Krl.g:1263:6: Comma strucMem
    				    {
    				    	Comma193=(IToken)Match(input,Comma,Follow._Comma_in_declarationStrucSrc5463);
    				    	stream_Comma.Add(Comma193);

    				    	PushFollow(Follow._strucMem_in_declarationStrucSrc5465);
    				    	strucMem194 = strucMem();
    				    	PopFollow();
    				    	stream_strucMem.Add(strucMem194.Tree);

    				    }
    				    break;

    			default:
    			    goto loop9;
    	    	    }
    	    	} while (true);

    	    	loop9:
    	    		;	// Stops C# compiler whinging that label 'loop9' has no statements

    	    	Newline195=(IToken)Match(input,Newline,Follow._Newline_in_declarationStrucSrc5470);
    	    	stream_Newline.Add(Newline195);

    	    	AddType(Id191.Text, KnownCustomTypes.Struc);


    	    	// AST REWRITE
    	    	// elements:          Newline, Id, Struc, strucMem
    	    	// rule labels:       retval
    	    	retval.Tree = root_0;
    	    	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	    	root_0 = (object)adaptor.Nil();
    	    	// 1264:5: -> ^( Struc Id ( strucMem )+ Newline )
    	    	{
    	    	    // ANTLR.g:1264:8: ^( Struc Id ( strucMem )+ Newline )
    	    	    {
    	    	    object root_1 = (object)adaptor.Nil();
    	    	    root_1 = (object)adaptor.BecomeRoot(stream_Struc.NextNode(), root_1);

    	    	    adaptor.AddChild(root_1, stream_Id.NextNode());
    	    	    if ( !(stream_strucMem.HasNext) ) {
    	    	        throw new RewriteEarlyExitException();
    	    	    }
    	    	    while ( stream_strucMem.HasNext )
    	    	    {
    	    	        adaptor.AddChild(root_1, stream_strucMem.NextTree());

    	    	    }
    	    	    stream_strucMem.Reset();
    	    	    adaptor.AddChild(root_1, stream_Newline.NextNode());

    	    	    adaptor.AddChild(root_0, root_1);
    	    	    }

    	    	}

    	    	retval.Tree = root_0;
    	    }

    		retval.Stop = input.LT(-1);

    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        	catch(RecognitionException e)
    	{
    	    ReportError(e);
    	    Recover(input, e);
    	    retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
    	}
    	finally 
    	{
        }
        return retval;
    }
	// $ANTLR end "declarationStrucSrc"
}
}
