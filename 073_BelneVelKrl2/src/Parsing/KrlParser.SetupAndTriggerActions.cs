/*
 * Supplies the parser's token name table, its construction with an ErrorStrategy and a file name,
 * the routing of recognition errors, and the rules for trigger actions, Exit and Resume lines, and
 * empty lines. A failing rule calls ReportError, which reaches DisplayRecognitionError. That
 * override turns the exception into a Message for ErrorStrategy and then lets the base class
 * format the error; the base formatting ends in the empty EmitErrorMessage, so nothing is printed.
 * Each rule collects matched tokens and subtrees in rewrite streams, then assembles its tree in
 * the order the rewrite requires. InitDFAs wires decision 18 to the DFA18 class, whose tables are
 * declared at the end.
 */
#pragma warning disable 168, 219
#pragma warning disable 162

using System;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.Krl2.Messenger;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Properties;
using Antlr.Runtime;

namespace  BelneVel.Krl2.Parsing 
{
	using Antlr.Runtime.Tree;

public partial class KrlParser : Parser
{
    /// <summary>
    /// The array is indexed by token type, so each position must match its token constant; the
    /// first four entries are ANTLR's reserved names. triggerAction's range tests also depend on
    /// Cast_From, Cast_To and Cclose, and on Copen, Cread and Cwrite, being adjacent both here and
    /// in the constants.
    /// </summary>
    internal static readonly string[] tokenNames = new string[] {
        "<invalid>", "<EOR>", "<DOWN>", "<UP>", "A", "Addition", "Aggregate", "AggregateComponent", "AnIn", "AnOut", "And", "AninOff", "AninOn", "AnoutOff", "AnoutOn", "AnoutParameter", "AnyString", "Array", "ArrayConst", "ArrayIndex", "ArrayIndexConst", "ArrayInitialization", "AssignStmt", "AsyCancel", "AsyCont", "AsyPtp", "AsyStop", "Axis", "B", "BAnd", "BExOr", "BNot", "BOr", "Bool", "BracketCurlyLeft", "BracketCurlyRight", "BracketLeft", "BracketRight", "BracketSquareLeft", "BracketSquareRight", "Brake", "C", "CApx", "CDis", "COri", "CPtp", "CSpl", "CVel", "CallParameter", "CallStmt", "Call_Stack", "Case", "Cast_From", "Cast_To", "Cclose", "Channel", "ChannelName", "ChannelVariable", "Char", "Circ", "CircHelpPoint", "CircRel", "Colon", "Comma", "Command", "Comment", "CommentAfterBlock", "Confirm", "Const", "ConstVelEnd", "ConstVelStart", "Continue", "ControlElement", "Copen", "Cread", "Cwrite", "D", "Dat", "DataTypeCustom", "Decl", "DeclarationEnumMember", "DeclarationStatement", "Def", "DefFct", "Default", "Defdat", "Delay", "DigIn", "Digit", "Div", "Do", "E", "E3Axis", "E3Pos", "E6Axis", "E6Pos", "Else", "End", "EndFct", "EndFor", "EndIf", "EndLoop", "EndSpline", "EndSwitch", "EndWhile", "Enddat", "Enum", "EnumValue", "Equal", "EqualityOperator", "EscapedQuote", "ExOr", "ExclamationMark", "Exec", "Exit", "Exponent", "Expression", "ExpressionGeometricSimpleAggregate", "ExpressionGeometricSimpleCall", "ExpressionGeometricSimpleId", "Ext", "ExtP", "ExtParameterDefinition", "Extfct", "ExtfctP", "F", "Factor", "False", "FileAttribAccess", "FileAttribComment", "FileAttribParam", "FileAttribParamEntry", "FileAttribPrefix", "FileAttribRel", "FileAttribUser", "FileHeaderDat", "Flt", "For", "ForFrom", "Frame", "Function", "G", "GeometricExpression", "Global", "Goto", "GotoLabel", "H", "Halt", "HexLet", "HexNumber", "I", "Id", "IdMaybeWithArrayConst", "IdReference", "IdReferencePathPart", "IdReferenceWithPath", "If", "Import", "Int", "InternalStrucs", "Interrupt", "InterruptDecl", "Io", "J", "K", "L", "LeftExpressionPart", "Lin", "LinRel", "LiteralBin", "LiteralBool", "LiteralHex", "LiteralNumber", "LiteralReal", "LiteralString", "LocalVar", "LogicalExpression", "Loop", "M", "Member", "MemberName", "MemberType", "Minus", "MoveEmi", "MoveEmiParameter", "Mult", "MultiAssignments", "Multiplication", "N", "Negation", "Newline", "NewlineFilePart", "Not", "NrSign", "NumLitDot", "O", "Offset", "OnErrorProceed", "OnStart", "Operator", "Or", "P", "Parameter", "Path", "Period", "Plus", "Pos", "Prio", "Program", "ProgramSignature", "Ptp", "PtpBlendingParameter", "PtpRel", "Ptp_Spline", "Public", "Pulse", "Q", "Quote", "R", "Real", "Repeat", "Resume", "Return", "RightExpressionPart", "S", "SCirc", "SCircRel", "SLin", "SLinRel", "SPl", "SPlRel", "SPtp", "SPtpRel", "Sign", "Signal", "SignalTo", "SingleQuote", "Source", "Spline", "SplineCommands", "SplinePtp", "Src", "Sread", "Start", "Stop", "Struc", "StrucLitType", "Switch", "Swrite", "T", "Then", "TimeBlockEnd", "TimeBlockPart", "TimeBlockStart", "To", "Trigger", "TriggerDistance", "True", "Type", "U", "Unary", "Until", "Unused", "V", "VariableDeclaration", "Version", "W", "WS", "Wait", "WaitFor", "WaitSec", "When", "While", "X", "Y", "Z"
    };

        protected override void InitDFAs()
        {
            base.InitDFAs();
            // This is assigned after the base call, so decision 18 uses this DFA18 instance and
            // its overridden Predict.
            dfa18 = new DFA18(this);
        }

        /// <summary>
        /// Chains to the single-argument constructor first, then requires an ErrorStrategy, because
        /// every reported error is forwarded to it. fileName is not checked.
        /// </summary>
        public KrlParser(ITokenStream input, ErrorStrategy errorStrategy, string fileName)
        	: this(input)
        {
            if (errorStrategy == null)
                throw new ArgumentNullException("errorStrategy");

            ErrorStrategy = errorStrategy;
            // fileName labels every Message and serves as the key under which AddType registers
            // types.
            this.fileName = fileName;
        }

        /// <summary>
        /// Exposes the same token name table, indexed by token type.
        /// </summary>
        public static string[] Tokens
        {
            get { return KrlParser.tokenNames; }
        }
        
        public ErrorStrategy ErrorStrategy { get; private set; }
        /// <summary>
        /// Set from within the assembly, and may stay null.
        /// </summary>
        internal KrlModel Model { get; set; }

        /// <summary>
        /// Registers a custom type name under this parser's file name. The null-conditional chain
        /// makes the call do nothing while Model or its TypeCache is null.
        /// </summary>
        public void AddType(string name, KnownCustomTypes type)
        {
            Model?.TypeCache?.AddType(fileName, name, type);
        }

        public override void DisplayRecognitionError(string[] names, RecognitionException e)
        {
            // A MissingTokenException comes from Match's single-token-insertion recovery and gets
            // a hand-built message here. Every other exception goes through ErrorMessageResolver.
            MissingTokenException mt = e as MissingTokenException;
            if (mt != null)
            {
                // GetMissingSymbol builds a placeholder token of the missing type against the
                // current recovery set. If that yields no IToken, no Message is sent for this
                // error, and only the base handling below runs.
                IToken t = GetMissingSymbol(e.Input, e, mt.MissingType, this.ComputeErrorRecoverySet()) as IToken;
                if (t != null)
                {
                    Message message;
                    string missing = GetMissingString(t);
                    // A null string means the missing type falls outside the name table, for
                    // example the end-of-input type -1, so the error is reported as end of file
                    // expected.
                    if (missing == null)
                    {
                        // This is only reported while ErrorStrategy has no errors yet, so an
                        // end-of-file complaint is not added after earlier errors.
                        if (!ErrorStrategy.HasErrors)
                        {
                            // Column is CharPositionInLine plus one, which turns ANTLR's
                            // zero-based position into a one-based column. The Token text is
                            // "<EOF>".
                            message = new Message(this.fileName, Resources.EndOfFileExpected)
                            {
                                Line = e.Line,
                                Column = e.CharPositionInLine + 1,
                                Token = "<EOF>"
                            };
                            ErrorStrategy.ReportError(ErrorSource.Parser, this.fileName, message);
                        }
                    }
                    else
                    {
                        // A missing Newline gets a MakerLength of 1, and every other missing token
                        // gets -1; the two messages are otherwise the same.
                        if (t.Type == KrlParser.Newline)
                        {
                            message = new Message(this.fileName, GetMissingTokenMessage(missing))
                            {
                                Line = e.Line,
                                Column = e.CharPositionInLine + 1,
                                Token = missing,
                                MakerLength = 1
                            };
                        }
                        else
                        {
                            message = new Message(this.fileName, GetMissingTokenMessage(missing))
                            {
                                Line = e.Line,
                                Column = e.CharPositionInLine + 1,
                                Token = missing,
                                MakerLength = -1
                            };
                        }
                        // Unlike the end-of-file case, this is reported whether or not earlier
                        // errors exist.
                        ErrorStrategy.ReportError(ErrorSource.Parser, this.fileName, message);
                    }
                }
            }
            else
            {
                Message message = ErrorMessageResolver.GetRecognitionError(this.fileName, e);
                ErrorStrategy.ReportError(ErrorSource.Parser, this.fileName, message);
            }
            // Runs for every exception after ErrorStrategy has been told. The base formatting ends
            // in EmitErrorMessage.
            base.DisplayRecognitionError(names, e);
        }

        /// <summary>
        /// The body is empty, so the error text produced by the base class goes nowhere.
        /// </summary>
        public override void EmitErrorMessage(string msg)
        {
        }

        /// <summary>
        /// Chooses between the single-character and multi-character resource formats by the length
        /// of the display string; a length of 0 or 1 uses the single-character format.
        /// </summary>
        private static string GetMissingTokenMessage(string missingString)
        {
            if (missingString.Length <= 1)
            {
                return string.Format(Resources.MissingTokenSingleChar, missingString);
            }
            return string.Format(Resources.MissingTokenMultiChar, missingString);
        }

        /// <summary>
        /// Maps a token type to the text used in messages. It returns null when the type lies
        /// outside the name table, the nameToString entry for the name when one exists, and
        /// otherwise the raw token name.
        /// </summary>
        private string GetMissingString(IToken missingToken)
        {
            if (missingToken.Type < 0 || missingToken.Type >= TokenNames.Length)
                return null;
            string name = TokenNames[missingToken.Type];
            if (nameToString.ContainsKey(name))
                return nameToString[name];
            return name;
        }


    // $ANTLR start "triggerAction"
    // triggerAction : callStmtWithoutComment Prio Equal addition (upTimeOut= Id Equal a= addition )? -> callStmtWithoutComment ^( Prio addition ) (^( upTimeOut addition ) )? | assignStmtWithoutComment | callStmtTrigger ;
    [GrammarRule("triggerAction")]
    private AstParserRuleReturnScope<object, IToken> triggerAction()
    {   
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);
        object root_0 = null;

        // upTimeOut holds the Id of the optional trailing "Id Equal addition" pair, and a holds
        // its expression; both stay null when that pair is absent.
        IToken upTimeOut = null;
        IToken Prio45 = null;
        IToken Equal46 = null;
        IToken Equal47 = null;
        AstParserRuleReturnScope<object, IToken> callStmtWithoutComment44 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> addition48 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> assignStmtWithoutComment49 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> callStmtTrigger50 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> a = default(AstParserRuleReturnScope<object, IToken>);
        #pragma warning disable 168
        // These streams collect what the grammar matched so the tree can be built afterwards in a
        // different shape. stream_addition receives the Prio expression first and the optional
        // second expression after it.
        RewriteRuleTokenStream stream_Equal = new RewriteRuleTokenStream(adaptor,"token Equal");
        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
        RewriteRuleTokenStream stream_Prio = new RewriteRuleTokenStream(adaptor,"token Prio");
        RewriteRuleSubtreeStream stream_callStmtWithoutComment = new RewriteRuleSubtreeStream(adaptor,"rule callStmtWithoutComment");
        RewriteRuleSubtreeStream stream_addition = new RewriteRuleSubtreeStream(adaptor,"rule addition");
        #pragma warning restore 168

            try 
            {
            	// Chooses one of the three alternatives from at most two tokens of lookahead,
            	// before consuming anything.
            	int alt140 = 3;
            	int LA140_0 = input.LA(1);

            	if ( (LA140_0 == Id) )
            	{
            	    int LA140_1 = input.LA(2);

            	    // An Id followed by an opening parenthesis takes alternative 1, the call. An
            	    // Id followed by "[", Equal or Period takes alternative 2, the assignment. Any
            	    // other second token raises NoViableAltException.
            	    if ( (LA140_1 == BracketLeft) )
            	    {
            	        alt140 = 1;
            	    }
            	    else if ( (LA140_1 == BracketSquareLeft || LA140_1 == Equal || LA140_1 == Period) )
            	    {
            	        alt140 = 2;
            	    }
            	    else
            	    {
            	        throw new NoViableAltException("", 251, 1, input);
            	    }
            	}
            	else if ( ((LA140_0 >= Cast_From && LA140_0 <= Cclose) || (LA140_0 >= Copen && LA140_0 <= Cwrite) || LA140_0 == Pulse || LA140_0 == Sread || LA140_0 == Swrite) )
            	{
            	    alt140 = 3;
            	}
            	else
            	{
            	    throw new NoViableAltException("", 251, 0, input);
            	}

            	switch (alt140) 
            	{
            	    case 1 :
            	        // callStmtWithoutComment Prio Equal addition
            	        {
            	        	PushFollow(Follow._callStmtWithoutComment_in_triggerAction12582);
            	        	callStmtWithoutComment44 = callStmtWithoutComment();
            	        	PopFollow();
            	        	stream_callStmtWithoutComment.Add(callStmtWithoutComment44.Tree);
            	        	// After the call, Prio and then Equal must follow; if either is
            	        	// absent, Match rejects it.
            	        	Prio45 = (IToken)Match(input,Prio,Follow._Prio_in_triggerAction12584);
            	        	stream_Prio.Add(Prio45);
            	        	Equal46 = (IToken)Match(input,Equal,Follow._Equal_in_triggerAction12586);
            	        	stream_Equal.Add(Equal46);
            	        	PushFollow(Follow._addition_in_triggerAction12588);
            	        	addition48 = addition();
            	        	PopFollow();
            	        	stream_addition.Add(addition48.Tree);
            	        	// (upTimeOut= Id Equal a= addition )?
            	        	int alt139 = 2;
            	        	int LA139_0 = input.LA(1);

            	        	// Any Id after the Prio expression is taken as the start of the
            	        	// optional pair. For the tokens call, Prio, Equal, 2, x, Equal, 5, the
            	        	// x begins that pair.
            	        	if ( (LA139_0 == Id) )
            	        	{
            	        	    alt139 = 1;
            	        	}
            	        	switch (alt139) 
            	        	{
            	        	    case 1 :
            	        	        // upTimeOut= Id Equal a= addition
            	        	        {
            	        	        	// This Id must be followed by Equal and an addition; an Id
            	        	        	// alone after the Prio expression is rejected here.
            	        	        	upTimeOut = (IToken)Match(input,Id,Follow._Id_in_triggerAction12593);
            	        	        	stream_Id.Add(upTimeOut);
            	        	        	Equal47 = (IToken)Match(input,Equal,Follow._Equal_in_triggerAction12595);
            	        	        	stream_Equal.Add(Equal47);
            	        	        	PushFollow(Follow._addition_in_triggerAction12597);
            	        	        	a = addition();
            	        	        	PopFollow();
            	        	        	stream_addition.Add(a.Tree);

            	        	        }
            	        	        break;

            	        	}

            	        	// AST REWRITE
            	        	// elements:          addition, callStmtWithoutComment, Prio, upTimeOut, addition
            	        	// rule labels:       retval
            	        	retval.Tree = root_0;
            	        	// Built from the single upTimeOut token. When the pair was absent that
            	        	// token is null, which leaves this stream empty.
            	        	RewriteRuleTokenStream stream_upTimeOut = new RewriteRuleTokenStream(adaptor, "token upTimeOut", upTimeOut);
            	        	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	        	root_0 = (object)adaptor.Nil();
            	        	// -> callStmtWithoutComment ^( Prio addition ) (^( upTimeOut addition ) )?
            	        	{
            	        	    // The result is a flat list: the call tree, then a Prio node
            	        	    // holding the first addition, then, when present, a node rooted at
            	        	    // the upTimeOut Id that holds the second addition. For the example
            	        	    // above this gives call, Prio(2), x(5).
            	        	    adaptor.AddChild(root_0, stream_callStmtWithoutComment.NextTree());
            	        	    // ^( Prio addition )
            	        	    {
            	        	    object root_1 = (object)adaptor.Nil();
            	        	    root_1 = (object)adaptor.BecomeRoot(stream_Prio.NextNode(), root_1);

            	        	    adaptor.AddChild(root_1, stream_addition.NextTree());

            	        	    adaptor.AddChild(root_0, root_1);
            	        	    }
            	        	    // (^( upTimeOut addition ) )?
            	        	    if ( stream_upTimeOut.HasNext || stream_addition.HasNext )
            	        	    {
            	        	        // ^( upTimeOut addition )
            	        	        {
            	        	        object root_1 = (object)adaptor.Nil();
            	        	        root_1 = (object)adaptor.BecomeRoot(stream_upTimeOut.NextNode(), root_1);

            	        	        adaptor.AddChild(root_1, stream_addition.NextTree());

            	        	        adaptor.AddChild(root_0, root_1);
            	        	        }

            	        	    }
            	        	    stream_upTimeOut.Reset();
            	        	    stream_addition.Reset();

            	        	}

            	        	// The rewritten list replaces the earlier tree. It has at least two
            	        	// children, so the later RulePostProcessing keeps it as a list.
            	        	retval.Tree = root_0;
            	        }
            	        break;
            	    case 2 :
            	        // assignStmtWithoutComment
            	        {
            	        	// The other two alternatives keep the subrule's tree unchanged under a
            	        	// nil root.
            	        	root_0 = (object)adaptor.Nil();

            	        	PushFollow(Follow._assignStmtWithoutComment_in_triggerAction12628);
            	        	assignStmtWithoutComment49 = assignStmtWithoutComment();
            	        	PopFollow();
            	        	adaptor.AddChild(root_0, assignStmtWithoutComment49.Tree);

            	        }
            	        break;
            	    case 3 :
            	        // callStmtTrigger
            	        {
            	        	root_0 = (object)adaptor.Nil();

            	        	PushFollow(Follow._callStmtTrigger_in_triggerAction12638);
            	        	callStmtTrigger50 = callStmtTrigger();
            	        	PopFollow();
            	        	adaptor.AddChild(root_0, callStmtTrigger50.Tree);

            	        }
            	        break;

            	}

            // Stop is the last token consumed; together with Start it sets the token range of the
            // finished tree. RulePostProcessing collapses a nil root that holds a single child
            // into that child.
            retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
            }
            catch (RecognitionException re) 
            {
              // On failure, ReportError sends the error through DisplayRecognitionError and
              // Recover resynchronises the input. The result becomes an error node spanning from
              // Start to the last consumed token, so callers always get a tree.
              ReportError(re);
              Recover(input,re);
            retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);

            }
        return retval;

    }
    // $ANTLR end "triggerAction"

    // $ANTLR start "exitStatement"
    // exitStatement : Exit Newline -> ^( Exit Newline ) ;
    [GrammarRule("exitStatement")]
    public AstParserRuleReturnScope<object, IToken> exitStatement()
    {   
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken Exit52 = null;
        IToken Newline53 = null;
        #pragma warning disable 168
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
        RewriteRuleTokenStream stream_Exit = new RewriteRuleTokenStream(adaptor,"token Exit");
        #pragma warning restore 168

            try 
            {
            // Exit Newline
            {
            	// Exit must be directly followed by Newline; any other token on that line is a
            	// recognition error.
            	Exit52 = (IToken)Match(input,Exit,Follow._Exit_in_exitStatement12667);
            	stream_Exit.Add(Exit52);
            	// Because statement rules like this one end with a Match on Newline, a missing
            	// line end is one way to reach the Newline case in DisplayRecognitionError.
            	Newline53 = (IToken)Match(input,Newline,Follow._Newline_in_exitStatement12669);
            	stream_Newline.Add(Newline53);

            	// AST REWRITE
            	// elements:          Newline, Exit
            	// rule labels:       retval
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	root_0 = (object)adaptor.Nil();
            	// -> ^( Exit Newline )
            	{
            	    // ^( Exit Newline )
            	    {
            	    object root_1 = (object)adaptor.Nil();
            	    // BecomeRoot makes the Exit token the root, with Newline as its only child, so
            	    // after post-processing the rule returns Exit(Newline) itself instead of a
            	    // list.
            	    root_1 = (object)adaptor.BecomeRoot(stream_Exit.NextNode(), root_1);

            	    adaptor.AddChild(root_1, stream_Newline.NextNode());

            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	retval.Tree = root_0;
            }

            retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
            }
            catch (RecognitionException re) 
            {
              ReportError(re);
              Recover(input,re);
            retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);

            }
        return retval;

    }
    // $ANTLR end "exitStatement"

    // $ANTLR start "resumeStmt"
    // resumeStmt : Resume Newline -> ^( Resume Newline ) ;
    [GrammarRule("resumeStmt")]
    public AstParserRuleReturnScope<object, IToken> resumeStmt()
    {   
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken Resume54 = null;
        IToken Newline55 = null;
        #pragma warning disable 168
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
        RewriteRuleTokenStream stream_Resume = new RewriteRuleTokenStream(adaptor,"token Resume");
        #pragma warning restore 168

            try 
            {
            // Resume Newline
            {
            	// This has the same shape as exitStatement, with Resume in place of Exit, and
            	// yields Resume(Newline).
            	Resume54 = (IToken)Match(input,Resume,Follow._Resume_in_resumeStmt12689);
            	stream_Resume.Add(Resume54);
            	Newline55 = (IToken)Match(input,Newline,Follow._Newline_in_resumeStmt12691);
            	stream_Newline.Add(Newline55);

            	// AST REWRITE
            	// elements:          Newline, Resume
            	// rule labels:       retval
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	root_0 = (object)adaptor.Nil();
            	// -> ^( Resume Newline )
            	{
            	    // ^( Resume Newline )
            	    {
            	    object root_1 = (object)adaptor.Nil();
            	    root_1 = (object)adaptor.BecomeRoot(stream_Resume.NextNode(), root_1);

            	    adaptor.AddChild(root_1, stream_Newline.NextNode());

            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	retval.Tree = root_0;
            }

            retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
            }
            catch (RecognitionException re) 
            {
              ReportError(re);
              Recover(input,re);
            retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);

            }
        return retval;

    }
    // $ANTLR end "resumeStmt"

    // $ANTLR start "emptyLine"
    // emptyLine : Newline -> ^( Newline ) ;
    [GrammarRule("emptyLine")]
    public AstParserRuleReturnScope<object, IToken> emptyLine()
    {   
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken Newline56 = null;
        #pragma warning disable 168
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
        #pragma warning restore 168

            try 
            {
            // Newline
            {
            	Newline56 = (IToken)Match(input,Newline,Follow._Newline_in_emptyLine12725);
            	stream_Newline.Add(Newline56);

            	// AST REWRITE
            	// elements:          Newline
            	// rule labels:       retval
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	root_0 = (object)adaptor.Nil();
            	// -> ^( Newline )
            	{
            	    // ^( Newline )
            	    {
            	    object root_1 = (object)adaptor.Nil();
            	    // BecomeRoot on an empty nil list turns the Newline token into a node with no
            	    // children, and RulePostProcessing then returns that node as the rule's tree.
            	    root_1 = (object)adaptor.BecomeRoot(stream_Newline.NextNode(), root_1);

            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	retval.Tree = root_0;
            }

            retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
            }
            catch (RecognitionException re) 
            {
              ReportError(re);
              Recover(input,re);
            retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);

            }
        return retval;

    }
    // $ANTLR end "emptyLine"


    private partial class DFA18 : DFA
    {
        /// <summary>
        /// Packed tables for decision 18. DFA18's Predict override decides from lookahead tokens
        /// alone.
        /// </summary>
        private const string DFA18_eotS =
            "<\uffff";
        private const string DFA18_eofS =
            "<\uffff";
        private const string DFA18_minS =
            "";
        private const string DFA18_maxS =
            "";
        private const string DFA18_acceptS =
            "";
        private const string DFA18_specialS =
            "<\uffff}>";
        private static readonly string[] DFA18_transitionS = {
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                ""
        };

        /// <summary>
        /// Unpacked once when the class is initialised, and shared by every DFA18 instance.
        /// </summary>
        private static readonly short[] DFA18_eot = DFA.UnpackEncodedString(DFA18_eotS);
        private static readonly short[] DFA18_eof = DFA.UnpackEncodedString(DFA18_eofS);
        private static readonly char[] DFA18_min = DFA.UnpackEncodedStringToUnsignedChars(DFA18_minS);
        private static readonly char[] DFA18_max = DFA.UnpackEncodedStringToUnsignedChars(DFA18_maxS);
        private static readonly short[] DFA18_accept = DFA.UnpackEncodedString(DFA18_acceptS);
        private static readonly short[] DFA18_special = DFA.UnpackEncodedString(DFA18_specialS);
        private static readonly short[][] DFA18_transition;

        /// <summary>
        /// Unpacks one transition row for each entry of DFA18_transitionS, so the number of rows
        /// always equals that array's length.
        /// </summary>
        static DFA18()
        {
            int numStates = DFA18_transitionS.Length;
            DFA18_transition = new short[numStates][];
            for ( int i=0; i < numStates; i++ )
            {
                DFA18_transition[i] = DFA.UnpackEncodedString(DFA18_transitionS[i]);
            }
        }

        /// <summary>
        /// Copies the shared tables into the base DFA fields. The decision number 18 matches the
        /// number Predict passes to NoViableAltException, and recognizer links the DFA to its
        /// owning parser.
        /// </summary>
        public DFA18( BaseRecognizer recognizer )
        {
            this.recognizer = recognizer;
            this.decisionNumber = 18;
            this.eot = DFA18_eot;
            this.eof = DFA18_eof;
            this.min = DFA18_min;
            this.max = DFA18_max;
            this.accept = DFA18_accept;
            this.special = DFA18_special;
            this.transition = DFA18_transition;
        }

    }

}


}

#pragma warning restore 162
#pragma warning restore 219
#pragma warning restore 168
