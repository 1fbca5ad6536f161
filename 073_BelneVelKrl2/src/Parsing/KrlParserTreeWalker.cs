/*
 * Converts an ANTLR CommonTree for a KRL source or data file into the object model by walking it
 * depth-first. Each tree node's token type selects a BaseModelTransformer, taken from a prebuilt
 * table or found by reflection and then cached, and the object that transformer returns becomes
 * the parent for the node's children. Along the way every resulting KrlNode gets its module,
 * parent, line and column, and a stack of open folds pairs block starts with their ends and adds
 * statements to their container. The current scope is carried from call to call and can be changed
 * by transformers through a callback, while error nodes produce no object but may let an unnamed
 * function above them recover its name and line from the error text.
 */
using System.Reflection;
using System;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Parsing.ModelTransformer;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using Function = BelneVel.Krl2.ObjectModel.Function;
using Module = BelneVel.Krl2.ObjectModel.Module;
using System.IO;

// ReSharper disable once CheckNamespace
#pragma warning disable 109
namespace BelneVel.Krl2.Parsing
{
    /// <summary>
    /// Holds per-walk state (target module, file path, dat/src flag, scope and open folds) that is
    /// pushed into the transformer before each Transform call, so one walker processes one tree at
    /// a time in document order.
    /// </summary>
    internal class KrlParserTreeWalker
    {
        /// <summary>
        /// Set by ParseDatFile or ParseSourceFile before the root is transformed and handed to
        /// every transformer as IsDatfile, so the same token can be modelled differently in data
        /// and source files.
        /// </summary>
        internal bool IsDatFile { get; set; }
        /// <summary>
        /// Folds (block starts) whose matching end has not been reached yet; the top is the
        /// innermost open block and becomes ParentFold of every node parsed inside it.
        /// </summary>
        private readonly System.Collections.Generic.Stack<BelneVel.Krl2.Contracts.IKrlFold> foldStack = new System.Collections.Generic.Stack<BelneVel.Krl2.Contracts.IKrlFold>();
        /// <summary>
        /// Module that every created KrlNode is attached to; it is supplied by the first
        /// constructor or replaced by FillModuleFromTree.
        /// </summary>
        private IKrlModule module;
        /// <summary>
        /// Used only to recover a function name from error text. It skips optional leading
        /// whitespace, matches DEF, DEFDAT or DEFFCT in any case, then an optional Type group
        /// written as an identifier with a bracketed count such as "INT[5] ", then the Name group
        /// of up to 50 letters, digits, underscores or dollar signs; for "DEF Pick_Part( )" Name is
        /// "Pick_Part".
        /// </summary>
        private readonly Regex regex = new Regex(@"\s*(def|defdat|deffct)\s+(?<Type>[a-zA-Z0-9_$]{1,50}(\[\d+\])\s+)?(?<Name>[a-zA-Z0-9_$]{1,50})", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// Maps a parser token type to the transformer instance used for every node of that type;
        /// instances are shared across nodes, so their properties are overwritten before each use,
        /// and token types missing here are resolved by reflection in GetObjectForTree and added at
        /// run time, making this both a table of overrides and a cache.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<int, BaseModelTransformer> transformerOverrides =
            new System.Collections.Generic.Dictionary<int, BaseModelTransformer>() {
                { KrlParser.LAND, new ModelTransformerLogicalAnd() },
                { KrlParser.B_AND, new ModelTransformerBinaryAnd() },
                { KrlParser.B_OR, new ModelTransformerBinaryOr() },
                { KrlParser.B_EXOR, new ModelTransformerBinaryExor() },
                { KrlParser.LEXOR, new ModelTransformerLogicalExor() },
                { KrlParser.LOR, new ModelTransformerLogicalOr() },
                { KrlParser.FILEATTRIB_USER, new ModelTransformerFileAttribUser() },
                { KrlParser.LIN, new ModelTransformerStatement<BelneVel.Krl2.ObjectModel.Lin>() },
                { KrlParser.LIN_REL, new ModelTransformerLinRel() },
                { KrlParser.PTP, new ModelTransformerStatement<BelneVel.Krl2.ObjectModel.Ptp>() },
                { KrlParser.PTP_REL, new ModelTransformerPtpRel() },
                { KrlParser.ASYPTP, new ModelTransformerAsyPtp() },
                { KrlParser.ASYSTOP, new ModelTransformerAsyStop() },
                { KrlParser.ASYCANCEL, new ModelTransformerAsyCancel() },
                { KrlParser.ASYCONT, new ModelTransformerAsyCont() },
                { KrlParser.CIRC, new ModelTransformerStatement<BelneVel.Krl2.ObjectModel.Circ>() },
                { KrlParser.CIRC_REL, new ModelTransformerCircRel() },
                { KrlParser.SPLINE, new ModelTransformerStatement<BelneVel.Krl2.ObjectModel.SplineBlock>() },
                { KrlParser.PTP_SPLINE, new ModelTransformerStatement<BelneVel.Krl2.ObjectModel.PtpSplineBlock>() },
                { KrlParser.SPLINE_SEGMENT, new ModelTransformerSplineSegment<BelneVel.Krl2.ObjectModel.Spl>() },
                { KrlParser.SLIN_SEGMENT, new ModelTransformerSplineSegment<BelneVel.Krl2.ObjectModel.SLin>() },
                { KrlParser.SCIRC_SEGMENT, new ModelTransformerSplineSegment<BelneVel.Krl2.ObjectModel.SCirc>() },
                { KrlParser.SPTP_SEGMENT, new ModelTransformerSplineSegment<BelneVel.Krl2.ObjectModel.SPtp>() },
                { KrlParser.SPLINE_REL_SEGMENT, new ModelTransformerSplineSegment<BelneVel.Krl2.ObjectModel.SplRel>() },
                { KrlParser.SPTP_REL_SEGMENT, new ModelTransformerSplineSegment<BelneVel.Krl2.ObjectModel.SPtpRel>() },
                { KrlParser.SLIN_REL_SEGMENT, new ModelTransformerSplineSegment<BelneVel.Krl2.ObjectModel.SLinRel>() },
                { KrlParser.SCIRC_REL_SEGMENT, new ModelTransformerSplineSegment<BelneVel.Krl2.ObjectModel.SCircRel>() },
                { KrlParser.MOVE_EMI, new ModelTransformerMoveEmi() },
                { KrlParser.FLT, new ModelTransformerFlt() },
                { KrlParser.SRC_FILE, new ModelTransformerSrc() },
                { KrlParser.DAT_FILE, new ModelTransformerDat() },
                { KrlParser.ID_ARRAY_WITH_CONST, new ModelTransformerIdMaybeWithArrayConst() },
                { KrlParser.ARRAY, new ModelTransformerArray() },
                { KrlParser.ARRAY_INDEX2, new ModelTransformerArrayIndex() },
                { KrlParser.ARRAY_INDEX, new ModelTransformerArrayIndexConst() },
                { KrlParser.ARRAY_CONST_INITIALIZATION, new ModelTransformerArrayConst() },
                { KrlParser.AGGREGATE_CONST_INITIALIZATION, new ModelTransformerAggregate() },
                { KrlParser.AGGREGATE_COMPONENT_CONST_INITIALIZATION, new ModelTransformerAggregateComponent() },
                { KrlParser.UNTIL, new ModelTransformerUntil() },
                { KrlParser.ASSIGN_FROM, new ModelTransformerForFrom() },
                { KrlParser.ENDFOR, new ModelTransformerEndFor() },
                { KrlParser.FUNCTION, new ModelTransformerFunction() },
                { KrlParser.ENDFCT, new ModelTransformerEndFct() },
                { KrlParser.CASE, new ModelTransformerCase() },
                { KrlParser.COMMENT, new ModelTransformerComment() },
                { KrlParser.CIRC_EXT, new ModelTransformerCircHelpPoint() },
                { KrlParser.ENDSWITCH, new ModelTransformerEndSwitch() },
                { KrlParser.DEFAULT, new ModelTransformerDefault() },
                { KrlParser.CALL_STATEMENT, new ModelTransformerCallStmt() },
                { KrlParser.INCALL_FCT, new ModelTransformerExpressionGeometricSimpleCall() },
                { KrlParser.IF, new ModelTransformerStatement<BelneVel.Krl2.ObjectModel.If>() },
                { KrlParser.THEN, new ModelTransformerThen() },
                { KrlParser.ELSE, new ModelTransformerElse() },
                { KrlParser.ENDIF, new ModelTransformerEndIf() },
                { KrlParser.ENDWHILE, new ModelTransformerEndWhile() },
                { KrlParser.ENDLOOP, new ModelTransformerEndLoop() },
                { KrlParser.EXPRESSION, new ModelTransformerExpression() },
                { KrlParser.MULT, new ModelTransformerMultiplication() },
                { KrlParser.UNARY_MINUS, new ModelTransformerUnary() },
                { KrlParser.B_NEGATE, new ModelTransformerNegation() },
                { KrlParser.ASSIGNMENT_LEFT_EXPRESSION_PART, new ModelTransformerLeftExpressionPart() },
                { KrlParser.ASSIGNMENT_RIGHT_EXPRESSION_PART, new ModelTransformerRightExpressionPart() },
                { KrlParser.LOGIC_EXPR, new ModelTransformerLogicalExpression() },
                { KrlParser.ADD, new ModelTransformerAddition() },
                { KrlParser.GEOMETRIC, new ModelTransformerGeometricExpression() },
                { KrlParser.INCALL_ID, new ModelTransformerExpressionGeometricSimpleId() },
                { KrlParser.INCALL_FCT2, new ModelTransformerExpressionGeometricSimpleAggregate() },
                { KrlParser.PLUS, new ModelTransformerPlus() },
                { KrlParser.EQ, new ModelTransformerEqualityOperator() },
                { KrlParser.BOOL_CONST, new ModelTransformerLiteralBool() },
                { KrlParser.INT_HEX_NUM, new ModelTransformerLiteralNumber() },
                { KrlParser.REAL, new ModelTransformerLiteralReal() },
                { KrlParser.PARAMETER, new ModelTransformerCallParameter() },
                { KrlParser.FILEATTRIB_COMMENT, new ModelTransformerFileAttribComment() },
                { KrlParser.FILEATTRIB_REL, new ModelTransformerFileAttribRel() },
                { KrlParser.FILEATTRIB_ACCESS, new ModelTransformerFileAttribAccess() },
                { KrlParser.FILEATTRIB_PARAMETER, new ModelTransformerFileAttribParam() },
                { KrlParser.GLOBAL, new ModelTransformerGlobal() },
                { KrlParser.CONST, new ModelTransformerConst() },
                { KrlParser.ASSIGNMENT, new ModelTransformerAssignStmt() },
                { KrlParser.ENUMVALUE, new ModelTransformerEnumValue() },
                { KrlParser.PARAMETER_LIST, new ModelTransformerParameter() },
                { KrlParser.ONSTART, new ModelTransformerOnStart() },
                { KrlParser.DATA_TYPE_CUSTOM, new ModelTransformerDataTypeCustom() },
                { KrlParser.DECLARATION_ENUM_MEMBER, new ModelTransformerDeclarationEnumMember() },
                { KrlParser.STRING, new ModelTransformerLiteralString() },
                { KrlParser.HEX, new ModelTransformerLiteralHex() },
                { KrlParser.M_ID, new ModelTransformerMember() },
                { KrlParser.PARAMETER_DEFINITION, new ModelTransformerExtParameterDefinition() },
                { KrlParser.ENDSPLINE, new ModelTransformerEndSpline() },
                { KrlParser.PRIO, new ModelTransformerPrio() },
                { KrlParser.DELAY, new ModelTransformerDelay() },
                { KrlParser.TRIGGER, new ModelTransformerTrigger() },
                { KrlParser.MULT_ASSIGN, new ModelTransformerMult() },
                { KrlParser.BIN, new ModelTransformerLiteralBin() },
                { KrlParser.INTERNAL_STRUCS, new ModelTransformerInternalStrucs() },
                { KrlParser.MINUS, new ModelTransformerMinus() },
                { KrlParser.PUBLIC, new ModelTransformerPublic() },
                { KrlParser.STOPWHENPATH, new ModelTransformerStopWhenPath() },
                { KrlParser.EXEC, new ModelTransformerExec() },
                { KrlParser.SIGNAL_TO, new ModelTransformerSignalTo() },
                { KrlParser.IO, new ModelTransformerIo() },
                { KrlParser.BRACKET1, new ModelTransformerBracket() },
                { KrlParser.BRACKET2, new ModelTransformerBracket() },
                { KrlParser.BRACKET3, new ModelTransformerBracket() },
                { KrlParser.BRACKET4, new ModelTransformerBracket() },
                { KrlParser.BRACKET5, new ModelTransformerBracket() },
                { KrlParser.BRACKET6, new ModelTransformerBracket() },
                { KrlParser.END, new ModelTransformerEnd() },
                { KrlParser.DEFDAT, new ModelTransformerDefdat() },
                { KrlParser.ID, new ModelTransformerId() },
                { KrlParser.ID_REFERENCE, new ModelTransformerIdReference() },
                { KrlParser.ID_REFERENCE_PATH_PART, new ModelTransformerIdReferencePathPart() },
                { KrlParser.ID_REFERENCE_WITH_PATH, new ModelTransformerIdReferenceWithPath() },
                { KrlParser.NEWLINE, new ModelTransformerNewline() },
                { KrlParser.ENDDAT, new ModelTransformerEnddat() },
                { KrlParser.PROGRAM, new ModelTransformerProgram() },
                { KrlParser.DEF, new ModelTransformerDef() },
                { KrlParser.DEFFCT, new ModelTransformerDefFct() },
                { KrlParser.PROGRAM_SIGNATURE, new ModelTransformerProgramSignature() },
                { KrlParser.BRAKE, new ModelTransformerBrakeStatement() },
                { KrlParser.CONTINUE, new ModelTransformerStatement<BelneVel.Krl2.ObjectModel.Continue>() },
                { KrlParser.EXIT, new ModelTransformerStatement<BelneVel.Krl2.ObjectModel.Exit>() },
                { KrlParser.FOR, new ModelTransformerStatement<BelneVel.Krl2.ObjectModel.For>() },
                { KrlParser.GOTO, new ModelTransformerStatement<BelneVel.Krl2.ObjectModel.Goto>() },
                { KrlParser.HALT, new ModelTransformerStatement<BelneVel.Krl2.ObjectModel.Halt>() },
                { KrlParser.GOTO_LABEL, new ModelTransformerStatement<BelneVel.Krl2.ObjectModel.GotoLabel>() },
                { KrlParser.LOOP, new ModelTransformerStatement<BelneVel.Krl2.ObjectModel.Loop>() },
                { KrlParser.ONERROR_PROCEED, new ModelTransformerStatement<BelneVel.Krl2.ObjectModel.OnErrorProceed>() },
                { KrlParser.REPEAT, new ModelTransformerStatement<BelneVel.Krl2.ObjectModel.Repeat>() },
                { KrlParser.RESUME, new ModelTransformerStatement<BelneVel.Krl2.ObjectModel.Resume>() },
                { KrlParser.RETURN, new ModelTransformerStatement<BelneVel.Krl2.ObjectModel.Return>() },
                { KrlParser.SWITCH, new ModelTransformerStatement<BelneVel.Krl2.ObjectModel.Switch>() },
                { KrlParser.WAITFOR, new ModelTransformerStatement<BelneVel.Krl2.ObjectModel.WaitFor>() },
                { KrlParser.WAITSEC, new ModelTransformerStatement<BelneVel.Krl2.ObjectModel.WaitSec>() },
                { KrlParser.WHILE, new ModelTransformerStatement<BelneVel.Krl2.ObjectModel.While>() },
                { KrlParser.EXTP, new ModelTransformerDeclaration<BelneVel.Krl2.ObjectModel.ExtP>() },
                { KrlParser.EXT, new ModelTransformerDeclaration<BelneVel.Krl2.ObjectModel.Ext>() },
                { KrlParser.EXTFCT, new ModelTransformerDeclaration<BelneVel.Krl2.ObjectModel.ExtFct>() },
                { KrlParser.EXTFCTP, new ModelTransformerDeclaration<BelneVel.Krl2.ObjectModel.ExtFctP>() },
                { KrlParser.STRUC_DECLARATION, new ModelTransformerStrucDeclaration() },
                { KrlParser.STRUCLIT_TYPE, new ModelTransformerStrucLitType() },
                { KrlParser.INTERRUPT_DECL, new ModelTransformerInterruptDecl() },
                { KrlParser.CHANNEL_INTERFACE_NAME, new ModelTransformerChannelInterfaceName() },
                { KrlParser.CHANNEL_VARIABLE_NAME, new ModelTransformerChannelVariableName() },
                { KrlParser.INTERRUPT, new ModelTransformerInterrupt() },
                { KrlParser.NEG, new ModelTransformerNot() },
                { KrlParser.BNOT, new ModelTransformerBNot() },
                { KrlParser.COLON, new ModelTransformerColon() },
                { KrlParser.DIV, new ModelTransformerDiv() },
                { KrlParser.CONFIRM, new ModelTransformerConfirm() },
                { KrlParser.ANOUT_ON, new ModelTransformerAnoutOn() },
                { KrlParser.ANOUT_OFF, new ModelTransformerAnoutOff() },
                { KrlParser.ANOUT_PARAMETER, new ModelTransformerAnoutParameter() },
                { KrlParser.VARIABLE_DECLARATION, new ModelTransformerVariableDeclaration() },
                { KrlParser.DECL, new ModelTransformerDecl() },
                { KrlParser.EQUAL, new ModelTransformerEqual() },
                { KrlParser.ENUMERATION, new ModelTransformerEnumeration() },
                { KrlParser.CHANNEL_DECLARATION, new ModelTransformerChannelDeclaration() },
                { KrlParser.SIGNAL_DECL, new ModelTransformerDeclaration<BelneVel.Krl2.ObjectModel.Signal>() },
                { KrlParser.ARRAY_INITIALIZATION, new ModelTransformerDeclaration<BelneVel.Krl2.ObjectModel.ArrayInitialization>() },
                { KrlParser.S_CHAR, new ModelTransformerSimpleType(BaseTypeEnum.Char) },
                { KrlParser.S_BOOLEAN, new ModelTransformerSimpleType(BaseTypeEnum.Bool) },
                { KrlParser.S_INT, new ModelTransformerSimpleType(BaseTypeEnum.Integer) },
                { KrlParser.S_REAL, new ModelTransformerSimpleType(BaseTypeEnum.Real) },
                { KrlParser.PULSE, new ModelTransformerCallSpecialName("Pulse") },
                { KrlParser.COPEN, new ModelTransformerCopen() },
                { KrlParser.CWRITE, new ModelTransformerCallSpecialName("Cwrite") },
                { KrlParser.CREAD, new ModelTransformerCallSpecialName("Cread") },
                { KrlParser.CCLOSE, new ModelTransformerCallSpecialName("Cclose") },
                { KrlParser.SWRITE, new ModelTransformerCallSpecialName("Swrite") },
                { KrlParser.SREAD, new ModelTransformerCallSpecialName("Sread") },
                { KrlParser.CAST_FROM, new ModelTransformerCallSpecialName("Cast_From") },
                { KrlParser.CAST_TO, new ModelTransformerCallSpecialName("Cast_To") },
                { KrlParser.C_PTP, new ModelTransformerBlendingParameter(BlendingParameters.C_Ptp) },
                { KrlParser.C_ORI, new ModelTransformerBlendingParameter(BlendingParameters.C_Ori) },
                { KrlParser.C_DIS, new ModelTransformerBlendingParameter(BlendingParameters.C_Dis) },
                { KrlParser.C_VEL, new ModelTransformerBlendingParameter(BlendingParameters.C_Vel) },
                { KrlParser.C_SPL, new ModelTransformerBlendingParameter(BlendingParameters.C_Spl) },
                { KrlParser.C_APO, new ModelTransformerBlendingParameter(BlendingParameters.C_Apx) },
                { KrlParser.CONSTVEL, new ModelTransformerConstVel(VelocityType.Start) },
                { KrlParser.ENDCONSTVEL, new ModelTransformerConstVel(VelocityType.End) },
                { KrlParser.TIMEBLOCK, new ModelTransformerTimeBlock<BelneVel.Krl2.ObjectModel.TimeBlockStart>() },
                { KrlParser.TIMEPART, new ModelTransformerTimeBlock<BelneVel.Krl2.ObjectModel.TimeBlockPart>() },
                { KrlParser.ENDTIME, new ModelTransformerTimeBlock<BelneVel.Krl2.ObjectModel.TimeBlockEnd>() },
                { KrlParser.BA, new ModelTransformerMultiAssignment() },
                { KrlParser.ANG, new ModelTransformerExclamationMark() },
                { KrlParser.COMMA, new ModelTransformerComma() },
                { KrlParser.INTERNAL__COMMAND, new ModelTransformerCommand() },
            };
        
        /// <summary>
        /// Targets the given module from the start; FillModuleFromTree still replaces it with the
        /// module it is asked to fill.
        /// </summary>
        public KrlParserTreeWalker(ErrorStrategy errorStrategy, IKrlModule module)
        {
            ErrorStrategy = errorStrategy;
            this.module = module;
        }

        /// <summary>
        /// Leaves the module unset, so FillModuleFromTree has to run before nodes can be attached
        /// to a module.
        /// </summary>
        public KrlParserTreeWalker(ErrorStrategy errorStrategy)
        {
            ErrorStrategy = errorStrategy;
        }

        /// <summary>
        /// Defaults to ThrowOnErrorStrategy, which is passed on to every transformer through
        /// GetObjectForTree.
        /// </summary>
        public KrlParserTreeWalker()
            : this(new ThrowOnErrorStrategy())
        {
        }

        public ErrorStrategy ErrorStrategy { get; }

        /// <summary>
        /// Path of the file being parsed, copied into each transformer's File property before it
        /// transforms a node.
        /// </summary>
        public string FilePath { get; internal set; }

        public KrlModel Model { get; set; }

        #region Tree to Model conversion

        /// <summary>
        /// Entry point for one file: the root token decides whether the tree is parsed as a source
        /// file or a data file, and a root of any other type leaves the module unchanged. In both
        /// cases the new file object is swapped into the module, and EndsWithNewline is set when
        /// the root has no children or its last child is a NEWLINE token.
        /// </summary>
        internal void FillModuleFromTree(CommonTree tree, Module moduleToFill, string filePath)
        {
            FilePath = filePath;
            module = moduleToFill;
            if (tree.Token.Type == KrlParser.SRC_FILE)
            {
                Src newSrc = ParseSourceFile(tree, moduleToFill);
                // Path.GetExtension keeps the leading dot, so "prog.src" gives ".src"; a path
                // without an extension gives an empty string.
                newSrc.Extension = Path.GetExtension(filePath);
                moduleToFill.ExchangeSourceFile(newSrc);

                // An empty file counts as ending with a newline, as does one whose last top-level
                // child is a NEWLINE token.
                if (tree.Children == null || tree.Children.Count < 1 || tree.Children.Last().Type == KrlParser.NEWLINE)
                {
                    newSrc.EndsWithNewline = true;
                }
            }

            if (tree.Token.Type == KrlParser.DAT_FILE)
            {
                Dat newDat = ParseDatFile(tree, moduleToFill);
                moduleToFill.ExchangeDatFile(newDat);

                if (tree.Children == null || tree.Children.Count < 1 || tree.Children.Last().Type == KrlParser.NEWLINE)
                {
                    newDat.EndsWithNewline = true;
                }
            }
        }

        /// <summary>
        /// The root node is transformed with the module as parent and the result cast to Dat; if
        /// the transformer returns anything else the result is null and no children are parsed, so
        /// callers get null back.
        /// </summary>
        internal Dat ParseDatFile(CommonTree commonTree, Module parentModule)
        {
            // Must be set before GetObjectForTree, because the root transformer already reads it.
            IsDatFile = true;
            var result = GetObjectForTree(commonTree, parentModule) as Dat;
            if (commonTree.Children != null && commonTree.Children.Count > 0 && result != null)
            {
                foreach (CommonTree baseAstTree in commonTree.Children)
                {
                    // Each top-level child is parsed with the Dat as its parent, so declarations
                    // and lines are attached directly to the file object.
                    ParseTree(baseAstTree, result);
                }
            }

            return result;
        }

        /// <summary>
        /// Works like ParseDatFile but for a source file, and afterwards treats the first Function
        /// found in the file as its main function.
        /// </summary>
        internal Src ParseSourceFile(CommonTree commonTree, Module parentModule)
        {
            // Reset to false here so a walker that parsed a data file earlier does not pass a
            // stale flag to source transformers.
            IsDatFile = false;
            var result = GetObjectForTree(commonTree, parentModule) as Src;
            if (commonTree.Children != null && commonTree.Children.Count > 0 && result != null)
            {
                foreach (CommonTree baseAstTree in commonTree.Children)
                {
                    ParseTree(baseAstTree, result);
                }

                // The first Function enumerated from the file is taken as the main function; this
                // only runs when the root has children, so a file with no children keeps its
                // functions unmarked.
                var mainFunction = result.OfType<Function>().FirstOrDefault();
                if (mainFunction != null)
                {
                    // Marked global as well as main, so it is visible outside the file even
                    // without an explicit GLOBAL keyword.
                    mainFunction.Global = true;
                    mainFunction.IsMainfunction = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Recursive step of the walk: updates the parent's ParsedToLine, transforms the node,
        /// stamps the result with module, parent, position and fold links, parses the children into
        /// that result, and finally copies the furthest line reached back to the parent.
        /// ParsedToLine therefore ends up at the deepest line reached below each node.
        /// </summary>
        internal void ParseTree(CommonTree commonTree, object parent)
        {
            // before parsing the children, we update the lines parsed information.
            // this is an information needed e.g. to restore the ui to the correct scroll position.

            var parentElement = parent as KrlNode;
            if (parentElement != null)
            {
                // NEWLINE tokens directly under a file object do not move its ParsedToLine, since
                // the file itself starts on the same line as the module.
                if (!(parent is FilePart) || commonTree.Token == null || commonTree.Token.Type != KrlParser.NEWLINE) // Module -> Src or Dat is the same line always
                {
                    parentElement.ParsedToLine = commonTree.Line;
                }
            }

            // May return null (error node or transformer with no object), a new node, or the
            // parent itself when the transformer merged the node into it.
            var objectForTree = GetObjectForTree(commonTree, parent);
            var krlElement = objectForTree as KrlNode;
            if (krlElement != null)
            {
                krlElement.Module = this.module;
                if (krlElement.Parent == null)
                {
                    // A transformer may already have set Parent; only unset parents are linked to
                    // the enclosing node.
                    krlElement.Parent = parentElement;
                }

                if (commonTree.Line != 0)
                {
                    if (krlElement != parent) // ignore the column if parent is child... the transformer already handled this.
                    {
                        // ANTLR columns are 0-based, so a token at CharPositionInLine 4 is stored
                        // as Column 5.
                        krlElement.Column = commonTree.CharPositionInLine + 1;
                    }

                    // update the lines parsed information.
                    // this needs to be updated twice before the sub nodes are parsed...
                    krlElement.Line = commonTree.Line;
                    krlElement.ParsedToLine = commonTree.Line;
                }

                // Must run before the children are parsed so that a block start is already on the
                // fold stack when its body statements are processed.
                BuildFoldRelations(krlElement);
            }

            // Children are parsed into the transformed object; when it is null they are skipped
            // entirely, which drops the subtree of error nodes and of nodes that yield no object.
            ProcessChildren(commonTree, objectForTree);

            if (krlElement != null && parentElement != null)
            {
                // ..and after the sub nodes are parsed too
                if (!(parent is FilePart) || commonTree.Token.Type != KrlParser.NEWLINE) // Module -> Src or Dat is the same line always
                {
                    // The child's ParsedToLine may have been advanced by its own children, so the
                    // parent inherits the furthest line reached within this subtree.
                    parentElement.ParsedToLine = krlElement.ParsedToLine; // only override this, because the parent line has already some information from setup.
                }
            }
        }

        /// <summary>
        /// Walks the children in order with the given object as their parent; a null parent or a
        /// leaf node ends the recursion here.
        /// </summary>
        private void ProcessChildren(CommonTree commonTree, object parent)
        {
            if (!HasChildren(commonTree))
            {
                return;
            }

            if (parent != null)
            {
                foreach (CommonTree baseAstTree in commonTree.Children)
                {
                    ParseTree(baseAstTree, parent);
                }
            }
        }

        private static bool HasChildren(CommonTree commonTree)
        {
            return commonTree.Children != null && commonTree.Children.Count > 0;
        }

        /// <summary>
        /// Keeps the fold stack in step with the tree. A block start gets the enclosing fold as
        /// ParentFold and is pushed; a block end pops the top fold and links start and end to each
        /// other. Any non-start node, ends included, then gets the current top as ParentFold and,
        /// if it is a statement and that fold is a statement container, is added to it. For IF,
        /// body, ENDIF: IF is pushed, body statements go into IF, ENDIF pops IF and is linked to
        /// it.
        /// </summary>
        private void BuildFoldRelations(KrlNode krlElement)
        {
            var fold = krlElement as IKrlFold;
            if (fold != null)
            {
                // With an empty stack a top-level block start keeps ParentFold unset.
                if (foldStack.Count > 0)
                {
                    krlElement.ParentFold = foldStack.Peek();
                }

                foldStack.Push(fold);
                // A block start is not added to an enclosing container here; only non-fold
                // statements are added below.
                return;
            }

            var endFold = krlElement as IKrlEndFold;
            if (endFold != null)
            {
                // Whichever fold is on top is paired with this end, so pairing depends purely on
                // nesting order; with an empty stack nothing is popped and the end stays unlinked.
                if (foldStack.Count > 0)
                {
                    var foldCandidate = foldStack.Pop();

                    var internalFoldCandidate = foldCandidate as IInternalFold;
                    // Linking only happens for folds and end folds that implement the internal
                    // interfaces; others are popped without being linked.
                    internalFoldCandidate?.SetEndFold(endFold);

                    var internalEndfold = endFold as IInternalEndFold;
                    internalEndfold?.SetFold(foldCandidate);
                }
            }

            // After a pop this refers to the enclosing fold, so a block end is recorded in the
            // same container as its block start.
            if (foldStack.Count > 0)
            {
                var treeFold = foldStack.Peek();
                krlElement.ParentFold = treeFold;
                var statementContainer = treeFold as IStatementContainer;
                if (statementContainer != null)
                {
                    var statement = krlElement as IKrlStatement;
                    if (statement != null)
                    {
                        statementContainer.Add(statement);
                    }
                }
            }
        }

        /// <summary>
        /// Current scope handed to each transformer before it runs; it changes only through
        /// SetScope, which transformers call through their ScopeSwitch callback.
        /// </summary>
        public IScope Scope { get; private set; }

        private static void ThrowCouldNotFindType(CommonTree tree)
        {
            // The message names the token by looking up the tree's token type in the parser's
            // token name table.
            throw new InvalidOperationException("Could not find transformer for " + KrlParser.tokenNames[tree.Type]);
        }

        /// <summary>
        /// Chooses a transformer for the node's token type, configures it with the walker's current
        /// state and returns whatever its Transform produces for this node and parent.
        /// </summary>
        private object GetObjectForTree(CommonTree commonTree, object parent)
        {
            BaseModelTransformer transformer;

            // Token type 0 marks an invalid node produced by ANTLR error recovery; it never
            // reaches a transformer, and null is returned so ParseTree skips its children.
            if (commonTree.Type == 0)
            {
                // we got invalid program code...
                var erroNode = commonTree as CommonErrorNode;
                if (erroNode != null)
                {
                    TryRepareModel(erroNode, parent);
                }

                return null;
            }

            if (transformerOverrides.TryGetValue(commonTree.Type, out transformer)) // we use a cache for finding our transformers
            {
                // The callback is reassigned on every lookup because cached transformer instances
                // are shared and a callback set by another walker must not survive.
                transformer.ScopeSwitch = SetScope;
            }
            else
            {
                // Reflection fallback: for a token named X the class ModelTransformerX is looked
                // up in the ModelTransformer namespace of this assembly, so a new transformer only
                // needs the matching class name to be found.
                var transformerName = "ModelTransformer" + KrlParser.tokenNames[commonTree.Type];

                Type type = Assembly.GetExecutingAssembly().GetType("BelneVel.Krl2.Parsing.ModelTransformer." + transformerName);

                if (type == null)
                {
                    ThrowCouldNotFindType(commonTree);
                    return null;
                }

                Trace.WriteLine(type.Name);

                // Activator.CreateInstance needs a public parameterless constructor; a type that
                // exists but does not derive from BaseModelTransformer is rejected with the same
                // exception.
                transformer = Activator.CreateInstance(type) as BaseModelTransformer;
                if (transformer == null)
                {
                    ThrowCouldNotFindType(commonTree);
                    return null;
                }

                // Caches the created instance so reflection runs only once per token type for this
                // walker.
                transformerOverrides.Add(commonTree.Type, transformer);
                transformer.ScopeSwitch = SetScope;
            }

            // These properties are written immediately before every Transform call, since the
            // shared instance may have last been used with a different file, scope or file kind.
            transformer.Module = module.AsModuleAllowNull();
            transformer.Scope = Scope;
            transformer.File = FilePath;
            transformer.ErrorStrategy = ErrorStrategy;
            transformer.IsDatfile = IsDatFile;
            return transformer.Transform(commonTree, parent);
        }

        private int GuessLine(CommonErrorNode errorNode)
        {
            if (errorNode.Line == 0) // this seems to be the case, if we have error nodes.
            {
                // guess the real line number by looking at sibling nodes
                var correctParent = errorNode.Parent as CommonTree;
                if (correctParent != null)
                {
                    var firstThatMatches = correctParent.Children.FirstOrDefault(t => t.Line != 0);

                    if (firstThatMatches != null)
                    {
                        return firstThatMatches.Line;
                    }
                }
            }

            return errorNode.Line;
        }

        #endregion

        #region Working with the AST data

        /// <summary>
        /// Given to every transformer as ScopeSwitch, so a transformer can open or close a scope
        /// and all later transformers receive the new one.
        /// </summary>
        private void SetScope(IScope scope)
        {
            Scope = scope;
        }

        /// <summary>
        /// Runs only when the error node sits under a Function that has no name yet, meaning its
        /// declaration did not parse. The function gets a guessed line, and its name is taken from
        /// the Name group when the regex matches the error text; when it does not match, the line
        /// is still set but the name stays empty.
        /// </summary>
        private void TryRepareModel(CommonErrorNode errorNode, object parent)
        {
            // We have a non parseable function declaration

            var function = parent as Function;
            if (function == null || !string.IsNullOrEmpty(function.Name)) // we only want to repair functions
            {
                return;
            }

            function.Line = GuessLine(errorNode);

            // we attempt to repair this...
            Match match = regex.Match(errorNode.Text);
            if (match.Success)
            {
                function.Name = match.Groups["Name"].Value;
            }
        }

        #endregion
    }
}
