/*
 * Recognizes signal declarations and their parts in a token stream and builds syntax-tree nodes
 * for them, using the ANTLR 3 runtime's recursive-descent parser and tree adaptor.
 * signalDeclaration looks up to four tokens ahead to choose one of its two forms. It then calls io
 * and, when a To token follows, signalTo; each returns its own subtree, and these are folded into
 * one SignalDeclaration node. onKey and offKey accept an Id only when its text reads On or Off in
 * any letter case. Every rule in the file shares the parser's input stream and adaptor and stamps
 * its first and last covered token on the result; on a recognition error it reports the error,
 * resynchronizes the input and returns an error node instead of throwing.
 */
namespace  BelneVel.Krl2.SyntaxTree 
{
using System;
using System.Collections.Generic;
using Antlr.Runtime;
using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;


using Antlr.Runtime.Tree;

public partial class KrlTreeParser : Parser 
{
    /// <summary>
    /// Accepts either Global? Signal Id io signalTo? or Global? Signal Id LiteralBool, each ended
    /// by a newline or end of input, and returns one SignalDeclaration node whose children keep
    /// source order. For example, Global Signal Id Id [ LiteralNumber ] Newline yields
    /// SignalDeclaration with children Global, Signal, Id, an Io subtree and the newline subtree.
    /// </summary>
    [GrammarRule("signalDeclaration")]
    public AstParserRuleReturnScope<object, IToken> signalDeclaration() {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        // The start token is captured before anything is consumed, so both the token boundaries
        // and any error node span from the first token of the declaration.
        retval.Start = input.LT(1);
        object root_0 = null;

        // Each alternative fills its own set of labelled tokens and sub-rule results; only the set
        // belonging to the chosen alternative is ever assigned.
        IToken Global1 = null;
        IToken Signal2 = null;
        IToken Id3 = null;
        IToken Global6 = null;
        IToken Signal7 = null;
        IToken Id8 = null;
        IToken LiteralBool9 = null;
        AstParserRuleReturnScope<object, IToken> io4 = null;
        AstParserRuleReturnScope<object, IToken> signalTo5 = null;
        AstParserRuleReturnScope<object, IToken> newline7 = null;
        AstParserRuleReturnScope<object, IToken> eof8 = null;
        AstParserRuleReturnScope<object, IToken> newline10 = null;
        AstParserRuleReturnScope<object, IToken> eof11 = null;

        // These streams collect matched tokens and sub-rule trees in match order so the rewrite
        // step below can pull them back out and rearrange them under a new root.
        RewriteRuleTokenStream stream_Signal = new RewriteRuleTokenStream(adaptor,"token Signal");
        RewriteRuleTokenStream stream_LiteralBool = new RewriteRuleTokenStream(adaptor,"token LiteralBool");
        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
        RewriteRuleTokenStream stream_Global = new RewriteRuleTokenStream(adaptor,"token Global");
        RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor,"rule newline");
        RewriteRuleSubtreeStream stream_io = new RewriteRuleSubtreeStream(adaptor,"rule io");
        RewriteRuleSubtreeStream stream_signalTo = new RewriteRuleSubtreeStream(adaptor,"rule signalTo");
        RewriteRuleSubtreeStream stream_eof = new RewriteRuleSubtreeStream(adaptor,"rule eof");

        try {
            // ( Global )? Signal Id io ( signalTo )? ( newline | eof ) | ( Global )? Signal Id LiteralBool ( newline | eof )
            int alt212 = 2;
            {
            // Both forms share the prefix Global? Signal Id, so the choice falls to the token
            // after the signal's Id: another Id, the start of io, picks form 1, and a LiteralBool
            // picks form 2. With Global present that token is LA(4), otherwise LA(3); for example,
            // Signal Id LiteralBool has LiteralBool at LA(3) and picks form 2.
            int LA212_1 = input.LA(1);

            if ( (LA212_1 == Global) ) {
                switch ( input.LA(2) )
                {
                case Signal:
                {
                    switch ( input.LA(3) )
                    {
                    case Id:
                    {
                        switch ( input.LA(4) )
                        {
                        case Id:
                        {
                            alt212 = 1;
                        }
                        break;
                        case LiteralBool:
                        {
                            alt212 = 2;
                        }
                        break;
                    	default:
                    	{
                    	    // Prediction only peeks and has consumed nothing, so throwing here
                    	    // leaves the input untouched; the catch at the end of the method turns
                    	    // the exception into an error node.
                    	    NoViableAltException nvae = new NoViableAltException("", Period, 3, input);
                    	    throw nvae;
                    	}
                        }

                    }
                    break;
                    default:
                    {
                        NoViableAltException nvae = new NoViableAltException("", Period, 2, input);
                        throw nvae;
                    }
                    }

                }
                break;
                default:
                {
                    NoViableAltException nvae = new NoViableAltException("", Period, 1, input);
                    throw nvae;
                }
                }

            } else if ( (LA212_1 == Signal) ) {
                switch ( input.LA(2) )
                {
                case Id:
                {
                    switch ( input.LA(3) )
                    {
                    case Id:
                    {
                        alt212 = 1;
                    }
                    break;
                    case LiteralBool:
                    {
                        alt212 = 2;
                    }
                    break;
                    default:
                    {
                        NoViableAltException nvae = new NoViableAltException("", Period, 3, input);
                        throw nvae;
                    }
                    }

                }
                break;
                default:
                {
                    NoViableAltException nvae = new NoViableAltException("", Period, 2, input);
                    throw nvae;
                }
                }

            } else {
                // A declaration has to start with Global or Signal; any other first token ends the
                // rule through the catch below.
                NoViableAltException nvae = new NoViableAltException("", Period, 0, input);
                throw nvae;
            }
            }
            // Runs the alternative chosen above; from this point tokens are actually consumed.
            switch (alt212)
            {
                case 1 :
                    // ( Global )? Signal Id io ( signalTo )? ( newline | eof )
                    {
                    // ( Global )?
                    int alt207 = 2;
                    try {
                        // Global is taken only when it is the next token; when it is absent,
                        // stream_Global stays empty and the rewrite leaves it out.
                        int LA207_1 = input.LA(1);

                        if ( (LA207_1 == Global) ) {
                            alt207 = 1;
                        }
                    	}
                    	finally {
                        }
                    switch (alt207)
                    {
                        case 1 :
                            // Global
                            {
                            	// Match consumes the next token if it has the expected type;
                            	// otherwise the runtime's mismatch handling runs, and any
                            	// RecognitionException it raises lands in the catch below.
                            	Global1=(IToken)Match(input,Global,Follow._Global_in_signalDeclaration12300); 
                            	stream_Global.Add(Global1);


                            }
                            break;

                    }

                    // Signal and Id are required here, and prediction has already seen them at
                    // these positions.
                    Signal2=(IToken)Match(input,Signal,Follow._Signal_in_signalDeclaration12303); 
                    stream_Signal.Add(Signal2);

                    Id3=(IToken)Match(input,Id,Follow._Id_in_signalDeclaration12305); 
                    stream_Id.Add(Id3);

                    // The follow set pushed here is what error recovery inside io uses to
                    // resynchronize; PopFollow has to come right after the call to keep the stack
                    // balanced.
                    PushFollow(Follow._io_in_signalDeclaration12307);
                    io4 = io();
                    PopFollow();

                    // io catches its own errors, so on failure its Tree is an error node, and that
                    // node is still placed in the declaration.
                    stream_io.Add(io4.Tree);
                    // ( signalTo )?
                    int alt208 = 2;
                    try {
                        int LA208_1 = input.LA(1);

                        // signalTo is parsed only when the next token is To; otherwise it is
                        // skipped and contributes no child.
                        if ( (LA208_1 == To) ) {
                            alt208 = 1;
                        }
                    	}
                    	finally {
                        }
                    switch (alt208)
                    {
                        case 1 :
                            // signalTo
                            {
                            	PushFollow(Follow._signalTo_in_signalDeclaration12309);
                            	signalTo5 = signalTo();
                            	PopFollow();

                            	stream_signalTo.Add(signalTo5.Tree);

                            }
                            break;

                    }

                    // ( newline | eof )
                    int alt211 = 2;
                    try
                    {
                       // Picks the terminator. EOF picks eof and Newline picks newline. For the
                       // one other token type tested here, the token after it decides: Newline
                       // selects newline and EOF selects eof. For example, that token followed by
                       // EOF goes to eof(). Any other pair throws.
                       int LA211_1 = input.LA(1);

                       if ( (LA211_1 == EOF) ) {
                           alt211 = 2;
                       } else if ( (LA211_1 == 76) ) {
                           int LA211_2 = input.LA(2);

                           if ( (LA211_2 == Newline) ) {
                               alt211 = 1;
                           } else if ( (LA211_2 == EOF) ) {
                               alt211 = 2;
                           } else {
                               NoViableAltException nvae =
                                   new NoViableAltException("", Parameter, 1, input);

                               throw nvae;
                           }
                       } else if ( (LA211_1 == Newline) ) {
                           alt211 = 1;
                       } else {
                           NoViableAltException nvae =
                               new NoViableAltException("", Parameter, 0, input);

                           throw nvae;
                       }
                    }
                    finally
                    {
                    }

                    switch ( alt211 )
                    {
                        case 1 :
                            // newline
                            {
                            	PushFollow(Follow._newline_in_signalDeclaration12313);
                            	// newline is a sub-rule, so its whole subtree, not a single token,
                            	// is queued for the rewrite.
                            	newline7 = newline();
                            	PopFollow();

                            	stream_newline.Add(newline7.Tree);

                            }
                            break;
                        case 2 :
                            // eof
                            {
                            	PushFollow(Follow._eof_in_signalDeclaration12317);
                            	// eof is also a sub-rule here, and its tree goes into stream_eof
                            	// in the same way.
                            	eof8 = eof();
                            	PopFollow();

                            	stream_eof.Add(eof8.Tree);

                            }
                            break;

                    }



                    // AST REWRITE
                    // elements:          io, newline, Id, signalTo, Signal, Global, eof
                    // token labels:      
                    // rule labels:       retval
                    // token list labels: 
                    // rule list labels:  
                    // wildcard labels: 
                    retval.Tree = root_0;
                    RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", (retval != null ? (object)retval.Tree : null));

                    // The tree is rebuilt from an empty nil root, so the layout comes only from
                    // the rewrite below and not from the order in which tokens were matched.
                    root_0 = (object)adaptor.Nil();
                    // -> ^( SignalDeclaration ( Global )? Signal Id io ( signalTo )? ( newline )? ( eof )? )
                    {
                        // ^( SignalDeclaration ( Global )? Signal Id io ( signalTo )? ( newline )? ( eof )? )
                        {
                        object root_1 = (object)adaptor.Nil();
                        // BecomeRoot makes a newly created SignalDeclaration node the parent of
                        // the empty nil list, so every later AddChild on root_1 hangs under that
                        // node.
                        root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(SignalDeclaration, "SignalDeclaration"), root_1);

                        // ( Global )?
                        if ( stream_Global.HasNext )
                        {
                            // HasNext is false when the optional Global was not matched, and then
                            // no Global child is added.
                            adaptor.AddChild(root_1, stream_Global.NextNode());

                        }
                        // Reset rewinds each stream's cursor after its use; each of these streams
                        // holds at most one element in this rule.
                        stream_Global.Reset();
                        // Signal, Id and io are required, so they are pulled without a HasNext
                        // check; reaching this point means all three were matched.
                        adaptor.AddChild(root_1, stream_Signal.NextNode());
                        adaptor.AddChild(root_1, stream_Id.NextNode());
                        adaptor.AddChild(root_1, stream_io.NextTree());
                        // ( signalTo )?
                        if ( stream_signalTo.HasNext )
                        {
                            adaptor.AddChild(root_1, stream_signalTo.NextTree());

                        }
                        stream_signalTo.Reset();
                        // ( newline )?
                        if ( stream_newline.HasNext )
                        {
                            // The terminator decision took exactly one branch, so exactly one of
                            // newline and eof ends up as the last child.
                            adaptor.AddChild(root_1, stream_newline.NextTree());

                        }
                        stream_newline.Reset();
                        // ( eof )?
                        if ( stream_eof.HasNext )
                        {
                            adaptor.AddChild(root_1, stream_eof.NextTree());

                        }
                        stream_eof.Reset();

                        // root_1 is attached under the nil root_0; RulePostProcessing later
                        // removes that wrapper.
                        adaptor.AddChild(root_0, root_1);
                        }

                    }

                    retval.Tree = root_0;
                    }
                    break;
                // This form replaces io and the optional signalTo with a single LiteralBool token
                // and has no signalTo slot.
                case 2 :
                    // ( Global )? Signal Id LiteralBool ( newline | eof )
                    {
                        // ( Global )?
                        int alt210 = 2;
                        try
                        {
                           int LA210_1 = input.LA(1);

                           if ( (LA210_1 == Global) ) {
                               alt210 = 1;
                           }
                        }
                        finally
                        {
                        }

                        switch ( alt210 )
                        {
                            case 1 :
                                // Global
                                {
                                	// As in form 1, Global is matched only when present, and its
                                	// token is queued for the rewrite.
                                	Global6=(IToken)Match(input,Global,Follow._Global_in_signalDeclaration12355); 
                                	stream_Global.Add(Global6);


                                }
                                break;

                        }

                        Signal7=(IToken)Match(input,Signal,Follow._Signal_in_signalDeclaration12358); 
                        stream_Signal.Add(Signal7);

                        Id8=(IToken)Match(input,Id,Follow._Id_in_signalDeclaration12360); 
                        stream_Id.Add(Id8);

                        // The LiteralBool token is required, and prediction has already confirmed
                        // it at this position.
                        LiteralBool9=(IToken)Match(input,LiteralBool,Follow._LiteralBool_in_signalDeclaration12362); 
                        stream_LiteralBool.Add(LiteralBool9);

                        // ( newline | eof )
                        int alt213 = 2;
                        try
                        {
                           // Same terminator decision as in form 1: EOF, Newline, or the one other
                           // token type followed by Newline or EOF.
                           int LA213_1 = input.LA(1);

                           if ( (LA213_1 == EOF) ) {
                               alt213 = 2;
                           } else if ( (LA213_1 == 76) ) {
                               int LA213_2 = input.LA(2);

                               if ( (LA213_2 == Newline) ) {
                                   alt213 = 1;
                               } else if ( (LA213_2 == EOF) ) {
                                   alt213 = 2;
                               } else {
                                   NoViableAltException nvae =
                                       new NoViableAltException("", Path, 1, input);

                                   throw nvae;
                               }
                           } else if ( (LA213_1 == Newline) ) {
                               alt213 = 1;
                           } else {
                               NoViableAltException nvae =
                                   new NoViableAltException("", Path, 0, input);

                               throw nvae;
                           }
                        }
                        finally
                        {
                        }

                        switch ( alt213 )
                        {
                            case 1 :
                                // newline
                                {
                                	PushFollow(Follow._newline_in_signalDeclaration12365);
                                	newline10 = newline();
                                	PopFollow();

                                	stream_newline.Add(newline10.Tree);

                                }
                                break;
                            case 2 :
                                // eof
                                {
                                	PushFollow(Follow._eof_in_signalDeclaration12369);
                                	eof11 = eof();
                                	PopFollow();

                                	stream_eof.Add(eof11.Tree);

                                }
                                break;

                        }

                        // AST REWRITE
                        // elements:          LiteralBool, newline, Signal, eof, Id, Global
                        // token labels:      
                        // rule labels:       retval
                        // token list labels: 
                        // rule list labels:  
                        // wildcard labels: 
                        retval.Tree = root_0;
                        RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", (retval != null ? (object)retval.Tree : null));

                        root_0 = (object)adaptor.Nil();
                        // -> ^( SignalDeclaration ( Global )? Signal Id LiteralBool ( newline )? ( eof )? )
                        {
                            // ^( SignalDeclaration ( Global )? Signal Id LiteralBool ( newline )? ( eof )? )
                            {
                            object root_1 = (object)adaptor.Nil();
                            // The node built here is of the same SignalDeclaration type as in form
                            // 1, so users of the tree tell the two forms apart by the child after
                            // Id: an Io subtree or a LiteralBool leaf.
                            root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(SignalDeclaration, "SignalDeclaration"), root_1);

                            // ( Global )?
                            if ( stream_Global.HasNext )
                            {
                                adaptor.AddChild(root_1, stream_Global.NextNode());

                            }
                            stream_Global.Reset();
                            adaptor.AddChild(root_1, stream_Signal.NextNode());
                            adaptor.AddChild(root_1, stream_Id.NextNode());
                            // LiteralBool takes the child slot that io fills in form 1.
                            adaptor.AddChild(root_1, stream_LiteralBool.NextNode());
                            // ( newline )?
                            if ( stream_newline.HasNext )
                            {
                                // As in form 1, exactly one of newline and eof is present.
                                adaptor.AddChild(root_1, stream_newline.NextTree());

                            }
                            stream_newline.Reset();
                            // ( eof )?
                            if ( stream_eof.HasNext )
                            {
                                adaptor.AddChild(root_1, stream_eof.NextTree());

                            }
                            stream_eof.Reset();

                            adaptor.AddChild(root_0, root_1);
                            }

                        }

                        retval.Tree = root_0;
                    }
                    break;

            }
            // LT(-1) is the last consumed token, so the recorded span includes the terminator.
            retval.Stop = input.LT(-1);
            // RulePostProcessing collapses a nil root that has a single child into that child, so
            // the caller receives the SignalDeclaration node itself.
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            // The start and stop tokens are stored on the node so that later stages can map it
            // back to its source range.
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

        }
        catch (RecognitionException ex) 
    	{
            // The error is reported, Recover skips input until it can resynchronize, and an error
            // node spanning from the start token to the last consumed token is returned, so
            // callers never see the exception.
            ReportError(ex);
            Recover(input,ex);
    	    retval.Tree = adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), ex);

        }
        finally {
        }
        return retval;
    }
    // $ANTLR end "signalDeclaration"

    // $ANTLR start "signalTo"
    // signalTo : To io -> ^( To io ) ;
    [GrammarRule("signalTo")]
    private AstParserRuleReturnScope<object, IToken> signalTo() {
        // Accepts To followed by io and returns a tree rooted at the To token itself with the Io
        // subtree as its only child. For example, To Id [ LiteralNumber ] becomes To over Io.
        // signalDeclaration calls it only after seeing To as the next token.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken To11 = null;
        AstParserRuleReturnScope<object, IToken> io12 = null;

        RewriteRuleTokenStream stream_To = new RewriteRuleTokenStream(adaptor,"token To");
        RewriteRuleSubtreeStream stream_io = new RewriteRuleSubtreeStream(adaptor,"rule io");
        try {
            // Krl2.g:1406:5: ( To io -> ^( To io ) )
            // Krl2.g:1406:7: To io
            {
            	// A missing To is handled by the runtime's mismatch handling and by the catch
            	// below.
            	To11=(IToken)Match(input,To,Follow._To_in_signalTo12416); 
            	stream_To.Add(To11);

            	// The follow set pushed here guides recovery inside io, and it is popped right
            	// after the call.
            	PushFollow(Follow._io_in_signalTo12418);
            	io12 = io();
            	PopFollow();

            	stream_io.Add(io12.Tree);

            // AST REWRITE
            // elements:          io, To
            // token labels:      
            // rule labels:       retval
            // token list labels: 
            // rule list labels:  
            // wildcard labels: 
            retval.Tree = root_0;
            RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", (retval != null ? (object)retval.Tree : null));

            root_0 = (object)adaptor.Nil();
            // 1406:14: -> ^( To io )
            {
                // Krl2.g:1407:7: ^( To io )
                {
                object root_1 = (object)adaptor.Nil();
                // Unlike SignalDeclaration and Io, the root here is the matched To token's own
                // node, not a newly created imaginary node.
                root_1 = (object)adaptor.BecomeRoot(stream_To.NextNode(), root_1);

                // io is required, so its tree, or the error node io returned, is added without a
                // check.
                adaptor.AddChild(root_1, stream_io.NextTree());

                adaptor.AddChild(root_0, root_1);
                }

            }

            retval.Tree = root_0;
            }

            retval.Stop = input.LT(-1);
            // The nil wrapper collapses to the To node, and that node is what signalDeclaration
            // adds as a child.
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

        }
        catch (RecognitionException ex) 
    	{
            // As in signalDeclaration, errors are reported and recovered, and an error node is
            // returned in place of the To subtree.
            ReportError(ex);
            Recover(input,ex);
    	    retval.Tree = adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), ex);

        }
        finally {
        }
        return retval;
    }
    // $ANTLR end "signalTo"

    // $ANTLR start "io"
    // Krl2.g:1410:1: io : Id BracketSquareLeft LiteralNumber BracketSquareRight -> ^( Io Id BracketSquareLeft LiteralNumber BracketSquareRight ) ;
    [GrammarRule("io")]
    private AstParserRuleReturnScope<object, IToken> io() {
        // Accepts Id [ LiteralNumber ] and keeps all four tokens, brackets included, as children
        // of a newly created Io node, so LiteralNumber is always the third child. For example, Id
        // [ LiteralNumber ] yields Io with children Id, [, LiteralNumber and ].
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken Id13 = null;
        IToken char_literal14 = null;
        IToken LiteralNumber15 = null;
        IToken char_literal16 = null;

        RewriteRuleTokenStream stream_BracketSquareLeft = new RewriteRuleTokenStream(adaptor,"token BracketSquareLeft");
        RewriteRuleTokenStream stream_BracketSquareRight = new RewriteRuleTokenStream(adaptor,"token BracketSquareRight");
        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
        RewriteRuleTokenStream stream_LiteralNumber = new RewriteRuleTokenStream(adaptor,"token LiteralNumber");
        try {
            // Krl2.g:1411:2: ( Id BracketSquareLeft LiteralNumber BracketSquareRight -> ^( Io Id BracketSquareLeft LiteralNumber BracketSquareRight ) )
            // Krl2.g:1411:4: Id BracketSquareLeft LiteralNumber BracketSquareRight
            {
            	// All four tokens are required and are matched in fixed order, without any
            	// prediction.
            	Id13=(IToken)Match(input,Id,Follow._Id_in_io12434); 
            	stream_Id.Add(Id13);

            	char_literal14=(IToken)Match(input,BracketSquareLeft,Follow._BracketSquareLeft_in_io12436); 
            	stream_BracketSquareLeft.Add(char_literal14);

            	LiteralNumber15=(IToken)Match(input,LiteralNumber,Follow._LiteralNumber_in_io12438); 
            	stream_LiteralNumber.Add(LiteralNumber15);

            	char_literal16=(IToken)Match(input,BracketSquareRight,Follow._BracketSquareRight_in_io12440); 
            	stream_BracketSquareRight.Add(char_literal16);

            // AST REWRITE
            // elements:          LiteralNumber, BracketSquareLeft, Id, BracketSquareRight
            // token labels:      
            // rule labels:       retval
            // token list labels: 
            // rule list labels:  
            // wildcard labels: 
            retval.Tree = root_0;
            RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", (retval != null ? (object)retval.Tree : null));

            root_0 = (object)adaptor.Nil();
            // 1415:5: -> ^( Io Id BracketSquareLeft LiteralNumber BracketSquareRight )
            {
                // Krl2.g:1416:7: ^( Io Id BracketSquareLeft LiteralNumber BracketSquareRight )
                {
                object root_1 = (object)adaptor.Nil();
                // Io is an imaginary node type created by the rewrite rather than taken from a
                // matched token, and it groups the four tokens.
                root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(Io, "Io"), root_1);

                // The children are pulled from the streams in source order; each stream holds
                // exactly one token here.
                adaptor.AddChild(root_1, stream_Id.NextNode());
                adaptor.AddChild(root_1, stream_BracketSquareLeft.NextNode());
                adaptor.AddChild(root_1, stream_LiteralNumber.NextNode());
                adaptor.AddChild(root_1, stream_BracketSquareRight.NextNode());

                adaptor.AddChild(root_0, root_1);
                }

            }

            retval.Tree = root_0;
            }

            retval.Stop = input.LT(-1);
            // RulePostProcessing unwraps the nil root, so callers get the Io node directly.
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

        }
        catch (RecognitionException ex) 
    	{
            // When a token is missing or of the wrong type, the caller still gets a tree: an error
            // node spanning what was consumed.
            ReportError(ex);
            Recover(input,ex);
    	    retval.Tree = adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), ex);

        }
        finally {
        }
        return retval;
    }
    // $ANTLR end "io"

    // $ANTLR start "onKey"
    // Krl2.g:1768:1: onKey : {...}? Id ;
    [GrammarRule("onKey")]
    private AstParserRuleReturnScope<object, IToken> onKey() {
        // Accepts one Id whose text equals On in any letter case. It uses no rewrite, so the
        // result is just that Id's node.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken Id17 = null;

        object Id17_tree=null;

        try {
            // Krl2.g:1769:3: ({...}? Id )
            // Krl2.g:1769:6: {...}? Id
            {
            	// With no rewrite, the tree is built directly: a nil root that receives the single
            	// Id node.
            	root_0 = (object)adaptor.Nil();

            	// The predicate reads only the text of the lookahead token, and Match then checks
            	// its type. For example, ON or on passes the predicate while Onward fails, and a
            	// token reading On that is not an Id passes here but fails in Match.
            	if ( !((((IToken)input.LT(1)).Text.Equals("On", StringComparison.InvariantCultureIgnoreCase))) ) 
            	{
            	    // FailedPredicateException is a RecognitionException, so the catch below
            	    // handles it; nothing has been consumed when it is thrown.
            	    throw new FailedPredicateException(input, "onKey", "((IToken)input.LT(1)).Text.Equals(\"On\", StringComparison.InvariantCultureIgnoreCase)");
            	}
            	Id17=(IToken)Match(input,Id,Follow._Id_in_onKey12464); 
            		// Create builds a tree node carrying the matched token, and that node becomes
            		// the rule's only child.
            		Id17_tree = (object)adaptor.Create(Id17);
            		adaptor.AddChild(root_0, Id17_tree);


            }

            retval.Stop = input.LT(-1);
            // The nil root holds one child, so post-processing returns the Id node itself.
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

        }
        catch (RecognitionException ex) 
    	{
            // On a failed predicate or mismatch, recovery runs and an error node takes the place
            // of the Id node.
            ReportError(ex);
            Recover(input,ex);
    	    retval.Tree = adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), ex);

        }
        finally {
        }
        return retval;
    }
    // $ANTLR end "onKey"

    // $ANTLR start "offKey"
    // Krl2.g:1773:1: offKey : {...}? Id ;
    [GrammarRule("offKey")]
    private AstParserRuleReturnScope<object, IToken> offKey() {
        // Same shape as onKey, but the Id's text has to equal Off in any letter case; for example,
        // OFF and off pass, while Offset fails.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken Id18 = null;

        object Id18_tree=null;

        try {
            // Krl2.g:1774:3: ({...}? Id )
            // Krl2.g:1774:6: {...}? Id
            {
            	root_0 = (object)adaptor.Nil();

            	// Only the text of the next token is compared here; whether that token really is
            	// an Id is left to Match.
            	if ( !((((IToken)input.LT(1)).Text.Equals("Off", StringComparison.InvariantCultureIgnoreCase))) ) 
            	{
            	    // Thrown before any token is consumed, and caught below like any other
            	    // recognition error.
            	    throw new FailedPredicateException(input, "offKey", "((IToken)input.LT(1)).Text.Equals(\"Off\", StringComparison.InvariantCultureIgnoreCase)");
            	}
            	Id18=(IToken)Match(input,Id,Follow._Id_in_offKey12474); 
            		// The single matched Id becomes the rule's tree, with no wrapping node.
            		Id18_tree = (object)adaptor.Create(Id18);
            		adaptor.AddChild(root_0, Id18_tree);


            }

            retval.Stop = input.LT(-1);
            // As in onKey, the nil wrapper collapses to the Id node.
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

        }
        catch (RecognitionException ex) 
    	{
            // Errors are reported and recovered, and an error node is returned instead of an
            // exception.
            ReportError(ex);
            Recover(input,ex);
    	    retval.Tree = adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), ex);

        }
        finally {
        }
        return retval;
    }
    // $ANTLR end "offKey"

}
} // namespace BelneVel.Krl2.SyntaxTree   
