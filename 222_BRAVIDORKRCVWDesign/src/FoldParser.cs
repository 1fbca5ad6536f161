/*
 * Turns the fold lines of a KRL program into a ParseTree whose nodes are typed statements.
 * GenerateFoldTree matches each line against the shared VW regex and hands matched fold lines to
 * ParseVwStatement. That method picks a statement parser by the first named group that captured
 * text, then TryAddStatementToTree places the node at the root, under the container on top of
 * parentStatements, or inside the open spline block. Two pieces of instance state carry context
 * from line to line: the parentStatements stack and the splinBlockStatements pool, so the order of
 * lines decides the shape of the tree. A VWProgramException on a line becomes an ErrorStatement
 * node instead of ending the parse, and parser.CheckSyntax(false) runs after every build.
 */
using BRAVIDOR.KRC.VW.DebugParser;
using BRAVIDOR.KRC.VW.Design.Spline;
using BRAVIDOR.KRC.VW.Parser;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace BRAVIDOR.KRC.VW.Design
{
    /// <summary>
    /// Parses a sequence of fold statements into a ParseTree!
    /// </summary>
    public class FoldParser
    {
        #region Members

        /// <summary>
        /// This parser object is used for things like Syntax checks
        /// </summary>
        private readonly Parser.Parser parser;

        //used to guesstimate how many blocks belong to the spline block.
        private List<TreeNode> splinBlockStatements = new List<TreeNode>();

        /// <summary>
        /// used in MACRO markup.. Macro markup can exist only at the start if 
        /// this one is getting constructed // a subprogram used by a macro.
        /// </summary>
        private Stack parentStatements = new Stack();

        #endregion

        /// <summary>
        /// Creates a fold parser that uses the given parser for syntax checks.
        /// </summary>
        /// <param name="parser">The parser used for syntax checks and shared statement parsing.</param>
        public FoldParser(Parser.Parser parser)
        {
            // Keeps the shared parser; the motion parsers and the finally blocks depend on it, so
            // it must be set before any generate call.
            this.parser = parser;
        }

        /// <summary>
        /// Creates and returns a Parse Tree for the folds.
        /// </summary>
        /// <param name="fileName">name of the KRL file.</param>
        /// <param name="foldlines">The fold lines.</param>
        /// <param name="point">Index to next point.</param>
        /// <param name="helpPoint">Index to next auxiliary point.</param>
        /// <param name="trigger">Index for trigger arrays.</param>
        /// <param name="secondTrigIndex">Index for second trigger arrays (LINSUCHEN).</param>
        /// <param name="parentPointIndex">Index to parent point if the spline block</param>
        /// <param name="splineLevel">Spline level if the spline block</param>
        /// <returns></returns>
        public ParseTree GenerateFoldTree(string fileName, IEnumerable<string> foldlines, int point, int helpPoint, int trigger, int secondTrigIndex, int parentPointIndex, int splineLevel = 0)
        {
            // Sets a shared static debug setting before parsing; GeneratePlcCommandTree assigns
            // the same value, and because the field is static the change is visible to every other
            // user of ParserDebug.
            ParserDebug.DebugFlags = 7u;
            // One-based line counter. It is incremented before each line is processed, so the
            // first fold line gets 1, and that number becomes the lineNumber of the node or
            // ErrorStatement built from the line.
            int count = 0;
            // Root-level nodes (statements added while parentStatements is empty, and errors
            // raised with no open container) are added directly to this tree.
            ParseTree newTree = new ParseTree(fileName);
            // The outer try only exists so the finally block can call CheckSyntax even when an
            // exception escapes the per-line handler.
            try
            {
                // A fresh stack keeps containers from an earlier call from capturing the first
                // lines of this file.
                parentStatements = new Stack();

                // Lines are handled strictly in input order because each statement's parent is
                // whatever container the previous lines left on the stack.
                foreach (string currentLine in foldlines)
                {
                    count++;
                    // Per-line state is reset here so a node or match from the previous line
                    // cannot leak into this line's error handling.
                    TreeNode? newFoldStatement = null;
                    // Set once the line is known to open a fold or end a spline block. The catch
                    // block uses it to push the error node, so the lines that follow still nest
                    // under something in place of the failed container.
                    bool endPushPopOperation = false;
                    // Declared outside the inner try so the catch block can read the Statement
                    // group of a line that matched but then failed to parse.
                    Match? leMatch = null;
                    try
                    {
                        // VWRegEx is a static regex owned by Parser; its named groups drive every
                        // decision in this class.
                        leMatch = Parser.Parser.VWRegEx.Match(currentLine);
                        // Matched lines go through the group checks below. An unmatched line
                        // becomes an ExpertStatement child only when the top of parentStatements
                        // is exactly an ExpertFold, not a subclass of it. Any other unmatched line
                        // adds nothing to the tree.
                        if (leMatch != Match.Empty)
                        {

                            // Both fold openers and END-Spline lines can start or close a
                            // container, which is why both set endPushPopOperation.
                            if ((leMatch.Groups["Fold"].Length > 0) || (leMatch.Groups["EndSplineBlock"].Length > 0)) //FOLD statement starts with ':' sign
                            {
                                endPushPopOperation = true;
                                // Only TPVW folds and END-Spline lines are parsed into statements.
                                // Any other fold line leaves newFoldStatement null, so it adds
                                // nothing and pushes nothing.
                                if ((leMatch.Groups["TPVW"].Length > 0) || (leMatch.Groups["EndSplineBlock"].Length > 0))
                                {
                                    // ParseVwStatement already inserts the node through
                                    // TryAddStatementToTree. Here the returned node is used only
                                    // to decide whether it becomes a container for the following
                                    // lines.
                                    newFoldStatement = ParseVwStatement(point, helpPoint, trigger, secondTrigIndex, leMatch, count, newTree, parentPointIndex, currentLine, splineLevel);
                                }

                                // Motions, search motions, expert folds, single spline movements,
                                // macro step definitions and spline blocks become containers.
                                // Other spline movements become containers only when no spline
                                // block is open. The check runs after ParseVwStatement has updated
                                // the pool: a movement inside an open block finds the block at
                                // index 0 and is not pushed. A null node matches none of these
                                // tests.
                                if (newFoldStatement is Motion || newFoldStatement is SearchMotion ||
                                    newFoldStatement is ExpertFold ||
                                    newFoldStatement is SingleSplineMovement ||
                                    (newFoldStatement is MacroStep && ((MacroStep)newFoldStatement).IsDefinition) ||
                                    (newFoldStatement is SplineBlock ||
                                    (newFoldStatement is SplineMovementBase && !IsSplineBlockAvailable())))
                                {
                                    // The node has already been added as a child of the previous
                                    // top or of the root; pushing it makes it the parent of the
                                    // lines that follow.
                                    parentStatements.Push(newFoldStatement);
                                }
                            }
                            else if (leMatch.Groups["Endfold"].Length > 0)
                            {
                                //ENDFOLD lines need no further handling
                            }
                            else
                            {
                                // A matched line that is neither a fold start, an END-Spline nor
                                // an ENDFOLD is reported as an internal error with a single
                                // numeric parameter; the catch below turns it into an
                                // ErrorStatement for this line.
                                StringCollection p = new();
                                p.Add(100.ToString(CultureInfo.InvariantCulture));
                                // Thrown inside the per-line try, so it never ends the whole
                                // parse.
                                throw new VWProgramException(VWProgramError.InternalError, p);
                            }
                        }
                        else if ((parentStatements.Count > 0) && (parentStatements.Peek() != null) &&
                                parentStatements.Peek().GetType() == typeof(ExpertFold))
                        {
                            //add the line to the last expert fold statement
                            newFoldStatement = new ExpertStatement(currentLine, count);
                            ((TreeNode)parentStatements.Peek()).AddChild(newFoldStatement);
                        }
                    }
                    catch (VWProgramException vwException)
                    {
                        // The error node shows the whole raw line unless the regex captured a
                        // Statement group, in which case only that captured text is shown.
                        string statement = currentLine;
                        if (leMatch != null && leMatch.Groups["Statement"].Length > 0)
                            statement = leMatch.Groups["Statement"].Value;
                        //There was an exception when matching, create an error node to display this!
                        newFoldStatement = new ErrorStatement(vwException, statement, count);
                        // Error nodes are placed like ordinary statements, at the root or under
                        // the current top. The spline-block routing in TryAddStatementToTree is
                        // not applied to them.
                        if (parentStatements.Count == 0)
                        {
                            newTree.AddNode(newFoldStatement);
                        }
                        else
                        {
                            ((TreeNode)parentStatements.Peek()).AddChild(newFoldStatement);
                        }

                        // Any failed fold-start or END-Spline line is pushed, even one that would
                        // not have been a container. All following lines then nest under the error
                        // node until another container is pushed.
                        if (endPushPopOperation)
                        {
                            parentStatements.Push(newFoldStatement);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Exceptions other than VWProgramException, such as FormatException or
                // OverflowException from the Convert calls in the statement parsers, are not
                // caught per line. They end the whole parse here with their stack trace preserved,
                // after the finally block runs.
                throw;
            }
            finally
            {
                // Runs after every build, whether it succeeded or failed.
                parser.CheckSyntax(false);
            }

            // Error nodes are part of the returned tree; the caller has to look for ErrorStatement
            // nodes to find lines that failed.
            return newTree;
        }

        /// <summary>
        /// Parses one fold line into a tree named "Command". Only TPVW fold lines produce a
        /// statement, and ParseVwStatement(Match, ...) rejects motion, search, FolgeWait and expert
        /// fold statements. Parsed nodes get line number 0, error nodes line number 1. A line the
        /// regex does not match leaves the tree empty.
        /// </summary>
        public ParseTree GeneratePlcCommandTree(string foldline)
        {
            // Same shared debug setting as in GenerateFoldTree.
            ParserDebug.DebugFlags = 7u;
            // The fixed name "Command" distinguishes this one-line tree from file trees, which are
            // named after their file.
            ParseTree newTree = new ParseTree("Command");
            // Resetting the stack before parsing means no container exists, so
            // TryAddStatementToTree puts the single node at the root.
            parentStatements = new Stack();
            try
            {
                TreeNode? newFoldStatement = null;
                Match? leMatch = null;
                try
                {
                    // Uses the same shared regex as file parsing, so the same group names apply.
                    leMatch = Parser.Parser.VWRegEx.Match(foldline);
                    // An unmatched line is not an error here; the method simply returns an empty
                    // tree.
                    if (leMatch != Match.Empty)
                    {
                        // Unlike GenerateFoldTree, END-Spline lines are not accepted here, and
                        // ENDFOLD lines fall into the error branch below.
                        if (leMatch.Groups["Fold"].Length > 0)
                        {
                            if (leMatch.Groups["TPVW"].Length > 0)
                            {
                                // The returned node is ignored because TryAddStatementToTree
                                // already placed it. parentStatements is reset above, so the
                                // node lands at the root of this tree.
                                ParseVwStatement(leMatch, newTree, foldline);
                            }
                        }
                        else
                        {
                            // Any matched line that is not a fold start, including an ENDFOLD
                            // line, is reported as an internal error with the same numeric
                            // parameter used in GenerateFoldTree.
                            StringCollection p = new();
                            p.Add(100.ToString(CultureInfo.InvariantCulture));
                            // Caught immediately below and turned into an error node.
                            throw new VWProgramException(VWProgramError.InternalError, p);
                        }
                    }
                }
                catch (VWProgramException vwException)
                {
                    // As in GenerateFoldTree, the error shows the captured Statement text when
                    // present and the raw line otherwise.
                    string statement = foldline;
                    if (leMatch != null && leMatch.Groups["Statement"].Length > 0)
                        statement = leMatch.Groups["Statement"].Value;
                    //There was an exception when matching, create an error node to display this!
                    newFoldStatement = new ErrorStatement(vwException, statement, 1);
                    // The error node always goes to the root, because this tree never has
                    // containers.
                    newTree.AddNode(newFoldStatement);
                }
            }
            catch (Exception)
            {
                // Other exception types, for example from Convert, propagate to the caller after
                // CheckSyntax has run.
                throw;
            }
            finally
            {
                // CheckSyntax runs here just as it does after a file build.
                parser.CheckSyntax(false);
            }

            // The tree holds either one statement, one error node, or nothing.
            return newTree;
        }

        /// <summary>
        /// Check spline block statement at index 0 used for point parameter guessing: defaults to blocks belong to spline are available.
        /// </summary>
        /// <returns>true if possible generated skipping possibiities</returns>
        private bool IsSplineBlockAvailable()
        {
            // An empty pool means no block is open. For example, right after an end spline
            // movement clears the list, this returns false.
            if (splinBlockStatements == null || splinBlockStatements.Count == 0) return false;
            // True only when a SplineBlock is first. A spline movement added while the pool is
            // empty becomes the first element, so the result stays false until a SplBlock line
            // clears the pool and adds a block. For example, SplBlock gives [B] and true; a
            // movement gives [B, M] and still true; an end movement empties the pool and gives
            // false.
            return splinBlockStatements.First() is SplineBlock;
        }

        /// <summary>
        /// The body is empty, so every DebugAssert call in this class only evaluates its argument
        /// and never stops parsing. The conditions record which groups each parser expects to be
        /// filled.
        /// </summary>
        private void DebugAssert(bool assertCondition)
        {
        }
        #region Statement Parsers

        /// <summary>
        /// Builds the start node of a subprogram or macro. Parameter1 equal to "UP"
        /// (case-sensitive) gives a SubprogramAnfang; any other value gives a MacroAnfang.
        /// </summary>
        private TreeNode MacroSubroutineStatement(Match matches, int lineNumber)
        {
            // Parameter1 is expected to hold the kind, and Parameter2 is expected to be empty.
            DebugAssert(matches.Groups["Parameter1"].Length != 0);
            DebugAssert(matches.Groups["Parameter2"].Length == 0);
            TreeNode result;
            if (matches.Groups["Parameter1"].Value == "UP")
            {
                // The node keeps the raw Statement text so the line can be written back unchanged.
                result = new SubprogramAnfang(matches.Groups["Statement"].ToString(), lineNumber);
            }
            else
            {
                result = new MacroAnfang(matches.Groups["Statement"].ToString(), lineNumber);
            }
            return result;
        }
        /// <summary>
        /// Builds a MacroStep with either a condition or a comment. If Parameter2 is present, its
        /// boolean expression is used and the Parameter3 comment is ignored. Otherwise the comment
        /// is used, with a trailing "--" removed.
        /// </summary>
        private TreeNode NextStepStatement(Match matches, int lineNumber)
        {
            DebugAssert(matches.Groups["Parameter1"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter2"].Value.Length == 0);
            TreeNode result;
            // Convert.ToInt16 throws FormatException for empty or non-numeric text and
            // OverflowException above 32767. Neither is caught per line, so either one ends the
            // parse in GenerateFoldTree.
            short macroStepNumber = Convert.ToInt16(matches.Groups["Parameter1"].Value);
            string comment = string.Empty;
            if (matches.Groups["Parameter3"].Value.Length != 0)
            {
                comment = matches.Groups["Parameter3"].ToString();
                // The LastIndexOf test is true only when the text ends with "--". For example,
                // "abc--" becomes "abc", while "a--b" is kept. Unlike ParseComment, whitespace
                // before the dashes is not removed.
                if(comment.Length >= 2 && comment.LastIndexOf("--", StringComparison.Ordinal) == comment.Length - 2)
                {
                    comment = comment.Substring(0, comment.Length - 2);
                }
            }
            string statement = matches.Groups["Statement"].ToString();
            if (matches.Groups["Parameter2"].Value.Length != 0)
            {
                DebugAssert(matches.Groups["Parameter3"].Value.Length == 0);
                // A condition parse failure propagates from here; whether it becomes an error node
                // depends on the exception type ExpressionParser throws.
                Expression condition = ExpressionParser.ParseBooleanExpression(matches.Groups["Parameter2"].Value);
                result = new MacroStep(macroStepNumber, condition, statement, lineNumber);
            }
            else
            {
                result = new MacroStep(macroStepNumber, comment, statement, lineNumber);
            }
            return result;
        }

        /// <summary>
        /// Builds an AnalogConstantAssignment. Parameter1 is the line number as an sbyte (-128 to
        /// 127), Parameter2 is a condition wrapped in one delimiter character on each side, and
        /// Parameter3 is the arithmetic value.
        /// </summary>
        private TreeNode ParseAnaConstStatement(Match matches, int lineNumber)
        {
            DebugAssert(matches.Groups["Parameter1"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter2"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter3"].Value.Length != 0);

            sbyte lineNo = Convert.ToSByte(matches.Groups["Parameter1"].Value);
            string trimmedParam = matches.Groups["Parameter2"].Value.Trim();
            // The trimmed text loses its first and last character, so "(a)" yields "a". Text
            // shorter than two characters makes Substring throw ArgumentOutOfRangeException.
            Expression condition = ExpressionParser.ParseBooleanExpression(trimmedParam.Substring(1, trimmedParam.Length - 2));
            Expression value = ExpressionParser.ParseArithmeticExpression(matches.Groups["Parameter3"].Value);
            return new AnalogConstantAssignment(lineNo, condition, value, matches.Groups["Statement"].ToString(), lineNumber);
        }

        /// <summary>
        /// Builds an AnalogVelocityAssignment from the line, a delimited condition, an initial
        /// value and a value, plus an optional Parameter5 low-pass filter.
        /// </summary>
        private TreeNode ParseAnaVpropStatement(Match matches, int lineNumber)
        {
            DebugAssert(matches.Groups["Parameter1"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter2"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter3"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter4"].Value.Length != 0);

            sbyte lineNo = Convert.ToSByte(matches.Groups["Parameter1"].Value);
            string condParam = matches.Groups["Parameter2"].Value.Trim();
            // The condition's delimiters are removed the same way as in ParseAnaConstStatement.
            Expression condition = ExpressionParser.ParseBooleanExpression(condParam.Substring(1, condParam.Length - 2));
            Expression initialValue = ExpressionParser.ParseArithmeticExpression(matches.Groups["Parameter3"].Value);
            Expression value = ExpressionParser.ParseArithmeticExpression(matches.Groups["Parameter4"].Value);

            // no4Parameter is true when Parameter5 captured text. It is passed to the node
            // together with the filter value, and the filter defaults to 0 when Parameter5 is
            // absent.
            bool no4Parameter = matches.Groups["Parameter5"].Length > 0;
            short lowPassFilter;
            if (no4Parameter)
            {
                lowPassFilter = Convert.ToInt16(matches.Groups["Parameter5"].Value);
            }
            else
            {
                lowPassFilter = 0;
            }
            return new AnalogVelocityAssignment(lineNo, condition, initialValue, value, no4Parameter, lowPassFilter, matches.Groups["Statement"].ToString(), lineNumber);
        }

        /// <summary>
        /// Always throws UnknownStatement with the statement text and line number. In
        /// GenerateFoldTree this becomes an ErrorStatement for the line.
        /// </summary>
        private TreeNode ParseBinVpropStatement(Match matches, int lineNumber)
        {
            //binvprop value setting
            StringCollection par = new StringCollection();
            par.Add(matches.Groups["Statement"].ToString());
            par.Add(lineNumber.ToString(CultureInfo.InvariantCulture));
            // The exception carries two parameters: the raw statement and the invariant-culture
            // line number.
            throw new VWProgramException(VWProgramError.UnknownStatement, par);
        }

        /// <summary>
        /// Builds an AnalogWeaveAssignment: sbyte line number, delimited condition, initial value
        /// and maximal value, all taken from Parameter1 to Parameter4.
        /// </summary>
        private TreeNode ParseAnaWeaveStatement(Match matches, int lineNumber)
        {
            DebugAssert(matches.Groups["Parameter1"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter2"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter3"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter4"].Value.Length != 0);

            sbyte lineNo = Convert.ToSByte(matches.Groups["Parameter1"].Value);
            string trimmedParam = matches.Groups["Parameter2"].Value.Trim();
            // The condition's delimiters are removed the same way as in ParseAnaConstStatement.
            Expression condition = ExpressionParser.ParseBooleanExpression(trimmedParam.Substring(1, trimmedParam.Length - 2));
            Expression initialValue = ExpressionParser.ParseArithmeticExpression(matches.Groups["Parameter3"].Value);
            Expression maximalValue = ExpressionParser.ParseArithmeticExpression(matches.Groups["Parameter4"].Value);
            return new AnalogWeaveAssignment(lineNo, condition, initialValue, maximalValue, matches.Groups["Statement"].ToString(), lineNumber);
        }

        /// <summary>
        /// Builds a BooleanAssignment. Parameter1 selects the operand kind, Parameter2 is its
        /// unsigned 16-bit index, and Parameter3 is the value expression.
        /// </summary>
        private TreeNode ParseBooleanAssignment(Match matches, int lineNumber)
        {
            DebugAssert((matches.Groups["Parameter1"].Length != 0));
            DebugAssert((matches.Groups["Parameter2"].Length != 0));
            DebugAssert((matches.Groups["Parameter3"].Length != 0));

            // The index is parsed before the switch, so a bad index fails even for an unknown
            // operand kind.
            ushort index = Convert.ToUInt16(matches.Groups["Parameter2"].Value);
            WritableOperand operand = null;
            Expression? value = null;
            // The case labels are case-sensitive. Any letter other than "A", "F" or "M" leaves
            // operand and value null, and both are passed to BooleanAssignment as they are.
            switch (matches.Groups["Parameter1"].Value)
            {
                case "A":
                    operand = new DigitalOutput(index);
                    value = ExpressionParser.ParseBooleanExpression(matches.Groups["Parameter3"].Value);
                    break;
                case "F":
                    operand = new Flag(index);
                    // For flags the boolean parse is tried first. Any exception from it falls back
                    // to a relational parse, and if that one fails as well, its exception
                    // propagates.
                    try
                    {
                        value = ExpressionParser.ParseBooleanExpression(matches.Groups["Parameter3"].Value);
                    }
                    catch
                    {
                        value = ExpressionParser.ParseRelationalExpression(matches.Groups["Parameter3"].Value);
                    }
                    break;
                case "M":
                    operand = new Merker(index);
                    value = ExpressionParser.ParseBooleanExpression(matches.Groups["Parameter3"].Value);
                    break;
            }

            DebugAssert(operand != null);
            DebugAssert(value != null);
            return new BooleanAssignment(operand, value, matches.Groups["Statement"].ToString(), lineNumber);
        }

        /// <summary>
        /// Parses a comment statement of the form: ;the comment text
        /// </summary>
        /// <returns>Comment containing the comment text without the ';'</returns>
        /// <param name="matches">the results of a regular expression for a VW line (not fold line)</param>
        /// <param name="lineNumber">The line number of this comment line.</param>
        /// <param name="splineLevel">Used only for spline blocks, to identify the level globaly</param>
        /// <param name="currentLine">The current processed fold line - passed through to parse comment.</param>
        private TreeNode ParseComment(Match matches, int lineNumber, string currentLine, int splineLevel = 0)
        {
            // Builds a Comment node. Trailing whitespace is trimmed, then a trailing "--" is
            // removed together with one whitespace character before it. For example, "Text --" and
            // "Text--" both become "Text", "Text  --" becomes "Text " and "--" becomes empty.
            DebugAssert(matches.Groups["Comment"].Length != 0);
            //try to remove attached "--" from between comment // code lines
            string normalComment = matches.Groups["Comment"].Value.TrimEnd();
            // Checks that the trimmed comment ends with "--"; the length test keeps the index
            // arithmetic in range.
            if(normalComment.Length >= 2 && normalComment.LastIndexOf("--", StringComparison.Ordinal) == normalComment.Length-2)
            {
                // Only one whitespace character before the dashes is removed; any further
                // whitespace stays in the comment.
                if (normalComment.Length >= 3 && char.IsWhiteSpace(normalComment[normalComment.Length - 3]))
                {
                    normalComment = normalComment.Substring(0, normalComment.Length - 3);
                }
                else
                {
                    normalComment = normalComment.Substring(0, normalComment.Length - 2);
                }
            }

            //get global spline level from spline box fold comments L1,L2 and L3
            if (Splinelevel.IsMatch(currentLine))
            {
                // The level is read from the raw line, not from the Comment group, and it
                // overrides the splineLevel argument. "L1" gives 1 and "L2" gives 2; anything else
                // the regex accepts, which can only be "L3", gives 3. For example, a line
                // containing "{box L2}" yields 2.
                if (Splinelevel.Match(currentLine).Groups["SplineLevel"].Value.ToUpper().Equals("L1"))
                {
                    splineLevel = 1;
                }
                else if (Splinelevel.Match(currentLine).Groups["SplineLevel"].Value.ToUpper().Equals("L2"))
                {
                    splineLevel = 2;
                }
                else
                {
                    splineLevel = 3;
                }
            }

            // wasParent decides whether TryAddStatementToTree also pools the comment inside an
            // open spline block.
            bool wasParent;
            //avooid markup of the start spline box vw stuff fold
            Regex spBoxStartVwStuffRegex = new Regex(@"^\s*;FOLD\s*.*%\{SE.*3:VW_COMMENT",
                RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

            // Only the fold that starts the spline box MELLETOR content is marked as not a parent.
            // Every other comment is a wasParent comment, which TryAddStatementToTree pools inside
            // a spline block.
            wasParent = !spBoxStartVwStuffRegex.IsMatch(currentLine);

            // The splineLevel passed here is either the caller's value or the level found in the
            // line.
            return new Comment(normalComment, matches.Groups["Statement"].ToString(), lineNumber, wasParent, splineLevel);
        }

        /// <summary>
        /// Parses a comment statement of the form: ;FOLD .......
        /// </summary>
        /// <returns>Expert method! Zip through the fold line till ENDFOLD.</returns>
        /// <param name="matches">the results of a regular expression for a VW line (not fold line)</param>
        /// <param name="lineNumber">The line number of this comment line.</param>
        private TreeNode ParseExpertFoldStatement(Match matches, int lineNumber)
        {
            // The ExpertFold keeps the Statement text without its last character. An empty
            // Statement makes Substring throw ArgumentOutOfRangeException, which is not caught per
            // line.
            DebugAssert(matches.Groups["Statement"].Length != 0);
            return new ExpertFold(matches.Groups["Statement"].Value.Substring(0, matches.Groups["Statement"].Value.Length - 1), lineNumber);
        }

        /// <summary>
        /// Parses a statement of the form: FBWAIT (condition)
        /// </summary>
        /// <returns>StopONL or StopPSPS as TreeNode</returns>
        /// <param name="matches">representation of the matches in the regular expression</param>
        /// <param name="lineNumber">The line number of this wait statement.</param>
        private TreeNode ParseFbwaitStatement(Match matches, int lineNumber)
        {
            // Parameter1 must be exactly "ONL" for a StopONL; every other value gives a StopPSPS.
            // The condition is parsed first, so a bad condition fails in both cases.
            DebugAssert(matches.Groups["Parameter1"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter2"].Value.Length != 0);
            TreeNode result;
            Expression condition = ExpressionParser.ParseBooleanExpression(matches.Groups["Parameter2"].Value);
            if (matches.Groups["Parameter1"].Value == "ONL")
            {
                result = new StopONL(condition, matches.Groups["Statement"].ToString(), lineNumber);
            }
            else
            {
                result = new StopPSPS(condition, matches.Groups["Statement"].ToString(), lineNumber);
            }

            return result;
        }

        /// <summary>
        /// Parses a gripper action statement.
        /// </summary>
        /// <returns>OpenGripper or CloseGripper as TreeNode</returns>
        /// <param name="matches">representation of the matches in the regular expression</param>
        /// <param name="lineNumber">The line number of this statement.</param>
        private TreeNode? ParseGripperStatements(Match matches, int lineNumber)
        {
            // Parameter1 is the line number as a byte (0 to 255), and Parameter3 is the condition.
            // Parameter2 equal to "AUF" gives an OpenGripper; any other value gives a
            // CloseGripper.
            DebugAssert(matches.Groups["Parameter1"].Length != 0);
            DebugAssert(matches.Groups["Parameter2"].Length != 0);
            DebugAssert(matches.Groups["Parameter3"].Length != 0);
            TreeNode? result;
            byte lineNo = Convert.ToByte(matches.Groups["Parameter1"].Value);
            Expression condition = ExpressionParser.ParseBooleanExpression(matches.Groups["Parameter3"].Value);
            if (matches.Groups["Parameter2"].Value == "AUF")
            {
                result = new OpenGripper(lineNo, condition, matches.Groups["Statement"].ToString(), lineNumber);
            }
            else
            {
                result = new CloseGripper(lineNo, condition, matches.Groups["Statement"].ToString(), lineNumber);
            }
            return result;
        }

        /// <summary>
        /// Stops path processing of PSPS variables up to IBGNEND statement.
        /// </summary>
        /// <returns>StopPathProcessing</returns>
        /// <param name="matches">representation of the matches in the regular expression</param>
        /// <param name="lineNumber">The line number of the statement</param>
        private TreeNode ParseIbgnEndStatement(Match matches, int lineNumber)
        {
            // Parameter1 is the byte line number and Parameter2 is expected to be empty. Values
            // above 255 throw OverflowException.
            DebugAssert(matches.Groups["Parameter1"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter2"].Value.Length == 0);
            return new StopPathProcessing(Convert.ToByte(matches.Groups["Parameter1"].Value), matches.Groups["Statement"].ToString(), lineNumber);
        }

        /// <summary>
        /// Starts path processing of PSPS variables until IBGNEND statement.
        /// </summary>
        /// <returns>StartPathProcessing</returns>
        /// <param name="matches">representation of the matches in the regular expression</param>
        /// <param name="lineNumber">The line number of the statement</param>
        private TreeNode ParseIbgnStatement(Match matches, int lineNumber)
        {
            // Both the signal and the filter time are parsed with ParseBooleanOperandExpression,
            // so the filter time must also be in a form that parser accepts.
            DebugAssert(matches.Groups["Parameter1"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter2"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter3"].Value.Length != 0);
            byte line = Convert.ToByte(matches.Groups["Parameter1"].Value);
            Expression signal = ExpressionParser.ParseBooleanOperandExpression(matches.Groups["Parameter2"].Value);
            Expression filterTime = ExpressionParser.ParseBooleanOperandExpression(matches.Groups["Parameter3"].Value);
            return new StartPathProcessing(line, signal, filterTime, matches.Groups["Statement"].ToString(), lineNumber);
        }

        /// <summary>
        /// Builds an IntegerAssignment. Parameter1 selects a counter ("i") or binary output
        /// ("bin"), Parameter2 is the index, Parameter3 a delimited condition and Parameter4 the
        /// arithmetic value.
        /// </summary>
        private TreeNode? ParseIntegerAssignment(Match matches, int lineNumber)
        {
            DebugAssert(matches.Groups["Parameter1"].Length != 0);
            DebugAssert(matches.Groups["Parameter2"].Length != 0);
            DebugAssert(matches.Groups["Parameter3"].Length != 0);
            DebugAssert(matches.Groups["Parameter4"].Length != 0);

            ushort index = Convert.ToUInt16(matches.Groups["Parameter2"].Value);
            WritableOperand? operand = null;
            // Any other kind leaves the operand null, and it is passed to IntegerAssignment as it
            // is.
            switch (matches.Groups["Parameter1"].Value)
            {
                case "i":
                    operand = new IntegerCounter(index);
                    break;
                case "bin":
                    operand = new BinaryOutput(index);
                    break;
            }
            DebugAssert(operand != null);
            string trimmedParam = matches.Groups["Parameter3"].Value.Trim();
            // The condition's delimiters are removed the same way as in ParseAnaConstStatement,
            // with the same failure for text shorter than two characters.
            Expression condition = ExpressionParser.ParseBooleanExpression(trimmedParam.Substring(1, trimmedParam.Length - 2));
            Expression value = ExpressionParser.ParseArithmeticExpression(matches.Groups["Parameter4"].Value);
            return new IntegerAssignment(operand, condition, value, matches.Groups["Statement"].ToString(), lineNumber);
        }

        /// <summary>
        /// Builds an Interbus node from a 16-bit group and output number and a boolean condition in
        /// Parameter3.
        /// </summary>
        private TreeNode ParseInterbusStatements(Match matches, int lineNumber)
        {
            DebugAssert(matches.Groups["Parameter1"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter2"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter3"].Value.Length != 0);
            short group = Convert.ToInt16(matches.Groups["Parameter1"].Value);
            short output = Convert.ToInt16(matches.Groups["Parameter2"].Value);
            Expression condition = ExpressionParser.ParseBooleanExpression(matches.Groups["Parameter3"].Value);
            return new Interbus(group, output, condition, matches.Groups["Statement"].ToString(), lineNumber);
        }

        /// <summary>
        /// Parses a interlocking statement. Can be switched off or set with input, output and time.
        /// </summary>
        /// <returns>Interlock as TreeNode</returns>
        /// <param name="matches">representation of the matches in the regular expression</param>
        /// <param name="lineNumber">The line number of this statement.</param>
        private TreeNode? ParseInterlockingStatements(Match matches, int lineNumber)
        {
            // Builds an Interlock. When the trimmed Parameter3 is "AUS", only the key and
            // condition are used. Otherwise Parameter4 and Parameter5 become the digital input and
            // output indexes and Parameter6 a byte time.
            DebugAssert(matches.Groups["Parameter1"].Length != 0);
            DebugAssert(matches.Groups["Parameter2"].Length != 0);
            DebugAssert(matches.Groups["Parameter3"].Length != 0);
            TreeNode? result;
            // The key is range-checked as an unsigned 16-bit value and then widened to int.
            int key = Convert.ToUInt16(matches.Groups["Parameter1"].Value);
            // The condition stays a trimmed raw string here; it is not parsed into an Expression
            // like the conditions of other statements.
            string condition = matches.Groups["Parameter2"].Value.Trim();

            if (matches.Groups["Parameter3"].Value.Trim() == "AUS")
            {
                result = new Interlock(key, condition, matches.Groups["Statement"].ToString(), lineNumber);
            }
            else
            {
                DebugAssert(matches.Groups["Parameter4"].Length != 0);
                DebugAssert(matches.Groups["Parameter5"].Length != 0);
                DebugAssert(matches.Groups["Parameter6"].Length != 0);
                ushort inputIndex = Convert.ToUInt16(matches.Groups["Parameter4"].Value);
                ushort outputIndex = Convert.ToUInt16(matches.Groups["Parameter5"].Value);
                DigitalInput inputSignal = new DigitalInput(inputIndex);
                DigitalOutput outputSignal = new DigitalOutput(outputIndex);
                // The time must fit a byte (0 to 255), otherwise OverflowException is thrown.
                byte time = Convert.ToByte(matches.Groups["Parameter6"].Value);
                result = new Interlock(key, condition, inputSignal, outputSignal, time, matches.Groups["Statement"].ToString(), lineNumber);
            }
            return result;
        }

        /// <summary>
        /// Parses a jump statement.
        /// </summary>
        /// <returns>Jump or SPSJump as TreeNode</returns>
        /// <param name="matches">representation of the matches in the regular expression</param>
        /// <param name="lineNumber">The line number of this jump statement.</param>
        private TreeNode ParseJumpStatement(Match matches, int lineNumber)
        {
            // Parameter1 "LABEL", compared after ToUpper so any letter case matches, gives a Jump;
            // any other word gives an SPSJump. Parameter2 is the jump target number and Parameter3
            // the condition.
            DebugAssert(matches.Groups["Parameter1"].Length != 0);
            DebugAssert(matches.Groups["Parameter2"].Length != 0);
            DebugAssert(matches.Groups["Parameter3"].Length != 0);
            TreeNode result;
            int nr = Convert.ToInt32(matches.Groups["Parameter2"].Value);
            Expression condition = ExpressionParser.ParseBooleanExpression(matches.Groups["Parameter3"].Value);
            if (matches.Groups["Parameter1"].Value.ToUpper() == "LABEL")
            {
                result = new Jump(nr, condition, matches.Groups["Statement"].ToString(), lineNumber);
            }
            else
            {
                result = new SPSJump(nr, condition, matches.Groups["Statement"].ToString(), lineNumber);
            }
            return result;
        }

        /// <summary>
        /// Parses a label statement.
        /// </summary>
        /// <returns>Label or SPSLabel as TreeNode</returns>
        /// <param name="matches">representation of the matches in the regular expression</param>
        /// <param name="lineNumber">The line number of this label statement.</param>
        private TreeNode ParseLabelStatement(Match matches, int lineNumber)
        {
            // Uses the same word test as ParseJumpStatement, so a jump and its label agree on
            // Label versus SPSLabel. Parameter3 is expected to be empty.
            DebugAssert(matches.Groups["Parameter1"].Length != 0);
            DebugAssert(matches.Groups["Parameter2"].Length != 0);
            DebugAssert(matches.Groups["Parameter3"].Length == 0);
            TreeNode result;
            int jumpNr = Convert.ToInt32(matches.Groups["Parameter2"].Value);
            if (matches.Groups["Parameter1"].Value.ToUpper() == "LABEL")
            {
                result = new Label(jumpNr, matches.Groups["Statement"].ToString(), lineNumber);
            }
            else
            {
                result = new SPSLabel(jumpNr, matches.Groups["Statement"].ToString(), lineNumber);
            }
            return result;
        }

        /// <summary>
        /// Builds a loop node. Parameter2 is a 16-bit timeout, Parameter3 the iteration count
        /// operand and Parameter4 the condition. Parameter1 "UP" gives a SubprogramLoop; any other
        /// value gives a MacroLoop.
        /// </summary>
        private TreeNode ParseLoopStatement(Match matches, int lineNumber)
        {
            DebugAssert(matches.Groups["Parameter1"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter2"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter3"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter4"].Value.Length != 0);

            TreeNode result;
            short timeOut = Convert.ToInt16(matches.Groups["Parameter2"].Value);
            Operand iterations = ExpressionParser.ParseArithmeticOperand(matches.Groups["Parameter3"].Value);
            Expression condition = ExpressionParser.ParseBooleanExpression(matches.Groups["Parameter4"].Value);
            if (matches.Groups["Parameter1"].Value == "UP")
            {
                result = new SubprogramLoop(timeOut, iterations, condition, matches.Groups["Statement"].ToString(), lineNumber);
            }
            else
            {
                result = new MacroLoop(timeOut, iterations, condition, matches.Groups["Statement"].ToString(), lineNumber);
            }
            return result;
        }

        /// <summary>
        /// Builds a MacroStepBegin from the raw statement only; Parameter1 is expected to be blank.
        /// </summary>
        private TreeNode ParseMacroStepStatement(Match matches, int lineNumber)
        {
            DebugAssert(matches.Groups["Parameter1"].Value.Trim().Length == 0);
            return new MacroStepBegin(matches.Groups["Statement"].ToString(), lineNumber);
        }

        /// <summary>
        /// Parameter2 is the 16-bit line number and Parameter3 the condition. Parameter1 "UP" gives
        /// a SubprogramCall; any other value, including an empty one, gives a MacroCall.
        /// </summary>
        private TreeNode ParseMacroSubroutineCalls(Match matches, int lineNumber)
        {
            DebugAssert(matches.Groups["Parameter2"].Length != 0);
            DebugAssert(matches.Groups["Parameter3"].Length != 0);
            short lineNo = Convert.ToInt16(matches.Groups["Parameter2"].Value);
            TreeNode result;
            Expression condition = ExpressionParser.ParseBooleanExpression(matches.Groups["Parameter3"].Value);
            if (matches.Groups["Parameter1"].Value == "UP")
            {
                result = new SubprogramCall(lineNo, condition, matches.Groups["Statement"].ToString(), lineNumber);
            }
            else
            {
                result = new MacroCall(lineNo, condition, matches.Groups["Statement"].ToString(), lineNumber);
            }
            return result;
        }

        /// <summary>
        /// Builds a MacroTrigger from a 16-bit line number and a condition; Parameter3 is expected
        /// to be empty.
        /// </summary>
        private TreeNode ParseMacroTriggerStatement(Match matches, int lineNumber)
        {
            DebugAssert(matches.Groups["Parameter1"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter2"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter3"].Value.Length == 0);
            short line = Convert.ToInt16(matches.Groups["Parameter1"].Value);
            Expression condition = ExpressionParser.ParseBooleanExpression(matches.Groups["Parameter2"].Value);
            return new MacroTrigger(line, condition, matches.Groups["Statement"].ToString(), lineNumber);
        }


        /// <summary>
        /// Builds a Macro3ParCall. Beyond the line number and condition, Parameter4 to Parameter6
        /// are each parsed as an arithmetic expression. They are not asserted, so their content is
        /// left entirely to ExpressionParser.
        /// </summary>
        private TreeNode ParseMacrowith3ParamCall(Match matches, int lineNumber)
        {
            DebugAssert(matches.Groups["Parameter2"].Length != 0);
            DebugAssert(matches.Groups["Parameter3"].Length != 0);
            short lineNo = Convert.ToInt16(matches.Groups["Parameter2"].Value);
            Expression condition = ExpressionParser.ParseBooleanExpression(matches.Groups["Parameter3"].Value);
            Expression parameter4 = ExpressionParser.ParseArithmeticExpression(matches.Groups["Parameter4"].Value); //var A
            Expression parameter5 = ExpressionParser.ParseArithmeticExpression(matches.Groups["Parameter5"].Value); //var B
            Expression parameter6 = ExpressionParser.ParseArithmeticExpression(matches.Groups["Parameter6"].Value); //var C
            return new Macro3ParCall(lineNo, condition, parameter4, parameter5, parameter6, matches.Groups["Statement"].ToString(), lineNumber);
        }

        /// <summary>
        /// Builds a LIN or CIR motion. Tool and base come from GetNewToolAndBase, whose return
        /// value becomes changeData. The remaining fields come from Parameter1 to Parameter4 and
        /// Parameter6.
        /// </summary>
        private TreeNode? ParseMoveDefaultPathMotion(Match matches, int lineNumber, int point, int helpPoint, int trigger, int secondTrigIndex)
        {
            TreeNode? result = null;
            string originalTool, originalBase;
            // GetNewToolAndBase fills the tool and base strings that are converted to bytes below.
            // Empty strings there make Convert.ToByte throw FormatException.
            bool changeData = parser.GetNewToolAndBase(matches, out originalTool, out originalBase);
            DebugAssert(matches.Groups["Parameter1"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter2"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter3"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter4"].Value.Length != 0);
            DebugAssert(originalTool.Length != 0);
            DebugAssert(originalBase.Length != 0);
            DebugAssert(matches.Groups["Parameter6"].Value.Length != 0);
            // Velocity is 16-bit, while acceleration, approximation, tool, base and interpolation
            // mode must each fit a byte, otherwise OverflowException is thrown.
            Int16 velocity = Convert.ToInt16(matches.Groups["Parameter2"].Value);
            byte acc = Convert.ToByte(matches.Groups["Parameter3"].Value);
            byte approxi = Convert.ToByte(matches.Groups["Parameter4"].Value);
            byte originalToolByte = Convert.ToByte(originalTool);
            byte originalBaseByte = Convert.ToByte(originalBase);
            byte ipoMode = Convert.ToByte(matches.Groups["Parameter6"].Value);
            // Only "LIN" and "CIR" match, case-sensitive; CIR also takes the auxiliary point
            // index. Any other text returns null, and TryAddStatementToTree then reports
            // UnknownStatement.
            switch (matches.Groups["Parameter1"].Value)
            {
                case "LIN":
                    result = new LINMotion(velocity, acc, approxi, originalToolByte, originalBaseByte, ipoMode, matches.Groups["Statement"].ToString(), lineNumber, changeData, point, trigger, secondTrigIndex);
                    break;
                case "CIR":
                    result = new CIRCMotion(velocity, acc, approxi, originalToolByte, originalBaseByte, ipoMode, matches.Groups["Statement"].ToString(), lineNumber, changeData, point, helpPoint, trigger, secondTrigIndex);
                    break;
            }
            DebugAssert(result != null);

            return result;
        }

        /// <summary>
        /// Builds a SingleSplineMovement. The node stores the SingleSplineGroup text instead of the
        /// Statement group, and tool and base come straight from the ToolNo and BaseNo groups, not
        /// from GetNewToolAndBase.
        /// </summary>
        private TreeNode ParseSingleSplineMotionStatement(Match matches, int lineNumber, int point, int helpPoint, int trigger, int secondTrigIndex)
        {
            TreeNode? result = null;

            //parse regex
            string singleSplineGroup = matches.Groups["SingleSplineGroup"].Value;

            // The type is upper-cased before the check, so "slin" is accepted as "SLIN".
            string splineType = matches.Groups["SplineType"].Value.ToUpper();
            // All numbers are converted before the type check, so bad numbers fail even when the
            // type would be rejected. Acceleration is 16-bit here but a byte in spline block
            // movements.
            Int16 velocity = Convert.ToInt16(matches.Groups["Parameter1"].Value);
            Int16 acceleration = Convert.ToInt16(matches.Groups["Parameter2"].Value);
            byte approxiPos = Convert.ToByte(matches.Groups["Parameter3"].Value);
            byte l4toolNo = Convert.ToByte(matches.Groups["ToolNo"].Value);
            byte l5baseNo = Convert.ToByte(matches.Groups["BaseNo"].Value);
            byte l6ipoMode = Convert.ToByte(matches.Groups["Parameter5"].Value);
            // Any other spline type returns null, which TryAddStatementToTree reports as
            // UnknownStatement when the statement text is not blank.
            if (splineType == "SPTP" || splineType == "SLIN" || splineType == "SCIR")
            {
                result = new SingleSplineMovement(splineType, velocity, acceleration, approxiPos, l4toolNo, l5baseNo, l6ipoMode, singleSplineGroup, lineNumber, point, helpPoint, trigger, secondTrigIndex);
            }

            return result;
        }

        /// <summary>
        /// Builds a KLIN or KCIR motion. It mirrors ParseMoveDefaultPathMotion, except that
        /// Parameter3 is a 16-bit maximum angle velocity instead of a byte acceleration.
        /// </summary>
        private TreeNode? ParseMoveKlinKcirMotionStatement(Match matches, int lineNumber, int point, int helpPoint, int trigger, int secondTrigIndex)
        {
            TreeNode? result = null;
            string originalTool, originalBase;
            bool changeData = parser.GetNewToolAndBase(matches, out originalTool, out originalBase);
            DebugAssert(matches.Groups["Parameter1"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter2"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter3"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter4"].Value.Length != 0);
            DebugAssert(originalTool.Length != 0);
            DebugAssert(originalBase.Length != 0);
            DebugAssert(matches.Groups["Parameter6"].Value.Length != 0);
            short velocity = Convert.ToInt16(matches.Groups["Parameter2"].Value);
            short maxAngleVelocity = Convert.ToInt16(matches.Groups["Parameter3"].Value);
            byte approxi = Convert.ToByte(matches.Groups["Parameter4"].Value);
            byte originalToolByte = Convert.ToByte(originalTool);
            byte originalBaseByte = Convert.ToByte(originalBase);
            byte ipoMode = Convert.ToByte(matches.Groups["Parameter6"].Value);
            // Only exact "KLIN" and "KCIR" match; KCIR also takes the auxiliary point index, and
            // any other text returns null.
            switch (matches.Groups["Parameter1"].Value)
            {
                case "KLIN":
                    result = new KLINMotion(velocity, maxAngleVelocity, approxi, originalToolByte, originalBaseByte, ipoMode, matches.Groups["Statement"].ToString(), lineNumber, changeData, point, trigger, secondTrigIndex);
                    break;
                case "KCIR":
                    result = new KCIRCMotion(velocity, maxAngleVelocity, approxi, originalToolByte, originalBaseByte, ipoMode, matches.Groups["Statement"].ToString(), lineNumber, changeData, point, helpPoint, trigger, secondTrigIndex);
                    break;
            }
            DebugAssert(result != null);

            return result;
        }

        /// <summary>
        /// Builds a SearchMotion. Parameter1 is the velocity, Parameter3 the search signal,
        /// Parameter4 the approximation and Parameter5 the value operand. Tool and base come from
        /// GetNewToolAndBase.
        /// </summary>
        private TreeNode ParseMoveLinSearchMotionStatement(Match matches, int lineNumber, int point, int trigger, int secondTrigIndex)
        {
            string originalTool, originalBase;
            bool changeData = parser.GetNewToolAndBase(matches, out originalTool, out originalBase);
            DebugAssert(matches.Groups["Parameter1"].Value.Length != 0);
            DebugAssert(originalTool.Length != 0);
            DebugAssert(originalBase.Length != 0);
            DebugAssert(matches.Groups["Parameter3"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter4"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter5"].Value.Length != 0);
            short velocity = Convert.ToInt16(matches.Groups["Parameter1"].Value);
            byte originalToolByte = Convert.ToByte(originalTool);
            byte originalBaseByte = Convert.ToByte(originalBase);
            ElementOperand signal;
            // A bare number gets "E" prepended before parsing, so "12" is parsed as "E12". An
            // empty group makes the [0] index throw IndexOutOfRangeException, and an operand that
            // is not an ElementOperand makes the cast throw InvalidCastException.
            if (char.IsDigit(matches.Groups["Parameter3"].Value[0]))
                signal = (ElementOperand)ExpressionParser.ParseBooleanOperand("E" + matches.Groups["Parameter3"].Value);
            else
                signal = (ElementOperand)ExpressionParser.ParseBooleanOperand(matches.Groups["Parameter3"].Value);
            byte approxi = Convert.ToByte(matches.Groups["Parameter4"].Value);
            ElementOperand value;
            // The value operand gets the same digit-prefix handling and has the same failure cases
            // as the signal.
            if (char.IsDigit(matches.Groups["Parameter5"].Value[0]))
                value = (ElementOperand)ExpressionParser.ParseBooleanOperand("E" + matches.Groups["Parameter5"].Value);
            else
                value = (ElementOperand)ExpressionParser.ParseBooleanOperand(matches.Groups["Parameter5"].Value);
            SearchMotion sm = new SearchMotion(velocity, originalToolByte, originalBaseByte, signal, approxi, value, matches.Groups["Statement"].ToString(), lineNumber, changeData, point, trigger, secondTrigIndex);
            // The destination starts as an all-zero position; the node keeps the point index so
            // the real position can be resolved separately.
            sm.Destination = new E6Pos(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0, 0);
            return sm;
        }

        /// <summary>
        /// Builds a KPTPMotion. It has the same layout as a PTP line, except that Parameter2 is a
        /// 16-bit distance value instead of a byte acceleration.
        /// </summary>
        private TreeNode ParseMoveKPtpStatements(Match matches, int lineNumber, int point, int trigger, int secondTrigIndex)
        {
            string originalTool, originalBase;
            bool changeData = parser.GetNewToolAndBase(matches, out originalTool, out originalBase);
            DebugAssert(matches.Groups["Parameter1"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter2"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter3"].Value.Length != 0);
            DebugAssert(originalTool.Length != 0);
            DebugAssert(originalBase.Length != 0);
            DebugAssert(matches.Groups["Parameter5"].Value.Length != 0);
            short velocity = Convert.ToInt16(matches.Groups["Parameter1"].Value);
            short distanceFromTo = Convert.ToInt16(matches.Groups["Parameter2"].Value);
            byte approxi = Convert.ToByte(matches.Groups["Parameter3"].Value);
            byte originalToolByte = Convert.ToByte(originalTool);
            byte originalBaseByte = Convert.ToByte(originalBase);
            byte ipoMode = Convert.ToByte(matches.Groups["Parameter5"].Value);
            KPTPMotion ptpm = new KPTPMotion(velocity, distanceFromTo, approxi, originalToolByte, originalBaseByte, ipoMode, matches.Groups["Statement"].ToString(), lineNumber, changeData, point, trigger, secondTrigIndex);
            // As with other motions, the destination starts as an all-zero E6Pos.
            ptpm.Destination = new E6Pos(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0, 0);
            return ptpm;
        }

        /// <summary>
        /// Builds a PTPMotion: 16-bit velocity, and byte acceleration, approximation, tool, base
        /// and interpolation mode. A value above 255 in any byte field throws OverflowException and
        /// ends the parse.
        /// </summary>
        private TreeNode ParseMovePtpStatements(Match matches, int lineNumber, int point, int trigger, int secondTrigIndex)
        {
            string originalTool, originalBase;
            bool changeData = parser.GetNewToolAndBase(matches, out originalTool, out originalBase);
            DebugAssert(matches.Groups["Parameter1"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter2"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter3"].Value.Length != 0);
            DebugAssert(originalTool.Length != 0);
            DebugAssert(originalBase.Length != 0);
            DebugAssert(matches.Groups["Parameter5"].Value.Length != 0);
            short velocity = Convert.ToInt16(matches.Groups["Parameter1"].Value);
            byte acc = Convert.ToByte(matches.Groups["Parameter2"].Value);
            byte approxi = Convert.ToByte(matches.Groups["Parameter3"].Value);
            byte originalToolByte = Convert.ToByte(originalTool);
            byte originalBaseByte = Convert.ToByte(originalBase);
            byte ipoMode = Convert.ToByte(matches.Groups["Parameter5"].Value);
            PTPMotion ptpm = new PTPMotion(velocity, acc, approxi, originalToolByte, originalBaseByte, ipoMode, matches.Groups["Statement"].ToString(), lineNumber, changeData, point, trigger, secondTrigIndex);
            // The destination starts as an all-zero E6Pos, just like search and KPTP motions.
            ptpm.Destination = new E6Pos(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0, 0);
            return ptpm;
        }

        /// <summary>
        /// Builds a PositionFlag: Parameter1 is the flag index and Parameter2 is parsed as a
        /// relational expression; Parameter3 is expected to be blank.
        /// </summary>
        private TreeNode ParsePositionFlagAssignment(Match matches, int lineNumber)
        {
            DebugAssert(matches.Groups["Parameter1"].Length != 0);
            DebugAssert(matches.Groups["Parameter2"].Length != 0);
            DebugAssert(matches.Groups["Parameter3"].Value.Trim().Length == 0);
            Flag operand = new Flag(Convert.ToUInt16(matches.Groups["Parameter1"].Value));
            var value = ExpressionParser.ParseRelationalExpression(matches.Groups["Parameter2"].Value);
            DebugAssert(value != null);
            return new PositionFlag(operand, value, matches.Groups["Statement"].ToString(), lineNumber);
        }

        /// <summary>
        /// Builds a Pulse on a digital output. Parameter2 is parsed as a boolean operand expression
        /// and Parameter3 is the 16-bit pulse length.
        /// </summary>
        private TreeNode ParsePulseStatement(Match matches, int lineNumber)
        {
            DebugAssert(matches.Groups["Parameter1"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter2"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter3"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter4"].Value.Length == 0);
            DigitalOutput operand = new DigitalOutput(Convert.ToUInt16(matches.Groups["Parameter1"].Value));
            Expression condition = ExpressionParser.ParseBooleanOperandExpression(matches.Groups["Parameter2"].Value);
            short pulseLength = Convert.ToInt16(matches.Groups["Parameter3"].Value);
            return new Pulse(operand, condition, pulseLength, matches.Groups["Statement"].ToString(), lineNumber);
        }

        /// <summary>
        /// The wait time is always parsed. When Parameter1 holds a delimited condition, a
        /// ConditionalTimeBasedWait is built, negated whenever the Negation group captured
        /// anything; otherwise a plain TimeBasedWait is built.
        /// </summary>
        private TreeNode ParseTimeWaitStatement(Match matches, int lineNumber)
        {
            DebugAssert(matches.Groups["Parameter2"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter3"].Value.Length == 0);

            Expression time = ExpressionParser.ParseArithmeticExpression(matches.Groups["Parameter2"].Value);
            TreeNode result;
            if (matches.Groups["Parameter1"].Value.Length != 0)
            {
                string trimmedParam = matches.Groups["Parameter1"].Value.Trim();
                // The condition's delimiters are removed the same way as in
                // ParseAnaConstStatement.
                Expression condition = ExpressionParser.ParseBooleanExpression(trimmedParam.Substring(1, trimmedParam.Length - 2));
                result = new ConditionalTimeBasedWait(matches.Groups["Negation"].Value.Length != 0, condition, time, matches.Groups["Statement"].ToString(), lineNumber);
            }
            else
            {
                result = new TimeBasedWait(time, matches.Groups["Statement"].ToString(), lineNumber);
            }
            return result;
        }

        /// <summary>
        /// Creates a spline block in VW syntax.
        /// </summary>
        /// <param name="matches">representation of the matches in the regular expression</param>
        /// <param name="lineNumber">the current line in a fold list</param>
        /// <param name="point">the current point for movement lines or files</param>
        /// <param name="trigger">the current trigger</param>
        /// <returns>SplineBlock as TreeNode</returns>
        private TreeNode ParseSplineBlockStatement(Match matches, int lineNumber, int point, int trigger)
        {
            // The tool and base are read through GetNewToolAndBase, but its change flag is
            // discarded.
            string originalTool, originalBase;
            _ = parser.GetNewToolAndBase(matches, out originalTool, out originalBase);
            DebugAssert(matches.Groups["OriKst"].Value.Length != 0);
            DebugAssert(originalTool.Length != 0);
            DebugAssert(originalBase.Length != 0);
            // The OriKst group is parsed as a boolean expression and stored as the block's
            // condition.
            Expression condition = ExpressionParser.ParseBooleanExpression(matches.Groups["OriKst"].Value);
            byte originalToolByte = Convert.ToByte(originalTool);
            byte originalBaseByte = Convert.ToByte(originalBase);
            // ParseVwStatement passes parentPointIndex here as the point, so the block carries the
            // parent point index, not the running point counter.
            SplineBlock splBlock = new SplineBlock(condition, originalToolByte, originalBaseByte, 0, matches.Groups["Statement"].ToString(), lineNumber, point, trigger);
            // The block's destination starts as an all-zero E6Pos.
            splBlock.Destination = new E6Pos(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0, 0);

            return splBlock;
        }

        /// <summary>
        /// Parse a spline block movement.
        /// </summary>
        /// <param name="matches">representation of the matches in the regular expression</param>
        /// <param name="lineNumber">the current line in a fold list</param>
        /// <param name="parentPoint">the current parent point</param>
        /// <param name="point">the current point for movement lines or files</param>
        /// <param name="helpPoint">the current helper point</param>
        /// <param name="trigger">the current trigger</param>
        /// <param name="currentLine">The current processed fold line - passed through to get old original tool and base number.</param>
        /// <returns>SplineMovement as TreeNode</returns>
        private TreeNode ParseSplineMovementStatement(Match matches, int lineNumber, int parentPoint, int point, int helpPoint, int trigger, string currentLine)
        {
            // The SplineFunctions calls read the pool and the raw line to fill originalTool and
            // changeData, and they can change point, helpPoint and trigger through ref. They must
            // run before the node is built, because the pool is still intact at this point.
            string originalTool = string.Empty;
            bool changeData;
            SplineFunctions.SetOrientationWithFoldParms(matches, splinBlockStatements, currentLine, ref originalTool, out changeData);
            SplineFunctions.SetPoitAndTriggerWithFoldParms(splinBlockStatements, currentLine, ref point, ref helpPoint, ref trigger);

            DebugAssert(matches.Groups["SplineMovement"].Value.Length != 0);
            DebugAssert(matches.Groups["Velocity"].Value.Length != 0);
            DebugAssert(matches.Groups["Acceleration"].Value.Length != 0);
            DebugAssert(matches.Groups["ConstVelocity"].Value.Length != 0);
            string param5ConstVelocity = matches.Groups["ConstVelocity"].Value;
            string splineMovementType = matches.Groups["SplineType"].Value;
            // Velocity is 16-bit and acceleration must fit a byte; ConstVelocity is kept as raw
            // text.
            short velocity = Convert.ToInt16(matches.Groups["Velocity"].Value);
            byte acceleration = Convert.ToByte(matches.Groups["Acceleration"].Value);
            SplineMovement spmv = new SplineMovement(splineMovementType, velocity, acceleration,
                originalTool, changeData, param5ConstVelocity, matches.Groups["Statement"].Value, lineNumber, parentPoint, point, helpPoint, trigger);
            spmv.Destination = new E6Pos(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0, 0);
            //spline circ mid point kst is the first destination point.
            if (spmv.MovementType == "SCIR")
            {
                spmv.IntermediatePosition = new E6Pos(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0, 0);
            }
            return spmv;
        }

        /// <summary>
        /// Parse an end spline block movement.
        /// </summary>
        /// <param name="matches">representation of the matches in the regular expression</param>
        /// <param name="lineNumber">the current line in a fold list</param>
        /// <param name="parentPoint">the current parent point</param>
        /// <param name="point">the current point for movement lines or files</param>
        /// <param name="helpPoint">the current helper point</param>
        /// <param name="trigger">the current trigger</param>
        /// <param name="currentLine">The current processed fold line - passed through to get old original tool and base number.</param>
        /// <returns>EndSplineMovement as TreeNode</returns>
        private TreeNode ParseEndSplineMovementStatement(Match matches, int lineNumber, int parentPoint, int point, int helpPoint, int trigger, string currentLine)
        {
            // An END-Spline line yields an EndSplineMovement with fixed default values. It does
            // not read the other groups or the pool.
            if (matches.Groups["EndSplineBlock"].Length > 0)
            { // END-Spline found
                return new EndSplineMovement("NONE", 1, 0, 100, "Standard", false, "AUS", "END-Spline",
                    lineNumber, parentPoint, point, helpPoint, trigger);
            }

            // For a real end movement, the pool still holds the block and earlier movements here,
            // because ParseVwStatement clears it only after this method returns.
            string originalTool = string.Empty;
            bool changeData;
            SplineFunctions.SetOrientationWithFoldParms(matches, splinBlockStatements, currentLine, ref originalTool, out changeData);
            SplineFunctions.SetPoitAndTriggerWithFoldParms(splinBlockStatements, currentLine, ref point, ref helpPoint, ref trigger);

            DebugAssert(matches.Groups["EndSplineMovement"].Value.Length != 0);
            DebugAssert(matches.Groups["Velocity"].Value.Length != 0);
            DebugAssert(matches.Groups["Acceleration"].Value.Length != 0);
            DebugAssert(matches.Groups["ConstVelocity"].Value.Length != 0);
            string param4ConstVelocity = matches.Groups["ConstVelocity"].Value;
            string splineMovementType = matches.Groups["SplineType"].Value;
            short velocity = Convert.ToInt16(matches.Groups["Velocity"].Value);
            // Genau supplies a 16-bit accuracy value; it is the one field an end movement has that
            // a normal spline movement lacks.
            short accuracy = Convert.ToInt16(matches.Groups["Genau"].Value);
            byte acceleration = Convert.ToByte(matches.Groups["Acceleration"].Value);
            EndSplineMovement spmv = new EndSplineMovement(splineMovementType, velocity, accuracy, acceleration, originalTool, changeData,
                param4ConstVelocity, matches.Groups["Statement"].Value, lineNumber, parentPoint, point, helpPoint, trigger);
            spmv.Destination = new E6Pos(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0, 0);
            // As for normal spline movements, only "SCIR" gets a zero intermediate position.
            if (spmv.MovementType == "SCIR")
            {
                spmv.IntermediatePosition = new E6Pos(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0, 0);
            }
            return spmv;
        }

        /// <summary>
        /// Parses a timer statement into a Timer Statement.
        /// </summary>
        /// <returns>StopTimer or StartTimer depending on the final command of the statement.</returns>
        /// <param name="matches">representation of the matches in the regular expression</param>
        /// <param name="lineNumber">the current line in a fold list</param>
        private TreeNode ParseTimerStatement(Match matches, int lineNumber)
        {
            // Builds a timer node: Parameter1 is the timer number and Parameter2 a delimited
            // condition. Parameter3 equal to "STOP" gives a StopTimer; any other value gives a
            // StartTimer whose Parameter4 is parsed as the time.
            DebugAssert(matches.Groups["Parameter1"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter2"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter3"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter5"].Value.Trim().Length == 0);
            TreeNode result;
            Timer timer = new Timer(Convert.ToUInt16(matches.Groups["Parameter1"].Value));
            string trimmedParam = matches.Groups["Parameter2"].Value.Trim();
            // The condition's delimiters are removed the same way as in ParseAnaConstStatement.
            Expression condition = ExpressionParser.ParseBooleanExpression(trimmedParam.Substring(1, trimmedParam.Length - 2));
            if (matches.Groups["Parameter3"].Value == "STOP")
            {
                result = new StopTimer(timer, condition, matches.Groups["Statement"].ToString(), lineNumber);
            }
            else
            {
                Expression time = ExpressionParser.ParseArithmeticExpression(matches.Groups["Parameter4"].Value);
                result = new StartTimer(timer, condition, time, matches.Groups["Statement"].ToString(), lineNumber);
            }
            return result;
        }

        /// <summary>
        /// Entry point for one-line PLC commands. Lines whose groups show a PTP, LIN/CIR,
        /// KLIN/KCIR, LINSUCHEN, FolgeWait or ExpertFold statement are rejected with
        /// UnknownPlcStatement carrying the whole line.
        /// </summary>
        private TreeNode? ParseVwStatement(Match matches, ParseTree theParseTree, string line)
        {
            if (matches.Groups["PTPMove"].Length > 0 || matches.Groups["LINCIRMove"].Length > 0 || matches.Groups["KLINKCIRMove"].Length > 0
                || matches.Groups["LINSUCHEN"].Length > 0 || matches.Groups["FolgeWait"].Length > 0 || matches.Groups["ExpertFold"].Length > 0)
            {
                throw new VWProgramException(VWProgramError.UnknownPlcStatement, new StringCollection { line });
            }
            // Point, trigger and line numbers are passed as 0, the parent point index as -1 and
            // the spline level as 0, because a single command has no surrounding program context.
            return ParseVwStatement(0, 0, 0, 0, matches, 0, theParseTree, -1, line, 0);
        }

        /// <summary>
        /// Parses a vw variable function / routine and selects the specific statement parser for return
        /// </summary>
        /// <param name="point">the current point for movement lines or files</param>
        /// <param name="helpPoint">the current helper point</param>
        /// <param name="trigger">the current trigger</param>
        /// <param name="secondTrigIndex">the current trigger for LINSUCHEN</param>
        /// <param name="matches">representation of the fold through regular expressions</param>
        /// <param name="lineNumber">the current line in a fold list</param>
        /// <param name="theParseTree">the parse tree we write data to</param>
        /// <param name="parentPointIndex">Index to parent point for spline block</param>
        /// <param name="currentLine">The current processed fold line - passed through to get old original tool and base number.</param>
        /// <param name="splineLevel">Used only for spline blocks, to identify the level globaly</param>
        /// <returns>a vw variable function or routine</returns>
        private TreeNode? ParseVwStatement(int point, int helpPoint, int trigger, int secondTrigIndex, Match matches, int lineNumber, ParseTree theParseTree, int parentPointIndex, string currentLine, int splineLevel = 0)
        {
            // Checks the groups in a fixed order and lets the first group with text choose the
            // parser. Comment is checked before everything else, and KPTPMove before PTPMove. If
            // no group matches, newStatement stays null and TryAddStatementToTree decides whether
            // that is an error.
            TreeNode? newStatement = null;

            // Comment is checked first, so a comment line is never parsed as any other statement.
            if (matches.Groups["Comment"].Length > 0)
            {
                newStatement = ParseComment(matches, lineNumber, currentLine, splineLevel);
            }
            else if (matches.Groups["BoolAsgn"].Length > 0)
            {
                newStatement = ParseBooleanAssignment(matches, lineNumber);
            }
            else if (matches.Groups["IntAsgn"].Length > 0)
            {
                newStatement = ParseIntegerAssignment(matches, lineNumber);
            }
            else if (matches.Groups["Macro3Par"].Length > 0)
            {
                newStatement = ParseMacrowith3ParamCall(matches, lineNumber);
            }
            else if (matches.Groups["MacroSub"].Length > 0)
            {
                newStatement = ParseMacroSubroutineCalls(matches, lineNumber);
            }
            else if (matches.Groups["Gripper"].Length > 0)
            {
                newStatement = ParseGripperStatements(matches, lineNumber);
            }
            else if (matches.Groups["VerrStmt"].Length > 0)
            {
                newStatement = ParseInterlockingStatements(matches, lineNumber);
            }
            else if (matches.Groups["Loop"].Length > 0)
            {
                newStatement = ParseLoopStatement(matches, lineNumber);
            }
            else if (matches.Groups["FBWait"].Length > 0)
            {
                newStatement = ParseFbwaitStatement(matches, lineNumber);
            }
            else if (matches.Groups["Timer"].Length > 0)
            {
                newStatement = ParseTimerStatement(matches, lineNumber);
            }
            else if (matches.Groups["Pulse"].Length > 0)
            {
                newStatement = ParsePulseStatement(matches, lineNumber);
            }
            else if (matches.Groups["IBGN"].Length > 0)
            {
                newStatement = ParseIbgnStatement(matches, lineNumber);
            }
            else if (matches.Groups["IBGNEnde"].Length > 0)
            {
                newStatement = ParseIbgnEndStatement(matches, lineNumber);
            }
            else if (matches.Groups["WaitAtDest"].Length > 0)
            {
                newStatement = ParseWarteBisOnlStatement(matches, lineNumber);
            }
            else if (matches.Groups["Interbus"].Length > 0)
            {
                newStatement = ParseInterbusStatements(matches, lineNumber);
            }
            else if (matches.Groups["TimeWait"].Length > 0)
            {
                newStatement = ParseTimeWaitStatement(matches, lineNumber);
            }
            else if (matches.Groups["AnaKONST"].Length > 0)
            {
                newStatement = ParseAnaConstStatement(matches, lineNumber);
            }
            else if (matches.Groups["AnaVPROP"].Length > 0)
            {
                newStatement = ParseAnaVpropStatement(matches, lineNumber);
            }
            else if (matches.Groups["BinVPROP"].Length > 0)
            {
                newStatement = ParseBinVpropStatement(matches, lineNumber);
            }
            else if (matches.Groups["AnaWeave"].Length > 0)
            {
                newStatement = ParseAnaWeaveStatement(matches, lineNumber);
            }
            else if (matches.Groups["TriggerAsgn"].Length > 0)
            {
                newStatement = TriggerAssignmentStatement(matches, lineNumber);
            }
            else if (matches.Groups["KPTPMove"].Length > 0)
            {
                newStatement = ParseMoveKPtpStatements(matches, lineNumber, point, trigger, secondTrigIndex);
            }
            else if (matches.Groups["PTPMove"].Length > 0)
            {
                newStatement = ParseMovePtpStatements(matches, lineNumber, point, trigger, secondTrigIndex);
            }
            else if (matches.Groups["LINCIRMove"].Length > 0)
            {
                newStatement = ParseMoveDefaultPathMotion(matches, lineNumber, point, helpPoint, trigger, secondTrigIndex);
            }
            else if (matches.Groups["WeldProgram"].Length > 0)
            {
                // Weld program lines are parsed by the shared Parser, not by a method of this
                // class.
                newStatement = parser.ParseWeldProgramStatement(matches, lineNumber);
            }
            else if (matches.Groups["PositionFlag"].Length > 0)
            {
                newStatement = ParsePositionFlagAssignment(matches, lineNumber);
            }
            else if (matches.Groups["KRLFuncCall"].Length > 0)
            {
                // KRL user calls are handled by the static ParserFunctions helper.
                newStatement = ParserFunctions.ParseVwUserCall(matches, lineNumber);
            }
            else if (matches.Groups["Label"].Length > 0)
            {
                newStatement = ParseLabelStatement(matches, lineNumber);
            }
            else if (matches.Groups["Jump"].Length > 0)
            {
                newStatement = ParseJumpStatement(matches, lineNumber);
            }
            else if (matches.Groups["KLINKCIRMove"].Length > 0)
            {
                newStatement = ParseMoveKlinKcirMotionStatement(matches, lineNumber, point, helpPoint, trigger, secondTrigIndex);
            }
            else if (matches.Groups["LINSUCHEN"].Length > 0)
            {
                newStatement = ParseMoveLinSearchMotionStatement(matches, lineNumber, point, trigger, secondTrigIndex);
            }
            else if (matches.Groups["FolgeWait"].Length > 0)
            {
                newStatement = ParseWaitForfolgeStartStatement(matches, lineNumber);
            }
            else if (matches.Groups["Weave"].Length > 0)
            {
                newStatement = ParseWeaveStatement(matches, lineNumber);
            }
            else if (matches.Groups["ExpertFold"].Length > 0)
            {
                newStatement = ParseExpertFoldStatement(matches, lineNumber);
            }
            else if (matches.Groups["MacroSubAnfang"].Length > 0)
            {
                newStatement = MacroSubroutineStatement(matches, lineNumber);
            }
            else if (matches.Groups["Trigger"].Length > 0)
            {
                newStatement = ParseMacroTriggerStatement(matches, lineNumber);
            }
            else if (matches.Groups["MacroStepBegin"].Length > 0)
            {
                newStatement = ParseMacroStepStatement(matches, lineNumber);
            }
            else if (matches.Groups["Schritt"].Length > 0)
            {
                newStatement = NextStepStatement(matches, lineNumber);
            }
            else if (matches.Groups["SplBlock"].Length > 0)
            {
                // Clearing first and then adding the block puts it at index 0, which is the state
                // IsSplineBlockAvailable and TryAddStatementToTree look for.
                splinBlockStatements.Clear();
                // The parent point index, not the running point counter, is given to the block.
                newStatement = ParseSplineBlockStatement(matches, lineNumber, parentPointIndex, trigger);
                splinBlockStatements.Add(newStatement);
            }
            else if (matches.Groups["SplineMovement"].Length > 0)
            {
                // The movement is parsed while the pool still holds its predecessors, then
                // appended, so the next statement can attach to it through Last().
                newStatement = ParseSplineMovementStatement(matches, lineNumber, parentPointIndex, point, helpPoint, trigger, currentLine);
                splinBlockStatements.Add(newStatement);
            }
            else if (matches.Groups["EndSplineMovement"].Length > 0 || matches.Groups["EndSplineBlock"].Length > 0)
            {
                // The end movement is parsed while the pool is still intact. Clearing afterwards
                // closes the block, so IsSplineBlockAvailable is false when GenerateFoldTree
                // decides whether to push the node.
                newStatement = ParseEndSplineMovementStatement(matches, lineNumber, parentPointIndex, point, helpPoint, trigger, currentLine);
                // Because the pool is now empty, TryAddStatementToTree skips its spline branch and
                // adds the end movement to the top of the stack, which is still the block when the
                // block was pushed.
                splinBlockStatements.Clear();
            }
            else if (matches.Groups["SingleSplineGroup"].Length > 0)
            {
                newStatement = ParseSingleSplineMotionStatement(matches, lineNumber, point, helpPoint, trigger, secondTrigIndex);
            }

            // Placement happens here for both entry points; the caller only receives the node, for
            // example to decide whether to push it.
            TryAddStatementToTree(newStatement, theParseTree, matches);
            return newStatement;
        }

        /// <summary>
        /// Builds a FolgeWait from the raw statement; Parameter1 is expected to be blank.
        /// </summary>
        private TreeNode ParseWaitForfolgeStartStatement(Match matches, int lineNumber)
        {
            DebugAssert(matches.Groups["Parameter1"].Value.Trim().Length == 0);
            return new FolgeWait(matches.Groups["Statement"].ToString(), lineNumber);
        }

        /// <summary>
        /// Parameter1 exactly "ONL" gives a ConditionalWaitONL; any other value gives a
        /// ConditionalWaitBIS. Parameter2 is the condition.
        /// </summary>
        private TreeNode ParseWarteBisOnlStatement(Match matches, int lineNumber)
        {
            DebugAssert((matches.Groups["Parameter1"].Value.Length != 0));
            DebugAssert((matches.Groups["Parameter2"].Value.Length != 0));
            TreeNode result;
            Expression condition = ExpressionParser.ParseBooleanExpression(matches.Groups["Parameter2"].Value);
            if (matches.Groups["Parameter1"].Value == "ONL")
            {
                result = new ConditionalWaitONL(condition, matches.Groups["Statement"].ToString(), lineNumber);
            }
            else
            {
                result = new ConditionalWaitBIS(condition, matches.Groups["Statement"].ToString(), lineNumber);
            }
            return result;
        }

        /// <summary>
        /// Builds a weave node from four sbyte values (amplitude and three times), each limited to
        /// -128 to 127. Parameter1 "EIN" gives ActivateWeave; any other value gives
        /// DeactivateWeave.
        /// </summary>
        private TreeNode ParseWeaveStatement(Match matches, int lineNumber)
        {
            DebugAssert(matches.Groups["Parameter1"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter2"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter3"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter4"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter5"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter6"].Value.Trim().Length == 0);
            TreeNode result;
            sbyte amplitude = Convert.ToSByte(matches.Groups["Parameter2"].Value);
            sbyte beforeTime = Convert.ToSByte(matches.Groups["Parameter3"].Value);
            sbyte centerTime = Convert.ToSByte(matches.Groups["Parameter4"].Value);
            sbyte afterTime = Convert.ToSByte(matches.Groups["Parameter5"].Value);
            if (matches.Groups["Parameter1"].Value == "EIN")
            {
                result = new ActivateWeave(amplitude, beforeTime, centerTime, afterTime, matches.Groups["Statement"].ToString(), lineNumber);
            }
            else
            {
                result = new DeactivateWeave(amplitude, beforeTime, centerTime, afterTime, matches.Groups["Statement"].ToString(), lineNumber);
            }
            return result;
        }

        /// <summary>
        /// Parses a trigger assignment statement of the form: $OUT[1]=(FALSE) bzw. $ANOUT[1] = (3.4) C_DIS
        /// to IntegerTriggeredAssignment or BooleanTriggeredAssignment
        /// </summary>
        /// <returns>IntegerTriggeredAssignment or BooleanTriggeredAssignment as TreeNode</returns>
        /// <param name="matches">representation of the matches in the regular expression</param>
        /// <param name="lineNumber">The line number of this assignment.</param>
        private TreeNode TriggerAssignmentStatement(Match matches, int lineNumber)
        {
            // Builds a triggered assignment. Parameter1 is the operand kind, Parameter2 its index,
            // Parameter3 the condition, Parameter4 the value text, and Parameter5 and Parameter6
            // two 16-bit trigger values.
            DebugAssert(matches.Groups["Parameter1"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter2"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter3"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter4"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter5"].Value.Length != 0);
            DebugAssert(matches.Groups["Parameter6"].Value.Length != 0);
            TreeNode result;
            // Removes the last occurrence of "Schaltpkt" from the value text, so "xSchaltpkt"
            // yields "x". If the word is missing, LastIndexOf returns -1 and Remove throws
            // ArgumentOutOfRangeException.
            string valuePart = matches.Groups["Parameter4"].Value.Remove(matches.Groups["Parameter4"].Value.LastIndexOf("Schaltpkt", StringComparison.Ordinal), "Schaltpkt".Length);
            ushort index = Convert.ToUInt16(matches.Groups["Parameter2"].Value);
            short parameter5 = Convert.ToInt16(matches.Groups["Parameter5"].Value);
            short parameter6 = Convert.ToInt16(matches.Groups["Parameter6"].Value);
            Expression condition = ExpressionParser.ParseBooleanExpression(matches.Groups["Parameter3"].Value);

            WritableOperand? operand = null;
            Expression? value = null;
            // "A" and "F" take boolean values. "ana", "bin", "binvprop", "ana_vprop" and
            // "ana_offs" take arithmetic values. Any other kind leaves both the operand and the
            // value null.
            switch (matches.Groups["Parameter1"].Value)
            {
                case "A":
                    operand = new DigitalOutput(index);
                    value = ExpressionParser.ParseBooleanExpression(valuePart);
                    break;
                case "F":
                    operand = new Flag(index);
                    value = ExpressionParser.ParseBooleanExpression(valuePart);
                    break;
                case "ana":
                    operand = new AnalogOutput(index);
                    value = ExpressionParser.ParseArithmeticExpression(valuePart);
                    break;
                case "bin":
                    operand = new BinaryOutput(index);
                    value = ExpressionParser.ParseArithmeticExpression(valuePart);
                    break;
                case "binvprop":
                    operand = new BinaryVprop(index);
                    value = ExpressionParser.ParseArithmeticExpression(valuePart);
                    break;
                case "ana_vprop":
                    operand = new AnalogVprop(index);
                    value = ExpressionParser.ParseArithmeticExpression(valuePart);
                    break;
                case "ana_offs":
                    operand = new AnalogOffset(index);
                    value = ExpressionParser.ParseArithmeticExpression(valuePart);
                    break;
            }

            DebugAssert(operand != null);
            DebugAssert(value != null);
            // Only a value whose runtime type is exactly IntegerExpression gives an
            // IntegerTriggeredAssignment. Every other value, including any other arithmetic type
            // or null, gives a BooleanTriggeredAssignment.
            if (value != null && value.GetType() == typeof(IntegerExpression))
            {
                result = new IntegerTriggeredAssignment(operand, condition, value, parameter5, parameter6, matches.Groups["Statement"].ToString(), lineNumber);
            }
            else
            {
                result = new BooleanTriggeredAssignment(operand, condition, value, parameter5, parameter6, matches.Groups["Statement"].ToString(), lineNumber);
            }
            return result;
        }

        /// <summary>
        /// Try to add the fold statement to tree. This mainly parses for orphans grouped into a spline block / move statement tree
        /// </summary>
        /// <param name="newStatement">statement to try to add at current position or throws an exception for not parsable or orphan statements</param>
        /// <param name="theParseTree">the parse tree we write data to</param>
        /// <param name="matches">the results of a regular expression for a VW line (not fold line)</param>
        private void TryAddStatementToTree(TreeNode? newStatement, ParseTree theParseTree, Match matches)
        {
            // A non-null node is placed in one of three ways: at the root when no container
            // exists, inside an open spline block when the top of the stack is a SplineBlock and
            // the pool is not empty, or under the top of the stack otherwise.
            if (newStatement != null)
            {
                if (parentStatements == null || parentStatements.Count == 0)
                {
                    // With an empty stack the node becomes a root node of the tree.
                    theParseTree.AddNode(newStatement);
                    return;
                }

                // Only the top of the stack is examined. If a different container was pushed after
                // the block, the spline routing below no longer applies.
                object currentTreeNode = parentStatements.Peek();
                if (currentTreeNode is SplineBlock && splinBlockStatements.Count > 0)
                {
                    //add spline movements to first spline block in the list always
                    if (newStatement is SplineBase)
                    {
                        ((TreeNode)currentTreeNode).AddChild(newStatement);
                    }
                    //spline block end wasparent comment goes to the first spline block as well but stays in pool!!!
                    else if (newStatement is Comment && ((Comment)newStatement).WasParent)
                    {
                        // A wasParent comment is both pooled and added to the block, so it becomes
                        // the pool's last element. Statements that follow it attach to the comment
                        // instead of the preceding movement. For example, with pool [B, M1], a
                        // comment C gives [B, M1, C], and a following assignment becomes a child
                        // of C.
                        splinBlockStatements.Add(newStatement);
                        //add to the first block
                        ((TreeNode)currentTreeNode).AddChild(newStatement);
                    }
                    else
                    {
                        //all other statements belong at least to the last movement statement.
                        splinBlockStatements.Last().AddChild(newStatement);
                    }
                }
                else
                { //all outher statements belong to the top of stack
                    ((TreeNode)parentStatements.Peek()).AddChild(newStatement);
                }
                // The return keeps a placed node from reaching the unknown-statement check below.
                return;
            }

            //may have matched a statement but not been able to generate a treenode out of it.
            if (matches.Groups["Statement"].ToString().Trim().Length > 0)
            {
                // A null node is an error only when the line had non-blank Statement text. For
                // example, a fold with no TPVW statement and an empty Statement group adds nothing
                // and raises nothing.
                StringCollection par = new();
                par.Add(matches.Groups["Statement"].ToString());
                // Thrown to the caller; GenerateFoldTree turns it into an ErrorStatement, and
                // GeneratePlcCommandTree turns it into a root error node.
                throw new VWProgramException(VWProgramError.UnknownStatement, par);
            }
        }
        #endregion
        /// <summary>
        /// Matches an opening brace, at least one other character, then L1, L2 or L3 directly
        /// before a closing brace, in any letter case. ParseComment reads the SplineLevel group
        /// from it to set the comment's level.
        /// </summary>
        private static readonly Regex Splinelevel = new Regex(@"\{.+(?<SplineLevel>(L1|L2|L3))\}",
            RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);
    }
}
