/*
 * Parses signal declarations, signal ranges, port references, interrupt and brake statements, and
 * the on/off keywords into abstract syntax trees, as methods of one partial parser class. Each
 * rule saves its first token and matches tokens in grammar order, pushing each matched token or
 * sub-rule tree into a rewrite stream. It then assembles a tree through the shared adaptor and
 * stamps that tree with the range of tokens consumed. signalDeclaration and signalTo call io for
 * the port reference, and interruptStmt calls addition for its optional expression. Each call to a
 * sub-rule sits between PushFollow and a decrement of state._fsp, and these must stay paired for
 * error recovery. A RecognitionException inside a rule is reported, recovered from and turned into
 * an error node, so callers get a return scope back rather than that exception.
 */
namespace BelneVel.Krl2.Parsing
{
    using System;
    using Antlr.Runtime;
    using Antlr.Runtime.Tree;

    public partial class KrlParser : Parser
    {
        /// <summary>
        /// Accepts an optional Global, then Signal and the signal name, followed by either a port
        /// reference with an optional To range or a boolean literal, and finally Newline. Both
        /// forms share the same prefix, so the lookahead block picks the form before anything is
        /// consumed. In the port form the tree is Signal(Global?, Id, Io, SignalTo?, Newline), and
        /// in the literal form it is Signal(Global?, Id, LiteralBool, Newline).
        /// </summary>
        [Antlr.Runtime.GrammarRuleAttribute("signalDeclaration")]
        public Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> signalDeclaration()
        {
            // The return scope carries the start and stop tokens and the finished tree back to the
            // caller, on success and on error alike.
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> retval = new Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>();
            // The start token is taken before any token is consumed, because it is needed later
            // for the token boundaries and as the first token of an error node.
            retval.Start = input.LT(1);

            // root_0 stays null until the rewrite section replaces it with a nil node that the new
            // tree hangs from.
            object root_0 = null;

            // These token and result locals only feed the rewrite streams below, and the tree is
            // built from the streams rather than from the locals.
            Antlr.Runtime.IToken GLOBAL1 = null;
            Antlr.Runtime.IToken SIGNAL2 = null;
            Antlr.Runtime.IToken ID3 = null;
            Antlr.Runtime.IToken NEWLINE6 = null;
            Antlr.Runtime.IToken GLOBAL7 = null;
            Antlr.Runtime.IToken SIGNAL8 = null;
            Antlr.Runtime.IToken ID9 = null;
            Antlr.Runtime.IToken LiteralBool10 = null;
            Antlr.Runtime.IToken NEWLINE11 = null;
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> io4 = null;
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> signalTo5 = null;

            // Each rewrite stream collects what was matched for one grammar element, and the
            // rewrite hands those items back in the order they were added. The string argument is
            // only a description of the stream.
            Antlr.Runtime.Tree.RewriteRuleTokenStream stream_Signal = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token Signal");
            Antlr.Runtime.Tree.RewriteRuleTokenStream stream_LiteralBool = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token LiteralBool");
            Antlr.Runtime.Tree.RewriteRuleTokenStream stream_Id = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token Id");
            Antlr.Runtime.Tree.RewriteRuleTokenStream stream_Newline = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token Newline");
            Antlr.Runtime.Tree.RewriteRuleTokenStream stream_Global = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token Global");
            Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_io = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule io");
            Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_signalTo = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule signalTo");
            try
            {
                // The only difference between the two forms is the token that follows the signal
                // name. For Signal Id Id the port form (1) is chosen, because io starts with an
                // Id, and for Signal Id LiteralBool the literal form (2) is chosen. On every path
                // alt3 is either assigned or an exception is thrown, so the initial 2 is never
                // used unchanged.
                int alt3 = 2;
                try
                {
                    int LA3_0 = input.LA(1);
                    // With a leading Global, every check that follows is shifted one token further
                    // ahead. For example, Global Signal Id LiteralBool is decided at LA(4).
                    if ((LA3_0 == Global))
                    {
                        int LA3_1 = input.LA(2);
                        if ((LA3_1 == Signal))
                        {
                            int LA3_2 = input.LA(3);
                            if ((LA3_2 == Id))
                            {
                                int LA3_3 = input.LA(4);
                                if ((LA3_3 == LiteralBool))
                                {
                                    alt3 = 2;
                                }
                                else if ((LA3_3 == Id))
                                {
                                    alt3 = 1;
                                }
                                else
                                {
                                    // The other branches throw in the same way, whenever the token
                                    // at a given depth fits neither form. The outer catch turns
                                    // the exception into a reported error and an error node.
                                    NoViableAltException nvae_d3s3 =
                                        new NoViableAltException("", 241, 3, input);

                                    throw nvae_d3s3;
                                }
                            }
                            else
                            {
                                NoViableAltException nvae_d3s2 =
                                    new NoViableAltException("", 241, 2, input);

                                throw nvae_d3s2;
                            }
                        }
                        else
                        {
                            NoViableAltException nvae_d3s1 =
                                new NoViableAltException("", 241, 1, input);

                            throw nvae_d3s1;
                        }
                    }
                    else if ((LA3_0 == Signal))
                    {
                        // Without Global, the same Id check and the deciding check happen one
                        // position earlier, at LA(2) and LA(3).
                        int LA3_2 = input.LA(2);
                        if ((LA3_2 == Id))
                        {
                            int LA3_3 = input.LA(3);
                            if ((LA3_3 == LiteralBool))
                            {
                                alt3 = 2;
                            }
                            else if ((LA3_3 == Id))
                            {
                                alt3 = 1;
                            }
                            else
                            {
                                NoViableAltException nvae_d3s3 =
                                    new NoViableAltException("", 241, 3, input);

                                throw nvae_d3s3;
                            }
                        }
                        else
                        {
                            NoViableAltException nvae_d3s2 =
                                new NoViableAltException("", 241, 2, input);

                            throw nvae_d3s2;
                        }
                    }
                    else
                    {
                        // The first token is neither Global nor Signal, so this rule cannot start
                        // here.
                        NoViableAltException nvae_d3s0 =
                            new NoViableAltException("", 241, 0, input);

                        throw nvae_d3s0;
                    }
                }
                finally
                {
                }
                switch (alt3)
                {
                    // Port form: this is the path for Global? Signal Id io signalTo? Newline.
                    case 1:
                    // Src\\Krl2.g:1264:2: ( GLOBAL )? SIGNAL ID io ( signalTo )? NEWLINE
                    {
                        // Src\\Krl2.g:1264:2: ( GLOBAL )?
                        int alt1 = 2;
                        try
                        {
                            int LA1_0 = input.LA(1);
                            // Global is optional, and a single token of lookahead is enough to
                            // decide whether to consume it.
                            if ((LA1_0 == Global))
                            {
                                alt1 = 1;
                            }
                        }
                        finally
                        {
                        }
                        switch (alt1)
                        {
                            case 1:
                            // Src\\Krl2.g:0:0: GLOBAL
                            {
                                // Match consumes the token only when it has the expected type. The
                                // follow set passed in tells error recovery which tokens may come
                                // next.
                                GLOBAL1 =(Antlr.Runtime.IToken)Match(input,Global,Follow._Global_in_signalDeclaration12138); 
                                stream_Global.Add(GLOBAL1);


                            }
                            break;

                        }


                        SIGNAL2=(Antlr.Runtime.IToken)Match(input,Signal,Follow._Signal_in_signalDeclaration12141); 
                        stream_Signal.Add(SIGNAL2);

                        ID3=(Antlr.Runtime.IToken)Match(input,Id,Follow._Id_in_signalDeclaration12143); 
                        stream_Id.Add(ID3);

                        // The follow set is pushed before io is called, so recovery inside io can
                        // resynchronise on the tokens that may follow it here. The decrement right
                        // after the call pops it again.
                        PushFollow(Follow._io_in_signalDeclaration12145);
                        io4 = io();
                        state._fsp--;

                        // Only the tree of io is kept, and its tokens are not added separately.
                        stream_io.Add(io4.Tree);
                        // Src\\Krl2.g:1266:2: ( signalTo )?
                        int alt2 = 2;
                        try
                        {
                            int LA2_0 = input.LA(1);
                            // The optional range is parsed only when the next token is To.
                            // Anything else goes on to the Newline match.
                            if ((LA2_0 == To))
                            {
                                alt2 = 1;
                            }
                        }
                        finally
                        {
                        }
                        switch (alt2)
                        {
                            case 1:
                            // Src\\Krl2.g:1266:3: signalTo
                            {
                                PushFollow(Follow._signalTo_in_signalDeclaration12147);
                                signalTo5 = signalTo();
                                state._fsp--;

                                stream_signalTo.Add(signalTo5.Tree);

                            }
                            break;

                        }


                        // The Newline is matched here and is also kept in the tree as the last
                        // child.
                        NEWLINE6=(Antlr.Runtime.IToken)Match(input,Newline,Follow._Newline_in_signalDeclaration12150); 
                        stream_Newline.Add(NEWLINE6);



                        // AST REWRITE
                        // elements:          io, GLOBAL, ID, SIGNAL, signalTo, NEWLINE
                        // token labels: 
                        // rule labels:       retval
                        // token list labels: 
                        // rule list labels: 
                        // wildcard labels: 
                        retval.Tree = root_0;
                        RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                        // A nil node acts as a temporary holder, so the new subtree can be
                        // attached as its child and unwrapped again in post-processing.
                        root_0 = (object)adaptor.Nil();
                        // 1267:2: -> ^( SIGNAL ( GLOBAL )? ID io ( signalTo )? NEWLINE )
                        {
                            // Src\\Krl2.g:1268:3: ^( SIGNAL ( GLOBAL )? ID io ( signalTo )? NEWLINE )
                            {
                                object root_1 = (object)adaptor.Nil();
                                // BecomeRoot turns the Signal token node into the root of the
                                // subtree, replacing the empty nil placeholder.
                                root_1 = (object)adaptor.BecomeRoot(stream_Signal.NextNode(), root_1);

                                // Src\\Krl2.g:1269:4: ( GLOBAL )?
                                if ( stream_Global.HasNext )
                                {
                                    // Global becomes a child only if it was matched, so the signal
                                    // name is child 0 without Global and child 1 with it. Code
                                    // that reads children by position must allow for this.
                                    adaptor.AddChild(root_1, stream_Global.NextNode());

                                }
                                stream_Global.Reset();
                                // The rest of the children follow in matching order: name, Io
                                // subtree, optional SignalTo subtree, then Newline.
                                adaptor.AddChild(root_1, stream_Id.NextNode());
                                adaptor.AddChild(root_1, stream_io.NextTree());
                                // Src\\Krl2.g:1271:4: ( signalTo )?
                                if ( stream_signalTo.HasNext )
                                {
                                    adaptor.AddChild(root_1, stream_signalTo.NextTree());

                                }
                                stream_signalTo.Reset();
                                adaptor.AddChild(root_1, stream_Newline.NextNode());

                                adaptor.AddChild(root_0, root_1);
                            }

                        }

                        retval.Tree = root_0;retval.Tree = root_0;
                    }
                    break;
                    // Literal form: this is the path for Global? Signal Id LiteralBool Newline,
                    // which has no port reference.
                    case 2:
                    // Src\\Krl2.g:1274:2: ( GLOBAL )? SIGNAL ID LiteralBool NEWLINE
                    {
                        // Src\\Krl2.g:1274:2: ( GLOBAL )?
                        int alt4 = 2;
                        try
                        {
                            int LA4_0 = input.LA(1);
                            if ((LA4_0 == Global))
                            {
                                alt4 = 1;
                            }
                        }
                        finally
                        {
                        }
                        switch (alt4)
                        {
                            case 1:
                            // Src\\Krl2.g:0:0: GLOBAL
                            {
                                GLOBAL7 =(Antlr.Runtime.IToken)Match(input,Global,Follow._Global_in_signalDeclaration12179); 
                                stream_Global.Add(GLOBAL7);


                            }
                            break;

                        }


                        SIGNAL8=(Antlr.Runtime.IToken)Match(input,Signal,Follow._Signal_in_signalDeclaration12182); 
                        stream_Signal.Add(SIGNAL8);

                        ID9=(Antlr.Runtime.IToken)Match(input,Id,Follow._Id_in_signalDeclaration12184); 
                        stream_Id.Add(ID9);

                        // The literal stands in place of the io subtree and becomes the third or
                        // fourth child, depending on Global.
                        LiteralBool10=(Antlr.Runtime.IToken)Match(input,LiteralBool,Follow._LiteralBool_in_signalDeclaration12186); 
                        stream_LiteralBool.Add(LiteralBool10);

                        NEWLINE11=(Antlr.Runtime.IToken)Match(input,Newline,Follow._Newline_in_signalDeclaration12188); 
                        stream_Newline.Add(NEWLINE11);



                        // AST REWRITE
                        // elements:          SIGNAL, ID, GLOBAL, LiteralBool, NEWLINE
                        // token labels: 
                        // rule labels:       retval
                        // token list labels: 
                        // rule list labels: 
                        // wildcard labels: 
                        retval.Tree = root_0;
                        RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                        root_0 = (object)adaptor.Nil();
                        // 1275:2: -> ^( SIGNAL ( GLOBAL )? ID LiteralBool NEWLINE )
                        {
                            // Src\\Krl2.g:1276:3: ^( SIGNAL ( GLOBAL )? ID LiteralBool NEWLINE )
                            {
                                object root_1 = (object)adaptor.Nil();
                                // The same Signal root node type is used for both forms. The two
                                // are told apart by whether the child after the name is an Io
                                // subtree or a LiteralBool node.
                                root_1 = (object)adaptor.BecomeRoot(stream_Signal.NextNode(), root_1);

                                // Src\\Krl2.g:1277:4: ( GLOBAL )?
                                if ( stream_Global.HasNext )
                                {
                                    adaptor.AddChild(root_1, stream_Global.NextNode());

                                }
                                stream_Global.Reset();
                                adaptor.AddChild(root_1, stream_Id.NextNode());
                                adaptor.AddChild(root_1, stream_LiteralBool.NextNode());
                                adaptor.AddChild(root_1, stream_Newline.NextNode());

                                adaptor.AddChild(root_0, root_1);
                            }

                        }

                        retval.Tree = root_0;retval.Tree = root_0;
                    }
                    break;

                }
                // LT(-1) is the last token consumed, which marks where the rule ends.
                retval.Stop = input.LT(-1);

                // Post-processing unwraps the nil holder, so the caller receives the Signal
                // subtree itself rather than a nil node around it.
                retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                // The tree records the token range from the start token to the stop token, so
                // later stages can map it back to the source text.
                adaptor.SetTokenBoundaries(retval.Tree, (Antlr.Runtime.IToken)retval.Start, (Antlr.Runtime.IToken)retval.Stop);

            }
            catch (RecognitionException re)
            {
                // Both errors from Match and the NoViableAltException thrown by the lookahead end
                // up here.
                ReportError(re);
                // Recover skips input until it reaches a token in the current follow sets, so the
                // caller can carry on parsing.
                Recover(input,re);
                // The error node covers the tokens from the rule's start up to the last token
                // consumed, recovery included, and it replaces any partial tree.
                retval.Tree = (object)adaptor.ErrorNode(input, (Antlr.Runtime.IToken)retval.Start, input.LT(-1), re);

            }
            finally
            {
            }
            // The scope is returned whether parsing succeeded or not, and on failure its tree is
            // the error node.
            return retval;

        }

        /// <summary>
        /// Parses To followed by a port reference into SignalTo(Io). The To keyword itself is
        /// dropped from the tree.
        /// </summary>
        [Antlr.Runtime.GrammarRuleAttribute("signalTo")]
        private Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> signalTo()
        {
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> retval = new Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>();
            retval.Start = input.LT(1);

            object root_0 = null;

            Antlr.Runtime.IToken TO13 = null;
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> io14 = null;

            Antlr.Runtime.Tree.RewriteRuleTokenStream stream_To = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token To");
            Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_io = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule io");
            try
            {
                // Src\\Krl2.g:1281:2: ( To io -> ^( SignalTo io ) )
                // Src\\Krl2.g:1281:4: To io
                {
                    // The caller only enters this rule after seeing To at LA(1), so this match
                    // succeeds on that path.
                    TO13=(Antlr.Runtime.IToken)Match(input,To,Follow._To_in_signalTo12223); 
                    stream_To.Add(TO13);

                    // The port reference uses the same io rule as the start of the declaration, so
                    // both ends of the range share one tree shape.
                    PushFollow(Follow._io_in_signalTo12225);
                    io14 = io();
                    state._fsp--;

                    stream_io.Add(io14.Tree);


                    // AST REWRITE
                    // elements:          io
                    // token labels: 
                    // rule labels:       retval
                    // token list labels: 
                    // rule list labels: 
                    // wildcard labels: 
                    retval.Tree = root_0;
                    RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                    root_0 = (object)adaptor.Nil();
                    // 1281:12: -> ^( SignalTo io )
                    {
                        // Src\\Krl2.g:1281:15: ^( SignalTo io )
                        {
                            object root_1 = (object)adaptor.Nil();
                            // SignalTo has no source token and is created through the adaptor as a
                            // new node. It exists only to mark the range subtree.
                            root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(SignalTo, "SignalTo"), root_1);

                            adaptor.AddChild(root_1, stream_io.NextTree());

                            adaptor.AddChild(root_0, root_1);
                        }

                    }

                    retval.Tree = root_0;retval.Tree = root_0;
                }

                retval.Stop = input.LT(-1);

                retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                adaptor.SetTokenBoundaries(retval.Tree, (Antlr.Runtime.IToken)retval.Start, (Antlr.Runtime.IToken)retval.Stop);

            }
            catch (RecognitionException re)
            {
                ReportError(re);
                Recover(input,re);
                retval.Tree = (object)adaptor.ErrorNode(input, (Antlr.Runtime.IToken)retval.Start, input.LT(-1), re);

            }
            finally
            {
            }
            return retval;

        }

        /// <summary>
        /// Parses a port reference of the form Id [ LiteralNumber ] into Io(Id, LiteralNumber). The
        /// brackets are required but are left out of the tree.
        /// </summary>
        [Antlr.Runtime.GrammarRuleAttribute("io")]
        private Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> io()
        {
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> retval = new Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>();
            retval.Start = input.LT(1);

            object root_0 = null;

            Antlr.Runtime.IToken ID15 = null;
            Antlr.Runtime.IToken BracketSquareLeft16 = null;
            Antlr.Runtime.IToken LiteralNumber17 = null;
            Antlr.Runtime.IToken BracketSquareRight18 = null;

            Antlr.Runtime.Tree.RewriteRuleTokenStream stream_BracketSquareLeft = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token BracketSquareLeft");
            Antlr.Runtime.Tree.RewriteRuleTokenStream stream_BracketSquareRight = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token BracketSquareRight");
            Antlr.Runtime.Tree.RewriteRuleTokenStream stream_Id = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token Id");
            Antlr.Runtime.Tree.RewriteRuleTokenStream stream_LiteralNumber = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token LiteralNumber");
            try
            {
                // Src\\Krl2.g:1329:3: ( ID BracketSquareLeft LiteralNumber BracketSquareRight -> ^( Io ID LiteralNumber ) )
                // Src\\Krl2.g:1329:5: ID BracketSquareLeft LiteralNumber BracketSquareRight
                {
                    // The port name must be an Id token, which is why the lookahead in
                    // signalDeclaration treats an Id after the signal name as the port form.
                    ID15=(Antlr.Runtime.IToken)Match(input,Id,Follow._Id_in_io12241); 
                    stream_Id.Add(ID15);

                    // The square brackets are matched only to check the syntax. Their streams are
                    // never read during the rewrite.
                    BracketSquareLeft16=(Antlr.Runtime.IToken)Match(input,BracketSquareLeft,Follow._BracketSquareLeft_in_io12243); 
                    stream_BracketSquareLeft.Add(BracketSquareLeft16);

                    // Only a single number literal is accepted as the index, and any other
                    // expression inside the brackets is rejected.
                    LiteralNumber17=(Antlr.Runtime.IToken)Match(input,LiteralNumber,Follow._LiteralNumber_in_io12245); 
                    stream_LiteralNumber.Add(LiteralNumber17);

                    BracketSquareRight18=(Antlr.Runtime.IToken)Match(input,BracketSquareRight,Follow._BracketSquareRight_in_io12247); 
                    stream_BracketSquareRight.Add(BracketSquareRight18);



                    // AST REWRITE
                    // elements:          ID, LiteralNumber
                    // token labels: 
                    // rule labels:       retval
                    // token list labels: 
                    // rule list labels: 
                    // wildcard labels: 
                    retval.Tree = root_0;
                    RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                    root_0 = (object)adaptor.Nil();
                    // 1330:2: -> ^( Io ID LiteralNumber )
                    {
                        // Src\\Krl2.g:1330:5: ^( Io ID LiteralNumber )
                        {
                            object root_1 = (object)adaptor.Nil();
                            // The Io node is created through the adaptor rather than taken from a
                            // source token. Its two children are the name and the index, in that
                            // order.
                            root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(Io, "Io"), root_1);

                            adaptor.AddChild(root_1, stream_Id.NextNode());
                            adaptor.AddChild(root_1, stream_LiteralNumber.NextNode());

                            adaptor.AddChild(root_0, root_1);
                        }

                    }

                    retval.Tree = root_0;retval.Tree = root_0;
                }

                // The stop token is the closing bracket, so the token range covers the whole
                // reference even though the brackets are not in the tree.
                retval.Stop = input.LT(-1);

                retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                adaptor.SetTokenBoundaries(retval.Tree, (Antlr.Runtime.IToken)retval.Start, (Antlr.Runtime.IToken)retval.Stop);

            }
            catch (RecognitionException re)
            {
                ReportError(re);
                Recover(input,re);
                // On a mismatch the port is replaced by an error node, which the caller still adds
                // to its own tree.
                retval.Tree = (object)adaptor.ErrorNode(input, (Antlr.Runtime.IToken)retval.Start, input.LT(-1), re);

            }
            finally
            {
            }
            return retval;

        }

        // $ANTLR start "onKey"
        // Src\\Krl2.g:1332:1: onKey : {...}? ID ;
        [GrammarRule("onKey")]
        private AstParserRuleReturnScope<object, IToken> onKey()
        {
            // Accepts an Id token whose text is On, in any letter case, and returns that token as
            // a single node. No rewrite is used here: the node is added to a nil holder and
            // unwrapped afterwards.
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);

            object root_0 = null;

            IToken ID19 = null;

            object ID19_tree = null;

            try
            {
                // The nil holder is created before the predicate runs, so post-processing has a
                // root to work on.
                root_0 = (object)adaptor.Nil();

                // Src\\Krl2.g:1333:4: ({...}? ID )
                // Src\\Krl2.g:1334:6: {...}? ID
                {
                    // The semantic predicate looks at the text of the next token before anything
                    // is consumed. For example, on and ON both pass, while Off fails.
                    if (!(((IToken)input.LT(1)).Text.Equals("On", StringComparison.InvariantCultureIgnoreCase)))
                    {
                        // A failed predicate is a RecognitionException, so the catch below reports
                        // it and yields an error node.
                        throw new FailedPredicateException(input, "onKey", "((IToken)input.LT(1)).Text.Equals(\"On\", StringComparison.InvariantCultureIgnoreCase)");
                    }

                    // The text check alone is not enough, because Match still requires the token
                    // to be of type Id.
                    ID19 = (IToken)Match(input, Id, Follow._Id_in_onKey12267);
                    // The matched token is turned into a node and added as the only child of the
                    // nil holder.
                    ID19_tree = (object)adaptor.Create(ID19);
                    adaptor.AddChild(root_0, ID19_tree);
                }

                retval.Stop = input.LT(-1);

                // With a single child, post-processing returns the Id node itself rather than the
                // nil holder.
                retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
            }
            catch (RecognitionException re)
            {
                ReportError(re);
                Recover(input, re);
                retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), re);
            }
            finally
            {
            }
            return retval;
        }

        /// <summary>
        /// Mirrors onKey, but accepts an Id token whose text is Off, in any letter case, and
        /// returns it as a single node.
        /// </summary>
        [Antlr.Runtime.GrammarRuleAttribute("offKey")]
        private Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> offKey()
        {
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> retval = new Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>();
            retval.Start = input.LT(1);

            object root_0 = null;

            Antlr.Runtime.IToken ID20 = null;

            object ID20_tree = null;

            try
            {
                root_0 = (object)adaptor.Nil();

                // Src\\Krl2.g:1338:4: ({...}? ID )
                // Src\\Krl2.g:1339:6: {...}? ID
                {
                    // The check ignores letter case, so off and OFF pass. A non-matching text
                    // raises a failed predicate before any token is consumed.
                    if (!(((Antlr.Runtime.IToken)input.LT(1)).Text.Equals("Off", StringComparison.InvariantCultureIgnoreCase)))
                    {
                        throw new FailedPredicateException(input, "offKey", "((IToken)input.LT(1)).Text.Equals(\"Off\", StringComparison.InvariantCultureIgnoreCase)");
                    }

                    // As in onKey, the token must still be of type Id once the text check has
                    // passed.
                    ID20 = (Antlr.Runtime.IToken)Match(input, Id, Follow._Id_in_offKey12277);
                    ID20_tree = (object)adaptor.Create(ID20);
                    adaptor.AddChild(root_0, ID20_tree);
                }

                retval.Stop = input.LT(-1);

                // The result is the single Off Id node once the nil holder has been unwrapped.
                retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                adaptor.SetTokenBoundaries(retval.Tree, (Antlr.Runtime.IToken)retval.Start, (Antlr.Runtime.IToken)retval.Stop);
            }
            catch (RecognitionException re)
            {
                ReportError(re);
                Recover(input, re);
                retval.Tree = (object)adaptor.ErrorNode(input, (Antlr.Runtime.IToken)retval.Start, input.LT(-1), re);
            }
            finally
            {
            }
            return retval;
        }

        /// <summary>
        /// Parses Interrupt, a name, an optional expression and Newline into Interrupt(Id,
        /// addition?, Newline). The expression is parsed by the addition rule.
        /// </summary>
        [Antlr.Runtime.GrammarRuleAttribute("interruptStmt")]
        public Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> interruptStmt()
        {
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> retval = new Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>();
            retval.Start = input.LT(1);

            object root_0 = null;

            Antlr.Runtime.IToken INTERRUPT21 = null;
            Antlr.Runtime.IToken ID22 = null;
            Antlr.Runtime.IToken NEWLINE24 = null;
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> addition23 = null;

            Antlr.Runtime.Tree.RewriteRuleTokenStream stream_ID = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token Id");
            Antlr.Runtime.Tree.RewriteRuleTokenStream stream_NEWLINE = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token Newline");
            Antlr.Runtime.Tree.RewriteRuleTokenStream stream_INTERRUPT = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token Interrupt");
            Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_addition = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule addition");
            try
            {
                // Src\\Krl2.g:1346:2: ( INTERRUPT ID ( addition )? NEWLINE -> ^( INTERRUPT ID ( addition )? NEWLINE ) )
                // Src\\Krl2.g:1346:4: INTERRUPT ID ( addition )? NEWLINE
                {
                    // The Interrupt token is kept and later becomes the root of the statement's
                    // subtree.
                    INTERRUPT21 = (Antlr.Runtime.IToken)Match(input, Interrupt, Follow._Interrupt_in_interruptStmt12290);
                    stream_INTERRUPT.Add(INTERRUPT21);

                    // The interrupt name must be a single Id token.
                    ID22 = (Antlr.Runtime.IToken)Match(input, Id, Follow._Id_in_interruptStmt12292);
                    stream_ID.Add(ID22);

                    // Src\\Krl2.g:1347:2: ( addition )?
                    int alt6 = 2;
                    try
                    {
                        int LA6_0 = input.LA(1);
                        // The expression is tried only when the next token can start an addition:
                        // a sign, Not, NrSign, an Id, a literal, or one of the token types 31, 34
                        // or 36. The literal check is a range, so it relies on the literal token
                        // types being numbered contiguously from LiteralBin to LiteralString. For
                        // any other token, such as Newline, the expression is skipped.
                        if (((LA6_0 == Plus || LA6_0 == Minus || LA6_0 == Not || LA6_0 == NrSign || LA6_0 == Id || (LA6_0 >= LiteralBin && LA6_0 <= LiteralString) || LA6_0 == 31 || LA6_0 == 34 || LA6_0 == 36)))
                        {
                            alt6 = 1;
                        }
                    }
                    finally
                    {
                    }
                    switch (alt6)
                    {
                        case 1:
                        // Src\\Krl2.g:1348:3: addition
                        {
                            // The follow set pushed here lets recovery inside addition stop at the
                            // Newline that ends the statement.
                            PushFollow(Follow._addition_in_interruptStmt12294);
                            addition23 = addition();
                            state._fsp--;

                            stream_addition.Add(addition23.Tree);

                        }
                        break;

                    }

                    // Every interrupt statement must end with Newline, whether or not an
                    // expression came before it.
                    NEWLINE24 = (Antlr.Runtime.IToken)Match(input, Newline, Follow._Newline_in_interruptStmt12297);
                    stream_NEWLINE.Add(NEWLINE24);


                    // AST REWRITE
                    // elements:          addition, INTERRUPT, ID, NEWLINE
                    // token labels: 
                    // rule labels:       retval
                    // token list labels: 
                    // rule list labels: 
                    // wildcard labels: 
                    retval.Tree = root_0;
                    RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);

                    root_0 = (object)adaptor.Nil();
                    // 1352:2: -> ^( INTERRUPT ID ( addition )? NEWLINE )
                    {
                        // Src\\Krl2.g:1353:4: ^( INTERRUPT ID ( addition )? NEWLINE )
                        {
                            object root_1 = (object)adaptor.Nil();
                            // The Interrupt token becomes the root of the subtree.
                            root_1 = (object)adaptor.BecomeRoot(stream_INTERRUPT.NextNode(), root_1);

                            // The name is always the first child, and the expression, when
                            // present, is always the second.
                            adaptor.AddChild(root_1, stream_ID.NextNode());
                            // Src\\Krl2.g:1354:4: ( addition )?
                            if (stream_addition.HasNext)
                            {
                                // When the expression is absent, Newline moves up to become the
                                // second child.
                                adaptor.AddChild(root_1, stream_addition.NextTree());

                            }
                            stream_addition.Reset();
                            adaptor.AddChild(root_1, stream_NEWLINE.NextNode());

                            adaptor.AddChild(root_0, root_1);
                        }

                    }

                    retval.Tree = root_0; retval.Tree = root_0;
                }

                // The stop token is the Newline, so the recorded range covers the whole line.
                retval.Stop = input.LT(-1);

                retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                adaptor.SetTokenBoundaries(retval.Tree, (Antlr.Runtime.IToken)retval.Start, (Antlr.Runtime.IToken)retval.Stop);
            }
            catch (RecognitionException re)
            {
                ReportError(re);
                Recover(input, re);
                // After an error, the partial subtree is replaced by an error node that spans from
                // the Interrupt token to the last token consumed.
                retval.Tree = (object)adaptor.ErrorNode(input, (Antlr.Runtime.IToken)retval.Start, input.LT(-1), re);
            }
            finally
            {
            }
            return retval;

        }

        /// <summary>
        /// Parses Brake followed by an optional Id into Brake(Id?). Unlike the other statements
        /// here, no Newline is matched, so whatever follows stays in the input for the caller.
        /// </summary>
        [Antlr.Runtime.GrammarRuleAttribute("brake")]
        public Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> brake()
        {
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> retval = new Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>();
            retval.Start = input.LT(1);

            object root_0 = null;

            Antlr.Runtime.IToken BRAKE25 = null;
            Antlr.Runtime.IToken ID26 = null;

            Antlr.Runtime.Tree.RewriteRuleTokenStream stream_ID = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token Id");
            Antlr.Runtime.Tree.RewriteRuleTokenStream stream_BRAKE = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token Brake");
            try
            {
                // Src\\Krl2.g:1358:2: ( BRAKE ( ID )? -> ^( BRAKE ( ID )? ) )
                // Src\\Krl2.g:1358:4: BRAKE ( ID )?
                {
                    // The Brake token is kept and becomes the root of the subtree.
                    BRAKE25 = (Antlr.Runtime.IToken)Match(input, Brake, Follow._Brake_in_brake12323);
                    stream_BRAKE.Add(BRAKE25);

                    // Src\\Krl2.g:1358:10: ( ID )?
                    int alt7 = 2;
                    try
                    {
                        int LA7_0 = input.LA(1);
                        // Any Id directly after Brake is taken as its argument. One token of
                        // lookahead decides this, with no further check.
                        if ((LA7_0 == Id))
                        {
                            alt7 = 1;
                        }
                    }
                    finally
                    {
                    }
                    switch (alt7)
                    {
                        case 1:
                        // Src\\Krl2.g:0:0: ID
                        {
                            // The Id is consumed only on this branch, so the stream is empty when
                            // no argument was given.
                            ID26 = (Antlr.Runtime.IToken)Match(input, Id, Follow._Id_in_brake12325);
                            stream_ID.Add(ID26);

                        }
                        break;

                    }

                    // AST REWRITE
                    // elements:          BRAKE, ID
                    // token labels: 
                    // rule labels:       retval
                    // token list labels: 
                    // rule list labels: 
                    // wildcard labels: 
                    retval.Tree = root_0;
                    RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);

                    root_0 = (object)adaptor.Nil();
                    // 1359:2: -> ^( BRAKE ( ID )? )
                    {
                        // Src\\Krl2.g:1360:3: ^( BRAKE ( ID )? )
                        {
                            object root_1 = (object)adaptor.Nil();
                            // Without an argument the result is a Brake node with no children.
                            root_1 = (object)adaptor.BecomeRoot(stream_BRAKE.NextNode(), root_1);

                            // Src\\Krl2.g:1361:4: ( ID )?
                            if (stream_ID.HasNext)
                            {
                                // When an Id was matched, it becomes the only child of the Brake
                                // node.
                                adaptor.AddChild(root_1, stream_ID.NextNode());

                            }
                            stream_ID.Reset();

                            adaptor.AddChild(root_0, root_1);
                        }

                    }

                    retval.Tree = root_0; retval.Tree = root_0;
                }

                // The stop token is either the Id or the Brake token itself, depending on whether
                // an argument was present.
                retval.Stop = input.LT(-1);

                retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                adaptor.SetTokenBoundaries(retval.Tree, (Antlr.Runtime.IToken)retval.Start, (Antlr.Runtime.IToken)retval.Stop);
            }
            catch (RecognitionException re)
            {
                // Errors are handled in the same way as in the other rules: the error is reported,
                // recovery skips to a following token, and an error node is returned.
                ReportError(re);
                Recover(input, re);
                retval.Tree = (object)adaptor.ErrorNode(input, (Antlr.Runtime.IToken)retval.Start, input.LT(-1), re);
            }
            finally
            {
            }
            // The caller receives the Brake subtree, or an error node if matching failed.
            return retval;
        }
    }

}
