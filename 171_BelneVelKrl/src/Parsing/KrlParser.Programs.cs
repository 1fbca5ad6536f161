/*
 * Parses the opening line of a program definition, a whole program, and the opening line of a
 * function definition, turning the matched tokens into AST nodes with the ANTLR runtime. program
 * calls programDef for the header. It then calls programStmt again and again while the lookahead
 * token is one of a fixed set of statement-starting types, and finally requires End. Each rule
 * queues the tokens and subtrees it matches into rewrite streams, then drains those streams in a
 * new order to build its tree; punctuation such as brackets and commas is matched but dropped. On
 * a RecognitionException a rule reports the error, resynchronises the input and returns an error
 * node instead of throwing, so callers always receive a tree.
 */
#pragma warning disable 168, 219 
#pragma warning disable 162

namespace  BelneVel.Krl.Parsing {

using System.Collections.Generic;

using System;

using Antlr.Runtime;

using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;
using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;

using Antlr.Runtime.Tree;

public partial class KrlParser : Parser
{
    #region Rules
    // $ANTLR start "programDef"
    // programDef :
    //     	( Global )?
    //     	Def Id
    //     	( Public )? BracketLeft ( paramElem )? ( Comma paramElem )* BracketRight Newline
    // 		-> ^( Def Id ( Global )? ( paramElem )* Newline )
    //     	;
    [GrammarRule("programDef")]
    private AstParserRuleReturnScope<object, IToken> programDef()
    {
        // The return scope carries the built tree plus the first and last tokens the rule covered.
        // Start is read from the lookahead before anything is consumed, so the error path can
        // still build a span that begins there.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        // root_0 stays null while tokens are matched; the tree is only assembled in the rewrite
        // step, after every token of the rule has been consumed.
        object root_0 = null;

        // These locals hold what Match returned. They are only fed into the rewrite streams, never
        // put into the tree directly.
        IToken Global1 = null;
        IToken Def2 = null;
        IToken Id3 = null;
        IToken Public4 = null;
        IToken BracketLeft5 = null;
        IToken Comma7 = null;
        IToken BracketRight9 = null;
        IToken Newline10 = null;
        AstParserRuleReturnScope<object, IToken> paramElem6 = null;

        AstParserRuleReturnScope<object, IToken> paramElem8 = null;


        // There is one rewrite stream per token type or subrule of the alternative, and matched
        // elements are queued here in source order. Comma, BracketLeft, BracketRight and Public
        // are queued but never drained by the rewrite, so they never appear in the tree.
        RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor,"token Comma");
        RewriteRuleTokenStream stream_Def = new RewriteRuleTokenStream(adaptor,"token Def");
        RewriteRuleTokenStream stream_BracketLeft = new RewriteRuleTokenStream(adaptor,"token BracketLeft");
        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
        RewriteRuleTokenStream stream_Public = new RewriteRuleTokenStream(adaptor,"token Public");
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
        RewriteRuleTokenStream stream_BracketRight = new RewriteRuleTokenStream(adaptor,"token BracketRight");
        RewriteRuleTokenStream stream_Global = new RewriteRuleTokenStream(adaptor,"token Global");
        RewriteRuleSubtreeStream stream_paramElem = new RewriteRuleSubtreeStream(this.adaptor,"rule paramElem");
        try 
    	{
            {
            	// ( Global )?
            	int alt5 = 2;
            	// One token of lookahead decides the optional prefix. Only a Global token selects
            	// the branch; anything else leaves alt5 at 2 and skips it.
            	int LA5_0 = input.LA(1);

            	if ( (LA5_0 == Global) )
            	{
            	    alt5 = 1;
            	}
            	switch (alt5) 
            	{
            	    case 1:
            	        {
            	        	// Match consumes the expected token or throws a RecognitionException.
            	        	// The Follow set tells recovery which tokens may come next.
            	        	Global1=(IToken)Match(input,Global,Follow._Global_in_programDef3985);
            	        	stream_Global.Add(Global1);
            	        }
            	        break;

            	}

            	// Def and Id are mandatory, so if either is missing Match throws here and the
            	// whole rule falls to the catch block.
            	Def2=(IToken)Match(input,Def,Follow._Def_in_programDef3988);
            	stream_Def.Add(Def2);

            	Id3=(IToken)Match(input,Id,Follow._Id_in_programDef3990);
            	stream_Id.Add(Id3);

            	// ( Public )?
            	int alt6 = 2;
            	int LA6_0 = input.LA(1);

            	// Public is matched when present but has no place in the rewrite, so the tree is
            	// the same with or without it.
            	if ( (LA6_0 == Public) )
            	{
            	    alt6 = 1;
            	}
            	switch (alt6) 
            	{
            	    case 1:
            	        {
            	        	Public4=(IToken)Match(input,Public,Follow._Public_in_programDef3993);
            	        	stream_Public.Add(Public4);
            	        }
            	        break;

            	}

            	BracketLeft5=(IToken)Match(input,BracketLeft,Follow._BracketLeft_in_programDef3996);
            	stream_BracketLeft.Add(BracketLeft5);

            	// ( paramElem )?
            	int alt8 = 2;
            	int LA8_0 = input.LA(1);

            	// The first parameter is tried only when the next token is Id. For example, "()"
            	// leaves the lookahead on BracketRight, and no paramElem is parsed.
            	if ( (LA8_0 == Id) )
            	{
            	    alt8 = 1;
            	}
            	switch (alt8) 
            	{
            	    case 1:
            	        {
            	        	// PushFollow and PopFollow bracket the subrule call, so error recovery
            	        	// inside paramElem knows what may follow it in this rule.
            	        	PushFollow(Follow._paramElem_in_programDef3998);
            	        	paramElem6 = paramElem();
            	        	PopFollow();
            	        	// Only the subtree is kept. It is queued so the rewrite can emit every
            	        	// parameter in order.
            	        	stream_paramElem.Add(paramElem6.Tree);
            	        }
            	        break;

            	}

            	// ( Comma paramElem )*
            	while (true)
            	{
            	    int alt7 = 2;
            	    // The loop goes on while the next token is Comma. For example, "(a, b, c)"
            	    // runs the optional first parameter once and this loop twice, queuing three
            	    // paramElem trees.
            	    int LA7_0 = input.LA(1);

            	    if ( (LA7_0 == Comma) )
            	    {
            	        alt7 = 1;
            	    }

            	    if ( alt7 != 1 )
            	        break;

            	    Comma7=(IToken)Match(input,Comma,Follow._Comma_in_programDef4002);
            	    stream_Comma.Add(Comma7);

            	    PushFollow(Follow._paramElem_in_programDef4004);
            	    paramElem8 = paramElem();
            	    PopFollow();
            	    stream_paramElem.Add(paramElem8.Tree);
            	}

            	// BracketRight and then Newline must follow the parameters; any other token throws
            	// here.
            	BracketRight9=(IToken)Match(input,BracketRight,Follow._BracketRight_in_programDef4008);
            	stream_BracketRight.Add(BracketRight9);

            	Newline10=(IToken)Match(input,Newline,Follow._Newline_in_programDef4010);
            	stream_Newline.Add(Newline10);



            	// AST REWRITE
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval=new RewriteRuleSubtreeStream(this.adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	// A nil root acts as a list holder for the rewrite output.
            	root_0 = (object)adaptor.Nil();
            	// -> ^( Def Id ( Global )? ( paramElem )* Newline )
            	{
            	    object root_1 = (object)adaptor.Nil();
            	    // Def becomes the root of the header subtree, giving ^(Def Id Global?
            	    // paramElem* Newline) with Id always the first child.
            	    root_1 = (object)adaptor.BecomeRoot(stream_Def.NextNode(), root_1);

            	    adaptor.AddChild(root_1, stream_Id.NextNode());
            	    // ( Global )?
            	    if (stream_Global.HasNext)
            	    {
            	        // Global is placed after Id in the tree even though it came before Def in
            	        // the input. Consumers find it as the second child, not the first.
            	        adaptor.AddChild(root_1, stream_Global.NextNode());

            	    }
            	    // Reset rewinds the stream's cursor; it does not change the tree built so far.
            	    stream_Global.Reset();
            	    // ( paramElem )*
            	    while ( stream_paramElem.HasNext )
            	    {
            	        // Parameters are emitted in the order they were queued, which is source
            	        // order.
            	        adaptor.AddChild(root_1, stream_paramElem.NextTree());

            	    }
            	    stream_paramElem.Reset();
            	    // Newline is kept as the last child of the Def node.
            	    adaptor.AddChild(root_1, stream_Newline.NextNode());

            	    adaptor.AddChild(root_0, root_1);
            	}

            	retval.Tree = root_0;
            }

            // LT(-1) is the last token consumed, which closes the token range the rule covered.
            retval.Stop = input.LT(-1);

            // With the standard tree adaptor, a nil root holding a single child is replaced by
            // that child. The rule therefore returns the Def node itself rather than a list
            // wrapper.
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            // Records the covered token span, from Start to Stop, on the returned tree.
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }

        catch (RecognitionException e)
    	{
            // Errors are reported and recovered from here instead of propagating. The caller
            // always gets a scope whose Tree is an error node spanning from the rule's first token
            // to the last token consumed.
            ReportError(e);
            Recover(input,e);
    		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
        }
        return retval;

    }
    // $ANTLR end "programDef"

    // $ANTLR start "program"
    // program :
    //     	programDef
    //     	( programStmt )*
    //     	End
    // 		-> ^( Program programDef ( programStmt )* ^( End ) )
    //     	;
    [GrammarRule("program")]
    private AstParserRuleReturnScope<object, IToken> program()
    {
        // Start is fixed before programDef consumes anything, so the span of the Program tree, or
        // of its error node, begins at the header's first token.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken End12 = null;
        AstParserRuleReturnScope<object, IToken> programDef11 = null;

        AstParserRuleReturnScope<object, IToken> programStmt13 = null;

        RewriteRuleTokenStream stream_End = new RewriteRuleTokenStream(adaptor,"token End");
        RewriteRuleSubtreeStream stream_programDef = new RewriteRuleSubtreeStream(this.adaptor,"rule programDef");
        RewriteRuleSubtreeStream stream_programStmt = new RewriteRuleSubtreeStream(this.adaptor,"rule programStmt");
        try 
    	{
            {
            	// The header is parsed first and unconditionally. If it fails, programDef returns
            	// its own error node, and statement parsing continues from wherever recovery left
            	// the input.
            	PushFollow(Follow._programDef_in_program4037);
            	programDef11 = programDef();
            	PopFollow();
            	stream_programDef.Add(programDef11.Tree);
            	// ( programStmt )*
            	while (true)
            	{
            	    // alt9 defaults to leaving the loop. It becomes 1 only when the next token is
            	    // one of the statement-starting types listed in the switch below.
            	    int alt9 = 2;
            	    int LA9_0 = input.LA(1);

            	    // The case list mixes named token constants with numeric token types, and both
            	    // are compared against the same lookahead value. Any token outside the list,
            	    // End included, stops the loop.
            	    switch ( input.LA(1) ) 
            	    {
            	    case 7:
            	    case 8:
            	    case 20:
            	    case 37:
            	    case 44:
            	    case Cast_From:
            	    case 58:
            	    case 59:
            	    case Channel:
            	    case Char:
            	    case Circ:
            	    case 65:
            	    case 70:
            	    case Const_Vel:
            	    case Continue:
            	    case Copen:
            	    case 78:
            	    case Cwrite:
            	    case 83:
            	    case 96:
            	    case 116:
            	    case 122:
            	    case Ext:
            	    case ExtP:
            	    case Extfct:
            	    case ExtfctP:
            	    case For:
            	    case Global:
            	    case Goto:
            	    case 161:
            	    case Id:
            	    case If:
            	    case 171:
            	    case Int:
            	    case InternalStrucs:
            	    case Interrupt:
            	    case Lin:
            	    case LinRel:
            	    case 191:
            	    case 197:
            	    case Newline:
            	    case 207:
            	    case Ptp:
            	    case 221:
            	    case Ptp_Spline:
            	    case 224:
            	    case 228:
            	    case Repeat:
            	    case 231:
            	    case Return:
            	    case SCirc:
            	    case 235:
            	    case 236:
            	    case 237:
            	    case 238:
            	    case 239:
            	    case 240:
            	    case SPtpRel:
            	    case 243:
            	    case 247:
            	    case 251:
            	    case Stop:
            	    case 255:
            	    case Switch:
            	    case Swrite:
            	    case 262:
            	    case 277:
            	    case While:
            	    	{
            	        alt9 = 1;
            	        }
            	        break;

            	    }

            	    if ( alt9 != 1 )
            	        break;

            	    // Each statement tree is queued so the rewrite can attach all of them under
            	    // Program in source order.
            	    PushFollow(Follow._programStmt_in_program4039);
            	    programStmt13 = programStmt();
            	    PopFollow();
            	    stream_programStmt.Add(programStmt13.Tree);
            	}

            	// End must be the first token that does not start a statement. For example, a
            	// stray token that begins no statement ends the loop, then fails this Match, which
            	// sends the rule to the catch block.
            	End12=(IToken)Match(input,End,Follow._End_in_program4042);
            	stream_End.Add(End12);



            	// AST REWRITE
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval=new RewriteRuleSubtreeStream(this.adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	root_0 = (object)adaptor.Nil();
            	// -> ^( Program programDef ( programStmt )* ^( End ) )
            	{
            	    object root_1 = (object)adaptor.Nil();
            	    // Program is an imaginary node created here rather than taken from the input,
            	    // so it has no source token of its own.
            	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(Program, "Program"), root_1);

            	    // The header tree is always the first child, so the Def node sits at child
            	    // index 0 of Program.
            	    adaptor.AddChild(root_1, stream_programDef.NextTree());
            	    // ( programStmt )*
            	    while ( stream_programStmt.HasNext )
            	    {
            	        adaptor.AddChild(root_1, stream_programStmt.NextTree());

            	    }
            	    stream_programStmt.Reset();
            	    {
            	    object root_2 = (object)adaptor.Nil();
            	    // End is made a root of its own and added after the statements as a
            	    // single-node subtree.
            	    root_2 = (object)adaptor.BecomeRoot(stream_End.NextNode(), root_2);

            	    adaptor.AddChild(root_1, root_2);
            	    }

            	    adaptor.AddChild(root_0, root_1);
            	}

            	retval.Tree = root_0;
            }

            retval.Stop = input.LT(-1);

            // Program is the only child of the nil root, so post-processing returns the Program
            // node itself.
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }

        catch (RecognitionException e)
    	{
            // As in programDef, a failure anywhere in the program is turned into a single error
            // node covering everything consumed since Start.
            ReportError(e);
            Recover(input,e);
    		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
        }
        return retval;

    }
    // $ANTLR end "program"

    // $ANTLR start "functionDef"
    // functionDef :
    //     	( Global )?
    //     	( Def | DefFct ) dataType ( BracketSquareLeft LiteralNumber BracketSquareRight )? name=Id BracketLeft ( paramElem )? ( Comma paramElem )* BracketRight Newline
    // 		-> ( Global )? ( LiteralNumber )? ( dataType )? $name ( paramElem )* Newline
    //     	;
    [GrammarRule("functionDef")]
    private AstParserRuleReturnScope<object, IToken> functionDef()
    {
        // Unlike programDef, this rule returns a flat list of siblings rather than one rooted
        // subtree; see the rewrite below.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken Global15 = null;
        IToken Def16 = null;
        IToken DefFct17 = null;
        IToken BracketSquareLeft19 = null;
        IToken LiteralNumber20 = null;
        IToken BracketSquareRight21 = null;
        IToken Id22 = null;
        IToken BracketLeft23 = null;
        IToken Comma25 = null;
        IToken BracketRight27 = null;
        IToken Newline28 = null;
        AstParserRuleReturnScope<object, IToken> dataType18 = null;

        AstParserRuleReturnScope<object, IToken> paramElem24 = null;

        AstParserRuleReturnScope<object, IToken> paramElem26 = null;


        RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor,"token Comma");
        RewriteRuleTokenStream stream_Def = new RewriteRuleTokenStream(adaptor,"token Def");
        RewriteRuleTokenStream stream_BracketSquareLeft = new RewriteRuleTokenStream(adaptor,"token BracketSquareLeft");
        RewriteRuleTokenStream stream_BracketSquareRight = new RewriteRuleTokenStream(adaptor,"token BracketSquareRight");
        RewriteRuleTokenStream stream_BracketLeft = new RewriteRuleTokenStream(adaptor,"token BracketLeft");
        RewriteRuleTokenStream stream_DefFct = new RewriteRuleTokenStream(adaptor,"token DefFct");
        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
        RewriteRuleTokenStream stream_BracketRight = new RewriteRuleTokenStream(adaptor,"token BracketRight");
        RewriteRuleTokenStream stream_Global = new RewriteRuleTokenStream(adaptor,"token Global");
        RewriteRuleTokenStream stream_LiteralNumber = new RewriteRuleTokenStream(adaptor,"token LiteralNumber");
        RewriteRuleSubtreeStream stream_dataType = new RewriteRuleSubtreeStream(this.adaptor,"rule dataType");
        RewriteRuleSubtreeStream stream_paramElem = new RewriteRuleSubtreeStream(this.adaptor,"rule paramElem");
        try 
    	{
            {
            	// ( Global )?
            	int alt10 = 2;
            	int LA10_0 = input.LA(1);

            	// This is the same single-token decision for the optional Global prefix as in
            	// programDef.
            	if ( (LA10_0 == Global) )
            	{
            	    alt10 = 1;
            	}
            	switch (alt10) 
            	{
            	    case 1:
            	        {
            	        	Global15=(IToken)Match(input,Global,Follow._Global_in_functionDef4071);
            	        	stream_Global.Add(Global15);
            	        }
            	        break;

            	}

            	// ( Def | DefFct )
            	int alt11 = 2;
            	int LA11_0 = input.LA(1);

            	// Exactly one of Def or DefFct must come next. Anything else raises
            	// NoViableAltException for decision 11, and the catch block turns it into an error
            	// node.
            	if ( (LA11_0 == Def) )
            	{
            	    alt11 = 1;
            	}
            	else if ( (LA11_0 == DefFct) )
            	{
            	    alt11 = 2;
            	}
            	else 
            	{
            	    NoViableAltException nvae_d11s0 =
            	        new NoViableAltException("", 11, 0, input);

            	    throw nvae_d11s0;
            	}

            	switch (alt11) 
            	{
            	    case 1:
            	        {
            	        	// Whichever keyword is matched, it has no place in the rewrite, so the
            	        	// tree does not record whether Def or DefFct was used.
            	        	Def16=(IToken)Match(input,Def,Follow._Def_in_functionDef4075);
            	        	stream_Def.Add(Def16);
            	        }
            	        break;
            	    case 2:
            	        {
            	        	DefFct17=(IToken)Match(input,DefFct,Follow._DefFct_in_functionDef4079);
            	        	stream_DefFct.Add(DefFct17);
            	        }
            	        break;

            	}

            	// dataType is mandatory, and its subtree is queued for the rewrite.
            	PushFollow(Follow._dataType_in_functionDef4082);
            	dataType18 = dataType();
            	PopFollow();
            	stream_dataType.Add(dataType18.Tree);
            	// ( BracketSquareLeft LiteralNumber BracketSquareRight )?
            	int alt12 = 2;
            	int LA12_0 = input.LA(1);

            	// The bracketed size is optional and is chosen by a BracketSquareLeft alone. Once
            	// chosen, LiteralNumber and BracketSquareRight must both follow, so "[" followed
            	// by Id throws.
            	if ( (LA12_0 == BracketSquareLeft) )
            	{
            	    alt12 = 1;
            	}
            	switch (alt12) 
            	{
            	    case 1:
            	        {
            	        	BracketSquareLeft19=(IToken)Match(input,BracketSquareLeft,Follow._BracketSquareLeft_in_functionDef4085);
            	        	stream_BracketSquareLeft.Add(BracketSquareLeft19);

            	        	LiteralNumber20=(IToken)Match(input,LiteralNumber,Follow._LiteralNumber_in_functionDef4087);
            	        	stream_LiteralNumber.Add(LiteralNumber20);

            	        	BracketSquareRight21=(IToken)Match(input,BracketSquareRight,Follow._BracketSquareRight_in_functionDef4089);
            	        	stream_BracketSquareRight.Add(BracketSquareRight21);
            	        }
            	        break;

            	}

            	// This Id is the name label. Its token later seeds a dedicated stream so the
            	// rewrite can refer to it as $name.
            	Id22=(IToken)Match(input,Id,Follow._Id_in_functionDef4097);
            	stream_Id.Add(Id22);

            	BracketLeft23=(IToken)Match(input,BracketLeft,Follow._BracketLeft_in_functionDef4099);
            	stream_BracketLeft.Add(BracketLeft23);

            	// ( paramElem )?
            	int alt14 = 2;
            	int LA14_0 = input.LA(1);

            	// As in programDef, a parameter list starts only on Id.
            	if ( (LA14_0 == Id) )
            	{
            	    alt14 = 1;
            	}
            	switch (alt14) 
            	{
            	    case 1:
            	        {
            	        	PushFollow(Follow._paramElem_in_functionDef4101);
            	        	paramElem24 = paramElem();
            	        	PopFollow();
            	        	stream_paramElem.Add(paramElem24.Tree);
            	        }
            	        break;

            	}

            	// ( Comma paramElem )*
            	while (true)
            	{
            	    int alt13 = 2;
            	    int LA13_0 = input.LA(1);

            	    if ( (LA13_0 == Comma) )
            	    {
            	        alt13 = 1;
            	    }

            	    if ( alt13 != 1 )
            	        break;

            	    Comma25=(IToken)Match(input,Comma,Follow._Comma_in_functionDef4105);
            	    stream_Comma.Add(Comma25);

            	    PushFollow(Follow._paramElem_in_functionDef4107);
            	    paramElem26 = paramElem();
            	    PopFollow();
            	    stream_paramElem.Add(paramElem26.Tree);
            	}

            	BracketRight27=(IToken)Match(input,BracketRight,Follow._BracketRight_in_functionDef4111);
            	stream_BracketRight.Add(BracketRight27);

            	Newline28=(IToken)Match(input,Newline,Follow._Newline_in_functionDef4113);
            	stream_Newline.Add(Newline28);



            	// AST REWRITE
            	retval.Tree = root_0;
            	// The name stream is built from the single Id token, so NextNode yields exactly
            	// that token once.
            	RewriteRuleTokenStream stream_name=new RewriteRuleTokenStream(adaptor,"token name", Id22);
            	RewriteRuleSubtreeStream stream_retval=new RewriteRuleSubtreeStream(this.adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	// This rewrite has no root node: every element is added directly to the nil list,
            	// producing the siblings Global? LiteralNumber? dataType name paramElem* Newline.
            	root_0 = (object)adaptor.Nil();
            	// -> ( Global )? ( LiteralNumber )? ( dataType )? $name ( paramElem )* Newline
            	{
            	    // ( Global )?
            	    if (stream_Global.HasNext)
            	    {
            	        adaptor.AddChild(root_0, stream_Global.NextNode());
            	    }
            	    stream_Global.Reset();
            	    // ( LiteralNumber )?
            	    if (stream_LiteralNumber.HasNext)
            	    {
            	        // When present, the size number is emitted before dataType, even though it
            	        // followed dataType in the input.
            	        adaptor.AddChild(root_0, stream_LiteralNumber.NextNode());
            	    }
            	    stream_LiteralNumber.Reset();
            	    // ( dataType )?
            	    if (stream_dataType.HasNext)
            	    {
            	        // dataType was matched unconditionally, so whenever this point is reached
            	        // the check is true and the type tree is emitted.
            	        adaptor.AddChild(root_0, stream_dataType.NextTree());
            	    }
            	    stream_dataType.Reset();
            	    adaptor.AddChild(root_0, stream_name.NextNode());
            	    // ( paramElem )*
            	    while ( stream_paramElem.HasNext )
            	    {
            	        adaptor.AddChild(root_0, stream_paramElem.NextTree());

            	    }
            	    stream_paramElem.Reset();
            	    // Newline is always the last sibling.
            	    adaptor.AddChild(root_0, stream_Newline.NextNode());
            	}

            	retval.Tree = root_0;
            }

            retval.Stop = input.LT(-1);

            // With more than one child the nil list is kept, so the caller receives a flat list.
            // For example, a header with a type, a name, empty brackets and a newline yields three
            // siblings: the dataType tree, the name and Newline.
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }

        catch (RecognitionException e)
    	{
            // On failure the single error node replaces the whole sibling list.
            ReportError(e);
            Recover(input,e);
    		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);
        }
        return retval;

    }
    // $ANTLR end "functionDef"
    #endregion Rules
}

} // namespace  BelneVel.Krl.Parsing 
