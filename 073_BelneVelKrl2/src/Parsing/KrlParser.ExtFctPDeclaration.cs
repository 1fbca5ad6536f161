/*
 * Parses an external function declaration and builds an AST for it. The declaration is a keyword
 * token, a type, an optional path, a name, a bracketed comma-separated parameter list and a
 * Newline. extFctPDeclaration drives the whole line and calls extFctpParameter once for each
 * parameter. Each parameter rule predicts its form by looking a fixed number of tokens ahead, then
 * matches the tokens and rewrites them into an ExtParameterDefinition node. paramElemExt handles a
 * parameter form where the name is optional and follows a Colon. Every rule first queues what it
 * matches in rewrite streams, then drains those streams in output order, and on a
 * RecognitionException it returns an error node instead of throwing.
 */
namespace BelneVel.Krl2.Parsing
{
using System;
using System.Collections.Generic;
using Antlr.Runtime;
using Stack = System.Collections.Generic.Stack<object>;
using IList = System.Collections.IList;
using ArrayList = System.Collections.ArrayList;
using Antlr.Runtime.Tree;
using DFA = Antlr.Runtime.DFA;

public partial class KrlParser : Parser
{
    /// <summary>
    /// Returns a scope whose Tree is ^(ExtfctP type path? name parameter* Newline), with the
    /// brackets and commas consumed but left out. Example: ExtfctP, a type, Id, BracketLeft, two
    /// parameters separated by Comma, BracketRight and Newline give an ExtfctP root with five
    /// children: the type, Id, both parameter trees and Newline.
    /// </summary>
    [GrammarRule("extFctPDeclaration")]
    public AstParserRuleReturnScope<object, IToken> extFctPDeclaration()
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        // Start is taken before anything is consumed, so the tree's token span and any error node
        // begin at the first token of the declaration.
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken ExtfctP1 = null;
        IToken BracketLeft4 = null;
        IToken Comma6 = null;
        IToken BracketRight8 = null;
        IToken Newline9 = null;
        IToken name = null;
        AstParserRuleReturnScope<object, IToken> dataTypeOrArray2 = null;

        AstParserRuleReturnScope<object, IToken> path3 = null;

        AstParserRuleReturnScope<object, IToken> inout = null;

        AstParserRuleReturnScope<object, IToken> extFctpParameter7 = null;

        // Each matched token or subtree is queued in the stream for its element, and the rewrite
        // block below drains these streams in output order, so every Add must happen before that
        // block runs.
        RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor, "token Comma");
        RewriteRuleTokenStream stream_BracketLeft = new RewriteRuleTokenStream(adaptor, "token BracketLeft");
        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor, "token Id");
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor, "token Newline");
        RewriteRuleTokenStream stream_ExtfctP = new RewriteRuleTokenStream(adaptor, "token ExtfctP");
        RewriteRuleTokenStream stream_BracketRight = new RewriteRuleTokenStream(adaptor, "token BracketRight");
        RewriteRuleSubtreeStream stream_extFctpParameter = new RewriteRuleSubtreeStream(adaptor, "rule extFctpParameter");
        RewriteRuleSubtreeStream stream_path = new RewriteRuleSubtreeStream(adaptor, "rule path");
        RewriteRuleSubtreeStream stream_dataTypeOrArray = new RewriteRuleSubtreeStream(adaptor, "rule dataTypeOrArray");
        try
        {
            // KrlParser.g:536:6: ^( ExtfctP dataTypeOrArray ( path )? name= Id BracketLeft (inout= extFctpParameter )? ( Comma extFctpParameter )* BracketRight Newline )
            {
            // Match consumes the current token when its type is ExtfctP; the Follow set names the
            // tokens allowed next and is used when recovering from a mismatch.
            ExtfctP1=(IToken)Match(input,ExtfctP,Follow._ExtfctP_in_extFctPDeclaration5687);
            stream_ExtfctP.Add(ExtfctP1);


            // PushFollow and PopFollow bracket the nested call so that the follow sets of this
            // calling context are available to the called rule's error recovery.
            PushFollow(Follow._dataTypeOrArray_in_extFctPDeclaration5689);
            dataTypeOrArray2 = dataTypeOrArray();
            PopFollow();

            // The subtree is queued, not the scope; if dataTypeOrArray recovered from an error,
            // its error node is queued the same way.
            stream_dataTypeOrArray.Add(dataTypeOrArray2.Tree);

            // KrlParser.g:537:36: ( path )?
            int alt32 = 2;
            // The path is taken only when the next token is Div; any other token skips straight to
            // the name.
            if ( input.LA(1) == Div )
            {
                alt32 = 1;
            }
            switch (alt32)
            {
                case 1 :
                    // KrlParser.g:0:0: path
                    {
                        PushFollow(Follow._path_in_extFctPDeclaration5691);
                        path3 = path();
                        PopFollow();

                        stream_path.Add(path3.Tree);

                    }
                    break;

            }

            // The Id is labelled name but is queued in stream_Id, which is where the rewrite reads
            // it from.
            name=(IToken)Match(input,Id,Follow._Id_in_extFctPDeclaration5694);
            stream_Id.Add(name);

            BracketLeft4=(IToken)Match(input,BracketLeft,Follow._BracketLeft_in_extFctPDeclaration5696);
            stream_BracketLeft.Add(BracketLeft4);

            // KrlParser.g:537:64: (inout= extFctpParameter )?
            int alt33 = 2;
            int LA33_0 = input.LA(1);
            // A first parameter is parsed only when the next token can start a parameter type:
            // token type 33, Char, Id, Int, InternalStrucs or Real, the same set extFctpParameter
            // accepts. On BracketRight the list is empty.
            if ( LA33_0 == 33 || LA33_0 == Char || LA33_0 == Id || LA33_0 == Int || LA33_0 == InternalStrucs || LA33_0 == Real )
            {
                alt33 = 1;
            }
            switch (alt33)
            {
                case 1 :
                    // KrlParser.g:0:0: inout= extFctpParameter
                    {
                        PushFollow(Follow._extFctpParameter_in_extFctPDeclaration5698);
                        inout = extFctpParameter();
                        PopFollow();

                        // The first parameter and every later one share stream_extFctpParameter,
                        // so the rewrite emits them in source order.
                        stream_extFctpParameter.Add(inout.Tree);

                    }
                    break;

            }

            // KrlParser.g:537:89: ( Comma extFctpParameter )*
            while (true)
            {
                // Each pass looks one token ahead: a Comma means another parameter follows, and
                // any other token ends the loop before BracketRight is matched.
                int alt34 = 2;
                int LA34_0 = input.LA(1);

                if ( (LA34_0 == Comma) )
                {
                    alt34 = 1;
                }

                if ( alt34 != 1 )
                {
                    break;
                }

                // KrlParser.g:537:90: Comma extFctpParameter
                Comma6=(IToken)Match(input,Comma,Follow._Comma_in_extFctPDeclaration5702);
                stream_Comma.Add(Comma6);

                PushFollow(Follow._extFctpParameter_in_extFctPDeclaration5704);
                extFctpParameter7 = extFctpParameter();
                PopFollow();

                stream_extFctpParameter.Add(extFctpParameter7.Tree);
            }

            // The closing bracket and the Newline are both required, but only the Newline is kept
            // in the tree, as its last child.
            BracketRight8=(IToken)Match(input,BracketRight,Follow._BracketRight_in_extFctPDeclaration5708);
            stream_BracketRight.Add(BracketRight8);

            Newline9=(IToken)Match(input,Newline,Follow._Newline_in_extFctPDeclaration5710);
            stream_Newline.Add(Newline9);



            // AST REWRITE
            // elements:          ExtfctP, dataTypeOrArray, path, Id, extFctpParameter, Newline
            // rule labels:       retval
            retval.Tree = root_0;
            RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            // The rewrite starts from a fresh nil root and adds children in a fixed order: type,
            // path, name, parameters, Newline.
            root_0 = (object)adaptor.Nil();
            // 539:6: -> ^( ExtfctP dataTypeOrArray ( path )? Id ( extFctpParameter )* Newline )
            {
                object root_1 = (object)adaptor.Nil();
                // BecomeRoot makes the queued ExtfctP token node the parent of every child added
                // below.
                root_1 = (object)adaptor.BecomeRoot(stream_ExtfctP.NextNode(), root_1);

                adaptor.AddChild(root_1, stream_dataTypeOrArray.NextTree());
                // KrlParser.g:542:12: ( path )?
                if ( stream_path.HasNext )
                {
                    // The path child is added only if the optional path was matched, because
                    // otherwise stream_path is empty.
                    adaptor.AddChild(root_1, stream_path.NextTree());

                }
                // Reset rewinds the stream's cursor after the optional element is read.
                stream_path.Reset();
                adaptor.AddChild(root_1, stream_Id.NextNode());
                // The loop drains every queued parameter tree; with no parameters, nothing is
                // added between the name and the Newline.
                while ( stream_extFctpParameter.HasNext )
                {
                    adaptor.AddChild(root_1, stream_extFctpParameter.NextTree());

                }
                stream_extFctpParameter.Reset();
                adaptor.AddChild(root_1, stream_Newline.NextNode());

                // root_1 becomes the only child of the nil root_0.
                adaptor.AddChild(root_0, root_1);
            }

            retval.Tree = root_0;
            }

            // Stop is LT(-1), the last token consumed, so Start and Stop bound the declaration
            // including its Newline.
            retval.Stop = input.LT(-1);

            // RulePostProcessing turns a nil root with a single child into that child, so the
            // returned tree is the ExtfctP subtree itself.
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            // Recording token boundaries lets later stages map the node back to its source token
            // range.
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }

        catch (RecognitionException re)
        {
            // When a Match or a nested step raises a RecognitionException, the error is reported
            // and Recover skips tokens until one that can follow. The rule then returns an error
            // node spanning from Start to the last consumed token instead of passing the exception
            // on.
            ReportError(re);
            Recover(input,re);
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

        }

        return retval;
    }

    /// <summary>
    /// Returns ^(ExtParameterDefinition type name inout) for the plain form, or
    /// ^(ExtParameterDefinition type arrayConst name inout?) for the array form. The form is chosen
    /// from three tokens of lookahead before anything is consumed.
    /// </summary>
    [GrammarRule("extFctpParameter")]
    public AstParserRuleReturnScope<object, IToken> extFctpParameter()
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken name = null;
        IToken inout = null;
        IToken Colon10 = null;
        IToken Colon15 = null;
        AstParserRuleReturnScope<object, IToken> dataType11 = null;

        AstParserRuleReturnScope<object, IToken> dataType13 = null;

        AstParserRuleReturnScope<object, IToken> arrayConst14 = null;


        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor, "token Id");
        RewriteRuleTokenStream stream_Colon = new RewriteRuleTokenStream(adaptor, "token Colon");
        RewriteRuleSubtreeStream stream_arrayConst = new RewriteRuleSubtreeStream(adaptor, "rule arrayConst");
        RewriteRuleSubtreeStream stream_dataType = new RewriteRuleSubtreeStream(adaptor, "rule dataType");
        try
        {
            // ( dataType name= Id Colon inout= Id -> ^( ExtParameterDefinition dataType $name $inout) | dataType name= Id arrayConst ( Colon inout= Id )? -> ^( ExtParameterDefinition dataType arrayConst $name $inout) )
            int alt36 = 2;
            int LA36_0 = input.LA(1);
            // failState is assigned on every path that gets past the switch, because the default
            // case throws.
            int failState;

            // The first token must start a type. failState records which of the six types was
            // seen, so a later prediction failure reports the state reached; any other first token
            // fails at once.
            switch (LA36_0)
            {
                case 33:
                    failState = 1;
                    break;
                case Int:
                    failState = 2;
                    break;
                case Real:
                    failState = 3;
                    break;
                case Char:
                    failState = 4;
                    break;
                case Id:
                    failState = 5;
                    break;
                case InternalStrucs:
                    failState = 6;
                    break;
                default:
                    throw new NoViableAltException("", 56, 0, input);
            }

            // The prediction treats the type as a single token, so the parameter name is expected
            // at LA(2).
            if ( input.LA(2) != Id )
            {
                throw new NoViableAltException("", 56, failState, input);
            }

            // The third token selects the form. Example: Int, Id, Colon predicts alternative 1;
            // Int, Id, BracketSquareLeft predicts alternative 2; Int, Id, Comma fails with state
            // 7.
            int LA36_7 = input.LA(3);

            if ( (LA36_7 == Colon) )
            {
                alt36 = 1;
            }
            else if ( (LA36_7 == BracketSquareLeft) )
            {
                alt36 = 2;
            }
            else
            {
                throw new NoViableAltException("", 56, 7, input);
            }
            switch (alt36)
            {
                case 1 :
                    // KrlParser.g:915:6: dataType name= Id Colon inout= Id
                    {
                        // The plain form needs a Colon and a second Id after the name. Both Id
                        // tokens go into stream_Id, but the rewrite reads them through the
                        // separate name and inout streams.
                        PushFollow(Follow._dataType_in_extFctpParameter5750);
                        dataType11 = dataType();
                        PopFollow();

                        stream_dataType.Add(dataType11.Tree);
                        name=(IToken)Match(input,Id,Follow._Id_in_extFctpParameter5754);
                        stream_Id.Add(name);

                        Colon10=(IToken)Match(input,Colon,Follow._Colon_in_extFctpParameter5756);
                        stream_Colon.Add(Colon10);

                        inout=(IToken)Match(input,Id,Follow._Id_in_extFctpParameter5760);
                        stream_Id.Add(inout);



                        // AST REWRITE
                        // elements:          inout, name, dataType
                        // token labels:      inout, name
                        // rule labels:       retval
                        retval.Tree = root_0;
                        // Each label stream holds just its one token, so NextNode emits name and
                        // inout in the order the rewrite lists them, independent of stream_Id.
                        RewriteRuleTokenStream stream_inout = new RewriteRuleTokenStream(adaptor, "token inout", inout);
                        RewriteRuleTokenStream stream_name = new RewriteRuleTokenStream(adaptor, "token name", name);
                        RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                        root_0 = (object)adaptor.Nil();
                        // 917:6: -> ^( ExtParameterDefinition dataType $name $inout)
                        {
                            object root_1 = (object)adaptor.Nil();
                            // The root is a new ExtParameterDefinition node created here rather
                            // than a source token; under it come type, name and inout in that
                            // order.
                            root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(ExtParameterDefinition, "ExtParameterDefinition"), root_1);

                            adaptor.AddChild(root_1, stream_dataType.NextTree());
                            adaptor.AddChild(root_1, stream_name.NextNode());
                            adaptor.AddChild(root_1, stream_inout.NextNode());

                            adaptor.AddChild(root_0, root_1);
                        }

                        retval.Tree = root_0;
                    }
                    break;
                case 2 :
                    // KrlParser.g:922:6: dataType name= Id arrayConst ( Colon inout= Id )?
                    {
                        PushFollow(Follow._dataType_in_extFctpParameter5785);
                        dataType13 = dataType();
                        PopFollow();

                        stream_dataType.Add(dataType13.Tree);
                        name=(IToken)Match(input,Id,Follow._Id_in_extFctpParameter5789);
                        stream_Id.Add(name);

                        // In the array form, arrayConst follows the name directly and the Colon
                        // with inout is optional.
                        PushFollow(Follow._arrayConst_in_extFctpParameter5791);
                        arrayConst14 = arrayConst();
                        PopFollow();

                        stream_arrayConst.Add(arrayConst14.Tree);
                        // KrlParser.g:922:31: ( Colon inout= Id )?
                        int alt35 = 2;
                        // The Colon part is taken only if Colon is next; otherwise inout stays
                        // null.
                        if ( input.LA(1) == Colon )
                        {
                            alt35 = 1;
                        }
                        switch (alt35)
                        {
                            case 1 :
                                // KrlParser.g:922:32: Colon inout= Id
                                {
                                    Colon15=(IToken)Match(input,Colon,Follow._Colon_in_extFctpParameter5794);
                                    stream_Colon.Add(Colon15);

                                    inout=(IToken)Match(input,Id,Follow._Id_in_extFctpParameter5798);
                                    stream_Id.Add(inout);


                                }
                                break;

                        }



                        // AST REWRITE
                        // elements:          inout, dataType, arrayConst, name
                        // token labels:      inout, name
                        // rule labels:       retval
                        retval.Tree = root_0;
                        // When inout is null this stream holds nothing, so HasNext below is false
                        // and the node gets three children: type, arrayConst and name.
                        RewriteRuleTokenStream stream_inout = new RewriteRuleTokenStream(adaptor, "token inout", inout);
                        RewriteRuleTokenStream stream_name = new RewriteRuleTokenStream(adaptor, "token name", name);
                        RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                        root_0 = (object)adaptor.Nil();
                        // 924:6: -> ^( ExtParameterDefinition dataType arrayConst $name $inout)
                        {
                            object root_1 = (object)adaptor.Nil();
                            root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(ExtParameterDefinition, "ExtParameterDefinition"), root_1);

                            adaptor.AddChild(root_1, stream_dataType.NextTree());
                            // The tree places arrayConst before the name, the reverse of their
                            // order in the source.
                            adaptor.AddChild(root_1, stream_arrayConst.NextTree());
                            adaptor.AddChild(root_1, stream_name.NextNode());
                            if ( stream_inout.HasNext )
                            {
                                adaptor.AddChild(root_1, stream_inout.NextNode());
                            }

                            adaptor.AddChild(root_0, root_1);
                        }

                        retval.Tree = root_0;
                    }
                    break;

            }
            retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }

        catch (RecognitionException re)
        {
            // A failed prediction or Match is handled as in extFctPDeclaration and yields an error
            // node covering the tokens from Start to the last one consumed.
            ReportError(re);
            Recover(input,re);
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

        }

        return retval;
    }
    // $ANTLR end "extFctpParameter"
    // $ANTLR start "paramElemExt"
    // KrlParser.g:942:1: paramElemExt : ( dataType Colon name= Id -> ^( ExtParameterDefinition dataType $name) | dataType arrayConst ( Colon name= Id )? -> ^( ExtParameterDefinition dataType arrayConst ( $name)? ) );
    [GrammarRule("paramElemExt")]
    private AstParserRuleReturnScope<object, IToken> paramElemExt()
    {
        // Unlike extFctpParameter, this rule has no name directly after the type; the name is
        // optional and follows a Colon, so two tokens of lookahead are enough to choose the form.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken name = null;
        IToken Colon17 = null;
        IToken Colon19 = null;
        AstParserRuleReturnScope<object, IToken> dataType16 = null;

        AstParserRuleReturnScope<object, IToken> dataType18 = null;

        AstParserRuleReturnScope<object, IToken> arrayConst20 = null;


        RewriteRuleTokenStream stream_Colon = new RewriteRuleTokenStream(adaptor,"token Colon");
        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
        RewriteRuleSubtreeStream stream_arrayConst = new RewriteRuleSubtreeStream(adaptor,"rule arrayConst");
        RewriteRuleSubtreeStream stream_dataType = new RewriteRuleSubtreeStream(adaptor,"rule dataType");
        try
        {
            // KrlParser.g:945:6: ( dataType Colon name= Id -> ^( ExtParameterDefinition dataType $name) | dataType arrayConst ( Colon name= Id )? -> ^( ExtParameterDefinition dataType arrayConst ( $name)? ) )
            int alt38 = 2;
            int LA38_0 = input.LA(1);
            int failState;

            // The first token must be one of the same six type starts, and the second token alone
            // picks the form.
            switch (LA38_0)
            {
                case 33:
                    failState = 1;
                    break;
                case Int:
                    failState = 2;
                    break;
                case Real:
                    failState = 3;
                    break;
                case Char:
                    failState = 4;
                    break;
                case Id:
                    failState = 5;
                    break;
                case InternalStrucs:
                    failState = 6;
                    break;
                default:
                    throw new NoViableAltException("", 58, 0, input);
            }

            // Example: Real, Colon picks alternative 1; Real, BracketSquareLeft picks alternative
            // 2; Real, Id fails with Real's failState, 3.
            int LA38_1 = input.LA(2);
            if ( (LA38_1 == Colon) )
            {
                alt38 = 1;
            }
            else if ( (LA38_1 == BracketSquareLeft) )
            {
                alt38 = 2;
            }
            else
            {
                throw new NoViableAltException("", 58, failState, input);
            }
            switch (alt38)
            {
                case 1 :
                    // KrlParser.g:956:6: dataType Colon name= Id
                    {
                        PushFollow(Follow._dataType_in_paramElemExt5836);
                        dataType16 = dataType();
                        PopFollow();

                        stream_dataType.Add(dataType16.Tree);
                        // The plain form needs a Colon followed by the Id, which is the only token
                        // in stream_Id and is read from there by the rewrite.
                        Colon17=(IToken)Match(input,Colon,Follow._Colon_in_paramElemExt5838);
                        stream_Colon.Add(Colon17);

                        name=(IToken)Match(input,Id,Follow._Id_in_paramElemExt5840);
                        stream_Id.Add(name);



                        // AST REWRITE
                        // elements:          Id, dataType
                        // rule labels:       retval
                        retval.Tree = root_0;
                        RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                        root_0 = (object)adaptor.Nil();
                        // 957:6: -> ^( ExtParameterDefinition dataType Id)
                        {
                            object root_1 = (object)adaptor.Nil();
                            root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(ExtParameterDefinition, "ExtParameterDefinition"), root_1);

                            adaptor.AddChild(root_1, stream_dataType.NextTree());
                            adaptor.AddChild(root_1, stream_Id.NextNode());

                            adaptor.AddChild(root_0, root_1);
                        }

                        retval.Tree = root_0;
                    }
                    break;
                case 2 :
                    // KrlParser.g:961:6: dataType arrayConst ( Colon name= Id )?
                    {
                        PushFollow(Follow._dataType_in_paramElemExt5860);
                        dataType18 = dataType();
                        PopFollow();

                        stream_dataType.Add(dataType18.Tree);
                        PushFollow(Follow._arrayConst_in_paramElemExt5862);
                        arrayConst20 = arrayConst();
                        PopFollow();

                        stream_arrayConst.Add(arrayConst20.Tree);
                        // KrlParser.g:961:26: ( Colon name= Id )?
                        int alt37 = 2;
                        int LA37_0 = input.LA(1);
                        // Without a Colon, the array form ends after arrayConst and stream_Id
                        // stays empty.
                        if ( (LA37_0 == Colon) )
                        {
                            alt37 = 1;
                        }
                        switch (alt37)
                        {
                            case 1 :
                                // KrlParser.g:961:27: Colon name= Id
                                {
                                    Colon19=(IToken)Match(input,Colon,Follow._Colon_in_paramElemExt5865);
                                    stream_Colon.Add(Colon19);

                                    name=(IToken)Match(input,Id,Follow._Id_in_paramElemExt5867);
                                    stream_Id.Add(name);


                                }
                                break;

                        }



                        // AST REWRITE
                        // elements:          Id, dataType, arrayConst
                        // rule labels:       retval
                        retval.Tree = root_0;
                        RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                        root_0 = (object)adaptor.Nil();
                        // 962:6: -> ^( ExtParameterDefinition dataType arrayConst ( Id )? )
                        {
                            object root_1 = (object)adaptor.Nil();
                            root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(ExtParameterDefinition, "ExtParameterDefinition"), root_1);

                            adaptor.AddChild(root_1, stream_dataType.NextTree());
                            adaptor.AddChild(root_1, stream_arrayConst.NextTree());
                            // KrlParser.g:962:45: ( Id )?
                            if ( stream_Id.HasNext )
                            {
                                // The name child is added only if the optional Colon part matched,
                                // giving either two or three children under
                                // ExtParameterDefinition.
                                adaptor.AddChild(root_1, stream_Id.NextNode());

                            }
                            // Reset rewinds stream_Id after the optional element, as is done for
                            // optional elements in the other rules.
                            stream_Id.Reset();

                            adaptor.AddChild(root_0, root_1);
                        }

                        retval.Tree = root_0;
                    }
                    break;

            }
            // Stop is either the name Id or, when the array form has no Colon, the last token of
            // arrayConst.
            retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }

        catch (RecognitionException re)
        {
            // Errors are handled as in the other rules: the error is reported, input is
            // resynchronized, and an error node is returned instead of throwing to the caller.
            ReportError(re);
            Recover(input,re);
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

        }

        return retval;
    }
}
}
