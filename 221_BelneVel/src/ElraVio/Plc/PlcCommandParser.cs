/*
 * Walks a parsed PLC command tree or boolean expression tree and replays it, token by token, into
 * a caller-supplied sink. ParseCommand and ParseExpression store the sink in fields, create a
 * named callback set, and register this class's handlers for each node type in that set through
 * InitializeCalbacks. They then start traversal. Each handler reports its node to the sink and
 * calls ReadValue or WriteValue on child nodes with the same set, so the tree drives recursion
 * back into these methods. Statement handlers emit literal tokens, integer values and the equal
 * marker in a fixed order, so the sink sees each command laid out as a sequence of tokens.
 */
using System;
using System.Globalization;
using BRAVIDOR.KRC.VW.Design;
using BRAVIDOR.KRC.VW.Parser;
using BelneVel.VWCodeGenerator.Plc;

namespace BelneVel.ElraVio.Plc
{
    public partial class PlcCommandParser
    {
        /// <summary>
        /// Sink for boolean-level events: And, Or, Not, parentheses, and reads of boolean literals,
        /// digital inputs, digital outputs and flags. ParseCommand points it at the same object as
        /// plcCommands. ParseExpression sets only this field.
        /// </summary>
        private IBooleanExpression booleanExpression = null;
        /// <summary>
        /// Sink for statements, arithmetic, relations, constants, integer values and the remaining
        /// operand reads and writes. Only ParseCommand assigns it.
        /// </summary>
        private IPlcCommands plcCommands = null;
        /// <summary>
        /// Id of the callback set created for the current parse. Every registration in
        /// InitializeCalbacks and every ReadValue or WriteValue call passes it, so the tree reaches
        /// the handlers registered for this parse.
        /// </summary>
        private int CallbackSet { get; set; }
        private BRAVIDOR.KRC.VW.Design.FoldParser plcStringParser = null;
        /// <summary>
        /// Created on first use and then reused by every later ParseCommand on this instance.
        /// ParseExpression never touches it.
        /// </summary>
        private FoldParser PlcStringParser
        {
            get
            {
                // Lazy creation: the fold parser is built around a new Parser the first time it is
                // needed.
                if (this.plcStringParser == null)
                {
                    this.plcStringParser = new BRAVIDOR.KRC.VW.Design.FoldParser(new BRAVIDOR.KRC.VW.Parser.Parser());
                }
                return this.plcStringParser;
            }
        }

        /// <summary>
        /// Replays one command fold into iplcCommands, which serves both sink roles. The steps must
        /// keep their order. The sinks are set first so handlers have a target. The set is created
        /// before InitializeCalbacks so the registrations go into it. The registrations come before
        /// traversal so ProcessTree finds them.
        /// </summary>
        public void ParseCommand(IPlcCommands iplcCommands, string commandFold)
        {
            try
            {
                this.plcCommands = iplcCommands;
                // The assignment compiles only because IPlcCommands converts to
                // IBooleanExpression, so boolean-level events from a command also land in
                // iplcCommands.
                this.booleanExpression = iplcCommands;
                // The set is created fresh on each call under a fixed name and removed in the
                // finally block, so each ParseCommand starts from an empty registration.
                this.CallbackSet = global::BRAVIDOR.KRC.VW.Parser.Parser.CreateCallbackSet("SpsStringParser");
                this.InitializeCalbacks();
                // GeneratePlcCommandTree builds the tree from the fold text. ProcessTree then
                // walks it with this set, dispatching each statement node to the Process* method
                // registered for its type.
                PlcStringParser.GeneratePlcCommandTree(commandFold).ProcessTree(this.CallbackSet);
            }
            finally
            {
                // Runs even when tree generation or a sink callback throws, so the named set does
                // not outlive this call. Any exception still propagates to the caller.
                global::BRAVIDOR.KRC.VW.Parser.Parser.RemoveCallbackSet("SpsStringParser");
            }
        }

        /// <summary>
        /// Replays a single boolean or relational expression into booleanExpressionImpl without
        /// using the fold parser. It uses its own set name, so its registrations stay apart from
        /// the set that ParseCommand uses.
        /// </summary>
        public void ParseExpression(IBooleanExpression booleanExpressionImpl, string expression)
        {
            this.booleanExpression = booleanExpressionImpl;
            Expression expTree;
            try
            {
                // Tries the boolean grammar first. Any exception from it, whatever its cause,
                // switches to the relational grammar below. An exception from the relational parse
                // escapes to the caller.
                expTree = global::BRAVIDOR.KRC.VW.Parser.ExpressionParser.ParseBooleanExpression(expression);
            }
            catch
            {
                expTree = global::BRAVIDOR.KRC.VW.Parser.ExpressionParser.ParseRelationalExpression(expression);
            }
            // The set is created only after one of the two parses has succeeded, so input that
            // neither grammar accepts leaves no set behind.
            this.CallbackSet = global::BRAVIDOR.KRC.VW.Parser.Parser.CreateCallbackSet("ExpressionParser");
            this.InitializeCalbacks();
            // Operators that report to plcCommands, such as arithmetic and relations, use the sink
            // left by the most recent ParseCommand on this instance, because this method replaces
            // only booleanExpression.
            this.ProcessBooleanExpression(expTree);
            global::BRAVIDOR.KRC.VW.Parser.Parser.RemoveCallbackSet("ExpressionParser");
        }

        /// <summary>
        /// Binary operator handlers report in infix order: left operand, then the operator to the
        /// sink, then the right operand. For integer literals 3 and 4 under an addition node, the
        /// sink gets ReadIntegerLiteral(3), ProcessAdditionOperation, then ReadIntegerLiteral(4).
        /// Each of these handlers returns 1, whatever the operands are.
        /// </summary>
        protected virtual int ProcessAdditionOperation(BinaryOperator thisOperator)
        {
            thisOperator.LeftOperand.ReadValue(this.CallbackSet);
            this.plcCommands.ProcessAdditionOperation((AdditionOperation)thisOperator);
            thisOperator.RightOperand.ReadValue(this.CallbackSet);
            return 1;
        }

        /// <summary>
        /// Emits the statement event, the written target, the condition in parentheses and the
        /// equal marker. It then emits the new value framed by the "KONST:" and "[mV]" tokens. The
        /// target is visited through WriteValue, so it reaches a Write* handler rather than a Read*
        /// handler.
        /// </summary>
        protected virtual void ProcessAnalogConstantAssignment(TreeNode thisStatement)
        {
            this.plcCommands.ProcessAnalogConstantAssignment(thisStatement);
            ((AnalogConstantAssignment)thisStatement).Target.WriteValue(this.CallbackSet, 0);
            // Literal tokens go through ProcessConstant, so they reach the sink interleaved with
            // the node events, in exactly this call order.
            this.ProcessConstant(thisStatement, "(");
            ((AnalogConstantAssignment)thisStatement).Condition.ReadValue(this.CallbackSet);
            this.ProcessConstant(thisStatement, ")");
            this.ProcessEqual();
            this.ProcessConstant(thisStatement, "KONST:");
            ((AnalogConstantAssignment)thisStatement).NewValue.ReadValue(this.CallbackSet);
            this.ProcessConstant(thisStatement, "[mV]");
        }

        /// <summary>
        /// Same layout as the analog constant form up to the equal marker. After it come VProp and
        /// Offset, each with its own label token and unit token.
        /// </summary>
        protected virtual void ProcessAnalogVelocityAssignment(TreeNode thisStatement)
        {
            this.plcCommands.ProcessAnalogVelocityAssignment(thisStatement);
            ((AnalogVelocityAssignment)thisStatement).Target.WriteValue(this.CallbackSet, 0);
            this.ProcessConstant(thisStatement, "(");
            ((AnalogVelocityAssignment)thisStatement).Condition.ReadValue(this.CallbackSet);
            this.ProcessConstant(thisStatement, ")");
            this.ProcessEqual();
            this.ProcessConstant(thisStatement, "VPROP:");
            ((AnalogVelocityAssignment)thisStatement).VProp.ReadValue(this.CallbackSet);
            this.ProcessConstant(thisStatement, "[mm/Sek]");
            this.ProcessConstant(thisStatement, "OFFS:");
            ((AnalogVelocityAssignment)thisStatement).Offset.ReadValue(this.CallbackSet);
            this.ProcessConstant(thisStatement, "[mV]");
            // The delay section appears only when DelayOption is set. With DelayTime 100 the tail
            // reads "DELAY:", 100, "[ms]". Without it, the statement ends after the Offset unit.
            if (((AnalogVelocityAssignment)thisStatement).DelayOption)
            {
                this.ProcessConstant(thisStatement, "DELAY:");
                this.ProcessIntegerValue(thisStatement, ((AnalogVelocityAssignment)thisStatement).DelayTime);
                this.ProcessConstant(thisStatement, "[ms]");
            }
        }

        /// <summary>
        /// Binary counterpart of the analog velocity form. No unit follows Offset and there is no
        /// delay section.
        /// </summary>
        protected virtual void ProcessBinaryVelocityAssignment(TreeNode thisStatement)
        {
            this.plcCommands.ProcessBinaryVelocityAssignment(thisStatement);
            ((BinaryVelocityAssignment)thisStatement).Target.WriteValue(this.CallbackSet, 0);
            this.ProcessConstant(thisStatement, "(");
            ((BinaryVelocityAssignment)thisStatement).Condition.ReadValue(this.CallbackSet);
            this.ProcessConstant(thisStatement, ")");
            this.ProcessEqual();
            this.ProcessConstant(thisStatement, "VPROP:");
            ((BinaryVelocityAssignment)thisStatement).VProp.ReadValue(this.CallbackSet);
            this.ProcessConstant(thisStatement, "[mm/Sek]");
            this.ProcessConstant(thisStatement, "OFFS:");
            ((BinaryVelocityAssignment)thisStatement).Offset.ReadValue(this.CallbackSet);
        }

        /// <summary>
        /// Emits the target, the condition in parentheses and the equal marker. Then come KSTValue
        /// and WeaveValue, each after its label and followed by a "[mV]" unit.
        /// </summary>
        protected virtual void ProcessAnalogWeaveAssignment(TreeNode thisStatement)
        {
            this.plcCommands.ProcessAnalogWeaveAssignment(thisStatement);
            ((AnalogWeaveAssignment)thisStatement).Target.WriteValue(this.CallbackSet, 0);
            this.ProcessConstant(thisStatement, "(");
            ((AnalogWeaveAssignment)thisStatement).Condition.ReadValue(this.CallbackSet);
            this.ProcessConstant(thisStatement, ")");
            this.ProcessEqual();
            this.ProcessConstant(thisStatement, "KST+P:");
            ((AnalogWeaveAssignment)thisStatement).KSTValue.ReadValue(this.CallbackSet);
            this.ProcessConstant(thisStatement, "[mV]");
            this.ProcessConstant(thisStatement, "PENDEL:");
            ((AnalogWeaveAssignment)thisStatement).WeaveValue.ReadValue(this.CallbackSet);
            this.ProcessConstant(thisStatement, "[mV]");
        }

        /// <summary>
        /// And, Or and Not report their operator to booleanExpression rather than plcCommands, so
        /// their operator events go to the boolean sink.
        /// </summary>
        protected virtual int ProcessAndOperation(BinaryOperator thisOperator)
        {
            thisOperator.LeftOperand.ReadValue(this.CallbackSet);
            this.booleanExpression.ProcessAndOperation((AndOperation)thisOperator);
            thisOperator.RightOperand.ReadValue(this.CallbackSet);
            return 1;
        }

        /// <summary>
        /// A plain boolean assignment has no condition: target write, equal marker, then the new
        /// value.
        /// </summary>
        protected virtual void ProcessBooleanAssignment(TreeNode thisStatement)
        {
            this.plcCommands.ProcessBooleanAssignment(thisStatement);
            ((BooleanAssignment)thisStatement).Target.WriteValue(this.CallbackSet, 0);
            this.ProcessEqual();
            ((BooleanAssignment)thisStatement).NewValue.ReadValue(this.CallbackSet);
        }

        /// <summary>
        /// Entry point for a whole expression. The sink first receives the root node, and then
        /// ReadValue walks it, so all operator and operand events follow the root event.
        /// </summary>
        protected virtual void ProcessBooleanExpression(Expression expression)
        {
            this.booleanExpression.ProcessBooleanExpression(expression);
            expression.ReadValue(this.CallbackSet);
        }

        /// <summary>
        /// Triggered assignments start with a "BS" token before the target. Distance and TimeDelay
        /// are plain ints sent through ProcessIntegerValue, not nodes to visit. With Distance 50
        /// and TimeDelay 200 the tail is "Schaltpkt:", 50, "[mm]:", 200, "[ms]".
        /// </summary>
        protected virtual void ProcessBooleanTriggeredAssignment(TreeNode thisStatement)
        {
            this.plcCommands.ProcessBooleanTriggeredAssignment(thisStatement);
            this.ProcessConstant(thisStatement, "BS");
            ((BooleanTriggeredAssignment)thisStatement).Target.WriteValue(this.CallbackSet, 0);
            this.ProcessConstant(thisStatement, "(");
            ((BooleanTriggeredAssignment)thisStatement).Condition.ReadValue(this.CallbackSet);
            this.ProcessConstant(thisStatement, ")");
            this.ProcessEqual();
            ((BooleanTriggeredAssignment)thisStatement).NewValue.ReadValue(this.CallbackSet);
            this.ProcessConstant(thisStatement, "Schaltpkt:");
            this.ProcessIntegerValue(thisStatement, ((BooleanTriggeredAssignment)thisStatement).Distance);
            this.ProcessConstant(thisStatement, "[mm]:");
            this.ProcessIntegerValue(thisStatement, ((BooleanTriggeredAssignment)thisStatement).TimeDelay);
            this.ProcessConstant(thisStatement, "[ms]");
        }

        /// <summary>
        /// The "!" token appears between "WARTE" and the opening parenthesis only when Negation is
        /// set. The wait length follows "ZEIT" and is closed by "[1/10Sek]".
        /// </summary>
        protected virtual void ProcessConditionalTimeBasedWait(TreeNode thisStatement)
        {
            this.plcCommands.ProcessConditionalTimeBasedWait(thisStatement);
            this.ProcessConstant(thisStatement, "WARTE");
            if (((ConditionalTimeBasedWait)thisStatement).Negation)
            {
                this.ProcessConstant(thisStatement, "!");
            }
            this.ProcessConstant(thisStatement, "(");
            ((ConditionalTimeBasedWait)thisStatement).Condition.ReadValue(this.CallbackSet);
            this.ProcessConstant(thisStatement, ")");
            this.ProcessConstant(thisStatement, "ZEIT");
            ((ConditionalTimeBasedWait)thisStatement).WaitLength.ReadValue(this.CallbackSet);
            this.ProcessConstant(thisStatement, "[1/10Sek]");
        }

        /// <summary>
        /// The BIS and ONL waits differ only in their second token and their sink event. Both then
        /// visit WaitCondition with no parentheses around it.
        /// </summary>
        protected virtual void ProcessConditionalWaitBIS(TreeNode thisStatement)
        {
            this.plcCommands.ProcessConditionalWaitBIS(thisStatement);
            this.ProcessConstant(thisStatement, "WARTE");
            this.ProcessConstant(thisStatement, "BIS");
            ((ConditionalWaitBIS)thisStatement).WaitCondition.ReadValue(this.CallbackSet);
        }

        protected virtual void ProcessConditionalWaitONL(TreeNode thisStatement)
        {
            this.plcCommands.ProcessConditionalWaitONL(thisStatement);
            this.ProcessConstant(thisStatement, "WARTE");
            this.ProcessConstant(thisStatement, "ONL");
            ((ConditionalWaitONL)thisStatement).WaitCondition.ReadValue(this.CallbackSet);
        }

        protected virtual int ProcessDivisionOperation(BinaryOperator thisOperator)
        {
            thisOperator.LeftOperand.ReadValue(this.CallbackSet);
            this.plcCommands.ProcessDivisionOperation((DivisionOperation)thisOperator);
            thisOperator.RightOperand.ReadValue(this.CallbackSet);
            return 1;
        }

        /// <summary>
        /// Relations follow the same infix order as arithmetic and report to plcCommands, not to
        /// booleanExpression.
        /// </summary>
        protected virtual int ProcessEqualRelation(BinaryOperator thisOperator)
        {
            thisOperator.LeftOperand.ReadValue(this.CallbackSet);
            this.plcCommands.ProcessEqualRelation((EqualRelation)thisOperator);
            thisOperator.RightOperand.ReadValue(this.CallbackSet);
            return 1;
        }

        /// <summary>
        /// Single hook for the equal marker. Most statement handlers place it between the target or
        /// label part and the value part.
        /// </summary>
        protected virtual void ProcessEqual()
        {
            this.plcCommands.ProcessEqual();
        }

        /// <summary>
        /// Error nodes are only reported to the sink; no child is visited and no token is emitted.
        /// </summary>
        protected virtual void ProcessError(TreeNode thisStatement)
        {
            this.plcCommands.ProcessError(thisStatement);
        }

        protected virtual int ProcessGreaterThanOrEqualRelation(BinaryOperator thisOperator)
        {
            thisOperator.LeftOperand.ReadValue(this.CallbackSet);
            this.plcCommands.ProcessGreaterThanOrEqualRelation((GreaterThanOrEqualRelation)thisOperator);
            thisOperator.RightOperand.ReadValue(this.CallbackSet);
            return 1;
        }

        protected virtual int ProcessGreaterThanRelation(BinaryOperator thisOperator)
        {
            thisOperator.LeftOperand.ReadValue(this.CallbackSet);
            this.plcCommands.ProcessGreaterThanRelation((GreaterThanRelation)thisOperator);
            thisOperator.RightOperand.ReadValue(this.CallbackSet);
            return 1;
        }

        /// <summary>
        /// Uses ProcessLeftParenthesis and ProcessRightParenthesis with null instead of "(" and ")"
        /// constants. The brackets therefore arrive as parenthesis events on booleanExpression with
        /// no operator attached. StartTimer and StopTimer do the same.
        /// </summary>
        protected virtual void ProcessIntegerAssignment(TreeNode thisStatement)
        {
            this.plcCommands.ProcessIntegerAssignment(thisStatement);
            ((IntegerAssignment)thisStatement).Target.WriteValue(this.CallbackSet, 0);
            this.ProcessLeftParenthesis(null);
            ((IntegerAssignment)thisStatement).Condition.ReadValue(this.CallbackSet);
            this.ProcessRightParenthesis(null);
            this.ProcessEqual();
            ((IntegerAssignment)thisStatement).NewValue.ReadValue(this.CallbackSet);
        }

        /// <summary>
        /// Integer version of the triggered assignment, with the same token layout as
        /// ProcessBooleanTriggeredAssignment.
        /// </summary>
        protected virtual void ProcessIntegerTriggeredAssignment(TreeNode thisStatement)
        {
            this.plcCommands.ProcessIntegerTriggeredAssignment(thisStatement);
            this.ProcessConstant(thisStatement, "BS");
            ((IntegerTriggeredAssignment)thisStatement).Target.WriteValue(this.CallbackSet, 0);
            this.ProcessConstant(thisStatement, "(");
            ((IntegerTriggeredAssignment)thisStatement).Condition.ReadValue(this.CallbackSet);
            this.ProcessConstant(thisStatement, ")");
            this.ProcessEqual();
            ((IntegerTriggeredAssignment)thisStatement).NewValue.ReadValue(this.CallbackSet);
            this.ProcessConstant(thisStatement, "Schaltpkt:");
            this.ProcessIntegerValue(thisStatement, ((IntegerTriggeredAssignment)thisStatement).Distance);
            this.ProcessConstant(thisStatement, "[mm]:");
            this.ProcessIntegerValue(thisStatement, ((IntegerTriggeredAssignment)thisStatement).TimeDelay);
            this.ProcessConstant(thisStatement, "[ms]");
        }

        /// <summary>
        /// Emits "IBG", Segment, ".", Node, then visits OnOffSwitch. With Segment 2 and Node 5 the
        /// sink gets "IBG", 2, ".", 5, followed by the switch operand events.
        /// </summary>
        protected virtual void ProcessInterbusOff(TreeNode thisStatement)
        {
            this.plcCommands.ProcessInterbusOff(thisStatement);
            this.ProcessConstant(thisStatement, "IBG");
            this.ProcessIntegerValue(thisStatement, ((Interbus)thisStatement).Segment);
            this.ProcessConstant(thisStatement, ".");
            this.ProcessIntegerValue(thisStatement, ((Interbus)thisStatement).Node);
            ((Interbus)thisStatement).OnOffSwitch.ReadValue(this.CallbackSet);
        }

        /// <summary>
        /// Emits "VERR.", then the work area number and the robot name, each followed by a ":"
        /// token, then the option section.
        /// </summary>
        protected virtual void ProcessInterlock(TreeNode thisStatement)
        {
            this.plcCommands.ProcessInterlock(thisStatement);
            this.ProcessConstant(thisStatement, "VERR.");
            this.ProcessIntegerValue(thisStatement, ((Interlock)thisStatement).WorkArea);
            this.ProcessConstant(thisStatement, ":");
            // Invariant culture keeps the robot name text the same whatever the locale of the
            // machine.
            this.ProcessConstant(thisStatement, ((Interlock)thisStatement).RobotName.ToString(CultureInfo.InvariantCulture));
            this.ProcessConstant(thisStatement, ":");
            // With Option false, only "AUS" follows. With Option true, "EIN" is followed by the
            // input index, the output index and Priority. For input 12, output 7 and priority 1
            // the sink gets "EIN", "Warte bis E", 12, "dann A", 7, "= AUS Prio:", 1.
            if (!((Interlock)thisStatement).Option)
            {
                this.ProcessConstant(thisStatement, "AUS");
            }
            else
            {
                this.ProcessConstant(thisStatement, "EIN");
                this.ProcessConstant(thisStatement, "Warte bis E");
                this.ProcessIntegerValue(thisStatement, ((Interlock)thisStatement).InterlockInput.Index);
                this.ProcessConstant(thisStatement, "dann A");
                this.ProcessIntegerValue(thisStatement, ((Interlock)thisStatement).InterlockOutput.Index);
                this.ProcessConstant(thisStatement, "= AUS Prio:");
                this.ProcessIntegerValue(thisStatement, ((Interlock)thisStatement).Priority);
            }
        }

        /// <summary>
        /// LabelNumber goes out as a plain int. JumpTest is the only node visited, after the equal
        /// marker.
        /// </summary>
        protected virtual void ProcessJump(TreeNode thisStatement)
        {
            this.plcCommands.ProcessJump(thisStatement);
            this.ProcessConstant(thisStatement, "GOTO");
            this.ProcessConstant(thisStatement, "Label");
            this.ProcessIntegerValue(thisStatement, ((Jump)thisStatement).LabelNumber);
            this.ProcessEqual();
            ((Jump)thisStatement).JumpTest.ReadValue(this.CallbackSet);
        }

        /// <summary>
        /// Label and SPS label emit their keyword tokens and the label number; no node is visited.
        /// </summary>
        protected virtual void ProcessLabel(TreeNode thisStatement)
        {
            this.plcCommands.ProcessJump(thisStatement);
            this.ProcessConstant(thisStatement, "Label");
            this.ProcessIntegerValue(thisStatement, ((Label)thisStatement).LabelNumber);
        }

        protected virtual void ProcessSpsLabel(TreeNode thisStatement)
        {
            this.plcCommands.ProcessJump(thisStatement);
            this.ProcessConstant(thisStatement, "SPS");
            this.ProcessConstant(thisStatement, "Label");
            this.ProcessIntegerValue(thisStatement, ((SPSLabel)thisStatement).LabelNumber);
        }

        /// <summary>
        /// Visits the eight parameters P1 through P8 in order and emits no constants of its own, so
        /// the sink gets no separators between them.
        /// </summary>
        protected virtual void ProcessKRLFunctionCall(TreeNode thisStatement)
        {
            this.plcCommands.ProcessKRLFunctionCall(thisStatement);
            ((KRLFunctionCall)thisStatement).P1.ReadValue(this.CallbackSet);
            ((KRLFunctionCall)thisStatement).P2.ReadValue(this.CallbackSet);
            ((KRLFunctionCall)thisStatement).P3.ReadValue(this.CallbackSet);
            ((KRLFunctionCall)thisStatement).P4.ReadValue(this.CallbackSet);
            ((KRLFunctionCall)thisStatement).P5.ReadValue(this.CallbackSet);
            ((KRLFunctionCall)thisStatement).P6.ReadValue(this.CallbackSet);
            ((KRLFunctionCall)thisStatement).P7.ReadValue(this.CallbackSet);
            ((KRLFunctionCall)thisStatement).P8.ReadValue(this.CallbackSet);
        }

        /// <summary>
        /// Parenthesis hooks go to booleanExpression. thisOperator is the ParenthesizedExpression
        /// node when the call comes from ProcessParenthesizedExpression, and null when it comes
        /// from a statement handler.
        /// </summary>
        protected virtual void ProcessLeftParenthesis(Operator thisOperator)
        {
            this.booleanExpression.ProcessLeftParenthesis(thisOperator);
        }

        protected virtual int ProcessLessThanOrEqualRelation(BinaryOperator thisOperator)
        {
            thisOperator.LeftOperand.ReadValue(this.CallbackSet);
            this.plcCommands.ProcessLessThanOrEqualRelation((LessThanOrEqualRelation)thisOperator);
            thisOperator.RightOperand.ReadValue(this.CallbackSet);
            return 1;
        }

        protected virtual int ProcessLessThanRelation(BinaryOperator thisOperator)
        {
            thisOperator.LeftOperand.ReadValue(this.CallbackSet);
            this.plcCommands.ProcessLessThanRelation((LessThanRelation)thisOperator);
            thisOperator.RightOperand.ReadValue(this.CallbackSet);
            return 1;
        }

        /// <summary>
        /// Macro calls and subprogram calls share one shape: keyword, number, equal marker, then
        /// ExecuteCondition.
        /// </summary>
        protected virtual void ProcessMacro(TreeNode thisStatement)
        {
            this.plcCommands.ProcessMacro(thisStatement);
            this.ProcessConstant(thisStatement, "SPSMAKRO");
            this.ProcessIntegerValue(thisStatement, ((MacroCall)thisStatement).Number);
            this.ProcessEqual();
            ((MacroCall)thisStatement).ExecuteCondition.ReadValue(this.CallbackSet);
        }

        /// <summary>
        /// Loops emit "REPEAT", the kind token and the number, then StopValue after "N=" and
        /// StopCondition after "STOP=".
        /// </summary>
        protected virtual void ProcessMacroLoop(TreeNode thisStatement)
        {
            this.plcCommands.ProcessMacroLoop(thisStatement);
            this.ProcessConstant(thisStatement, "REPEAT");
            this.ProcessConstant(thisStatement, "MAKRO");
            this.ProcessIntegerValue(thisStatement, ((MacroLoop)thisStatement).Number);
            this.ProcessConstant(thisStatement, "N=");
            ((MacroLoop)thisStatement).StopValue.ReadValue(this.CallbackSet);
            this.ProcessConstant(thisStatement, "STOP=");
            ((MacroLoop)thisStatement).StopCondition.ReadValue(this.CallbackSet);
        }

        protected virtual void ProcessMacroStep(TreeNode thisStatement)
        {
            this.plcCommands.ProcessMacroStep(thisStatement);
            MacroStep theStep = (MacroStep)thisStatement;
            // IsDefinition picks the form. A use emits "Schritt", the number, the equal marker and
            // StepExpression. A definition emits "SCHRITT", the number and CommentText as a
            // constant, and visits no node.
            if (!theStep.IsDefinition)
            {
                this.ProcessConstant(thisStatement, "Schritt");
                this.ProcessIntegerValue(thisStatement, ((MacroStep)thisStatement).StepNumber);
                this.ProcessEqual();
                ((MacroStep)thisStatement).StepExpression.ReadValue(this.CallbackSet);
            }
            else
            {
                this.ProcessConstant(thisStatement, "SCHRITT");
                this.ProcessIntegerValue(thisStatement, ((MacroStep)thisStatement).StepNumber);
                this.ProcessConstant(thisStatement, theStep.CommentText);
            }
        }

        /// <summary>
        /// The sink gets "Trigger ", the number, ":", "Wenn", then the TriggerExpression events,
        /// and finally "dann".
        /// </summary>
        protected virtual void ProcessMacroTrigger(TreeNode thisStatement)
        {
            this.plcCommands.ProcessMacroTrigger(thisStatement);
            this.ProcessConstant(thisStatement, "Trigger ");
            this.ProcessIntegerValue(thisStatement, ((MacroTrigger)thisStatement).TriggerNumber);
            this.ProcessConstant(thisStatement, ":");
            this.ProcessConstant(thisStatement, "Wenn");
            ((MacroTrigger)thisStatement).TriggerExpression.ReadValue(this.CallbackSet);
            this.ProcessConstant(thisStatement, "dann");
        }

        protected virtual int ProcessMultiplicationOperation(BinaryOperator thisOperator)
        {
            thisOperator.LeftOperand.ReadValue(this.CallbackSet);
            this.plcCommands.ProcessMultiplicationOperation((MultiplicationOperation)thisOperator);
            thisOperator.RightOperand.ReadValue(this.CallbackSet);
            return 1;
        }

        protected virtual int ProcessNotEqualRelation(BinaryOperator thisOperator)
        {
            thisOperator.LeftOperand.ReadValue(this.CallbackSet);
            this.plcCommands.ProcessNotEqualRelation((NotEqualRelation)thisOperator);
            thisOperator.RightOperand.ReadValue(this.CallbackSet);
            return 1;
        }

        /// <summary>
        /// Not is prefix: the operator event comes before its single operand, RightOperand, and no
        /// left operand is read.
        /// </summary>
        protected virtual int ProcessNotOperation(Operator thisOperator)
        {
            this.booleanExpression.ProcessNotOperation((NotOperation)thisOperator);
            thisOperator.RightOperand.ReadValue(this.CallbackSet);
            return 1;
        }

        protected virtual int ProcessOrOperation(BinaryOperator thisOperator)
        {
            thisOperator.LeftOperand.ReadValue(this.CallbackSet);
            this.booleanExpression.ProcessOrOperation((OrOperation)thisOperator);
            thisOperator.RightOperand.ReadValue(this.CallbackSet);
            return 1;
        }

        /// <summary>
        /// Wraps the inner RightOperand in parenthesis events. Nested parentheses recurse through
        /// this method, so each level yields its own balanced pair around its contents.
        /// </summary>
        protected virtual int ProcessParenthesizedExpression(Operator thisOperator)
        {
            this.ProcessLeftParenthesis(thisOperator);
            thisOperator.RightOperand.ReadValue(this.CallbackSet);
            this.ProcessRightParenthesis(thisOperator);
            return 1;
        }

        /// <summary>
        /// Visits TheFlag as a read, not a write, then the comparison, and closes with the "[o]"
        /// unit.
        /// </summary>
        protected virtual void ProcessPositionFlag(TreeNode thisStatement)
        {
            this.plcCommands.ProcessPositionFlag(thisStatement);
            ((PositionFlag)thisStatement).TheFlag.ReadValue(this.CallbackSet);
            this.ProcessEqual();
            ((PositionFlag)thisStatement).Comparison.ReadValue(this.CallbackSet);
            this.ProcessConstant(thisStatement, "[o]");
        }

        /// <summary>
        /// PulseTarget.Index and PulseDuration go out as ints. Only PulseValue is visited as a
        /// node, between "Pegel:" and "Zeit:".
        /// </summary>
        protected virtual void ProcessPulseOutput(TreeNode thisStatement)
        {
            this.plcCommands.ProcessPulseOutput(thisStatement);
            this.ProcessConstant(thisStatement, "Puls A");
            this.ProcessIntegerValue(thisStatement, ((Pulse)thisStatement).PulseTarget.Index);
            this.ProcessEqual();
            this.ProcessConstant(thisStatement, "Pegel:");
            ((Pulse)thisStatement).PulseValue.ReadValue(this.CallbackSet);
            this.ProcessConstant(thisStatement, "Zeit:");
            this.ProcessIntegerValue(thisStatement, ((Pulse)thisStatement).PulseDuration);
            this.ProcessConstant(thisStatement, "[1/10Sek]");
        }

        /// <summary>
        /// Route for integers taken from statement fields rather than from operand nodes. The sink
        /// receives each one together with the statement it belongs to.
        /// </summary>
        protected virtual void ProcessIntegerValue(TreeNode thisStatement, int currentValue)
        {
            this.plcCommands.ProcessIntegerValue(thisStatement, currentValue);
        }

        protected virtual void ProcessRightParenthesis(Operator thisOperator)
        {
            this.booleanExpression.ProcessRightParenthesis(thisOperator);
        }

        /// <summary>
        /// Emits the file number after "DateiNr" and the equal marker. Then come two conditions,
        /// each after its own keyword and equal marker: execution first, recording second.
        /// </summary>
        protected virtual void ProcessStartPathProcessing(TreeNode thisStatement)
        {
            this.plcCommands.ProcessStartPathProcessing(thisStatement);
            this.ProcessConstant(thisStatement, "IBGN");
            this.ProcessConstant(thisStatement, "ANFANG");
            this.ProcessConstant(thisStatement, "DateiNr");
            this.ProcessEqual();
            this.ProcessIntegerValue(thisStatement, ((StartPathProcessing)thisStatement).FileNumber);
            this.ProcessConstant(thisStatement, "AUSFUEHRUNG");
            this.ProcessEqual();
            ((StartPathProcessing)thisStatement).ExecuteFileCondition.ReadValue(this.CallbackSet);
            this.ProcessConstant(thisStatement, "AUFZEICHNUNG");
            this.ProcessEqual();
            ((StartPathProcessing)thisStatement).WriteFileCondition.ReadValue(this.CallbackSet);
        }

        /// <summary>
        /// The stop form carries only the file number, after "IBGN", "ENDE", "DateiNr" and the
        /// equal marker.
        /// </summary>
        protected virtual void ProcessStopPathProcessing(TreeNode thisStatement)
        {
            this.plcCommands.ProcessStartPathProcessing(thisStatement);
            this.ProcessConstant(thisStatement, "IBGN");
            this.ProcessConstant(thisStatement, "ENDE");
            this.ProcessConstant(thisStatement, "DateiNr");
            this.ProcessEqual();
            this.ProcessIntegerValue(thisStatement, ((StopPathProcessing)thisStatement).FileNumber);
        }

        /// <summary>
        /// Timer start: timer written, condition inside null-operator parenthesis events, equal
        /// marker, start value, then "[1/10Sek]".
        /// </summary>
        protected virtual void ProcessStartTimer(TreeNode thisStatement)
        {
            this.plcCommands.ProcessStartTimer(thisStatement);
            ((StartTimer)thisStatement).MyTimer.WriteValue(this.CallbackSet, 0);
            this.ProcessLeftParenthesis(null);
            ((StartTimer)thisStatement).Condition.ReadValue(this.CallbackSet);
            this.ProcessRightParenthesis(null);
            this.ProcessEqual();
            ((StartTimer)thisStatement).StartValue.ReadValue(this.CallbackSet);
            this.ProcessConstant(thisStatement, "[1/10Sek]");
        }

        /// <summary>
        /// The ONL and PSPS stops differ only in their label token and sink event. Both visit
        /// StopCondition after the equal marker.
        /// </summary>
        protected virtual void ProcessStopONL(TreeNode thisStatement)
        {
            this.plcCommands.ProcessStopONL(thisStatement);
            this.ProcessConstant(thisStatement, "FB ONL");
            this.ProcessEqual();
            ((StopONL)thisStatement).StopCondition.ReadValue(this.CallbackSet);
        }

        protected virtual void ProcessStopPSPS(TreeNode thisStatement)
        {
            this.plcCommands.ProcessStopPSPS(thisStatement);
            this.ProcessConstant(thisStatement, "FB PSPS");
            this.ProcessEqual();
            ((StopPSPS)thisStatement).StopCondition.ReadValue(this.CallbackSet);
        }

        /// <summary>
        /// A timer stop ends with the "STOP" token instead of a value; no node follows the equal
        /// marker.
        /// </summary>
        protected virtual void ProcessStopTimer(TreeNode thisStatement)
        {
            this.plcCommands.ProcessStopTimer(thisStatement);
            ((StopTimer)thisStatement).MyTimer.WriteValue(this.CallbackSet, 0);
            this.ProcessLeftParenthesis(null);
            ((StopTimer)thisStatement).Condition.ReadValue(this.CallbackSet);
            this.ProcessRightParenthesis(null);
            this.ProcessEqual();
            this.ProcessConstant(thisStatement, "STOP");
        }

        /// <summary>
        /// Every literal token in this class goes through here to plcCommands, paired with the
        /// statement that produced it.
        /// </summary>
        protected virtual void ProcessConstant(TreeNode thisStatement, String constant)
        {
            this.plcCommands.ProcessConstant(thisStatement, constant);
        }

        /// <summary>
        /// Mirrors ProcessMacro, with "UP" as the keyword.
        /// </summary>
        protected virtual void ProcessSubprogram(TreeNode thisStatement)
        {
            this.plcCommands.ProcessSubprogram(thisStatement);
            this.ProcessConstant(thisStatement, "UP");
            this.ProcessIntegerValue(thisStatement, ((SubprogramCall)thisStatement).Number);
            this.ProcessEqual();
            ((SubprogramCall)thisStatement).ExecuteCondition.ReadValue(this.CallbackSet);
        }

        /// <summary>
        /// Same layout as ProcessMacroLoop, with "UP" as the kind token.
        /// </summary>
        protected virtual void ProcessSubprogramLoop(TreeNode thisStatement)
        {
            this.plcCommands.ProcessSubprogramLoop(thisStatement);
            this.ProcessConstant(thisStatement, "REPEAT");
            this.ProcessConstant(thisStatement, "UP");
            this.ProcessIntegerValue(thisStatement, ((SubprogramLoop)thisStatement).Number);
            this.ProcessConstant(thisStatement, "N=");
            ((SubprogramLoop)thisStatement).StopValue.ReadValue(this.CallbackSet);
            this.ProcessConstant(thisStatement, "STOP=");
            ((SubprogramLoop)thisStatement).StopCondition.ReadValue(this.CallbackSet);
        }

        protected virtual int ProcessSubtractionOperation(BinaryOperator thisOperator)
        {
            thisOperator.LeftOperand.ReadValue(this.CallbackSet);
            this.plcCommands.ProcessSubtractionOperation((SubtractionOperation)thisOperator);
            thisOperator.RightOperand.ReadValue(this.CallbackSet);
            return 1;
        }

        /// <summary>
        /// An unconditional wait emits no tokens, only the sink event and the WaitLength node
        /// events.
        /// </summary>
        protected virtual void ProcessTimeBasedWait(TreeNode thisStatement)
        {
            this.plcCommands.ProcessTimeBasedWait(thisStatement);
            ((TimeBasedWait)thisStatement).WaitLength.ReadValue(this.CallbackSet);
        }

        /// <summary>
        /// Emits the gun header "SERVOZANGE" and GunNumber as text, then the section for
        /// CommandType, then the condition. A CommandType that matches none of the branches gets
        /// only the header and the condition.
        /// </summary>
        protected virtual void ProcessWeldProgramCall(TreeNode thisStatement)
        {
            WeldProgramCall theCommand = (WeldProgramCall)thisStatement;
            this.plcCommands.ProcessWeldProgramCall(thisStatement);
            this.ProcessConstant(thisStatement, "SERVOZANGE");
            this.ProcessConstant(thisStatement, theCommand.GunNumber.ToString());
            // Branches are tested in order and exclude each other. SPOT, INIT, TIP_DRESS and
            // SERVICE use the helpers below; the other types emit one or a few tokens inline.
            if (theCommand.CommandType == WeldProgramCall.SgCommandType.SPOT)
            {
                ProcessSpotCommand(thisStatement, theCommand);
            }
            else if (theCommand.CommandType == WeldProgramCall.SgCommandType.INIT)
            {
                ProcessInitCommand(thisStatement, theCommand);
            }
            else if (theCommand.CommandType == WeldProgramCall.SgCommandType.ENABLE || theCommand.CommandType == WeldProgramCall.SgCommandType.DISABLE)
            {
                // ENABLE and DISABLE share a branch and differ only in the word they emit.
                if (theCommand.CommandType == WeldProgramCall.SgCommandType.ENABLE)
                {
                    this.ProcessConstant(thisStatement, "Andocken");
                }
                else
                {
                    this.ProcessConstant(thisStatement, "Abdocken");
                }
            }
            else if (theCommand.CommandType == WeldProgramCall.SgCommandType.TIP_DRESS)
            {
                ProcessTipDressCommand(thisStatement, theCommand);
            }
            else if (theCommand.CommandType == WeldProgramCall.SgCommandType.SETZHUB)
            {
                // The Setzhub section is the tip dress layout without Doppelhub or a second point
                // number.
                this.ProcessConstant(thisStatement, "Setzhub");
                this.ProcessConstant(thisStatement, "Punktnummer=");
                theCommand.Punktnummer.ReadValue(this.CallbackSet);
                this.ProcessConstant(thisStatement, "FahrzeugTyp=");
                theCommand.FahrType.ReadValue(this.CallbackSet);
            }
            else if (theCommand.CommandType == WeldProgramCall.SgCommandType.ASYNCHRON)
            {
                this.ProcessConstant(thisStatement, "Asynchron");
            }
            else if (theCommand.CommandType == WeldProgramCall.SgCommandType.SYNCHRON)
            {
                this.ProcessConstant(thisStatement, "Synchron");
            }
            else if (theCommand.CommandType == WeldProgramCall.SgCommandType.MAINTENANCE)
            {
                this.ProcessConstant(thisStatement, "Wartung");
            }
            else if (theCommand.CommandType == WeldProgramCall.SgCommandType.SERVICE)
            {
                this.ProcessServiceCommand(thisStatement, theCommand);
            }
            // Runs after whichever branch was taken, so each weld call ends with "Bedingung=" and
            // the condition events.
            this.ProcessConstant(thisStatement, "Bedingung=");
            theCommand.Condition.ReadValue(this.CallbackSet);
        }

        /// <summary>
        /// Tip dress emits the point number, vehicle type and Doppelhub in every case. The second
        /// point number appears only when Punktnummer2 is not null.
        /// </summary>
        private void ProcessTipDressCommand(TreeNode thisStatement, WeldProgramCall weldCommand)
        {
            this.ProcessConstant(thisStatement, "Fraesen");
            this.ProcessConstant(thisStatement, "Punktnummer=");
            weldCommand.Punktnummer.ReadValue(this.CallbackSet);
            this.ProcessConstant(thisStatement, "FahrzeugTyp=");
            weldCommand.FahrType.ReadValue(this.CallbackSet);
            this.ProcessConstant(thisStatement, "Doppelhub=");
            weldCommand.Doppelhub.ReadValue(this.CallbackSet);

            if (weldCommand.Punktnummer2 != null)
            {
                this.ProcessConstant(thisStatement, "2.Punktnummer=");
                weldCommand.Punktnummer2.ReadValue(this.CallbackSet);
            }
        }

        /// <summary>
        /// InitType is sent as a constant string, so no node is visited for it.
        /// </summary>
        private void ProcessInitCommand(TreeNode thisStatement, WeldProgramCall weldCommand)
        {
            this.ProcessConstant(thisStatement, "Messen");
            this.ProcessConstant(thisStatement, "=");
            this.ProcessConstant(thisStatement, weldCommand.InitType);
        }

        /// <summary>
        /// Spot welds emit the fixed fields first and then the optional groups. Each optional group
        /// is skipped whole when its gating field is null.
        /// </summary>
        private void ProcessSpotCommand(TreeNode thisStatement, WeldProgramCall weldCommand)
        {
            this.ProcessConstant(thisStatement, "Schweissen");
            this.ProcessConstant(thisStatement, "Programmnummer=");
            weldCommand.Programmnummer.ReadValue(this.CallbackSet);
            this.ProcessConstant(thisStatement, "Punktnummer=");
            weldCommand.Punktnummer.ReadValue(this.CallbackSet);
            this.ProcessConstant(thisStatement, "FahrzeugTyp=");
            weldCommand.FahrType.ReadValue(this.CallbackSet);
            this.ProcessConstant(thisStatement, "Offset=");
            weldCommand.Offset.ReadValue(this.CallbackSet);
            this.ProcessConstant(thisStatement, "[1/10mm]");
            this.ProcessConstant(thisStatement, "TeachIn=");
            // TeachIn is sent as a constant, not visited as a node.
            this.ProcessConstant(thisStatement, weldCommand.TeachIn);
            if (weldCommand.Blechdicke != null)
            {
                this.ProcessConstant(thisStatement, "Blechdicke=");
                weldCommand.Blechdicke.ReadValue(this.CallbackSet);
                this.ProcessConstant(thisStatement, "[1/10mm]");
            }
            if (weldCommand.Luftausgleich != null)
            {
                this.ProcessConstant(thisStatement, "Luftausgleich=");
                weldCommand.Luftausgleich.ReadValue(this.CallbackSet);
                // Trigger is tested only inside the Luftausgleich block, so a Trigger without
                // Luftausgleich emits nothing. Zangenausgleich is emitted together with Trigger,
                // under the same condition.
                if (weldCommand.Trigger != null)
                {
                    this.ProcessConstant(thisStatement, "Trigger=");
                    weldCommand.Trigger.ReadValue(this.CallbackSet);
                    this.ProcessConstant(thisStatement, "[mm]");
                    this.ProcessConstant(thisStatement, "Zangenausgleich=");
                    weldCommand.Zangenausgleich.ReadValue(this.CallbackSet);
                }
            }
            // A null or empty Equalizing drops the whole block, including the three percentage
            // fields even when they are set. For a non-empty value with only Kraftschwellwert set,
            // the tail is "Ausgleich=", the value, "Kraftschwellwert=", the node events, then
            // "[%]".
            if (String.IsNullOrEmpty(weldCommand.Equalizing) == false)
            {
                this.ProcessConstant(thisStatement, "Ausgleich=");
                this.ProcessConstant(thisStatement, weldCommand.Equalizing);
                if (weldCommand.Kraftschwellwert != null)
                {
                    this.ProcessConstant(thisStatement, "Kraftschwellwert=");
                    weldCommand.Kraftschwellwert.ReadValue(this.CallbackSet);
                    this.ProcessConstant(thisStatement, "[%]");
                }
                if (weldCommand.Kraftreduzierung != null)
                {
                    this.ProcessConstant(thisStatement, "Kraftreduzierung=");
                    weldCommand.Kraftreduzierung.ReadValue(this.CallbackSet);
                    this.ProcessConstant(thisStatement, "[%]");
                }
                if (weldCommand.Prozesszeit != null)
                {
                    this.ProcessConstant(thisStatement, "Prozesszeit=");
                    weldCommand.Prozesszeit.ReadValue(this.CallbackSet);
                    this.ProcessConstant(thisStatement, "[%]");
                }
            }
        }

        /// <summary>
        /// Service calls mix optional and fixed fields. Kraft, Punktnummer and FahrType are each
        /// gated by a null test, while Blechdicke and BlechdickenToleranz are visited in every
        /// case.
        /// </summary>
        private void ProcessServiceCommand(TreeNode thisStatement, WeldProgramCall weldCommand)
        {
            this.ProcessConstant(thisStatement, "Service");
            this.ProcessConstant(thisStatement, "Strom=");
            weldCommand.Strom.ReadValue(this.CallbackSet);
            if (weldCommand.Kraft != null)
            {
                this.ProcessConstant(thisStatement, "Kraft=");
                weldCommand.Kraft.ReadValue(this.CallbackSet);
                this.ProcessConstant(thisStatement, "[N]");
            }
            if (weldCommand.Punktnummer != null)
            {
                this.ProcessConstant(thisStatement, "Punktnummer=");
                weldCommand.Punktnummer.ReadValue(this.CallbackSet);
            }
            if (weldCommand.FahrType != null)
            {
                this.ProcessConstant(thisStatement, "FahrzeugTyp=");
                weldCommand.FahrType.ReadValue(this.CallbackSet);
            }
            // Blechdicke and its tolerance are read here without a null test, so a service call
            // must carry both.
            this.ProcessConstant(thisStatement, "Blechdicke=");
            weldCommand.Blechdicke.ReadValue(this.CallbackSet);
            this.ProcessConstant(thisStatement, "[1/10mm]");
            this.ProcessConstant(thisStatement, "BlechdickenToleranz=");
            weldCommand.BlechdickenToleranz.ReadValue(this.CallbackSet);
            this.ProcessConstant(thisStatement, "[1/10mm]");
            if (weldCommand.Luftausgleich != null)
            {
                this.ProcessConstant(thisStatement, "Luftausgleich=");
                weldCommand.Luftausgleich.ReadValue(this.CallbackSet);
                if (weldCommand.Trigger != null)
                {
                    this.ProcessConstant(thisStatement, "Trigger=");
                    weldCommand.Trigger.ReadValue(this.CallbackSet);
                    this.ProcessConstant(thisStatement, "[mm]");
                    this.ProcessConstant(thisStatement, "Zangenausgleich=");
                    weldCommand.Zangenausgleich.ReadValue(this.CallbackSet);
                }
            }
            if (String.IsNullOrEmpty(weldCommand.Equalizing) == false)
            {
                this.ProcessConstant(thisStatement, "Ausgleich=");
                this.ProcessConstant(thisStatement, weldCommand.Equalizing);
                if (weldCommand.Kraftschwellwert != null)
                {
                    this.ProcessConstant(thisStatement, "Kraftschwellwert=");
                    weldCommand.Kraftschwellwert.ReadValue(this.CallbackSet);
                    this.ProcessConstant(thisStatement, "[%]");
                }
                if (weldCommand.Kraftreduzierung != null)
                {
                    this.ProcessConstant(thisStatement, "Kraftreduzierung=");
                    weldCommand.Kraftreduzierung.ReadValue(this.CallbackSet);
                    this.ProcessConstant(thisStatement, "[%]");
                }
                if (weldCommand.Prozesszeit != null)
                {
                    this.ProcessConstant(thisStatement, "Prozesszeit=");
                    weldCommand.Prozesszeit.ReadValue(this.CallbackSet);
                    this.ProcessConstant(thisStatement, "[%]");
                }
            }
        }

        /// <summary>
        /// Read handlers report the operand to a sink and return an int back into the tree.
        /// InitializeCalbacks also registers this reader for AnalogOffset and AnalogVprop, and the
        /// reader casts the operand to AnalogOutput to obtain the index.
        /// </summary>
        protected virtual int ReadAnalogOutput(Operand thisOperand)
        {
            this.plcCommands.ReadAnalogOutput(thisOperand);
            return ((AnalogOutput)thisOperand).Index;
        }

        /// <summary>
        /// Literal reads return the literal's own value rather than an index.
        /// </summary>
        protected virtual int ReadBooleanLiteral(Operand thisOperand)
        {
            this.booleanExpression.ReadBooleanLiteral(thisOperand);
            return ((BooleanLiteral)thisOperand).Value;
        }

        /// <summary>
        /// A DigitalInput with Index 5 produces a ReadDigitalInput event on booleanExpression and
        /// returns 5.
        /// </summary>
        protected virtual int ReadDigitalInput(Operand thisOperand)
        {
            this.booleanExpression.ReadDigitalInput(thisOperand);
            return ((DigitalInput)thisOperand).Index;
        }

        protected virtual int ReadDigitalOutput(Operand thisOperand)
        {
            this.booleanExpression.ReadDigitalOutput(thisOperand);
            return ((DigitalOutput)thisOperand).Index;
        }

        protected virtual int ReadFlag(Operand thisOperand)
        {
            this.booleanExpression.ReadFlag(thisOperand);
            return ((Flag)thisOperand).Index;
        }

        /// <summary>
        /// Integer literals report to plcCommands even though boolean literals report to
        /// booleanExpression.
        /// </summary>
        protected virtual int ReadIntegerLiteral(Operand thisOperand)
        {
            this.plcCommands.ReadIntegerLiteral(thisOperand);
            return ((IntegerLiteral)thisOperand).Value;
        }

        protected virtual int ReadTimer(Operand thisOperand)
        {
            this.plcCommands.ReadTimer(thisOperand);
            return ((Timer)thisOperand).Index;
        }

        /// <summary>
        /// Write handlers pass only the operand to the sink. theNewValue is not used; every
        /// WriteValue call in this class passes 0 for it.
        /// </summary>
        protected virtual void WriteAnalogOutput(Operand thisOperand, int theNewValue)
        {
            this.plcCommands.WriteAnalogOutput(thisOperand);
        }

        protected virtual void WriteBinaryOutput(Operand thisOperand, int theNewValue)
        {
            this.plcCommands.WriteBinaryOutput(thisOperand);
        }

        protected virtual void WriteCounter(Operand thisOperand, int theNewValue)
        {
            this.plcCommands.WriteCounter(thisOperand);
        }

        protected virtual void WriteDigitalOutput(Operand thisOperand, int theNewValue)
        {
            this.plcCommands.WriteDigitalOutput(thisOperand);
        }

        protected virtual void WriteFlag(Operand thisOperand, int theNewValue)
        {
            this.plcCommands.WriteFlag(thisOperand);
        }

        protected virtual void WriteMerker(Operand thisOperand, int theNewValue)
        {
            this.plcCommands.WriteMerker(thisOperand);
        }

        /// <summary>
        /// Activate and deactivate emit the same fields in the same order and differ only in "EIN"
        /// versus "AUS" and the sink event. All four values are plain ints from the statement, each
        /// with its label and, where one is given, its unit.
        /// </summary>
        protected virtual void ProcessActivateWeave(TreeNode thisStatement)
        {
            this.plcCommands.ProcessActivateWeave(thisStatement);
            this.ProcessConstant(thisStatement, "Pendeln");
            this.ProcessConstant(thisStatement, "EIN");
            this.ProcessConstant(thisStatement, "Figur:");
            this.ProcessIntegerValue(thisStatement, ((WeavingStatement)thisStatement).WeavePattern);
            this.ProcessConstant(thisStatement, "Amplitude:");
            this.ProcessIntegerValue(thisStatement, ((WeavingStatement)thisStatement).Amplitude);
            this.ProcessConstant(thisStatement, "[mm]");
            this.ProcessConstant(thisStatement, "Periode:");
            this.ProcessIntegerValue(thisStatement, ((WeavingStatement)thisStatement).WeaveLength);
            this.ProcessConstant(thisStatement, "[mm]");
            this.ProcessConstant(thisStatement, "Ebene:");
            this.ProcessIntegerValue(thisStatement, ((WeavingStatement)thisStatement).PlaneRotation);
            this.ProcessConstant(thisStatement, "[o]");
        }

        /// <summary>
        /// Mirror of ProcessActivateWeave with "AUS" in place of "EIN".
        /// </summary>
        protected virtual void ProcessDeactivateWeave(TreeNode thisStatement)
        {
            this.plcCommands.ProcessDeactivateWeave(thisStatement);
            this.ProcessConstant(thisStatement, "Pendeln");
            this.ProcessConstant(thisStatement, "AUS");
            this.ProcessConstant(thisStatement, "Figur:");
            this.ProcessIntegerValue(thisStatement, ((WeavingStatement)thisStatement).WeavePattern);
            this.ProcessConstant(thisStatement, "Amplitude:");
            this.ProcessIntegerValue(thisStatement, ((WeavingStatement)thisStatement).Amplitude);
            this.ProcessConstant(thisStatement, "[mm]");
            this.ProcessConstant(thisStatement, "Periode:");
            this.ProcessIntegerValue(thisStatement, ((WeavingStatement)thisStatement).WeaveLength);
            this.ProcessConstant(thisStatement, "[mm]");
            this.ProcessConstant(thisStatement, "Ebene:");
            this.ProcessIntegerValue(thisStatement, ((WeavingStatement)thisStatement).PlaneRotation);
            this.ProcessConstant(thisStatement, "[o]");
        }

        protected virtual void WriteTimer(Operand thisOperand, int theNewValue)
        {
            this.plcCommands.WriteTimer(thisOperand);
        }

        /// <summary>
        /// Registers this instance's handlers in CallbackSet, one per node type listed. It must run
        /// after CreateCallbackSet and before traversal. The delegates are bound to this instance,
        /// so the handlers use whatever sinks the fields hold at the time each one runs.
        /// </summary>
        private void InitializeCalbacks()
        {
            DigitalInput.SetReadOperandCallback(new ReadOperandDelegate(ReadDigitalInput), this.CallbackSet);
            DigitalOutput.SetReadOperandCallback(new ReadOperandDelegate(this.ReadDigitalOutput), this.CallbackSet);
            DigitalOutput.SetWriteOperandCallback(new WriteOperandDelegate(this.WriteDigitalOutput), this.CallbackSet);
            Merker.SetReadOperandCallback(new ReadOperandDelegate(this.ReadMerker), this.CallbackSet);
            Merker.SetWriteOperandCallback(new WriteOperandDelegate(this.WriteMerker), this.CallbackSet);
            Flag.SetReadOperandCallback(new ReadOperandDelegate(this.ReadFlag), this.CallbackSet);
            Flag.SetWriteOperandCallback(new WriteOperandDelegate(this.WriteFlag), this.CallbackSet);
            SensorFlag.SetReadOperandCallback(new ReadOperandDelegate(this.ReadSensorFlag), this.CallbackSet);
            IntegerConstant.SetReadOperandCallback(new ReadOperandDelegate(this.ReadIntegerConstant), this.CallbackSet);
            IntegerCounter.SetReadOperandCallback(new ReadOperandDelegate(this.ReadCounter), this.CallbackSet);
            IntegerCounter.SetWriteOperandCallback(new WriteOperandDelegate(this.WriteCounter), this.CallbackSet);
            AnalogInput.SetReadOperandCallback(new ReadOperandDelegate(this.ReadAnalogInput), this.CallbackSet);
            AnalogOutput.SetReadOperandCallback(new ReadOperandDelegate(this.ReadAnalogOutput), this.CallbackSet);
            AnalogOutput.SetWriteOperandCallback(new WriteOperandDelegate(this.WriteAnalogOutput), this.CallbackSet);
            // AnalogOffset and AnalogVprop reuse the analog output read and write handlers, so the
            // sink sees them as analog output events.
            AnalogOffset.SetReadOperandCallback(new ReadOperandDelegate(this.ReadAnalogOutput), this.CallbackSet);
            AnalogOffset.SetWriteOperandCallback(new WriteOperandDelegate(this.WriteAnalogOutput), this.CallbackSet);
            AnalogVprop.SetReadOperandCallback(new ReadOperandDelegate(this.ReadAnalogOutput), this.CallbackSet);
            AnalogVprop.SetWriteOperandCallback(new WriteOperandDelegate(this.WriteAnalogOutput), this.CallbackSet);
            // BinaryVprop likewise reuses the binary output handlers.
            BinaryVprop.SetReadOperandCallback(new ReadOperandDelegate(this.ReadBinaryOutput), this.CallbackSet);
            BinaryVprop.SetWriteOperandCallback(new WriteOperandDelegate(this.WriteBinaryOutput), this.CallbackSet);
            BinaryInput.SetReadOperandCallback(new ReadOperandDelegate(this.ReadBinaryInput), this.CallbackSet);
            BinaryOutput.SetReadOperandCallback(new ReadOperandDelegate(this.ReadBinaryOutput), this.CallbackSet);
            BinaryOutput.SetWriteOperandCallback(new WriteOperandDelegate(this.WriteBinaryOutput), this.CallbackSet);
            Timer.SetReadOperandCallback(new ReadOperandDelegate(this.ReadTimer), this.CallbackSet);
            Timer.SetWriteOperandCallback(new WriteOperandDelegate(this.WriteTimer), this.CallbackSet);
            TimerFlag.SetReadOperandCallback(new ReadOperandDelegate(this.ReadTimerFlag), this.CallbackSet);
            // From here on, statement node types are mapped to the Process* methods. Each
            // Set*Callback call ties one node type to one handler in this set.
            MacroCall.SetProcessStatementCallback(new ProcessStatementDelegate(this.ProcessMacro), this.CallbackSet);
            SubprogramCall.SetProcessStatementCallback(new ProcessStatementDelegate(this.ProcessSubprogram), this.CallbackSet);
            MacroTrigger.SetProcessStatementCallback(new ProcessStatementDelegate(this.ProcessMacroTrigger), this.CallbackSet);
            MacroStep.SetProcessStatementCallback(new ProcessStatementDelegate(this.ProcessMacroStep), this.CallbackSet);
            BooleanLiteral.SetReadOperandCallback(new ReadOperandDelegate(this.ReadBooleanLiteral), this.CallbackSet);
            IntegerLiteral.SetReadOperandCallback(new ReadOperandDelegate(this.ReadIntegerLiteral), this.CallbackSet);
            Axis.SetReadOperandCallback(new ReadOperandDelegate(this.ReadAxis), this.CallbackSet);
            ExternalAxis.SetReadOperandCallback(new ReadOperandDelegate(this.ReadExAxis), this.CallbackSet);
            // Operators register through SetReadCallback. Binary nodes use
            // ProcessOperatorDelegate, while Not and parentheses use ProcessUnaryOperatorDelegate,
            // matching the BinaryOperator and Operator parameter types of their handlers.
            AdditionOperation.SetReadCallback(new ProcessOperatorDelegate(this.ProcessAdditionOperation), this.CallbackSet);
            AndOperation.SetReadCallback(new ProcessOperatorDelegate(this.ProcessAndOperation), this.CallbackSet);
            DivisionOperation.SetReadCallback(new ProcessOperatorDelegate(this.ProcessDivisionOperation), this.CallbackSet);
            EqualRelation.SetReadCallback(new ProcessOperatorDelegate(this.ProcessEqualRelation), this.CallbackSet);
            GreaterThanOrEqualRelation.SetReadCallback(new ProcessOperatorDelegate(this.ProcessGreaterThanOrEqualRelation), this.CallbackSet);
            GreaterThanRelation.SetReadCallback(new ProcessOperatorDelegate(this.ProcessGreaterThanRelation), this.CallbackSet);
            LessThanOrEqualRelation.SetReadCallback(new ProcessOperatorDelegate(this.ProcessLessThanOrEqualRelation), this.CallbackSet);
            LessThanRelation.SetReadCallback(new ProcessOperatorDelegate(this.ProcessLessThanRelation), this.CallbackSet);
            MultiplicationOperation.SetReadCallback(new ProcessOperatorDelegate(this.ProcessMultiplicationOperation), this.CallbackSet);
            NotEqualRelation.SetReadCallback(new ProcessOperatorDelegate(this.ProcessNotEqualRelation), this.CallbackSet);
            OrOperation.SetReadCallback(new ProcessOperatorDelegate(this.ProcessOrOperation), this.CallbackSet);
            SubtractionOperation.SetReadCallback(new ProcessOperatorDelegate(this.ProcessSubtractionOperation), this.CallbackSet);
            NotOperation.SetReadCallback(new ProcessUnaryOperatorDelegate(this.ProcessNotOperation), this.CallbackSet);
            ParenthesizedExpression.SetReadCallback(new ProcessUnaryOperatorDelegate(this.ProcessParenthesizedExpression), this.CallbackSet);
            ErrorStatement.SetProcessStatementCallback(new ProcessStatementDelegate(this.ProcessError), this.CallbackSet);
            OpenGripper.SetProcessStatementCallback(new ProcessStatementDelegate(this.ProcessOpenGripper), this.CallbackSet);
            CloseGripper.SetProcessStatementCallback(new ProcessStatementDelegate(this.ProcessCloseGripper), this.CallbackSet);
            MacroLoop.SetProcessStatementCallback(new ProcessStatementDelegate(this.ProcessMacroLoop), this.CallbackSet);
            SubprogramLoop.SetProcessStatementCallback(new ProcessStatementDelegate(this.ProcessSubprogramLoop), this.CallbackSet);
            WeldProgramCall.SetProcessStatementCallback(new ProcessStatementDelegate(this.ProcessWeldProgramCall), this.CallbackSet);
            BooleanAssignment.SetProcessStatementCallback(new ProcessStatementDelegate(this.ProcessBooleanAssignment), this.CallbackSet);
            IntegerAssignment.SetProcessStatementCallback(new ProcessStatementDelegate(this.ProcessIntegerAssignment), this.CallbackSet);
            StartTimer.SetProcessStatementCallback(new ProcessStatementDelegate(this.ProcessStartTimer), this.CallbackSet);
            StopTimer.SetProcessStatementCallback(new ProcessStatementDelegate(this.ProcessStopTimer), this.CallbackSet);
            Pulse.SetProcessStatementCallback(new ProcessStatementDelegate(this.ProcessPulseOutput), this.CallbackSet);
            PositionFlag.SetProcessStatementCallback(new ProcessStatementDelegate(this.ProcessPositionFlag), this.CallbackSet);
            StartPathProcessing.SetProcessStatementCallback(new ProcessStatementDelegate(this.ProcessStartPathProcessing), this.CallbackSet);
            StopPathProcessing.SetProcessStatementCallback(new ProcessStatementDelegate(this.ProcessStopPathProcessing), this.CallbackSet);
            StopONL.SetProcessStatementCallback(new ProcessStatementDelegate(this.ProcessStopONL), this.CallbackSet);
            StopPSPS.SetProcessStatementCallback(new ProcessStatementDelegate(this.ProcessStopPSPS), this.CallbackSet);
            ConditionalWaitONL.SetProcessStatementCallback(new ProcessStatementDelegate(this.ProcessConditionalWaitONL), this.CallbackSet);
            ConditionalWaitBIS.SetProcessStatementCallback(new ProcessStatementDelegate(this.ProcessConditionalWaitBIS), this.CallbackSet);
            TimeBasedWait.SetProcessStatementCallback(new ProcessStatementDelegate(this.ProcessTimeBasedWait), this.CallbackSet);
            ConditionalTimeBasedWait.SetProcessStatementCallback(new ProcessStatementDelegate(this.ProcessConditionalTimeBasedWait), this.CallbackSet);
            Interlock.SetProcessStatementCallback(new ProcessStatementDelegate(this.ProcessInterlock), this.CallbackSet);
            Interbus.SetProcessStatementCallback(new ProcessStatementDelegate(this.ProcessInterbusOff), this.CallbackSet);
            AnalogConstantAssignment.SetProcessStatementCallback(new ProcessStatementDelegate(this.ProcessAnalogConstantAssignment), this.CallbackSet);
            AnalogVelocityAssignment.SetProcessStatementCallback(new ProcessStatementDelegate(this.ProcessAnalogVelocityAssignment), this.CallbackSet);
            AnalogWeaveAssignment.SetProcessStatementCallback(new ProcessStatementDelegate(this.ProcessAnalogWeaveAssignment), this.CallbackSet);
            ActivateWeave.SetProcessStatementCallback(new ProcessStatementDelegate(this.ProcessActivateWeave), this.CallbackSet);
            DeactivateWeave.SetProcessStatementCallback(new ProcessStatementDelegate(this.ProcessDeactivateWeave), this.CallbackSet);
            IntegerTriggeredAssignment.SetProcessStatementCallback(new ProcessStatementDelegate(this.ProcessIntegerTriggeredAssignment), this.CallbackSet);
            BooleanTriggeredAssignment.SetProcessStatementCallback(new ProcessStatementDelegate(this.ProcessBooleanTriggeredAssignment), this.CallbackSet);
            BinaryVelocityAssignment.SetProcessStatementCallback(new ProcessStatementDelegate(this.ProcessBinaryVelocityAssignment), this.CallbackSet);
            KRLFunctionCall.SetProcessStatementCallback(new ProcessStatementDelegate(this.ProcessKRLFunctionCall), this.CallbackSet);
            Jump.SetProcessStatementCallback(new ProcessStatementDelegate(this.ProcessJump), this.CallbackSet);
            Label.SetProcessStatementCallback(new ProcessStatementDelegate(this.ProcessLabel), this.CallbackSet);
            SPSJump.SetProcessStatementCallback(new ProcessStatementDelegate(this.ProcessSpsJump), this.CallbackSet);
            SPSLabel.SetProcessStatementCallback(new ProcessStatementDelegate(this.ProcessSpsLabel), this.CallbackSet);
        }
    }
}
