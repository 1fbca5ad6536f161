/*
 * Recognizes four kinds of declaration line and turns each into one tree: an array initialization,
 * and three external declarations led by Ext, Extfct or ExtP. Each method reads from the shared
 * token stream with one token of lookahead and calls sub-rule methods such as path, paramElemExt,
 * dataType or lit for the nested parts. Matched tokens and subtrees are collected in rewrite
 * streams. Only after the whole line, including Newline, has matched does the method build its
 * result tree from those streams through the shared adaptor, leaving out punctuation such as
 * Equal, brackets and commas. On a recognition error each method reports it, recovers and returns
 * an error node instead of throwing.
 */
using Antlr.Runtime;
using Antlr.Runtime.Tree;

namespace BelneVel.Krl2.Parsing {
public partial class KrlParser : Parser {
    /// <summary>
    /// Parses idWithArray, Equal, then either a literal or an aggregate, then Newline, and returns
    /// ^(ArrayInitialization idWithArray lit-or-aggregate Newline); the Equal token is matched but
    /// does not appear in the tree.
    /// </summary>
    public AstParserRuleReturnScope<object, IToken> arrayInitialization() {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        // Start is captured before anything is consumed; it later bounds the token range of the
        // finished tree and is the first token of the error node if parsing fails.
        retval.Start = input.LT(1);

        // root_0 stays null until the rewrite builds the tree; on the error path the tree is
        // replaced by an error node, so root_0 is not needed there.
        object root_0 = null;

        IToken Equal39=null;
        IToken Newline41=null;
        AstParserRuleReturnScope<object, IToken> idWithArray38 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> lit40 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> aggregate42 = default(AstParserRuleReturnScope<object, IToken>);

        // Each rewrite stream holds what was matched for one grammar element so the rewrite can
        // pull it back in order; the string only labels the stream in rewrite error messages.
        RewriteRuleTokenStream stream_Equal=new RewriteRuleTokenStream(adaptor,"token Equal");
        RewriteRuleTokenStream stream_Newline=new RewriteRuleTokenStream(adaptor,"token Newline");
        RewriteRuleSubtreeStream stream_idWithArray=new RewriteRuleSubtreeStream(adaptor,"rule idWithArray");
        RewriteRuleSubtreeStream stream_lit=new RewriteRuleSubtreeStream(adaptor,"rule lit");
        RewriteRuleSubtreeStream stream_aggregate=new RewriteRuleSubtreeStream(adaptor,"rule aggregate");
    try {
    	// Krl2.g:120:4: (idWithArray Equal ( lit | aggregate ) Newline -> ^( ArrayInitialization idWithArray ( lit )? ( aggregate )? Newline ) )
    	// Krl2.g:120:6: idWithArray Equal ( lit | aggregate ) Newline
    	{
    	// PushFollow records what may follow this sub-rule so recovery inside idWithArray knows
    	// where to resynchronize; PopFollow after the call keeps that stack balanced.
    	PushFollow(Follow._idWithArray_in_arrayInitialization5456);
    	idWithArray38 = idWithArray();
    	PopFollow();

    	stream_idWithArray.Add(idWithArray38.Tree);
    	// Match consumes the next token only when it is Equal; any other token is handled as a
    	// mismatch, which can end up in the catch below.
    	Equal39=(IToken)Match(input,Equal,Follow._Equal_in_arrayInitialization5458);  
    	stream_Equal.Add(Equal39);

    	// Krl2.g:120:24: ( lit | aggregate )
    	int alt12 = 2;
    	// One token of lookahead picks the branch: a token from LiteralBin through LiteralString,
    	// token type 182 or 193, or Plus selects lit, and BracketCurlyLeft selects aggregate.
    	// Example: if LA(1) is BracketCurlyLeft, alt12 becomes 2 and aggregate is parsed.
    	int LA12_0 = input.LA(1);

    	if ( ((LA12_0>=LiteralBin && LA12_0<=LiteralString)||LA12_0==182||LA12_0==193||LA12_0==Plus) )
    	{
    	    alt12 = 1;
    	}
    	else if ( (LA12_0==BracketCurlyLeft) )
    	{
    	    alt12 = 2;
    	}
    	else
    	{
    	    // Any other token fits neither branch, so a NoViableAltException is thrown; the catch
    	    // of this method turns it into an error node rather than letting it escape.
    	    NoViableAltException nvae_d12s0 =
    	        new NoViableAltException("", 42, 0, input);

    	    throw nvae_d12s0;
    	}
    	switch (alt12) 
    	{
    	    case 1 :
    	        // Krl2.g:120:25: lit
    	        {
    	        PushFollow(Follow._lit_in_arrayInitialization5461);
    	        lit40 = lit();
    	        PopFollow();

    	        stream_lit.Add(lit40.Tree);

    	        }
    	        break;
    	    case 2 :
    	        // Krl2.g:120:29: aggregate
    	        {
    	        PushFollow(Follow._aggregate_in_arrayInitialization5465);
    	        aggregate42 = aggregate();
    	        PopFollow();

    	        stream_aggregate.Add(aggregate42.Tree);

    	        }
    	        break;

    	}

    	// Newline is required to close the line and is kept as the last child of the tree.
    	Newline41=(IToken)Match(input,Newline,Follow._Newline_in_arrayInitialization5468);  
    	stream_Newline.Add(Newline41);



    	// AST REWRITE
    	// elements:          lit, idWithArray, Newline, aggregate
    	// rule labels:       retval
    	retval.Tree = root_0;
    	RewriteRuleSubtreeStream stream_retval =
    	    new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	// The nil root is only a holder list; RulePostProcessing later collapses a nil root with
    	// one child into that child, so the caller receives the ArrayInitialization node itself.
    	root_0 = (object)adaptor.Nil();
    	// 121:4: -> ^( ArrayInitialization idWithArray ( lit )? ( aggregate )? Newline )
    	{
    	    // Krl2.g:121:7: ^( ArrayInitialization idWithArray ( lit )? ( aggregate )? Newline )
    	    {
    	    object root_1 = (object)adaptor.Nil();
    	    // The ArrayInitialization root is a new imaginary node built from the token type, not
    	    // from a matched token, so its source range comes from SetTokenBoundaries below.
    	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(ArrayInitialization, "ArrayInitialization"), root_1);

    	    // idWithArray is always present because the parse above would have failed without it;
    	    // exactly one of lit or aggregate follows, because the switch filled only one of those
    	    // two streams.
    	    adaptor.AddChild(root_1, stream_idWithArray.NextTree());
    	    // Krl2.g:121:41: ( lit )?
    	    if ( stream_lit.HasNext )
    	    {
    	        adaptor.AddChild(root_1, stream_lit.NextTree());

    	    }
    	    // Reset lets the stream be read again from the start; each optional element is read at
    	    // most once here.
    	    stream_lit.Reset();
    	    // Krl2.g:121:46: ( aggregate )?
    	    if ( stream_aggregate.HasNext )
    	    {
    	        adaptor.AddChild(root_1, stream_aggregate.NextTree());

    	    }
    	    stream_aggregate.Reset();
    	    adaptor.AddChild(root_1, stream_Newline.NextNode());

    	    adaptor.AddChild(root_0, root_1);
    	    }

    	}

    	retval.Tree = root_0;

    	}

        // Stop is the last consumed token, input.LT(-1), which on success is the Newline.
        retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            // The token range Start..Stop is stored on the tree so later stages can map a node
            // back to its source tokens.
            adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

        }
        catch (RecognitionException e) {
          // ReportError emits the diagnostic, Recover skips tokens until one in the current follow
          // set, and the error node spans from Start to the last consumed token so the calling
          // rule still gets a tree.
          ReportError(e);
          Recover(input,e);
          retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);

        }
        finally {
        }
        return retval;
    }
    /// <summary>
    /// Parses Ext, an optional path, Id, a bracketed parameter list and Newline, and returns ^(Ext
    /// path? Id paramElemExt* Newline). Brackets and commas are dropped, so parameter order
    /// survives only as child order. Example: Ext Id BracketLeft p Comma q BracketRight Newline
    /// gives an Ext node with four children: Id, p, q, Newline.
    /// </summary>
    public AstParserRuleReturnScope<object, IToken> extDeclaration() {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken Ext43=null;
        IToken Id45=null;
        IToken BracketLeft46=null;
        IToken Comma48=null;
        IToken BracketRight50=null;
        IToken Newline51=null;
        AstParserRuleReturnScope<object, IToken> path44 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> paramElemExt47 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> paramElemExt49 = default(AstParserRuleReturnScope<object, IToken>);

        RewriteRuleTokenStream stream_Ext=new RewriteRuleTokenStream(adaptor,"token Ext");
        RewriteRuleTokenStream stream_Comma=new RewriteRuleTokenStream(adaptor,"token Comma");
        RewriteRuleTokenStream stream_BracketLeft=new RewriteRuleTokenStream(adaptor,"token BracketLeft");
        RewriteRuleTokenStream stream_Id=new RewriteRuleTokenStream(adaptor,"token Id");
        RewriteRuleTokenStream stream_Newline=new RewriteRuleTokenStream(adaptor,"token Newline");
        RewriteRuleTokenStream stream_BracketRight=new RewriteRuleTokenStream(adaptor,"token BracketRight");
        RewriteRuleSubtreeStream stream_path=new RewriteRuleSubtreeStream(adaptor,"rule path");
        RewriteRuleSubtreeStream stream_paramElemExt=new RewriteRuleSubtreeStream(adaptor,"rule paramElemExt");
    try {
    	// Krl2.g:124:4: ( Ext ( path )? Id BracketLeft ( paramElemExt )? ( Comma paramElemExt )* BracketRight Newline -> ^( Ext ( path )? Id ( paramElemExt )* Newline ) )
    	// Krl2.g:124:6: Ext ( path )? Id BracketLeft ( paramElemExt )? ( Comma paramElemExt )* BracketRight Newline
    	{
    	Ext43=(IToken)Match(input,Ext,Follow._Ext_in_extDeclaration5504);  
    	stream_Ext.Add(Ext43);

    	// Krl2.g:124:10: ( path )?
    	int alt13 = 2;
    	// path is parsed only when the next token is Div; with any other token it is skipped and
    	// Id must follow directly.
    	int LA13_0 = input.LA(1);

    	if ( (LA13_0==Div) )
    	{
    	    alt13 = 1;
    	}
    	switch (alt13) 
    	{
    	    case 1 :
    	        // Krl2.g:124:10: path
    	        {
    	        PushFollow(Follow._path_in_extDeclaration5506);
    	        path44 = path();
    	        PopFollow();

    	        stream_path.Add(path44.Tree);

    	        }
    	        break;

    	}

    	Id45=(IToken)Match(input,Id,Follow._Id_in_extDeclaration5509);  
    	stream_Id.Add(Id45);

    	BracketLeft46=(IToken)Match(input,BracketLeft,Follow._BracketLeft_in_extDeclaration5511);  
    	stream_BracketLeft.Add(BracketLeft46);

    	// Krl2.g:124:23: ( paramElemExt )?
    	int alt14 = 2;
    	// The first parameter is tried only when the next token can start paramElemExt: Id, a
    	// token in the Int..InternalStrucs range, Real, or token type 58 or 33. For an empty list
    	// the next token is BracketRight, so nothing is parsed and the loop below exits at once.
    	int LA14_0 = input.LA(1);

    	if ( (LA14_0==Id||(LA14_0>=Int && LA14_0<=InternalStrucs)||LA14_0==Real||LA14_0==58||LA14_0==33) )
    	{
    	    alt14 = 1;
    	}
    	switch (alt14) 
    	{
    	    case 1 :
    	        // Krl2.g:124:23: paramElemExt
    	        {
    	        PushFollow(Follow._paramElemExt_in_extDeclaration5513);
    	        paramElemExt47 = paramElemExt();
    	        PopFollow();

    	        stream_paramElemExt.Add(paramElemExt47.Tree);

    	        }
    	        break;

    	}

    	// Krl2.g:124:37: ( Comma paramElemExt )*
    	while (true) 
    	{
    	    // Each pass looks only for Comma; once a Comma is consumed, paramElemExt must follow
    	    // or the rule fails. This loop does not depend on whether a first parameter was
    	    // parsed, so a list that begins with Comma is still accepted by this method.
    	    int alt15 = 2;
    	    int LA15_0 = input.LA(1);

    	    if ( (LA15_0==Comma) )
    	    {
    	        alt15 = 1;
    	    }

    	    if (alt15 != 1)
    	        break;

    	    // Krl2.g:124:38: Comma paramElemExt
    	    Comma48=(IToken)Match(input,Comma,Follow._Comma_in_extDeclaration5517);  
    	    stream_Comma.Add(Comma48);

    	    PushFollow(Follow._paramElemExt_in_extDeclaration5519);
    	    paramElemExt49 = paramElemExt();
    	    PopFollow();

    	    // All parameters go into one stream, so the rewrite replays them in source order.
    	    stream_paramElemExt.Add(paramElemExt49.Tree);
    	}

    	BracketRight50=(IToken)Match(input,BracketRight,Follow._BracketRight_in_extDeclaration5523);  
    	stream_BracketRight.Add(BracketRight50);

    	Newline51=(IToken)Match(input,Newline,Follow._Newline_in_extDeclaration5526);  
    	stream_Newline.Add(Newline51);



    	// AST REWRITE
    	// elements:          paramElemExt, Id, path, Ext, Newline
    	// rule labels:       retval
    	retval.Tree = root_0;
    	RewriteRuleSubtreeStream stream_retval =
    	    new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	root_0 = (object)adaptor.Nil();
    	// 125:4: -> ^( Ext ( path )? Id ( paramElemExt )* Newline )
    	{
    	    // Krl2.g:125:7: ^( Ext ( path )? Id ( paramElemExt )* Newline )
    	    {
    	    object root_1 = (object)adaptor.Nil();
    	    // Unlike ArrayInitialization, the root here is a node made from the matched Ext token
    	    // itself, so it carries that token's text and position.
    	    root_1 = (object)adaptor.BecomeRoot(stream_Ext.NextNode(), root_1);

    	    // Krl2.g:125:13: ( path )?
    	    if ( stream_path.HasNext )
    	    {
    	        adaptor.AddChild(root_1, stream_path.NextTree());

    	    }
    	    stream_path.Reset();
    	    // Id is always present after the optional path, so it sits at child index 0 without a
    	    // path and at index 1 with one.
    	    adaptor.AddChild(root_1, stream_Id.NextNode());
    	    // Krl2.g:125:25: ( paramElemExt )*
    	    while ( stream_paramElemExt.HasNext )
    	    {
    	        // The loop drains every collected parameter; with zero parameters HasNext is false
    	        // at once and Id is followed directly by Newline.
    	        adaptor.AddChild(root_1, stream_paramElemExt.NextTree());

    	    }
    	    stream_paramElemExt.Reset();
    	    // Newline is always the last child, giving a fixed end marker however many parameters
    	    // came before it.
    	    adaptor.AddChild(root_1, stream_Newline.NextNode());

    	    adaptor.AddChild(root_0, root_1);
    	    }

    	}

    	retval.Tree = root_0;

    	}

        // On success Stop is the Newline just matched.
        retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

        }
        catch (RecognitionException e) {
          // Same recovery as in arrayInitialization: report, skip to the follow set, and return an
          // error node spanning Start to the last consumed token.
          ReportError(e);
          Recover(input,e);
          retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);

        }
        finally {
        }
        return retval;
    }
    /// <summary>
    /// Same shape as extDeclaration, plus a required dataType right after Extfct and before the
    /// optional path; returns ^(Extfct dataType path? Id paramElemExt* Newline). Example: with a
    /// path and two parameters the Extfct node has six children: dataType, path, Id, the two
    /// parameters, Newline.
    /// </summary>
    public AstParserRuleReturnScope<object, IToken> extFctDeclaration() {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken Extfct52=null;
        IToken Id55=null;
        IToken BracketLeft56=null;
        IToken Comma58=null;
        IToken BracketRight60=null;
        IToken Newline61=null;
        AstParserRuleReturnScope<object, IToken> dataType53 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> path54 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> paramElemExt57 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> paramElemExt59 = default(AstParserRuleReturnScope<object, IToken>);

        RewriteRuleTokenStream stream_Comma=new RewriteRuleTokenStream(adaptor,"token Comma");
        RewriteRuleTokenStream stream_BracketLeft=new RewriteRuleTokenStream(adaptor,"token BracketLeft");
        RewriteRuleTokenStream stream_Extfct=new RewriteRuleTokenStream(adaptor,"token Extfct");
        RewriteRuleTokenStream stream_Id=new RewriteRuleTokenStream(adaptor,"token Id");
        RewriteRuleTokenStream stream_Newline=new RewriteRuleTokenStream(adaptor,"token Newline");
        RewriteRuleTokenStream stream_BracketRight=new RewriteRuleTokenStream(adaptor,"token BracketRight");
        RewriteRuleSubtreeStream stream_path=new RewriteRuleSubtreeStream(adaptor,"rule path");
        RewriteRuleSubtreeStream stream_dataType=new RewriteRuleSubtreeStream(adaptor,"rule dataType");
        RewriteRuleSubtreeStream stream_paramElemExt=new RewriteRuleSubtreeStream(adaptor,"rule paramElemExt");
    try {
    	// Krl2.g:128:4: ( Extfct dataType ( path )? Id BracketLeft ( paramElemExt )? ( Comma paramElemExt )* BracketRight Newline -> ^( Extfct dataType ( path )? Id ( paramElemExt )* Newline ) )
    	// Krl2.g:128:6: Extfct dataType ( path )? Id BracketLeft ( paramElemExt )? ( Comma paramElemExt )* BracketRight Newline
    	{
    	Extfct52=(IToken)Match(input,Extfct,Follow._Extfct_in_extFctDeclaration5561);  
    	stream_Extfct.Add(Extfct52);

    	PushFollow(Follow._dataType_in_extFctDeclaration5563);
    	// dataType is parsed with no lookahead test, so a missing or wrong type is reported from
    	// inside dataType.
    	dataType53 = dataType();
    	PopFollow();

    	stream_dataType.Add(dataType53.Tree);
    	// Krl2.g:128:22: ( path )?
    	int alt16 = 2;
    	int LA16_0 = input.LA(1);

    	// A Div after the type selects path, as in extDeclaration; otherwise Id must come next.
    	if ( (LA16_0==Div) )
    	{
    	    alt16 = 1;
    	}
    	switch (alt16) 
    	{
    	    case 1 :
    	        // Krl2.g:128:22: path
    	        {
    	        PushFollow(Follow._path_in_extFctDeclaration5565);
    	        path54 = path();
    	        PopFollow();

    	        stream_path.Add(path54.Tree);

    	        }
    	        break;

    	}

    	Id55=(IToken)Match(input,Id,Follow._Id_in_extFctDeclaration5568);  
    	stream_Id.Add(Id55);

    	BracketLeft56=(IToken)Match(input,BracketLeft,Follow._BracketLeft_in_extFctDeclaration5570);  
    	stream_BracketLeft.Add(BracketLeft56);

    	// Krl2.g:128:35: ( paramElemExt )?
    	int alt17 = 2;
    	int LA17_0 = input.LA(1);

    	// Same start set as in extDeclaration decides whether a first paramElemExt is parsed.
    	if ( (LA17_0==Id||(LA17_0>=Int && LA17_0<=InternalStrucs)||LA17_0==Real||LA17_0==58||LA17_0==33) )
    	{
    	    alt17 = 1;
    	}
    	switch (alt17) 
    	{
    	    case 1 :
    	        // Krl2.g:128:35: paramElemExt
    	        {
    	        PushFollow(Follow._paramElemExt_in_extFctDeclaration5572);
    	        paramElemExt57 = paramElemExt();
    	        PopFollow();

    	        stream_paramElemExt.Add(paramElemExt57.Tree);

    	        }
    	        break;

    	}

    	// Krl2.g:128:49: ( Comma paramElemExt )*
    	while (true) 
    	{
    	    // Each Comma must be followed by a paramElemExt; any token other than Comma ends the
    	    // list, and BracketRight must then match.
    	    int alt18 = 2;
    	    int LA18_0 = input.LA(1);

    	    if ( (LA18_0==Comma) )
    	    {
    	        alt18 = 1;
    	    }

    	    if (alt18 != 1)
    	        break;

    	    // Krl2.g:128:50: Comma paramElemExt
    	    Comma58=(IToken)Match(input,Comma,Follow._Comma_in_extFctDeclaration5576);  
    	    stream_Comma.Add(Comma58);

    	    PushFollow(Follow._paramElemExt_in_extFctDeclaration5578);
    	    paramElemExt59 = paramElemExt();
    	    PopFollow();

    	    stream_paramElemExt.Add(paramElemExt59.Tree);
    	}

    	BracketRight60=(IToken)Match(input,BracketRight,Follow._BracketRight_in_extFctDeclaration5582);  
    	stream_BracketRight.Add(BracketRight60);

    	Newline61=(IToken)Match(input,Newline,Follow._Newline_in_extFctDeclaration5584);  
    	stream_Newline.Add(Newline61);



    	// AST REWRITE
    	// elements:          path, Id, paramElemExt, Extfct, Newline, dataType
    	// rule labels:       retval
    	retval.Tree = root_0;
    	RewriteRuleSubtreeStream stream_retval =
    	    new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	root_0 = (object)adaptor.Nil();
    	// 129:4: -> ^( Extfct dataType ( path )? Id ( paramElemExt )* Newline )
    	{
    	    // Krl2.g:129:7: ^( Extfct dataType ( path )? Id ( paramElemExt )* Newline )
    	    {
    	    object root_1 = (object)adaptor.Nil();
    	    // The root is built from the matched Extfct token, so it keeps that token's position.
    	    root_1 = (object)adaptor.BecomeRoot(stream_Extfct.NextNode(), root_1);

    	    // dataType is always child 0; Id is child 1 without a path and child 2 with one, and
    	    // parameters follow in source order.
    	    adaptor.AddChild(root_1, stream_dataType.NextTree());
    	    // Krl2.g:129:25: ( path )?
    	    if ( stream_path.HasNext )
    	    {
    	        adaptor.AddChild(root_1, stream_path.NextTree());

    	    }
    	    stream_path.Reset();
    	    adaptor.AddChild(root_1, stream_Id.NextNode());
    	    // Krl2.g:129:37: ( paramElemExt )*
    	    while ( stream_paramElemExt.HasNext )
    	    {
    	        // With no parameters this loop adds nothing, and Newline comes straight after Id.
    	        adaptor.AddChild(root_1, stream_paramElemExt.NextTree());

    	    }
    	    stream_paramElemExt.Reset();
    	    adaptor.AddChild(root_1, stream_Newline.NextNode());

    	    adaptor.AddChild(root_0, root_1);
    	    }

    	}

    	retval.Tree = root_0;

    	}

        // On success Stop is the Newline ending the declaration.
        retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

        }
        catch (RecognitionException e) {
          // On failure the returned tree is an error node covering Start through the last consumed
          // token.
          ReportError(e);
          Recover(input,e);
          retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);

        }
        finally {
        }
        return retval;
    }
    /// <summary>
    /// Mirrors extDeclaration but is rooted at ExtP and parses each parameter with
    /// extFctpParameter; returns ^(ExtP path? Id extFctpParameter* Newline).
    /// </summary>
    public AstParserRuleReturnScope<object, IToken> extPDeclaration() {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken ExtP62=null;
        IToken Id64=null;
        IToken BracketLeft65=null;
        IToken Comma67=null;
        IToken BracketRight69=null;
        IToken Newline70=null;
        AstParserRuleReturnScope<object, IToken> path63 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> extFctpParameter66 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> extFctpParameter68 = default(AstParserRuleReturnScope<object, IToken>);

        RewriteRuleTokenStream stream_Comma=new RewriteRuleTokenStream(adaptor,"token Comma");
        RewriteRuleTokenStream stream_BracketLeft=new RewriteRuleTokenStream(adaptor,"token BracketLeft");
        RewriteRuleTokenStream stream_Id=new RewriteRuleTokenStream(adaptor,"token Id");
        RewriteRuleTokenStream stream_Newline=new RewriteRuleTokenStream(adaptor,"token Newline");
        RewriteRuleTokenStream stream_BracketRight=new RewriteRuleTokenStream(adaptor,"token BracketRight");
        RewriteRuleTokenStream stream_ExtP=new RewriteRuleTokenStream(adaptor,"token ExtP");
        RewriteRuleSubtreeStream stream_extFctpParameter=new RewriteRuleSubtreeStream(adaptor,"rule extFctpParameter");
        RewriteRuleSubtreeStream stream_path=new RewriteRuleSubtreeStream(adaptor,"rule path");
    try {
    	// Krl2.g:132:4: ( ExtP ( path )? Id BracketLeft ( extFctpParameter )? ( Comma extFctpParameter )* BracketRight Newline -> ^( ExtP ( path )? Id ( extFctpParameter )* Newline ) )
    	// Krl2.g:132:6: ExtP ( path )? Id BracketLeft ( extFctpParameter )? ( Comma extFctpParameter )* BracketRight Newline
    	{
    	ExtP62=(IToken)Match(input,ExtP,Follow._ExtP_in_extPDeclaration5630);  
    	stream_ExtP.Add(ExtP62);

    	// Krl2.g:132:11: ( path )?
    	int alt19 = 2;
    	// path is taken only when the next token is Div.
    	int LA19_0 = input.LA(1);

    	if ( (LA19_0==Div) )
    	{
    	    alt19 = 1;
    	}
    	switch (alt19) 
    	{
    	    case 1 :
    	        // Krl2.g:132:11: path
    	        {
    	        PushFollow(Follow._path_in_extPDeclaration5632);
    	        path63 = path();
    	        PopFollow();

    	        stream_path.Add(path63.Tree);

    	        }
    	        break;

    	}

    	Id64=(IToken)Match(input,Id,Follow._Id_in_extPDeclaration5635);  
    	stream_Id.Add(Id64);

    	BracketLeft65=(IToken)Match(input,BracketLeft,Follow._BracketLeft_in_extPDeclaration5637);  
    	stream_BracketLeft.Add(BracketLeft65);

    	// Krl2.g:132:24: ( extFctpParameter )?
    	int alt20 = 2;
    	int LA20_0 = input.LA(1);

    	// The start set tested before the first extFctpParameter is the same one used before
    	// paramElemExt in the two rules above.
    	if ( (LA20_0==Id||(LA20_0>=Int && LA20_0<=InternalStrucs)||LA20_0==Real||LA20_0==58||LA20_0==33) )
    	{
    	    alt20 = 1;
    	}
    	switch (alt20) 
    	{
    	    case 1 :
    	        // Krl2.g:132:24: extFctpParameter
    	        {
    	        PushFollow(Follow._extFctpParameter_in_extPDeclaration5639);
    	        extFctpParameter66 = extFctpParameter();
    	        PopFollow();

    	        stream_extFctpParameter.Add(extFctpParameter66.Tree);

    	        }
    	        break;

    	}

    	// Krl2.g:132:42: ( Comma extFctpParameter )*
    	while (true) 
    	{
    	    // Only a Comma continues the list; after it an extFctpParameter is required, and any
    	    // other token ends the loop before BracketRight.
    	    int alt21 = 2;
    	    int LA21_0 = input.LA(1);

    	    if ( (LA21_0==Comma) )
    	    {
    	        alt21 = 1;
    	    }

    	    if (alt21 != 1)
    	        break;

    	    // Krl2.g:132:43: Comma extFctpParameter
    	    Comma67=(IToken)Match(input,Comma,Follow._Comma_in_extPDeclaration5643);  
    	    stream_Comma.Add(Comma67);

    	    PushFollow(Follow._extFctpParameter_in_extPDeclaration5645);
    	    extFctpParameter68 = extFctpParameter();
    	    PopFollow();

    	    // Every parameter subtree, whether the first or one after a Comma, shares this stream,
    	    // so order is kept.
    	    stream_extFctpParameter.Add(extFctpParameter68.Tree);
    	}

    	BracketRight69=(IToken)Match(input,BracketRight,Follow._BracketRight_in_extPDeclaration5649);  
    	stream_BracketRight.Add(BracketRight69);

    	Newline70=(IToken)Match(input,Newline,Follow._Newline_in_extPDeclaration5652);  
    	stream_Newline.Add(Newline70);



    	// AST REWRITE
    	// elements:          extFctpParameter, path, Id, ExtP, Newline
    	// rule labels:       retval
    	retval.Tree = root_0;
    	RewriteRuleSubtreeStream stream_retval =
    	    new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	root_0 = (object)adaptor.Nil();
    	// 133:4: -> ^( ExtP ( path )? Id ( extFctpParameter )* Newline )
    	{
    	    // Krl2.g:133:7: ^( ExtP ( path )? Id ( extFctpParameter )* Newline )
    	    {
    	    object root_1 = (object)adaptor.Nil();
    	    // The ExtP token itself becomes the root, keeping its text and position on the result.
    	    root_1 = (object)adaptor.BecomeRoot(stream_ExtP.NextNode(), root_1);

    	    // Krl2.g:133:14: ( path )?
    	    if ( stream_path.HasNext )
    	    {
    	        adaptor.AddChild(root_1, stream_path.NextTree());

    	    }
    	    stream_path.Reset();
    	    adaptor.AddChild(root_1, stream_Id.NextNode());
    	    // Krl2.g:133:26: ( extFctpParameter )*
    	    while ( stream_extFctpParameter.HasNext )
    	    {
    	        // Every collected parameter is added in order; the loop adds nothing for an empty
    	        // list.
    	        adaptor.AddChild(root_1, stream_extFctpParameter.NextTree());

    	    }
    	    stream_extFctpParameter.Reset();
    	    adaptor.AddChild(root_1, stream_Newline.NextNode());

    	    adaptor.AddChild(root_0, root_1);
    	    }

    	}

    	retval.Tree = root_0;

    	}

        // Stop is the last consumed token, the Newline when parsing succeeds.
        retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

        }
        catch (RecognitionException e) {
          ReportError(e);
          Recover(input,e);
          // The error node lets the calling rule keep building its tree after a failed
          // declaration.
          retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);

        }
        finally {
        }
        return retval;
    }
}
}
