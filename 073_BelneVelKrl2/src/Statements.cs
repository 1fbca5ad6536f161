/*
 * Turns a single snippet of KRL text into one object-model node. The requested type T picks a
 * parser rule, ANTLR lexes and parses the text with that rule, and a KrlParserTreeWalker turns the
 * tree into nodes under a container. The public FromString overloads all lead to the internal
 * overload, which dispatches on typeof(T) to Get or to the helpers GetAssignment, GetCall and
 * GetFileHeaderStatement. Each parse path first passes the text through EnsureNewline and then
 * through GetTree. Unless a caller supplies an error strategy, a ThrowOnErrorStrategy is used.
 * GetSyntaxTreeFor stops after parsing and returns the raw tree for a smaller set of types.
 */
using System;
using System.IO;
using System.Linq;
using Antlr.Runtime;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Parsing;

namespace BelneVel.Krl2
{
    /// <summary>
    ///   Executes individual statements against the parser to create the object model for loose KRL statements.
    /// </summary>
    public static class Statements
    {
        /// <summary>
        /// Passed as FilePath to the walker for declarations and whole data files (Signal,
        /// variable, enum and struc declarations, Dat); Get sets the walker's IsDatFile flag from
        /// this name.
        /// </summary>
        private const string datFileName = "statementonly.dat";
        /// <summary>
        /// Default file name used by Get and by GetAssignment, GetCall and GetFileHeaderStatement,
        /// and always given to the lexer and parser in GetTree, whichever name the walker receives.
        /// </summary>
        private const string sourceFileName = "statementonly.src";

        /// <summary>
        ///   Creates the object model for single KRL statements (aka statement only) from a string.
        /// </summary>
        /// <param name="klrStatement">The KRL code as string.</param>
        public static T FromString<T>(this string klrStatement) where T : class, IKrlNode
        {
            // Extension form for calls such as "x = 1".FromString<Assignment>(); no strategy is
            // given, so the ThrowOnErrorStrategy default applies later.
            return FromString<T>(klrStatement, null);
        }

        /// <summary>
        ///   Creates the object model for single KRL statements (aka statement only) from a string.
        /// </summary>
        /// <param name="klrStatement">The KRL code as string.</param>
        /// <param name="errorStrategy">An error handling strategy for the ANTLR parser.</param>
        public static T FromString<T>(string klrStatement, ErrorStrategy errorStrategy) where T : class, IKrlNode
        {
            // With no parent, Get passes a null module to the walker and the new node has no
            // parent.
            return FromString<T>(klrStatement, errorStrategy, null);
        }

        /// <summary>
        ///   Creates the object model for single KRL statements (aka statement only) from a string.
        /// </summary>
        /// <param name="klrStatement">The KRL code as string.</param>
        /// <param name="errorStrategy">An error handling strategy for the ANTLR parser.</param>
        /// <param name="parent">The parent object of the created object.</param>
        public static T FromString<T>(string klrStatement, ErrorStrategy errorStrategy, IKrlNode parent) where T : class, IKrlNode
        {
            // Explicit cast to KrlElement: null passes through as null, but a non-null parent that
            // is not a KrlElement throws InvalidCastException here.
            return FromString<T>(klrStatement, errorStrategy, (KrlElement)parent);
        }

        /// <summary>
        ///   Creates the object model for single KRL statements (aka statement only) from a string.
        /// </summary>
        /// <param name="klrStatement">The KRL code as string.</param>
        /// <param name="errorStrategy">An error handling strategy for the ANTLR parser.</param>
        /// <param name="parent">The parent object of the created object.</param>
        internal static T FromString<T>(string klrStatement, ErrorStrategy errorStrategy, KrlElement parent) where T : class, IKrlNode
        {
            // Dispatch is by exact type match in source order and the first matching check
            // returns; SPtp, WaitSec and GeometricExpression each appear in more than one check,
            // and for those the earliest check decides the rule.
            if (typeof(T) == typeof(Expression) || typeof(T) == typeof(IKrlExpression))
            {
                // IsNullOrWhiteSpace also covers null, so an empty, blank or null string yields an
                // empty Expression without running the parser.
                if (string.IsNullOrWhiteSpace(klrStatement))
                    return new Expression() as T;
                // Every Get branch ends with "as T", so if the walker produced a node of another
                // type the caller receives null rather than an exception.
                return Get<T>(klrStatement, p => (CommonTree)p.standAloneExpression().Tree, parent, errorStrategy);
            }
            if (typeof(T) == typeof(LogicalExpression))
                return Get<T>(klrStatement, p => (CommonTree)p.logicalExpression().Tree, parent, errorStrategy);
            if (typeof(T) == typeof(Multiplication))
                return Get<T>(klrStatement, p => (CommonTree)p.multiplication().Tree, parent, errorStrategy);
            if (typeof(T) == typeof(Addition))
                return Get<T>(klrStatement, p => (CommonTree)p.addition().Tree, parent, errorStrategy);
            if (typeof(T) == typeof(Unary))
                return Get<T>(klrStatement, p => (CommonTree)p.unary().Tree, parent, errorStrategy);
            if (typeof(T) == typeof(Negation))
                return Get<T>(klrStatement, p => (CommonTree)p.negation().Tree, parent, errorStrategy);
            if (typeof(T) == typeof(Trigger))
                return Get<T>(klrStatement, p => (CommonTree)p.trigger().Tree, parent, errorStrategy);
            // Signal declarations are walked with the dat file name, so the walker runs in
            // data-file mode.
            if (typeof(T) == typeof(Signal))
                return Get<T>(klrStatement, p => (CommonTree)p.signalDeclaration().Tree, parent, errorStrategy, datFileName);
            if (typeof(T) == typeof(If))
                return Get<T>(klrStatement, p => (CommonTree)p.ifStatement().Tree, parent, errorStrategy);

            // Variable, enum and struc declarations also use the dat file name; the interface
            // IVariableDeclaration maps to the same rule as the class.
            if (typeof(T) == typeof(VariableDeclaration) || typeof(T) == typeof(IVariableDeclaration))
                return Get<T>(klrStatement, p => (CommonTree)p.variableDeclaration().Tree, parent, errorStrategy, datFileName);
            if (typeof(T) == typeof(EnumDeclaration))
                return Get<T>(klrStatement, p => (CommonTree)p.enumDeclaration().Tree, parent, errorStrategy, datFileName);
            if (typeof(T) == typeof(StrucDeclaration))
                return Get<T>(klrStatement, p => (CommonTree)p.strucDeclaration().Tree, parent, errorStrategy, datFileName);

            // Assignments skip Get: GetAssignment uses a fresh Assignment as the container and
            // fills it in place, and still receives the caller's strategy and parent.
            if (typeof(T) == typeof(Assignment) || typeof(T) == typeof(IKrlAssignment))
                return GetAssignment(klrStatement, errorStrategy, parent) as T;
            // Only the text is forwarded here, so a caller's error strategy and parent are not
            // used for calls and GetTree falls back to ThrowOnErrorStrategy.
            if (typeof(T) == typeof(Call) || typeof(T) == typeof(IKrlCall))
                return GetCall(klrStatement) as T;
            if (typeof(T) == typeof(SPtp) || typeof(T) == typeof(IKrlSPtpStatement))
                return Get<T>(klrStatement, p => (CommonTree)p.ptpSplineBlockStatement().Tree, parent, errorStrategy);

            // Spline blocks and PTP spline blocks use separate parser rules, spline block
            // statement and PTP spline block statement.
            if (typeof(T) == typeof(SplineBlock) || typeof(T) == typeof(IKrlSplineBlock))
                return Get<T>(klrStatement, p => (CommonTree)p.splineBlockStatement().Tree, parent, errorStrategy);
            if (typeof(T) == typeof(PtpSplineBlock))
                return Get<T>(klrStatement, p => (CommonTree)p.ptpSplineBlockStatement().Tree, parent, errorStrategy);
            if (typeof(T) == typeof(InterruptDeclaration) || typeof(T) == typeof(IKrlInterruptDeclaration))
                return Get<T>(klrStatement, p => (CommonTree)p.interruptDecl().Tree, parent, errorStrategy);
            if (typeof(T) == typeof(Return) || typeof(T) == typeof(IKrlReturn))
                return Get<T>(klrStatement, p => (CommonTree)p.returnStatement().Tree, parent, errorStrategy);
            if (typeof(T) == typeof(ArrayInitialization) || typeof(T) == typeof(IKrlArrayInitialization))
                return Get<T>(klrStatement, p => (CommonTree)p.arrayInitialization().Tree, parent, errorStrategy);
            // Functions and programs share one rule, so the text must be a complete definition
            // rather than a single line.
            if (typeof(T) == typeof(Function) || typeof(T) == typeof(IKrlFunction))
                return Get<T>(klrStatement, p => (CommonTree)p.programOrFunction().Tree, parent, errorStrategy);

            if (typeof(T) == typeof(Ext))
                return Get<T>(klrStatement, p => (CommonTree)p.extDeclaration().Tree, parent, errorStrategy);
            if (typeof(T) == typeof(ExtP))
                return Get<T>(klrStatement, p => (CommonTree)p.extPDeclaration().Tree, parent, errorStrategy);
            if (typeof(T) == typeof(ExtFct))
                return Get<T>(klrStatement, p => (CommonTree)p.extFctDeclaration().Tree, parent, errorStrategy);
            if (typeof(T) == typeof(ExtFctP))
                return Get<T>(klrStatement, p => (CommonTree)p.extFctPDeclaration().Tree, parent, errorStrategy);
            if (typeof(T) == typeof(Channel))
                return Get<T>(klrStatement, p => (CommonTree)p.channelDeclaration().Tree, parent, errorStrategy);

            if (typeof(T) == typeof(WaitFor))
                return Get<T>(klrStatement, p => (CommonTree)p.waitForStatement().Tree, parent, errorStrategy);

            if (typeof(T) == typeof(GeometricExpression))
                return Get<T>(klrStatement, p => (CommonTree)p.geometricExpression().Tree, parent, errorStrategy);

            // The relative form is chosen by prefix: only spaces are trimmed, and the match
            // ignores case, so "  ptp_rel {A1 10}" uses the relative rule while "PTP P1" uses the
            // plain one; a leading tab keeps the plain rule.
            if (typeof(T) == typeof(Ptp) || typeof(T) == typeof(IKrlPtpStatement))
            {
                if (klrStatement.TrimStart(' ').StartsWith("PTP_REL", StringComparison.InvariantCultureIgnoreCase))
                    return Get<T>(klrStatement, p => (CommonTree)p.ptpRelStatement().Tree, parent, errorStrategy);
                return Get<T>(klrStatement, p => (CommonTree)p.ptpStatement().Tree, parent, errorStrategy);
            }
            // Same prefix test as for PTP: text starting with "LIN_REL" after leading spaces goes
            // to the relative LIN rule.
            if (typeof(T) == typeof(Lin) || typeof(T) == typeof(IKrlLinStatement))
            {
                if (klrStatement.TrimStart(' ').StartsWith("LIN_REL", StringComparison.InvariantCultureIgnoreCase))
                    return Get<T>(klrStatement, p => (CommonTree) p.linRelStatement().Tree, parent, errorStrategy);
                return Get<T>(klrStatement, p => (CommonTree) p.linStatement().Tree, parent, errorStrategy);
            }
            
            // Same prefix test for CIRC, with "CIRC_REL" selecting the relative rule.
            if (typeof(T) == typeof(Circ) || typeof(T) == typeof(IKrlCircStatement))
            {
                if (klrStatement.TrimStart(' ').StartsWith("CIRC_REL", StringComparison.InvariantCultureIgnoreCase))
                    return Get<T>(klrStatement, p => (CommonTree)p.circRelStatement().Tree, parent, errorStrategy);
                return Get<T>(klrStatement, p => (CommonTree)p.circStatement().Tree, parent, errorStrategy);
            }

            // SLin has no rule of its own here and is parsed with the spline block statement rule.
            if (typeof(T) == typeof(SLin) || typeof(T) == typeof(IKrlSLinStatement))
                return Get<T>(klrStatement, p => (CommonTree)p.splineBlockStatement().Tree, parent, errorStrategy);
            if (typeof(T) == typeof(SPtp) || typeof(T) == typeof(IKrlSPtpStatement))
                return Get<T>(klrStatement, p => (CommonTree)p.sPtpStatement().Tree, parent, errorStrategy);
            
            if (typeof(T) == typeof(SCirc) || typeof(T) == typeof(IKrlSCircStatement))
                return Get<T>(klrStatement, p => (CommonTree)p.sCircStatement().Tree, parent, errorStrategy);
            if (typeof(T) == typeof(Spl) || typeof(T) == typeof(IKrlSplStatement))
                return Get<T>(klrStatement, p => (CommonTree)p.splStatement().Tree, parent, errorStrategy);
            // The four relative spline types share one rule; which node class the walker builds
            // depends on the text, and a mismatch with T comes back as null.
            if (typeof(T) == typeof(SCircRel) || typeof(T) == typeof(IKrlSCircRelStatement))
                return Get<T>(klrStatement, p => (CommonTree)p.splineRelStmt().Tree, parent, errorStrategy);
            if (typeof(T) == typeof(SLinRel) || typeof(T) == typeof(IKrlSLinRelStatement))
                return Get<T>(klrStatement, p => (CommonTree)p.splineRelStmt().Tree, parent, errorStrategy);
            if (typeof(T) == typeof(SPtpRel) || typeof(T) == typeof(IKrlSPtpRelStatement))
                return Get<T>(klrStatement, p => (CommonTree)p.splineRelStmt().Tree, parent, errorStrategy);
            if (typeof(T) == typeof(SplRel) || typeof(T) == typeof(IKrlSplRelStatement))
                return Get<T>(klrStatement, p => (CommonTree)p.splineRelStmt().Tree, parent, errorStrategy);

            // Aggregate and IKrlAggregate parse the text as an aggregate rule directly.
            if (typeof(T) == typeof(IKrlAggregate) || typeof(T) == typeof(Aggregate))
                return Get<T>(klrStatement, p => (CommonTree)p.aggregate().Tree, parent, errorStrategy);

            if (typeof(T) == typeof(IKrlConstantAggregate) || typeof(T) == typeof(ConstantAggregate))
            {
                // A constant aggregate is parsed as an ordinary Aggregate first and then wrapped;
                // if the walker produced no Aggregate, null is what gets wrapped.
                var agg = Get<Aggregate>(klrStatement, p => (CommonTree)p.aggregate().Tree, parent, errorStrategy);
                return new ConstantAggregate(agg) as T;
            }

            // Only the five listed header classes are handled in this block; any other
            // FileHeaderStatement subtype falls through to the checks below.
            if (typeof(FileHeaderStatement).IsAssignableFrom(typeof(T)))
            {
                // Header statements are parsed from the text alone; strategy and parent are not
                // forwarded, and the node is taken from a throwaway Dat.
                if (typeof(T) == typeof(FileHeaderUser))
                    return GetFileHeaderStatement<FileHeaderUser>(klrStatement) as T;
                if (typeof(T) == typeof(FileHeaderAccess))
                    return GetFileHeaderStatement<FileHeaderAccess>(klrStatement) as T;
                if (typeof(T) == typeof(FileHeaderParameter))
                    return GetFileHeaderStatement<FileHeaderParameter>(klrStatement) as T;
                if (typeof(T) == typeof(FileHeaderMinorRevision))
                    return GetFileHeaderStatement<FileHeaderMinorRevision>(klrStatement) as T;
                if (typeof(T) == typeof(FileHeaderComment))
                    return GetFileHeaderStatement<FileHeaderComment>(klrStatement) as T;
            }
            // ConstantReal uses the natural real rule, so the text should be a single real
            // literal.
            if (typeof(T) == typeof(ConstantReal))
                return Get<T>(klrStatement, p => (CommonTree)p.naturalReal().Tree, parent, errorStrategy);

            // Start, end and part of a time block share one rule; the walker decides which of the
            // three it builds, and a different one than T yields null.
            if (typeof(T) == typeof(TimeBlockStart) || typeof(T) == typeof(IKrlTimeBlockStart))
                return Get<T>(klrStatement, p => (CommonTree)p.timeBlockStatement().Tree, parent, errorStrategy);
            if (typeof(T) == typeof(TimeBlockEnd) || typeof(T) == typeof(IKrlTimeBlockEnd))
                return Get<T>(klrStatement, p => (CommonTree)p.timeBlockStatement().Tree, parent, errorStrategy);
            if (typeof(T) == typeof(TimeBlockPart) || typeof(T) == typeof(IKrlTimeBlockPart))
                return Get<T>(klrStatement, p => (CommonTree)p.timeBlockStatement().Tree, parent, errorStrategy);
            if (typeof(T) == typeof(ConstVel) || typeof(T) == typeof(IKrlConstVelStatement))
                return Get<T>(klrStatement, p => (CommonTree)p.constVelStatement().Tree, parent, errorStrategy);
            if (typeof(T) == typeof(GeometricExpression) || typeof(T) == typeof(IKrlGeometricExpression))
                return Get<T>(klrStatement, p => (CommonTree)p.geometricExpression().Tree, parent, errorStrategy);

            if (typeof(T) == typeof(AsyStop))
                return Get<T>(klrStatement, p => (CommonTree)p.asyStopStatement().Tree, parent, errorStrategy);
            if (typeof(T) == typeof(AsyncCancel))
                return Get<T>(klrStatement, p => (CommonTree)p.asyCancelStatement().Tree, parent, errorStrategy);
            if (typeof(T) == typeof(AsyCont))
                return Get<T>(klrStatement, p => (CommonTree)p.asyContStatement().Tree, parent, errorStrategy);
            if (typeof(T) == typeof(Brake))
                return Get<T>(klrStatement, p => (CommonTree)p.brakeStatement().Tree, parent, errorStrategy);
            if (typeof(T) == typeof(Switch))
                return Get<T>(klrStatement, p => (CommonTree) p.switchStatement().Tree, parent, errorStrategy);
            if (typeof(T) == typeof(Goto))
                return Get<T>(klrStatement, p => (CommonTree)p.gotoStatement().Tree, parent, errorStrategy);
            if (typeof(T) == typeof(GotoLabel))
                return Get<T>(klrStatement, p => (CommonTree)p.gotoLabel().Tree, parent, errorStrategy);
            if (typeof(T) == typeof(For))
                return Get<T>(klrStatement, p => (CommonTree)p.forStatement().Tree, parent, errorStrategy);
            if (typeof(T) == typeof(InterruptStatement))
                return Get<T>(klrStatement, p => (CommonTree)p.interruptStmt().Tree, parent, errorStrategy);
            if (typeof(T) == typeof(StopWhen))
                return Get<T>(klrStatement, p => (CommonTree)p.stopWhenStmt().Tree, parent, errorStrategy);
            if (typeof(T) == typeof(WaitSec))
                return Get<T>(klrStatement, p => (CommonTree)p.waitSecStatement().Tree, parent, errorStrategy);

            if (typeof(T) == typeof(Loop))
                return Get<T>(klrStatement, p => (CommonTree)p.loopStmt().Tree, parent, errorStrategy);
            if (typeof(T) == typeof(While) || typeof(T) == typeof(IKrlWhile))
                return Get<T>(klrStatement, p => (CommonTree)p.whileStatement().Tree, parent, errorStrategy);

            if (typeof(T) == typeof(WaitSec) || typeof(T) == typeof(IKrlWaitSecStatement))
                return Get<T>(klrStatement, p => (CommonTree)p.waitSecStatement().Tree, parent, errorStrategy);

            if (typeof(T) == typeof(AnalogOutput) || typeof(T) == typeof(IKrlAnalogOutput))
                return Get<T>(klrStatement, p => (CommonTree)p.analogOutStmt().Tree, parent, errorStrategy);
            if (typeof(T) == typeof(AnalogInput) || typeof(T) == typeof(IKrlAnalogInput))
                return Get<T>(klrStatement, p => (CommonTree)p.analogInStmt().Tree, parent, errorStrategy);
            if (typeof(T) == typeof(AsyncPtp) || typeof(T) == typeof(IKrlAsyncPtpStatement))
                return Get<T>(klrStatement, p => (CommonTree)p.asyPtpStatement().Tree, parent, errorStrategy);

            if (typeof(T) == typeof(Repeat) || typeof(T) == typeof(IKrlRepeat))
                return Get<T>(klrStatement, p => (CommonTree)p.repeatStatement().Tree, parent, errorStrategy);
            
            if (typeof(T) == typeof(OnErrorProceed) || typeof(T) == typeof(IKrlOnErrorProceed))
                return Get<T>(klrStatement, p => (CommonTree)p.onErrorProceedStatement().Tree, parent, errorStrategy);
            if (typeof(T) == typeof(Resume) || typeof(T) == typeof(IKrlResume))
                return Get<T>(klrStatement, p => (CommonTree)p.resumeStmt().Tree, parent, errorStrategy);

            // A spline trigger is parsed as a plain trigger and wrapped; Trigger ends up null if
            // the walker built something that is not an IKrlTrigger.
            if (typeof(T) == typeof(SplTrigger) || typeof(T) == typeof(IKrlSplineTrigger))
            {
                var trigger = Get<IKrlTrigger>(klrStatement, p => (CommonTree)p.trigger().Tree, parent, errorStrategy);
                return new SplTrigger { Trigger = trigger } as T;
            }

            if (typeof(T) == typeof(Confirm) || typeof(T) == typeof(IKrlConfirm))
                return Get<T>(klrStatement, p => (CommonTree)p.confirmStatement().Tree, parent, errorStrategy);
            if (typeof(T) == typeof(Continue) || typeof(T) == typeof(IKrlContinue))
                return Get<T>(klrStatement, p => (CommonTree)p.continueStatement().Tree, parent, errorStrategy);
            // Copen is parsed with the call statement rule and run through Get, unlike Call, which
            // goes through GetCall.
            if (typeof(T) == typeof(Copen))
                return Get<T>(klrStatement, p => (CommonTree)p.callStmt().Tree, parent, errorStrategy);
            if (typeof(T) == typeof(Exit) || typeof(T) == typeof(IKrlExitStatement))
                return Get<T>(klrStatement, p => (CommonTree)p.exitStatement().Tree, parent, errorStrategy);

            // Fold start and end lines are parsed with the empty-line rule, which takes in the
            // fold comment line; the explicit source file name matches Get's default.
            if (typeof(T) == typeof(Fold) || typeof(T) == typeof(IKrlFold) || 
                typeof(T) == typeof(FoldEnd) || typeof(T) == typeof(IKrlEndFold))
                return Get<T>(klrStatement, p => (CommonTree)p.emptyLine().Tree, parent, errorStrategy, sourceFileName);
            if (typeof(T) == typeof(SplEntryFold))
                return Get<T>(klrStatement, p => (CommonTree)p.emptyLine().Tree, parent, errorStrategy);

            if (typeof(T) == typeof(MoveEmi) || typeof(T) == typeof(IKrlMoveEmi))
                return Get<T>(klrStatement, p => (CommonTree)p.moveEmiStmt().Tree, parent, errorStrategy);
            if (typeof(T) == typeof(Halt) || typeof(T) == typeof(IKrlHalt))
                return Get<T>(klrStatement, p => (CommonTree)p.haltStatement().Tree, parent, errorStrategy);

            // A whole data file is parsed with the dat rule and walked in data-file mode.
            if (typeof(T) == typeof(Dat) || typeof(T) == typeof(IDatFile))
                return Get<T>(klrStatement, p => (CommonTree) p.dat().Tree, parent, errorStrategy, datFileName);

            // A whole source file uses the src rule and the default source file name.
            if (typeof(T) == typeof(Src) || typeof(T) == typeof(ISourceFile))
                return Get<T>(klrStatement, p => (CommonTree) p.src().Tree, parent, errorStrategy);

            // Identifiers may carry a constant array index, since the rule used is
            // id-maybe-with-array-const.
            if (typeof(T) == typeof(Id) || typeof(T) == typeof(IKrlIdentifier))
                return Get<T>(klrStatement, p => (CommonTree)p.idMaybeWithArrayConst().Tree, parent, errorStrategy);

            // Catch-all for any term type, checked after the exact matches so specific term
            // classes listed above keep their own rules.
            if (typeof(IKrlTerm).IsAssignableFrom(typeof(T)))
                return Get<T>(klrStatement, p => (CommonTree)p.term().Tree, parent, errorStrategy);

            // Types that reach here have no parser rule mapped in this method.
            throw new NotSupportedException($"Type {typeof(T)} not supported yet");
        }

        /// <summary>
        ///   Parses a KRL command (enclosed within $\"...\").
        /// </summary>
        /// <param name="klrStatement">The complete command string.</param>
        public static IKrlCommand ParseCommand(string klrStatement)
        {
            return ParseCommand(klrStatement, null, null);
        }

        /// <summary>
        ///   Parses a KRL command (enclosed within $\"...\").
        /// </summary>
        /// <param name="klrStatement">The complete command string.</param>
        /// <param name="errorStrategy">An error handling strategy.</param>
        /// <param name="parent">The parent node.</param>
        internal static IKrlCommand ParseCommand(string klrStatement, ErrorStrategy errorStrategy, KrlElement parent)
        {
            // Tildes are replaced first, then a double quote wrapped in single quotes collapses to
            // one double quote; so "$~abc~" becomes "$\"abc\"", and '~' also ends up as a lone
            // double quote after both steps.
            klrStatement = klrStatement.Replace('~', '"').Replace("'\"'", "\"");
            return Get<Command>(klrStatement, p => (CommonTree)p.command().Tree, parent, errorStrategy);
        }

        /// <summary>
        /// Returns the unwalked ANTLR tree for a limited set of node types; apart from
        /// FileHeaderStatement subtypes, matches are exact, and SPtp maps to the PTP spline block
        /// rule as in FromString.
        /// </summary>
        internal static CommonTree GetSyntaxTreeFor<T>(string klrStatement, ErrorStrategy errorStrategy = null) where T : KrlNode
        {
            klrStatement = EnsureNewline(klrStatement);

            if (typeof(T) == typeof(Expression))
                return GetTree(klrStatement, parser => (CommonTree)parser.standAloneExpression().Tree, errorStrategy);
            if (typeof(T) == typeof(LogicalExpression))
                return GetTree(klrStatement, parser => (CommonTree)parser.logicalExpression().Tree, errorStrategy);
            if (typeof(T) == typeof(Multiplication))
                return GetTree(klrStatement, parser => (CommonTree)parser.multiplication().Tree, errorStrategy);
            if (typeof(T) == typeof(Addition))
                return GetTree(klrStatement, parser => (CommonTree)parser.addition().Tree, errorStrategy);
            if (typeof(T) == typeof(Negation))
                return GetTree(klrStatement, parser => (CommonTree)parser.negation().Tree, errorStrategy);
            if (typeof(T) == typeof(Trigger))
                return GetTree(klrStatement, parser => (CommonTree)parser.trigger().Tree, errorStrategy);
            if (typeof(T) == typeof(Assignment))
                return GetTree(klrStatement, p => (CommonTree)p.assignStmt().Tree, errorStrategy);
            if (typeof(T) == typeof(Call))
                return GetTree(klrStatement, parser => (CommonTree)parser.callStmt().Tree, errorStrategy);
            if (typeof(T) == typeof(SPtp))
                return GetTree(klrStatement, parser => (CommonTree)parser.ptpSplineBlockStatement().Tree, errorStrategy);
            if (typeof(T) == typeof(InterruptDeclaration))
                return GetTree(klrStatement, parser => (CommonTree)parser.interruptDecl().Tree, errorStrategy);
            if (typeof(FileHeaderStatement).IsAssignableFrom(typeof(T)))
                return GetTree(klrStatement, parser => (CommonTree)parser.fileAttrib().Tree, errorStrategy);

            throw new NotSupportedException(string.Format("The requested type '{0}' is not supported yet. Check the Statements class for implementing the support.", typeof(T)));
        }

        /// <summary>
        /// Appends Environment.NewLine unless the text already ends with it; on Windows an input
        /// ending in "\n" alone still gets "\r\n" added. Calling it with null throws
        /// NullReferenceException, which is what non-expression FromString calls do on null input.
        /// </summary>
        private static string EnsureNewline(string krlStatement)
        {
            if (!krlStatement.EndsWith(Environment.NewLine))
                krlStatement += Environment.NewLine;
            return krlStatement;
        }

        /// <summary>
        /// Parses with the given rule, then walks the tree into a GenericParent whose Child becomes
        /// the result. The walker receives the caller's strategy, or a throwing one by default, and
        /// the parent's module, which is null when there is no parent.
        /// </summary>
        private static T Get<T>(string krlCode, Func<KrlParser, CommonTree> parserFunc, KrlElement parent,
            ErrorStrategy errorStrategy, string fileName = sourceFileName) where T : class, IKrlNode
        {
            krlCode = EnsureNewline(krlCode);

            var tree = GetTree(krlCode, parserFunc, errorStrategy);
            var module = parent?.Module;
            var parserTreeWalker = new KrlParserTreeWalker(errorStrategy ?? new ThrowOnErrorStrategy(), module)
                                       {
                                           FilePath = fileName,
                                           IsDatFile = fileName.IsDatFile()
                                       }; 
            // The parsed node is attached to this container, not directly to the caller's parent;
            // the parent is linked only through the container's Parent property.
            var container = new GenericParent {Parent = parent};
            parserTreeWalker.ParseTree(tree, container);
            // Returns null if the walker left Child empty or built a node that is not a T.
            return container.Child as T;
        }

        /// <summary>
        /// The Assignment itself is the walk target, so the result is the filled container and
        /// never null. IsDatFile is left at its default because only FilePath is set.
        /// </summary>
        private static Assignment GetAssignment(string assignmentStatement, ErrorStrategy errorStrategy = null, KrlElement parent = null)
        {
            assignmentStatement = EnsureNewline(assignmentStatement);

            var tree = GetTree(assignmentStatement, p => (CommonTree)p.assignStmt().Tree, errorStrategy);
            var module = parent?.Module;
            var parserTreeWalker = new KrlParserTreeWalker(errorStrategy ?? new ThrowOnErrorStrategy(), module)
                                           {
                                               FilePath = sourceFileName
                                           };
            var container = new Assignment { Parent = parent };
            parserTreeWalker.ParseTree(tree, container);
            return container;
        }

        /// <summary>
        /// Walks the call statement into a fresh Trigger and returns the Call property the walker
        /// filled on it. The walker is built without a strategy or module, and errorStrategy only
        /// reaches GetTree.
        /// </summary>
        private static IKrlCall GetCall(string callStatement, ErrorStrategy errorStrategy = null)
        {
            callStatement = EnsureNewline(callStatement);

            var tree = GetTree(callStatement, parser => (CommonTree)parser.callStmt().Tree, errorStrategy);
            var parserTreeWalker = new KrlParserTreeWalker
                                    {
                                        FilePath = sourceFileName
                                    };
            var container = new Trigger();
            parserTreeWalker.ParseTree(tree, container);
            return container.Call;
        }

        /// <summary>
        /// Parses a file attribute line into a fresh Dat over a custom Module and returns the Dat's
        /// first element cast to T. First() throws InvalidOperationException if the walk added
        /// nothing, and a different header type comes back as null.
        /// </summary>
        private static T GetFileHeaderStatement<T>(string krlSplinePtpStatement, ErrorStrategy errorStrategy = null) where T : FileHeaderStatement
        {
            krlSplinePtpStatement = EnsureNewline(krlSplinePtpStatement);

            var tree = GetTree(krlSplinePtpStatement, parser => (CommonTree)parser.fileAttrib().Tree, errorStrategy);
            var parserTreeWalker = new KrlParserTreeWalker
                                    {
                                        FilePath = sourceFileName
                                    };
            var dat = new Dat(new Module(ModuleType.Custom));
            parserTreeWalker.ParseTree(tree, dat);
            return dat.First() as T;
        }

        /// <summary>
        /// Builds a character stream from the text and returns null if it holds no characters.
        /// Otherwise it runs a lexer and parser, both sharing the strategy and the source file
        /// name.
        /// </summary>
        private static CommonTree GetTree(string expression, Func<KrlParser, CommonTree> parserFunc,
                                          ErrorStrategy errorStrategy = null)
        {
            // Falls back to ThrowOnErrorStrategy, so by default syntax errors are reported by the
            // strategy rather than silently recovered.
            errorStrategy = errorStrategy ?? new ThrowOnErrorStrategy();
            var expressionStream = new ANTLRReaderStream(new StringReader(expression));
            if (expressionStream.Count < 1)
                return null;

            var lexer = new KrlLexer(expressionStream, errorStrategy, sourceFileName);
            // TokenRewriteStream buffers the lexer's tokens for the parser; the parser instance is
            // used for exactly one rule invocation.
            var tokens = new TokenRewriteStream(lexer);
            var parser = new KrlParser(tokens, errorStrategy, sourceFileName);

            // The callback picks the grammar rule to start from, and its CommonTree is returned
            // without being walked.
            var tree = parserFunc(parser);
            return tree;
        }
    }
}
