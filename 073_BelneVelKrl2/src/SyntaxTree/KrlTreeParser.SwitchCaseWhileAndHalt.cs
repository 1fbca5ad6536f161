using System;
using Antlr.Runtime;

using Antlr.Runtime.Tree;

namespace BelneVel.Krl2.SyntaxTree {
    [System.CodeDom.Compiler.GeneratedCode("ANTLR", "3.4")]
    [System.CLSCompliant(false)]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	public partial class KrlTreeParser : Parser {
        public const int AsyCancel = 24;
        public const int AsyStop = 27;
        public const int Bool = 46;
        public const int Brake = 53;
        public const int BrakeF = 54;
        public const int Case = 64;
        public const int Cast_From = 65;
        public const int Channel = 68;
        public const int Char = 70;
        public const int Circ = 71;
        public const int Colon = 74;
        public const int Comma = 75;
        public const int Confirm = 78;
        public const int ConstVelStart = 81;
        public const int Cread = 87;
        public const int Cwrite = 88;
        public const int EndWhile = 120;
        public const int Enddat = 121;
        public const int Ext = 136;
        public const int ExtP = 137;
        public const int Extfct = 139;
        public const int ExtfctP = 140;
        public const int For = 154;
        public const int GeometricExpression = 160;
        public const int Global = 161;
        public const int Goto = 162;
        public const int Halt = 165;
        public const int Id = 169;
        public const int Int = 177;
        public const int Interrupt = 179;
        public const int Lin = 186;
        public const int LinRel = 187;
        public const int LiteralString = 194;
        public const int Ptp = 231;
        public const int Ptp_Spline = 233;
        public const int Pulse = 235;
        public const int Real = 239;
        public const int Repeat = 240;
        public const int Resume = 242;
        public const int Return = 243;
        public const int SCirc = 247;
        public const int SPtpRel = 254;
        public const int Start = 266;
        public const int Statements = 267;
        public const int Stop = 268;
        public const int Switch = 275;
        public const int Swrite = 276;
        public const int TimeBlockEnd = 280;
        public const int TimeBlockStart = 282;
        public const int While = 301;
        public const int WhileLoop = 302;
        private ITreeAdaptor adaptor;

        [GrammarRule("switchCaseStmt")]
        private AstParserRuleReturnScope<object, IToken> switchCaseStmt() {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);

            object root_0 = null;

            IToken case1 = default(IToken);
            IToken literalString1 = default(IToken);
            IToken id1 = default(IToken);
            IToken comma1 = default(IToken);
            IToken literalString2 = default(IToken);
            IToken id2 = default(IToken);
            AstParserRuleReturnScope<object, IToken> litEnum1 = default(AstParserRuleReturnScope<object, IToken>);
            AstParserRuleReturnScope<object, IToken> naturalNumber1 = default(AstParserRuleReturnScope<object, IToken>);
            AstParserRuleReturnScope<object, IToken> litEnum2 = default(AstParserRuleReturnScope<object, IToken>);
            AstParserRuleReturnScope<object, IToken> naturalNumber2 = default(AstParserRuleReturnScope<object, IToken>);
            AstParserRuleReturnScope<object, IToken> newline1 = default(AstParserRuleReturnScope<object, IToken>);
            AstParserRuleReturnScope<object, IToken> programStmt1 = default(AstParserRuleReturnScope<object, IToken>);

            RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor, "token Comma");
            RewriteRuleTokenStream stream_LiteralString = new RewriteRuleTokenStream(adaptor, "token LiteralString");
            RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor, "token Id");
            RewriteRuleTokenStream stream_Case = new RewriteRuleTokenStream(adaptor, "token Case");
            RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor, "rule newline");
            RewriteRuleSubtreeStream stream_programStmt = new RewriteRuleSubtreeStream(adaptor, "rule programStmt");
            RewriteRuleSubtreeStream stream_litEnum = new RewriteRuleSubtreeStream(adaptor, "rule litEnum");
            RewriteRuleSubtreeStream stream_naturalNumber = new RewriteRuleSubtreeStream(adaptor, "rule naturalNumber");
            try {
                {
                    case1 = (IToken)Match(input, Case, Follow._Case_in_switchCaseStmt8639);
                    stream_Case.Add(case1);

                    int alt6 = 4;
                    try {
                        switch (input.LA(1)) {
                            case 212:
                                {
                                    alt6 = 1;
                                }
                                break;
                            case 192:
                            case 201:
                            case 225:
                                {
                                    alt6 = 2;
                                }
                                break;
                            case LiteralString:
                                {
                                    alt6 = 3;
                                }
                                break;
                            case Id:
                                {
                                    alt6 = 4;
                                }
                                break;
                            default:
                                NoViableAltException nvae =
                                    new NoViableAltException("", 120, 0, input);

                                throw nvae;
                        }
                    } finally {
                    }
                    switch (alt6) {
                        case 1:
                            {
                                PushFollow(Follow._litEnum_in_switchCaseStmt8643);
                                litEnum1 = litEnum();
                                PopFollow();

                                stream_litEnum.Add(litEnum1.Tree);
                            }
                            break;
                        case 2:
                            {
                                PushFollow(Follow._naturalNumber_in_switchCaseStmt8647);
                                naturalNumber1 = naturalNumber();
                                PopFollow();

                                stream_naturalNumber.Add(naturalNumber1.Tree);
                            }
                            break;
                        case 3:
                            {
                                literalString1 = (IToken)Match(input, LiteralString, Follow._LiteralString_in_switchCaseStmt8651);
                                stream_LiteralString.Add(literalString1);

                            }
                            break;
                        case 4:
                            {
                                id1 = (IToken)Match(input, Id, Follow._Id_in_switchCaseStmt8655);
                                stream_Id.Add(id1);

                            }
                            break;

                    }

                    try {
                        while (true) {
                            int alt7 = 2;
                            try {
                                int LA7_1 = input.LA(1);

                                if ((LA7_1 == Comma)) {
                                    alt7 = 1;
                                }


                            } finally {
                            }
                            if (alt7 != 1)
                                break;

                            {
                                comma1 = (IToken)Match(input, Comma, Follow._Comma_in_switchCaseStmt8659);
                                stream_Comma.Add(comma1);

                                int alt9 = 4;
                                try {
                                    switch (input.LA(1)) {
                                        case 212:
                                            {
                                                alt9 = 1;
                                            }
                                            break;
                                        case 192:
                                        case 201:
                                        case 225:
                                            {
                                                alt9 = 2;
                                            }
                                            break;
                                        case LiteralString:
                                            {
                                                alt9 = 3;
                                            }
                                            break;
                                        case Id:
                                            {
                                                alt9 = 4;
                                            }
                                            break;
                                        default:
                                            NoViableAltException nvae =
                                                new NoViableAltException("", 121, 0, input);

                                            throw nvae;
                                    }

                                } finally {
                                }
                                switch (alt9) {
                                    case 1:
                                        {
                                            PushFollow(Follow._litEnum_in_switchCaseStmt8662);
                                            litEnum2 = litEnum();
                                            PopFollow();

                                            stream_litEnum.Add(litEnum2.Tree);
                                        }
                                        break;
                                    case 2:
                                        {
                                            PushFollow(Follow._naturalNumber_in_switchCaseStmt8666);
                                            naturalNumber2 = naturalNumber();
                                            PopFollow();

                                            stream_naturalNumber.Add(naturalNumber2.Tree);
                                        }
                                        break;
                                    case 3:
                                        {
                                            literalString2 = (IToken)Match(input, LiteralString, Follow._LiteralString_in_switchCaseStmt8670);
                                            stream_LiteralString.Add(literalString2);

                                        }
                                        break;
                                    case 4:
                                        {
                                            id2 = (IToken)Match(input, Id, Follow._Id_in_switchCaseStmt8674);
                                            stream_Id.Add(id2);

                                        }
                                        break;

                                }


                            }
                        }

                    } finally {
                    }


                    PushFollow(Follow._newline_in_switchCaseStmt8680);
                    newline1 = newline();
                    PopFollow();

                    stream_newline.Add(newline1.Tree);

                    try {
                        while (true) {
                            int alt10 = 2;
                            try {

                                switch (input.LA(1)) {
                                    case 8:
                                    case 9:
                                    case AsyCancel:
                                    case 25:
                                    case 26:
                                    case AsyStop:
                                    case Bool:
                                    case Brake:
                                    case BrakeF:
                                    case Cast_From:
                                    case 66:
                                    case 67:
                                    case Channel:
                                    case Char:
                                    case Circ:
                                    case 73:
                                    case 76:
                                    case Confirm:
                                    case 79:
                                    case 80:
                                    case ConstVelStart:
                                    case 83:
                                    case 85:
                                    case Cread:
                                    case Cwrite:
                                    case 92:
                                    case 102:
                                    case 122:
                                    case 130:
                                    case Ext:
                                    case ExtP:
                                    case Extfct:
                                    case ExtfctP:
                                    case For:
                                    case Global:
                                    case Goto:
                                    case Halt:
                                    case Id:
                                    case 173:
                                    case 175:
                                    case Int:
                                    case 178:
                                    case Interrupt:
                                    case Lin:
                                    case LinRel:
                                    case 197:
                                    case 202:
                                    case 209:
                                    case 216:
                                    case Ptp:
                                    case 232:
                                    case Ptp_Spline:
                                    case Pulse:
                                    case Real:
                                    case Repeat:
                                    case Resume:
                                    case Return:
                                    case SCirc:
                                    case 248:
                                    case 249:
                                    case 250:
                                    case 251:
                                    case 252:
                                    case 253:
                                    case SPtpRel:
                                    case 256:
                                    case 261:
                                    case 265:
                                    case Stop:
                                    case 270:
                                    case Switch:
                                    case Swrite:
                                    case TimeBlockEnd:
                                    case 281:
                                    case TimeBlockStart:
                                    case 284:
                                    case 297:
                                    case While:
                                        {
                                            alt10 = 1;
                                        }
                                        break;

                                }

                            } finally {
                            }
                            if (alt10 != 1)
                                break;

                            {
                                PushFollow(Follow._programStmt_in_switchCaseStmt8689);
                                programStmt1 = programStmt();
                                PopFollow();

                                stream_programStmt.Add(programStmt1.Tree);
                            }
                        }

                    } finally {
                    }



                    // AST REWRITE
                    retval.Tree = root_0; 			 
                    RewriteRuleSubtreeStream stream_retval = 
                    new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null?retval.Tree:null);
                    root_0 = (object)adaptor.Nil();
                    {
                        {
                            object root_1 = (object)adaptor.Nil();
                            root_1 = (object)adaptor.BecomeRoot(stream_Case.NextNode(), root_1);

                            while (stream_litEnum.HasNext) {
                                adaptor.AddChild(root_1, stream_litEnum.NextTree());

                            }
                            stream_litEnum.Reset();
                            while (stream_naturalNumber.HasNext) {
                                adaptor.AddChild(root_1, stream_naturalNumber.NextTree());

                            }
                            stream_naturalNumber.Reset();
                            while (stream_LiteralString.HasNext) {
                                adaptor.AddChild(root_1, stream_LiteralString.NextNode());

                            }
                            stream_LiteralString.Reset();
                            while (stream_Id.HasNext) {
                                adaptor.AddChild(root_1, stream_Id.NextNode());

                            }
                            stream_Id.Reset();
                            adaptor.AddChild(root_1, stream_newline.NextTree());
                            while (stream_programStmt.HasNext) {
                                adaptor.AddChild(root_1, stream_programStmt.NextTree());

                            }
                            stream_programStmt.Reset();

                            adaptor.AddChild(root_0, root_1);
                        }

                    }

                    retval.Tree = root_0;					retval.Stop = input.LT(-1);


                    retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                    adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);



                }

            } 
            catch (RecognitionException re) {
                ReportError(re);
                Recover(input,re);
		retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
	
            }
            finally {
            }
            return retval;
        }

        [GrammarRule("whileStatement")]
        public AstParserRuleReturnScope<object, IToken> whileStatement() {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);

            object root_0 = null;

            IToken while1 = default(IToken);
            IToken endWhile1 = default(IToken);
            AstParserRuleReturnScope<object, IToken> whileNewline = default(AstParserRuleReturnScope<object, IToken>);
            AstParserRuleReturnScope<object, IToken> endWhileNewline = default(AstParserRuleReturnScope<object, IToken>);
            AstParserRuleReturnScope<object, IToken> expression1 = default(AstParserRuleReturnScope<object, IToken>);
            AstParserRuleReturnScope<object, IToken> programStmt1 = default(AstParserRuleReturnScope<object, IToken>);

            RewriteRuleTokenStream stream_EndWhile = new RewriteRuleTokenStream(adaptor, "token EndWhile");
            RewriteRuleTokenStream stream_While = new RewriteRuleTokenStream(adaptor, "token While");
            RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor, "rule newline");
            RewriteRuleSubtreeStream stream_expression = new RewriteRuleSubtreeStream(adaptor, "rule expression");
            RewriteRuleSubtreeStream stream_programStmt = new RewriteRuleSubtreeStream(adaptor, "rule programStmt");
            try {
                {
                    while1 = (IToken)Match(input, While, Follow._While_in_whileStatement8731);
                    stream_While.Add(while1);

                    PushFollow(Follow._expression_in_whileStatement8733);
                    expression1 = expression();
                    PopFollow();

                    stream_expression.Add(expression1.Tree);
                    PushFollow(Follow._newline_in_whileStatement8738);
                    whileNewline = newline();
                    PopFollow();

                    stream_newline.Add(whileNewline.Tree);

                    try {
                        while (true) {
                            int alt11 = 2;
                            try {

                                switch (input.LA(1)) {
                                    case 8:
                                    case 9:
                                    case AsyCancel:
                                    case 25:
                                    case 26:
                                    case AsyStop:
                                    case Bool:
                                    case Brake:
                                    case BrakeF:
                                    case Cast_From:
                                    case 66:
                                    case 67:
                                    case Channel:
                                    case Char:
                                    case Circ:
                                    case 73:
                                    case 76:
                                    case Confirm:
                                    case 79:
                                    case 80:
                                    case ConstVelStart:
                                    case 83:
                                    case 85:
                                    case Cread:
                                    case Cwrite:
                                    case 92:
                                    case 102:
                                    case 122:
                                    case 130:
                                    case Ext:
                                    case ExtP:
                                    case Extfct:
                                    case ExtfctP:
                                    case For:
                                    case Global:
                                    case Goto:
                                    case Halt:
                                    case Id:
                                    case 173:
                                    case 175:
                                    case Int:
                                    case 178:
                                    case Interrupt:
                                    case Lin:
                                    case LinRel:
                                    case 197:
                                    case 202:
                                    case 209:
                                    case 216:
                                    case Ptp:
                                    case 232:
                                    case Ptp_Spline:
                                    case Pulse:
                                    case Real:
                                    case Repeat:
                                    case Resume:
                                    case Return:
                                    case SCirc:
                                    case 248:
                                    case 249:
                                    case 250:
                                    case 251:
                                    case 252:
                                    case 253:
                                    case SPtpRel:
                                    case 256:
                                    case 261:
                                    case 265:
                                    case Stop:
                                    case 270:
                                    case Switch:
                                    case Swrite:
                                    case TimeBlockEnd:
                                    case 281:
                                    case TimeBlockStart:
                                    case 284:
                                    case 297:
                                    case While:
                                        {
                                            alt11 = 1;
                                        }
                                        break;

                                }

                            } finally {
                            }
                            if (alt11 != 1)
                                break;

                            {
                                PushFollow(Follow._programStmt_in_whileStatement8740);
                                programStmt1 = programStmt();
                                PopFollow();

                                stream_programStmt.Add(programStmt1.Tree);
                            }
                        }

                    } finally {
                    }

                    endWhile1 = (IToken)Match(input, EndWhile, Follow._EndWhile_in_whileStatement8743);
                    stream_EndWhile.Add(endWhile1);

                    PushFollow(Follow._newline_in_whileStatement8747);
                    endWhileNewline = newline();
                    PopFollow();

                    stream_newline.Add(endWhileNewline.Tree);



                    // AST REWRITE
                    retval.Tree = root_0; RewriteRuleSubtreeStream stream_whileNewline = new RewriteRuleSubtreeStream(adaptor, "rule whileNewline", whileNewline!=null?whileNewline.Tree:null);
                    RewriteRuleSubtreeStream stream_endWhileNewline = new RewriteRuleSubtreeStream(adaptor, "rule endWhileNewline", endWhileNewline!=null?endWhileNewline.Tree:null);
                    RewriteRuleSubtreeStream stream_retval = 
                    new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null?retval.Tree:null);
                    root_0 = (object)adaptor.Nil();
                    {
                        {
                            object root_1 = (object)adaptor.Nil();
                            root_1 = (object)adaptor.BecomeRoot(adaptor.Create(WhileLoop, "WhileLoop"), root_1);

                            {
                                object root_2 = (object)adaptor.Nil();
                                root_2 = (object)adaptor.BecomeRoot(stream_While.NextNode(), root_2);

                                adaptor.AddChild(root_2, stream_expression.NextTree());
                                adaptor.AddChild(root_2, stream_whileNewline.NextTree());

                                adaptor.AddChild(root_1, root_2);
                            }
                            {
                                object root_2 = (object)adaptor.Nil();
                                root_2 = (object)adaptor.BecomeRoot(adaptor.Create(Statements, "Statements"), root_2);

                                while (stream_programStmt.HasNext) {
                                    adaptor.AddChild(root_2, stream_programStmt.NextTree());

                                }
                                stream_programStmt.Reset();

                                adaptor.AddChild(root_1, root_2);
                            }
                            {
                                object root_2 = (object)adaptor.Nil();
                                root_2 = (object)adaptor.BecomeRoot(stream_EndWhile.NextNode(), root_2);

                                adaptor.AddChild(root_2, stream_endWhileNewline.NextTree());

                                adaptor.AddChild(root_1, root_2);
                            }

                            adaptor.AddChild(root_0, root_1);
                        }

                    }

                    retval.Tree = root_0;					retval.Stop = input.LT(-1);


                    retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                    adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);



                }

            } 
            catch (RecognitionException re) {
                ReportError(re);
                Recover(input,re);
		retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
	
            }
            finally {
            }
            return retval;
        }

        [GrammarRule("haltStatement")]
        public AstParserRuleReturnScope<object, IToken> haltStatement() {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);

            object root_0 = null;

            IToken halt1 = default(IToken);
            AstParserRuleReturnScope<object, IToken> newline1 = default(AstParserRuleReturnScope<object, IToken>);

            RewriteRuleTokenStream stream_Halt = new RewriteRuleTokenStream(adaptor, "token Halt");
            RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor, "rule newline");
            try {
                {
                    halt1 = (IToken)Match(input, Halt, Follow._Halt_in_haltStatement8794);
                    stream_Halt.Add(halt1);

                    PushFollow(Follow._newline_in_haltStatement8796);
                    newline1 = newline();
                    PopFollow();

                    stream_newline.Add(newline1.Tree);



                    // AST REWRITE
                    retval.Tree = root_0; RewriteRuleSubtreeStream stream_retval = 
                    new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null?retval.Tree:null);
                    root_0 = (object)adaptor.Nil();
                    {
                        {
                            object root_1 = (object)adaptor.Nil();
                            root_1 = (object)adaptor.BecomeRoot(stream_Halt.NextNode(), root_1);

                            adaptor.AddChild(root_1, stream_newline.NextTree());

                            adaptor.AddChild(root_0, root_1);
                        }

                    }

                    retval.Tree = root_0;					retval.Stop = input.LT(-1);


                    retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                    adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);



                }

            } 
            catch (RecognitionException re) {
                ReportError(re);
                Recover(input,re);
		retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
	
            }
            finally {
            }
            return retval;
        }

        [GrammarRule("geometricExpression")]
        public AstParserRuleReturnScope<object, IToken> geometricExpression() {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);

            object root_0 = null;

            IToken colon1 = default(IToken);
            AstParserRuleReturnScope<object, IToken> geometricOperand1 = default(AstParserRuleReturnScope<object, IToken>);
            AstParserRuleReturnScope<object, IToken> geometricExpression1 = default(AstParserRuleReturnScope<object, IToken>);

            RewriteRuleTokenStream stream_Colon = new RewriteRuleTokenStream(adaptor, "token Colon");
            RewriteRuleSubtreeStream stream_geometricExpression = new RewriteRuleSubtreeStream(adaptor, "rule geometricExpression");
            RewriteRuleSubtreeStream stream_geometricOperand = new RewriteRuleSubtreeStream(adaptor, "rule geometricOperand");
            try {
                {
                    PushFollow(Follow._geometricOperand_in_geometricExpression8839);
                    geometricOperand1 = geometricOperand();
                    PopFollow();

                    stream_geometricOperand.Add(geometricOperand1.Tree);
                    int alt26 = 2;
                    try {
                        int LA26_1 = input.LA(1);

                        if ((LA26_1 == Colon)) {
                            alt26 = 1;
                        }
                    } finally {
                    }
                    switch (alt26) {
                        case 1:
                            {
                                colon1 = (IToken)Match(input, Colon, Follow._Colon_in_geometricExpression8842);
                                stream_Colon.Add(colon1);

                                PushFollow(Follow._geometricExpression_in_geometricExpression8844);
                                geometricExpression1 = geometricExpression();
                                PopFollow();

                                stream_geometricExpression.Add(geometricExpression1.Tree);
                            }
                            break;

                    }



                    // AST REWRITE
                    retval.Tree = root_0; RewriteRuleSubtreeStream stream_retval = 
                    new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null?retval.Tree:null);
                    root_0 = (object)adaptor.Nil();
                    {
                        {
                            object root_1 = (object)adaptor.Nil();
                            root_1 = (object)adaptor.BecomeRoot(adaptor.Create(GeometricExpression, "GeometricExpression"), root_1);

                            adaptor.AddChild(root_1, stream_geometricOperand.NextTree());
                            if (stream_geometricExpression.HasNext) {
                                adaptor.AddChild(root_1, stream_geometricExpression.NextTree());

                            }
                            stream_geometricExpression.Reset();

                            adaptor.AddChild(root_0, root_1);
                        }

                    }

                    retval.Tree = root_0;					retval.Stop = input.LT(-1);


                    retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                    adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);



                }

            } 
            catch (RecognitionException re) {
                ReportError(re);
                Recover(input,re);
		retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
	
            }
            finally {
            }
            return retval;
        }

	}
}
