#pragma warning disable 168, 219
#pragma warning disable 162

using System.Collections.Generic;

using Antlr.Runtime;
using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;
using Antlr.Runtime.Tree;

namespace  BelneVel.Krl2.Parsing 
{
public partial class KrlParser : Parser
{
	[GrammarRule("analogInStmt")]
	public AstParserRuleReturnScope<object, IToken> analogInStmt()
	{
		var retval = new AstParserRuleReturnScope<object, IToken> { Start = input.LT( 1 ) };

		object root_0 = null;

		IToken ANIN125 = null;
		IToken ID128 = null;
		IToken char_literal129 = null;
		IToken NEWLINE131 = null;
		IToken ANIN132 = null;
		IToken ID134 = null;
		IToken NEWLINE135 = null;
		AstParserRuleReturnScope<object, IToken> on_key127 =null;
		AstParserRuleReturnScope<object, IToken> addition130 =null;
		AstParserRuleReturnScope<object, IToken> off_key133 =null;

		RewriteRuleTokenStream stream_Equal = new RewriteRuleTokenStream(adaptor,"token Equal");
		RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
		RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
		RewriteRuleTokenStream stream_AnIn = new RewriteRuleTokenStream(adaptor,"token AnIn");
		RewriteRuleSubtreeStream stream_off_key = new RewriteRuleSubtreeStream(adaptor,"rule offKey");
		RewriteRuleSubtreeStream stream_on_key = new RewriteRuleSubtreeStream(adaptor,"rule onKey");
		RewriteRuleSubtreeStream stream_addition = new RewriteRuleSubtreeStream(adaptor,"rule addition");
		DebugEnterRule(GrammarFileName, "analogInStmt");
		DebugLocation(337, 1);
		try 
    	{
    	// .\\Grammar\\Krl2.g:338:2: ( ANIN onKey ID '=' addition NEWLINE -> ^( ANIN_ON ^( ID_REFERENCE ID ) addition NEWLINE ) | ANIN offKey ID NEWLINE -> ^( ANIN_OFF ^( ID_REFERENCE ID ) NEWLINE ) )
    	int alt14 = 2;
    	try { DebugEnterDecision(236, false);
    	int LA14_0 = input.LA(1);

    	if ( (LA14_0 == AnIn) )
    	{
    	    int LA14_1 = input.LA(2);

    	    if ( (LA14_1 == Id) )
    	    {
    	        int LA14_2 = input.LA(3);

    	        if ( (LA14_2 == Id) )
    	        {
    	            int LA14_3 = input.LA(4);

    	            if ( (LA14_3 == Equal) )
    	            {
    	                alt14 = 1;
    	            }
    	            else if ( (LA14_3 == Newline) )
    	            {
    	                alt14 = 2;
    	            }
    	            else 
    	            {
    	                var nvae_d14s3 =
    	                    new NoViableAltException("", 236, 3, input);

    	                DebugRecognitionException(nvae_d14s3);
    	                throw nvae_d14s3;
    	            }
    	        }
    	        else 
    	        {
    	            var nvae_d14s2 =
    	                new NoViableAltException("", 236, 2, input);

    	            DebugRecognitionException(nvae_d14s2);
    	            throw nvae_d14s2;
    	        }
    	    }
    	    else 
    	    {
    	        var nvae_d14s1 =
    	            new NoViableAltException("", 236, 1, input);

    	        DebugRecognitionException(nvae_d14s1);
    	        throw nvae_d14s1;
    	    }
    	}
    	else 
    	{
    	    var nvae_d14s0 =
    	        new NoViableAltException("", 236, 0, input);

    	    DebugRecognitionException(nvae_d14s0);
    	    throw nvae_d14s0;
    	}
    	} finally { DebugExitDecision(236); }
    	switch (alt14) 
    	{
    	    case 1:
    	        DebugEnterAlt(1);
    	        // .\\Grammar\\Krl2.g:338:4: ANIN onKey ID '=' addition NEWLINE
    	        {
    	        DebugLocation(338, 4);
    	        ANIN125=(IToken)Match(input,AnIn,Follow._AnIn_in_analogInStmt11922); 
    	        stream_AnIn.Add(ANIN125);

    	        DebugLocation(338, 9);
    	        PushFollow(Follow._onKey_in_analogInStmt11924);
    	        on_key127 = onKey();
    	        PopFollow();

    	        stream_on_key.Add(on_key127.Tree);
    	        DebugLocation(338, 15);
    	        ID128=(IToken)Match(input,Id,Follow._Id_in_analogInStmt11926); 
    	        stream_Id.Add(ID128);

    	        DebugLocation(338, 18);
    	        char_literal129=(IToken)Match(input,Equal,Follow._Equal_in_analogInStmt11928); 
    	        stream_Equal.Add(char_literal129);

    	        DebugLocation(338, 22);
    	        PushFollow(Follow._addition_in_analogInStmt11930);
    	        addition130 = addition();
    	        PopFollow();

    	        stream_addition.Add(addition130.Tree);
    	        DebugLocation(338, 31);
    	        NEWLINE131=(IToken)Match(input,Newline,Follow._Newline_in_analogInStmt11932); 
    	        stream_Newline.Add(NEWLINE131);



    	        // AST REWRITE
    	        // elements:          onKey, NEWLINE, addition, ID
    	        // token labels:      
    	        // rule labels:       retval
    	        // token list labels: 
    	        // rule list labels:  
    	        // wildcard labels: 
    	        retval.Tree = root_0;

    	        RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	        root_0 = adaptor.Nil();

    	        DebugLocation(339, 3);
    	        // .\\Grammar\\Krl2.g:339:3: -> ^( ANIN_ON ^( ID_REFERENCE ID ) addition NEWLINE )
    	        {
    	            DebugLocation(339, 6);
    	            // .\\Grammar\\Krl2.g:339:6: ^( ANIN_ON ^( ID_REFERENCE ID ) addition NEWLINE )
    	            {
    	            DebugLocation(339, 8);
    	            object root_1 = (object)adaptor.Nil();
    	            DebugLocation(339, 11);
    	            root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(AninOn, "AninOn"), root_1);

    	            DebugLocation(340, 4);
    	            // .\\Grammar\\Krl2.g:340:4: ^( ID_REFERENCE ID )
    	            {
    	            DebugLocation(340, 6);
    	            object root_2 = (object)adaptor.Nil();
    	            DebugLocation(340, 8);
    	            root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(IdReference, "IdReference"), root_2);

    	            DebugLocation(344, 5);
    	            adaptor.AddChild(root_2, stream_Id.NextNode());

    	            adaptor.AddChild(root_1, root_2);
    	            }
    	            DebugLocation(345, 10);
    	            adaptor.AddChild(root_1, stream_addition.NextTree());
    	            DebugLocation(345, 22);
    	            adaptor.AddChild(root_1, stream_Newline.NextNode());

    	            adaptor.AddChild(root_0, root_1);
    	            }

    	        }

    	        retval.Tree = root_0;}

    	        break;
    	    case 2:
    	        DebugEnterAlt(2);
    	        // .\\Grammar\\Krl2.g:346:4: ANIN offKey ID NEWLINE
    	        {
    	        DebugLocation(346, 4);
    	        ANIN132=(IToken)Match(input,AnIn,Follow._AnIn_in_analogInStmt11965); 
    	        stream_AnIn.Add(ANIN132);

    	        DebugLocation(346, 9);
    	        PushFollow(Follow._offKey_in_analogInStmt11967);
    	        off_key133 = offKey();
    	        PopFollow();

    	        stream_off_key.Add(off_key133.Tree);
    	        DebugLocation(346, 16);
    	        ID134=(IToken)Match(input,Id,Follow._Id_in_analogInStmt11969); 
    	        stream_Id.Add(ID134);

    	        DebugLocation(347, 4);
    	        NEWLINE135=(IToken)Match(input,Newline,Follow._Newline_in_analogInStmt11971); 
    	        stream_Newline.Add(NEWLINE135);



    	        // AST REWRITE
    	        // elements:          NEWLINE, ID
    	        // token labels:      
    	        // rule labels:       retval
    	        // token list labels: 
    	        // rule list labels:  
    	        // wildcard labels: 
    	        retval.Tree = root_0;

    	        RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	        root_0 = adaptor.Nil();

    	        DebugLocation(347, 28);
    	        // .\\Grammar\\Krl2.g:347:28: -> ^( ANIN_OFF ^( ID_REFERENCE ID ) NEWLINE )
    	        {
    	            DebugLocation(347, 31);
    	            // .\\Grammar\\Krl2.g:347:31: ^( ANIN_OFF ^( ID_REFERENCE ID ) NEWLINE )
    	            {
    	            DebugLocation(347, 33);
    	            object root_1 = (object)adaptor.Nil();
    	            DebugLocation(347, 36);
    	            root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(AninOff, "AninOff"), root_1);

    	            DebugLocation(348, 4);
    	            // .\\Grammar\\Krl2.g:348:4: ^( ID_REFERENCE ID )
    	            {
    	            DebugLocation(348, 6);
    	            object root_2 = (object)adaptor.Nil();
    	            DebugLocation(348, 8);
    	            root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(IdReference, "IdReference"), root_2);

    	            DebugLocation(350, 5);
    	            adaptor.AddChild(root_2, stream_Id.NextNode());

    	            adaptor.AddChild(root_1, root_2);
    	            }
    	            DebugLocation(350, 14);
    	            adaptor.AddChild(root_1, stream_Newline.NextNode());

    	            adaptor.AddChild(root_0, root_1);
    	            }

    	        }

    	        retval.Tree = root_0;}

    	        break;

    	}
    	retval.Stop = input.LT(-1);

    	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

    	}

    	catch (RecognitionException re)
    	{
    	    ReportError(re);
    	    Recover(input,re);
    		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

    	}
    	finally 
    	{
            DebugExitRule(GrammarFileName, "analogInStmt");
        	TraceOut("analogInStmt", 8);
        }
        return retval;

    }
    // $ANTLR end "analogInStmt"

	// $ANTLR start "digInStmt"
	// .\\Grammar\\Krl2.g:351:1: digInStmt : DIGIN ( offKey ID | onKey assignStmtWithoutComment ) NEWLINE -> ^( DIGIN ( offKey )? ( onKey )? ( ID )? ( assignStmtWithoutComment )? NEWLINE ) ;
	[GrammarRule("digInStmt")]
	private AstParserRuleReturnScope<object, IToken> digInStmt()
	{
		var retval = new AstParserRuleReturnScope<object, IToken> { Start = input.LT( 1 ) };

		object root_0 = null;

		IToken DIGIN136 = null;
		IToken ID138 = null;
		IToken NEWLINE141 = null;
		AstParserRuleReturnScope<object, IToken> off_key137 =null;
		AstParserRuleReturnScope<object, IToken> on_key139 =null;
		AstParserRuleReturnScope<object, IToken> assignStmtWithoutComment140 =null;

		RewriteRuleTokenStream stream_DigIn = new RewriteRuleTokenStream(adaptor,"token DigIn");
		RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
		RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
		RewriteRuleSubtreeStream stream_off_key = new RewriteRuleSubtreeStream(adaptor,"rule offKey");
		RewriteRuleSubtreeStream stream_assignStmtWithoutComment = new RewriteRuleSubtreeStream(adaptor,"rule assignStmtWithoutComment");
		RewriteRuleSubtreeStream stream_on_key = new RewriteRuleSubtreeStream(adaptor,"rule onKey");
		DebugEnterRule(GrammarFileName, "digInStmt");
		DebugLocation(351, 1);
		try 
    	{
    	// .\\Grammar\\Krl2.g:352:2: ( DIGIN ( offKey ID | onKey assignStmtWithoutComment ) NEWLINE -> ^( DIGIN ( offKey )? ( onKey )? ( ID )? ( assignStmtWithoutComment )? NEWLINE ) )
    	DebugEnterAlt(1);
    	// .\\Grammar\\Krl2.g:352:4: DIGIN ( offKey ID | onKey assignStmtWithoutComment ) NEWLINE
    	{
    	DebugLocation(352, 4);
    	DIGIN136=(IToken)Match(input,DigIn,Follow._DigIn_in_digInStmt12004); 
    	stream_DigIn.Add(DIGIN136);

    	DebugLocation(353, 2);
    	// .\\Grammar\\Krl2.g:353:2: ( offKey ID | onKey assignStmtWithoutComment )
    	int alt15 = 2;
    	try { DebugEnterSubRule(237);
    	try { DebugEnterDecision(237, false);
    	int LA15_0 = input.LA(1);

    	if ( (LA15_0 == Id) )
    	{
    	    int LA15_1 = input.LA(2);

    	    if ( (LA15_1 == Id) )
    	    {
    	        switch (input.LA(3))
    	        {
    	        case Newline:
    	            {
    	            alt15 = 1;
    	            }
    	            break;
    	        case 38:
    	        case Equal:
    	        case Period:
    	            {
    	            alt15 = 2;
    	            }
    	            break;
    	        default:
    	            {
    	                var nvae_d15s2 =
    	                    new NoViableAltException("", 237, 2, input);

    	                DebugRecognitionException(nvae_d15s2);
    	                throw nvae_d15s2;
    	            }
    	        }

    	    }
    	    else 
    	    {
    	        var nvae_d15s1 =
    	            new NoViableAltException("", 237, 1, input);

    	        DebugRecognitionException(nvae_d15s1);
    	        throw nvae_d15s1;
    	    }
    	}
    	else 
    	{
    	    var nvae_d15s0 =
    	        new NoViableAltException("", 237, 0, input);

    	    DebugRecognitionException(nvae_d15s0);
    	    throw nvae_d15s0;
    	}
    	} finally { DebugExitDecision(237); }
    	switch (alt15) 
    	{
    	    case 1:
    	        DebugEnterAlt(1);
    	        // .\\Grammar\\Krl2.g:353:4: offKey ID
    	        {
    	        DebugLocation(353, 4);
    	        PushFollow(Follow._offKey_in_digInStmt12008);
    	        off_key137 = offKey();
    	        PopFollow();

    	        stream_off_key.Add(off_key137.Tree);
    	        DebugLocation(353, 12);
    	        ID138=(IToken)Match(input,Id,Follow._Id_in_digInStmt12010); 
    	        stream_Id.Add(ID138);


    	        }

    	        break;
    	    case 2:
    	        DebugEnterAlt(2);
    	        // .\\Grammar\\Krl2.g:353:19: onKey assignStmtWithoutComment
    	        {
    	        DebugLocation(353, 19);
    	        PushFollow(Follow._onKey_in_digInStmt12015);
    	        on_key139 = onKey();
    	        PopFollow();

    	        stream_on_key.Add(on_key139.Tree);
    	        DebugLocation(353, 26);
    	        PushFollow(Follow._assignStmtWithoutComment_in_digInStmt12017);
    	        assignStmtWithoutComment140 = assignStmtWithoutComment();
    	        PopFollow();

    	        stream_assignStmtWithoutComment.Add(assignStmtWithoutComment140.Tree);

    	        }

    	        break;

    	}
    	} finally { DebugExitSubRule(237); }

    	DebugLocation(354, 2);
    	NEWLINE141=(IToken)Match(input,Newline,Follow._Newline_in_digInStmt12021); 
    	stream_Newline.Add(NEWLINE141);



    	// AST REWRITE
    	// elements:          Newline, onKey, DIGIN, assignStmtWithoutComment, offKey, ID
    	// token labels:      
    	// rule labels:       retval
    	// token list labels: 
    	// rule list labels:  
    	// wildcard labels: 
    	retval.Tree = root_0;

    	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	root_0 = adaptor.Nil();

    	DebugLocation(355, 3);
    	// .\\Grammar\\Krl2.g:355:3: -> ^( DIGIN ( offKey )? ( onKey )? ( ID )? ( assignStmtWithoutComment )? NEWLINE )
    	{
    	    DebugLocation(355, 5);
    	    // .\\Grammar\\Krl2.g:355:5: ^( DIGIN ( offKey )? ( onKey )? ( ID )? ( assignStmtWithoutComment )? NEWLINE )
    	    {
    	    DebugLocation(355, 7);
    	    object root_1 = (object)adaptor.Nil();
    	    DebugLocation(355, 9);
    	    root_1 = (object)adaptor.BecomeRoot(stream_DigIn.NextNode(), root_1);

    	    DebugLocation(356, 2);
    	    // .\\Grammar\\Krl2.g:356:2: ( offKey )?
    	    if ( stream_off_key.HasNext )
    	    {
    	        DebugLocation(356, 4);
    	        adaptor.AddChild(root_1, stream_off_key.NextTree());

    	    }
    	    stream_off_key.Reset();
    	    DebugLocation(357, 2);
    	    // .\\Grammar\\Krl2.g:357:2: ( onKey )?
    	    if ( stream_on_key.HasNext )
    	    {
    	        DebugLocation(357, 4);
    	        adaptor.AddChild(root_1, stream_on_key.NextTree());

    	    }
    	    stream_on_key.Reset();
    	    DebugLocation(358, 2);
    	    if ( stream_Id.HasNext )
    	    {
    	        adaptor.AddChild(root_1, stream_Id.NextNode());
    	    }
    	    stream_Id.Reset();
    	    DebugLocation(358, 7);
    	    if ( stream_assignStmtWithoutComment.HasNext )
    	    {
    	        adaptor.AddChild(root_1, stream_assignStmtWithoutComment.NextTree());
    	    }
    	    stream_assignStmtWithoutComment.Reset();
    	    DebugLocation(358, 30);
    	    adaptor.AddChild(root_1, stream_Newline.NextNode());

    	    adaptor.AddChild(root_0, root_1);
    	    }

    	}

    	retval.Tree = root_0;}
    	retval.Stop = input.LT(-1);

    	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

    	}

    	catch (RecognitionException re)
    	{
    	    ReportError(re);
    	    Recover(input,re);
    		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

    	}
    	finally 
    	{
            DebugExitRule(GrammarFileName, "digInStmt");
        	TraceOut("digInStmt", 10);
        }
        return retval;

    }
    // $ANTLR end "digInStmt"

	// $ANTLR start "channelDeclaration"
	// .\\Grammar\\Krl2.g:361:1: channelDeclaration : CHANNEL COLON channelName= ID COLON interfaceName= ID variableName= ID NEWLINE -> ^( CHANNEL $channelName ^( CHANNEL_NAME $interfaceName) ^( CHANNEL_VARIABLE $variableName) NEWLINE ) ;
	[GrammarRule("channelDeclaration")]
	public AstParserRuleReturnScope<object, IToken> channelDeclaration()
	{
		var retval = new AstParserRuleReturnScope<object, IToken> { Start = input.LT( 1 ) };

		object root_0 = null;

		IToken channelName = null;
		IToken interfaceName = null;
		IToken variableName = null;
		IToken CHANNEL142 = null;
		IToken COLON143 = null;
		IToken COLON144 = null;
		IToken NEWLINE145 = null;

		RewriteRuleTokenStream stream_Channel = new RewriteRuleTokenStream(adaptor,"token Channel");
		RewriteRuleTokenStream stream_Colon = new RewriteRuleTokenStream(adaptor,"token Colon");
		RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
		RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");

		DebugEnterRule(GrammarFileName, "channelDeclaration");
		DebugLocation(361, 1);
		try 
    	{
    	// .\\Grammar\\Krl2.g:362:2: ( CHANNEL COLON channelName= ID COLON interfaceName= ID variableName= ID NEWLINE -> ^( CHANNEL $channelName ^( CHANNEL_NAME $interfaceName) ^( CHANNEL_VARIABLE $variableName) NEWLINE ) )
    	DebugEnterAlt(1);
    	// .\\Grammar\\Krl2.g:362:4: CHANNEL COLON channelName= ID COLON interfaceName= ID variableName= ID NEWLINE
    	{
    	DebugLocation(362, 4);
    	CHANNEL142=(IToken)Match(input,Channel,Follow._Channel_in_channelDeclaration12065); 
    	stream_Channel.Add(CHANNEL142);

    	DebugLocation(362, 12);
    	COLON143=(IToken)Match(input,Colon,Follow._Colon_in_channelDeclaration12067); 
    	stream_Colon.Add(COLON143);

    	DebugLocation(362, 22);
    	channelName=(IToken)Match(input,Id,Follow._Id_in_channelDeclaration12071); 
    	stream_Id.Add(channelName);

    	DebugLocation(362, 26);
    	COLON144=(IToken)Match(input,Colon,Follow._Colon_in_channelDeclaration12073); 
    	stream_Colon.Add(COLON144);

    	DebugLocation(363, 3);
    	interfaceName=(IToken)Match(input,Id,Follow._Id_in_channelDeclaration12077); 
    	stream_Id.Add(interfaceName);

    	DebugLocation(364, 3);
    	variableName=(IToken)Match(input,Id,Follow._Id_in_channelDeclaration12081); 
    	stream_Id.Add(variableName);

    	DebugLocation(364, 24);
    	NEWLINE145=(IToken)Match(input,Newline,Follow._Newline_in_channelDeclaration12083); 
    	stream_Newline.Add(NEWLINE145);



    	// AST REWRITE
    	// elements:          CHANNEL, NEWLINE, channelName, interfaceName, variableName
    	// token labels:      channelName, interfaceName, variableName
    	// rule labels:       retval
    	// token list labels: 
    	// rule list labels:  
    	// wildcard labels: 
    	retval.Tree = root_0;

    	RewriteRuleTokenStream stream_variableName = new RewriteRuleTokenStream(adaptor, "token variableName", variableName);
    	RewriteRuleTokenStream stream_channelName = new RewriteRuleTokenStream(adaptor, "token channelName", channelName);
    	RewriteRuleTokenStream stream_interfaceName = new RewriteRuleTokenStream(adaptor, "token interfaceName", interfaceName);
    	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	root_0 = adaptor.Nil();

    	DebugLocation(365, 2);
    	// .\\Grammar\\Krl2.g:365:2: -> ^( CHANNEL $channelName ^( CHANNEL_NAME $interfaceName) ^( CHANNEL_VARIABLE $variableName) NEWLINE )
    	{
    	    DebugLocation(365, 4);
    	    // .\\Grammar\\Krl2.g:365:4: ^( CHANNEL $channelName ^( CHANNEL_NAME $interfaceName) ^( CHANNEL_VARIABLE $variableName) NEWLINE )
    	    {
    	    DebugLocation(365, 6);
    	    object root_1 = (object)adaptor.Nil();
    	    DebugLocation(365, 8);
    	    root_1 = (object)adaptor.BecomeRoot(stream_Channel.NextNode(), root_1);

    	    DebugLocation(365, 31);
    	    adaptor.AddChild(root_1, stream_channelName.NextNode());
    	    DebugLocation(365, 44);
    	    // .\\Grammar\\Krl2.g:365:44: ^( CHANNEL_NAME $interfaceName)
    	    {
    	    DebugLocation(365, 46);
    	    object root_2 = (object)adaptor.Nil();
    	    DebugLocation(365, 48);
    	    root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(ChannelName, "ChannelName"), root_2);

    	    DebugLocation(365, 63);
    	    adaptor.AddChild(root_2, stream_interfaceName.NextNode());

    	    adaptor.AddChild(root_1, root_2);
    	    }
    	    DebugLocation(365, 79);
    	    // .\\Grammar\\Krl2.g:365:79: ^( CHANNEL_VARIABLE $variableName)
    	    {
    	    DebugLocation(365, 81);
    	    object root_2 = (object)adaptor.Nil();
    	    DebugLocation(365, 83);
    	    root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(ChannelVariable, "ChannelVariable"), root_2);

    	    DebugLocation(365, 103);
    	    adaptor.AddChild(root_2, stream_variableName.NextNode());

    	    adaptor.AddChild(root_1, root_2);
    	    }
    	    DebugLocation(365, 110);
    	    adaptor.AddChild(root_1, stream_Newline.NextNode());

    	    adaptor.AddChild(root_0, root_1);
    	    }

    	}

    	retval.Tree = root_0;}
    	retval.Stop = input.LT(-1);

    	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

    	}

    	catch (RecognitionException re)
    	{
    	    ReportError(re);
    	    Recover(input,re);
    		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

    	}
    	finally 
    	{
            DebugExitRule(GrammarFileName, "channelDeclaration");
        	TraceOut("channelDeclaration", 11);
        }
        return retval;

    }
    // $ANTLR end "channelDeclaration"

}
}
