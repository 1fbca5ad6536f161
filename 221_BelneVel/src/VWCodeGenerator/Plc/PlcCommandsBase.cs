using BRAVIDOR.KRC.VW.Parser;
using BRAVIDOR.KRC.VW.Design;
using System;

namespace BelneVel.VWCodeGenerator.Plc
{
    /// <summary>
    /// Provides base methods called back through the PLC string parser
    /// </summary>
    public partial class PlcCommandsBase
    {
        /// <summary>
        /// Handle returned by Parser.CreateCallbackSet. Every handler registration and every
        /// ReadValue/WriteValue call passes it, so nodes dispatch to this object's overrides rather
        /// than to handlers bound to another set.
        /// </summary>
        private int CallbackSet { get; set; }
        private FoldParser plcStringParser = null;

        /// <summary>
        /// Created lazily on first use and then kept. One FoldParser instance serves every
        /// ParseCommand call made on this object.
        /// </summary>
        private FoldParser PlcStringParser
        {
            get
            {
                if (null == plcStringParser)
                {
                    // This Parser instance only exists to build the FoldParser. The callback sets
                    // are created and removed through Parser's static members.
                    Parser myParser = new Parser();
                    plcStringParser = new FoldParser(myParser);
                }

                return plcStringParser;
            }
        }

        #region ============================================ Public Methods

        /// <summary>
        /// Parses the command fold and generates and processes the command tree
        /// </summary>
        /// <param name="commandFold">A string containing the fold text</param>
        public void ParseCommand(string commandFold)
        {
            // Create token set for parse of PLC fold text
            this.CallbackSet = Parser.CreateCallbackSet("SpsStringParser");

            // Link callbacks to specific commands
            InitializeCalbacks();

            // Load command fold text into command tree and process
            var tree = PlcStringParser.GeneratePlcCommandTree(commandFold);
            // ProcessTree walks the tree and dispatches each node to the handler registered for
            // its type in this callback set. It must run after InitializeCalbacks, or the nodes
            // find no handlers for this set.
            tree.ProcessTree(this.CallbackSet);

            // The set is removed by the same name it was created with, so the name passed here
            // must stay equal to the one in CreateCallbackSet. The next ParseCommand call then
            // creates a fresh set and registers the handlers again.
            Parser.RemoveCallbackSet("SpsStringParser");
        }

        #endregion ====================================== Public Methods

        #region =========================================== Public Virtual Methods

        /// <summary>
        /// Method called to process an analog constant assignment command node
        /// </summary>
        /// <param name="thisStatement">An analog constant assignment command node</param>
        public virtual void ProcessAnalogConstantAssignment(TreeNode thisStatement)
        {
            // Processing
            AnalogConstantAssignment statement = (AnalogConstantAssignment)thisStatement;
            // The condition is read first, then the new value. No value is written back here, so
            // targets of analog assignments never reach a write handler from this method.
            statement.Condition.ReadValue(this.CallbackSet);
            statement.NewValue.ReadValue(this.CallbackSet);
        }

        /// <summary>
        /// Method called to process an analog velocity assignment command node
        /// </summary>
        /// <param name="thisStatement">An analog velocity assignment command node</param>
        public virtual void ProcessAnalogVelocityAssignment(TreeNode thisStatement)
        {
            // Processing
            AnalogVelocityAssignment statement = (AnalogVelocityAssignment)thisStatement;
            // Condition, offset and Vprop are read in this order. The offset and Vprop operands
            // route to the analog output or binary output read handlers.
            statement.Condition.ReadValue(this.CallbackSet);
            statement.Offset.ReadValue(this.CallbackSet);
            statement.VProp.ReadValue(this.CallbackSet);
        }

        /// <summary>
        /// Method called to process a binary velocity assigment command node
        /// </summary>
        /// <param name="thisStatement">A binary velocity assigment command node</param>
        public virtual void ProcessBinaryVelocityAssignment(TreeNode thisStatement)
        {
            // Processing
            BinaryVelocityAssignment statement = (BinaryVelocityAssignment)thisStatement;
            // Same order as in the analog velocity assignment. The Vprop here may be a binary
            // Vprop, which routes to ReadBinaryOutput.
            statement.Condition.ReadValue(this.CallbackSet);
            statement.Offset.ReadValue(this.CallbackSet);
            statement.VProp.ReadValue(this.CallbackSet);
        }

        /// <summary>
        /// Method called to process an analog weave assignment command node
        /// </summary>
        /// <param name="thisStatement">An analog weave assignment command node</param>
        public virtual void ProcessAnalogWeaveAssignment(TreeNode thisStatement)
        {
            // Processing
            AnalogWeaveAssignment statement = (AnalogWeaveAssignment)thisStatement;
            // Condition, weave value and KST value are read in this order. The results are not
            // used.
            statement.Condition.ReadValue(this.CallbackSet);
            statement.WeaveValue.ReadValue(this.CallbackSet);
            statement.KSTValue.ReadValue(this.CallbackSet);
        }

        /// <summary>
        /// Method called to process a binary operator node
        /// </summary>
        /// <param name="thisOperator">A binary operator node</param>
        public virtual int ProcessBinaryOperator(BinaryOperator thisOperator)
        {
            // Processing
            thisOperator.LeftOperand.ReadValue(this.CallbackSet);
            // Left operand before right, so derived handlers see operands in source order.
            thisOperator.RightOperand.ReadValue(this.CallbackSet);

            // Callers ignore the return value. The handler must return an int only to match the
            // read-callback signature.
            return 1; // To remove compiler warning, no return value is used.
        }

        /// <summary>
        /// Method called to process a boolean assignment command node
        /// </summary>
        public virtual void ProcessBooleanAssignment(TreeNode thisStatement)
        {
            // Processing
            BooleanAssignment statement = (BooleanAssignment)thisStatement;
            // The value read from NewValue is handed unchanged to the target's write handler. It
            // is whatever the registered read callback returned, for example an Index or 0.
            int newValue = statement.NewValue.ReadValue(this.CallbackSet);
            // Dispatches to the write handler registered for the target's operand type, such as
            // WriteFlag or WriteDigitalOutput.
            statement.Target.WriteValue(this.CallbackSet, newValue);
        }

        /// <summary>
        /// Method called to process a boolean assignment command node
        /// </summary>
        public virtual void ProcessBooleanTriggeredAssignment(TreeNode thisStatement)
        {
            // Processing
            BooleanTriggeredAssignment statement = (BooleanTriggeredAssignment)thisStatement;
            // The trigger condition is read before the value, so its operands are visited first.
            statement.Condition.ReadValue(this.CallbackSet);
            // Order is condition, then new value, then write. Handlers that emit code in sequence
            // rely on this order.
            int newValue = statement.NewValue.ReadValue(this.CallbackSet);
            statement.Target.WriteValue(this.CallbackSet, newValue);
        }

        /// <summary>
        /// Method called to process a time based wait command node
        /// </summary>
        /// <param name="thisStatement">A conditional time based wait command node</param>
        public virtual void ProcessConditionalTimeBasedWait(TreeNode thisStatement)
        {
            // Processing
            ConditionalTimeBasedWait statement = (ConditionalTimeBasedWait)thisStatement;
            // The condition is read before the wait length.
            statement.Condition.ReadValue(this.CallbackSet);
            statement.WaitLength.ReadValue(this.CallbackSet);
        }

        /// <summary>
        /// Method called to process a conditional wait BIS command node
        /// </summary>
        /// <param name="thisStatement">A conditional wait BIS command node</param>
        public virtual void ProcessConditionalWaitBIS(TreeNode thisStatement)
        {
            // Processing
            ConditionalWaitBIS statement = (ConditionalWaitBIS)thisStatement;
            // Only the wait condition is visited. Nothing is written.
            statement.WaitCondition.ReadValue(this.CallbackSet);
        }

        /// <summary>
        /// Method called to process a conditional wait ONL command node
        /// </summary>
        /// <param name="thisStatement">A conditional wait ONL command node</param>
        public virtual void ProcessConditionalWaitONL(TreeNode thisStatement)
        {
            // Processing
            ConditionalWaitONL statement = (ConditionalWaitONL)thisStatement;
            // Only the wait condition is visited. Nothing is written.
            statement.WaitCondition.ReadValue(this.CallbackSet);
        }

        /// <summary>
        /// Method called to process an Error statement node
        /// </summary>
        public virtual void ProcessError(TreeNode thisStatement)
        {
            ErrorStatement statement = (ErrorStatement)thisStatement;
            // Throws, so processing stops at the first error statement and the rest of the tree is
            // not walked. The message has the form "<error>: <trimmed source text>".
            throw new InvalidVWStatement(string.Format("{0}: {1}", statement.Error, statement.SourceString.Trim()));
        }

        /// <summary>
        /// Method called to process an integer assignment command node
        /// </summary>
        public virtual void ProcessIntegerAssignment(TreeNode thisStatement)
        {
            // Processing
            IntegerAssignment statement = (IntegerAssignment)thisStatement;
            // The condition is read before the value and the write, the same order as in the
            // triggered assignment.
            statement.Condition.ReadValue(this.CallbackSet);
            int newValue = statement.NewValue.ReadValue(this.CallbackSet);
            statement.Target.WriteValue(this.CallbackSet, newValue);

        }

        /// <summary>
        /// Method called to process an integer assignment command node
        /// </summary>
        public virtual void ProcessIntegerTriggeredAssignment(TreeNode thisStatement)
        {
            // Processing
            IntegerTriggeredAssignment statement = (IntegerTriggeredAssignment)thisStatement;
            statement.Condition.ReadValue(this.CallbackSet);
            int newValue = statement.NewValue.ReadValue(this.CallbackSet);
            statement.Target.WriteValue(this.CallbackSet, newValue);

        }

        /// <summary>
        /// Method called to process an INTERBUSOFF command node
        /// </summary>
        /// <param name="thisStatement">An INTERBUSOFF command node</param>
        public virtual void ProcessInterbusOff(TreeNode thisStatement)
        {
            // Processing
            Interbus statement = (Interbus)thisStatement;
            // Only the on/off operand is read.
            statement.OnOffSwitch.ReadValue(this.CallbackSet);
        }

        /// <summary>
        /// Method called to process an INTERLOCK command node
        /// </summary>
        /// <param name="thisStatement">An INTERLOCK command node</param>
        public virtual void ProcessInterlock(TreeNode thisStatement)
        {
            // Processing
            // None
        }

        /// <summary>
        /// Method called to process a Jump command node
        /// </summary>
        /// <param name="thisStatement">A  Jump command node</param>
        public virtual void ProcessJump(TreeNode thisStatement)
        {
            // Processing
            Jump statement = (Jump)thisStatement;
            // Only the jump test expression is visited.
            statement.JumpTest.ReadValue(this.CallbackSet);
        }

        /// <summary>
        /// Method called to process a KRL function call command node
        /// </summary>
        /// <param name="thisStatement">A KRL function call command node</param>
        public virtual void ProcessKRLFunctionCall(TreeNode thisStatement)
        {
            // Processing
            KRLFunctionCall Statement = (KRLFunctionCall)thisStatement;
            // All eight parameters are read in order P1 to P8, so each one must be non-null for
            // this to complete.
            Statement.P1.ReadValue(this.CallbackSet);
            Statement.P2.ReadValue(this.CallbackSet);
            Statement.P3.ReadValue(this.CallbackSet);
            Statement.P4.ReadValue(this.CallbackSet);
            Statement.P5.ReadValue(this.CallbackSet);
            Statement.P6.ReadValue(this.CallbackSet);
            Statement.P7.ReadValue(this.CallbackSet);
            Statement.P8.ReadValue(this.CallbackSet);
        }

        /// <summary>
        /// Method called to process a macro command node
        /// </summary>
        /// <param name="thisStatement">A macro command node</param>
        public virtual void ProcessMacro(TreeNode thisStatement)
        {
            // Processing
            MacroCall statement = (MacroCall)thisStatement;
            // Only the execute condition is read.
            statement.ExecuteCondition.ReadValue(this.CallbackSet);
        }

        /// <summary>
        /// Method called to process a macro loop command node
        /// </summary>
        /// <param name="thisStatement">A macro loop command node</param>
        public virtual void ProcessMacroLoop(TreeNode thisStatement)
        {
            // Processing
            MacroLoop statement = (MacroLoop)thisStatement;
            // The stop condition, then the stop value, then the stop condition again.
            statement.StopCondition.ReadValue(this.CallbackSet);
            statement.StopValue.ReadValue(this.CallbackSet);
            statement.StopCondition.ReadValue(this.CallbackSet);
        }

        /// <summary>
        /// Method called to process a macro step command node
        /// </summary>
        /// <param name="thisStatement">A macro step command node</param>
        public virtual void ProcessMacroStep(TreeNode thisStatement)
        {
            // Processing
            MacroStep statement = (MacroStep)thisStatement;
            // Definition steps carry no expression to evaluate. Only steps that are not
            // definitions read StepExpression.
            if (!statement.IsDefinition)
            {
                statement.StepExpression.ReadValue(this.CallbackSet);
            }
        }

        /// <summary>
        /// Method called to process a macro trigger command node
        /// </summary>
        /// <param name="thisStatement">A macro trigger command node</param>
        public virtual void ProcessMacroTrigger(TreeNode thisStatement)
        {
            // Processing
            MacroTrigger statement = (MacroTrigger)thisStatement;
            // Only the trigger expression is visited.
            statement.TriggerExpression.ReadValue(this.CallbackSet);
        }

        /// <summary>
        /// Method called to process a position flag node
        /// </summary>
        /// <param name="thisStatement">A position flag node</param>
        public virtual void ProcessPositionFlag(TreeNode thisStatement)
        {
            // Processing
            PositionFlag statement = (PositionFlag)thisStatement;
            // Only the comparison is visited.
            statement.Comparison.ReadValue(this.CallbackSet);
        }

        /// <summary>
        /// Method called to process a Pulse command node
        /// </summary>
        /// <param name="thisStatement">A Pulse command node</param>
        public virtual void ProcessPulseOutput(TreeNode thisStatement)
        {
            // Processing
            Pulse statement = (Pulse)thisStatement;
            // Only the pulse value is read.
            statement.PulseValue.ReadValue(this.CallbackSet);
        }

        /// <summary>
        /// Method called to process a start path processing command node
        /// </summary>
        /// <param name="thisStatement">A start path processing command node</param>
        public virtual void ProcessStartPathProcessing(TreeNode thisStatement)
        {
            // Processing
            StartPathProcessing statement = (StartPathProcessing)thisStatement;
            // The execute-file condition is read before the write-file condition.
            statement.ExecuteFileCondition.ReadValue(this.CallbackSet);
            statement.WriteFileCondition.ReadValue(this.CallbackSet);
        }

        /// <summary>
        /// Method called to process a start timer command node
        /// </summary>
        /// <param name="thisStatement">A start timer command node</param>
        public virtual void ProcessStartTimer(TreeNode thisStatement)
        {
            // Processing
            TimerStatement statement = (StartTimer)thisStatement;
            // Held as TimerStatement for Condition. The cast back to StartTimer below is needed
            // because StartValue exists only on StartTimer.
            statement.Condition.ReadValue(this.CallbackSet);
            ((StartTimer)(statement)).StartValue.ReadValue(this.CallbackSet);
        }

        /// <summary>
        /// Method called to process a stop ONL statement node
        /// </summary>
        public virtual void ProcessStopONL(TreeNode thisStatement)
        {
            // The cast throws InvalidCastException if this handler is given any other node type.
            StopONL statement = (StopONL)thisStatement;
            // Processing
            statement.StopCondition.ReadValue(this.CallbackSet);
        }

        /// <summary>
        /// Method called to process a stop PSPS statement node
        /// </summary>
        public virtual void ProcessStopPSPS(TreeNode thisStatement)
        {
            // The cast throws InvalidCastException if this handler is given any other node type.
            StopPSPS statement = (StopPSPS)thisStatement;
            // Processing
            statement.StopCondition.ReadValue(this.CallbackSet);
        }

        /// <summary>
        /// Method called to process a stop timer command node
        /// </summary>
        /// <param name="thisStatement">A stop timer command node</param>
        public virtual void ProcessStopTimer(TreeNode thisStatement)
        {
            // Processing
            TimerStatement statement = (StopTimer)thisStatement;
            // A stop timer has only a condition to read.
            statement.Condition.ReadValue(this.CallbackSet);
        }

        /// <summary>
        /// Method called to process a subprogram command node
        /// </summary>
        /// <param name="thisStatement">A subprogram command node</param>
        public virtual void ProcessSubprogram(TreeNode thisStatement)
        {
            // Processing
            SubprogramCall statement = (SubprogramCall)thisStatement;
            // Only the execute condition is read.
            statement.ExecuteCondition.ReadValue(this.CallbackSet);
        }

        /// <summary>
        /// Method called to process a subprogram loop command node
        /// </summary>
        /// <param name="thisStatement">A subprogram loop command node</param>
        public virtual void ProcessSubprogramLoop(TreeNode thisStatement)
        {
            // Processing
            SubprogramLoop statement = (SubprogramLoop)thisStatement;
            // The stop condition, then the stop value, then the stop condition again.
            statement.StopCondition.ReadValue(this.CallbackSet);
            statement.StopValue.ReadValue(this.CallbackSet);
            statement.StopCondition.ReadValue(this.CallbackSet);
        }

        /// <summary>
        /// Method called to process a time based wait command node
        /// </summary>
        /// <param name="thisStatement">A time based wait command node</param>
        public virtual void ProcessTimeBasedWait(TreeNode thisStatement)
        {
            // Processing
            TimeBasedWait statement = (TimeBasedWait)thisStatement;
            // Only the wait length is read.
            statement.WaitLength.ReadValue(this.CallbackSet);
        }

        /// <summary>
        /// Method called to process a unary operator node
        /// </summary>
        /// <param name="thisOperator">An unary operator node</param>
        public virtual int ProcessUnaryOperator(Operator thisOperator)
        {
            // Processing
            thisOperator.RightOperand.ReadValue(this.CallbackSet);

            // Callers ignore the return value, which only exists to satisfy the callback
            // signature.
            return 1; // To remove compiler warning, no return value is used.
        }

        /// <summary>
        /// Method called to process a weld program call command node
        /// </summary>
        /// <param name="thisStatement">A weld program call command node</param>
        public virtual void ProcessWeldProgramCall(TreeNode thisStatement)
        {
            // Processing
            // None
        }

        /// <summary>
        /// Method called to read an AnalogOutput command node
        /// </summary>
        /// <param name="thisOperand">An AnalogOutput call command node</param>
        public virtual int ReadAnalogOutput(Operand thisOperand)
        {
            // Returns the operand's Index rather than a signal value. Derived generators that pass
            // this result on to WriteValue are passing an index.
            AnalogOutput operand = (AnalogOutput)thisOperand;
            return operand.Index;
        }

        /// <summary>
        /// Method called to read an Axis command node
        /// </summary>
        /// <param name="thisOperand">An axis call command node</param>
        public virtual int ReadAxis(Operand thisOperand)
        {
            // Always 0 here. Derived generators override this to supply an axis value.
            return 0;
        }

        /// <summary>
        /// Method called to read a DigitalInput command node
        /// </summary>
        /// <param name="thisOperand">An DigitalInput call command node</param>
        public virtual int ReadDigitalInput(Operand thisOperand)
        {
            // Returns the input's Index.
            DigitalInput operand = (DigitalInput)thisOperand;
            return operand.Index;
        }
        /// <summary>
        /// Method called to read a DigitalOutput command node
        /// </summary>
        /// <param name="thisOperand">An DigitalOutput call command node</param>
        public virtual int ReadDigitalOutput(Operand thisOperand)
        {
            // Returns the output's Index.
            DigitalOutput operand = (DigitalOutput)thisOperand;
            return operand.Index;
        }

        /// <summary>
        /// Method called to read an ExternalAxis command node
        /// </summary>
        /// <param name="thisOperand">An ExternalAxis call command node</param>
        public virtual int ReadExAxis(Operand thisOperand)
        {
            // Always 0 here. Derived generators override this to supply an external axis value.
            return 0;
        }

        /// <summary>
        /// Method called to read an Flag command node
        /// </summary>
        /// <param name="thisOperand">An Flag call command node</param>
        public virtual int ReadFlag(Operand thisOperand)
        {
            // Returns the flag's Index.
            Flag operand = (Flag)thisOperand;
            return operand.Index;
        }

        /// <summary>
        /// Method called to read an IntegerLiteral command node
        /// </summary>
        /// <param name="thisOperand">An IntegerLiteral call command node</param>
        public virtual int ReadIntegerLiteral(Operand thisOperand)
        {
            // Always 0 here, whatever the literal holds. Override this to use the literal's value.
            return 0;
        }

        /// <summary>
        /// Method called to read an Timer command node
        /// </summary>
        /// <param name="thisOperand">An Timer call command node</param>
        public virtual int ReadTimer(Operand thisOperand)
        {
            // Returns the timer's Index.
            Timer operand = (Timer)thisOperand;
            return operand.Index;
        }

        /// <summary>
        /// Method called to write an AnalogOutput command node
        /// </summary>
        /// <param name="thisOperand">A AnalogOutput command node</param>
        public virtual void WriteAnalogOutput(Operand thisOperand, int theNewValue)
        {
        }

        /// <summary>
        /// Method called to write a BinaryOutput command node
        /// </summary>
        /// <param name="thisOperand">A DigitalOutput command node</param>
        public virtual void WriteBinaryOutput(Operand thisOperand, int theNewValue)
        {
        }

        /// <summary>
        /// Method called to write a Counter Output command node
        /// </summary>
        /// <param name="thisOperand">A Counter command node</param>
        public virtual void WriteCounter(Operand thisOperand, int theNewValue)
        {
        }

        /// <summary>
        /// Method called to write a DigitalOutput command node
        /// </summary>
        /// <param name="thisOperand">A DigitalOutput command node</param>
        public virtual void WriteDigitalOutput(Operand thisOperand, int theNewValue)
        {
        }

        /// <summary>
        /// Method called to write a Flag command node
        /// </summary>
        /// <param name="thisOperand">A Flag command node</param>
        public virtual void WriteFlag(Operand thisOperand, int theNewValue)
        {
        }

        /// <summary>
        /// Method called to write a Merker command node
        /// </summary>
        /// <param name="thisOperand">A Merker call command node</param>
        public virtual void WriteMerker(Operand thisOperand, int theNewValue)
        {
        }

        /// <summary>
        /// Method called to write a Timer command node
        /// </summary>
        /// <param name="thisOperand">A Timer command node</param>
        public virtual void WriteTimer(Operand thisOperand, int theNewValue)
        {
        }

        /// <summary>
        /// Method called to read an BooleanLiteral command node
        /// </summary>
        /// <param name="thisOperand">An IntegerLiteral call command node</param>
        public virtual int ReadBooleanLiteral(Operand thisOperand)
        {
            // Always 0 here, whatever the literal holds. Override this to use the literal's value.
            return 0;
        }

        #endregion ========================================= Public Virtual Methods

        #region =============================================== Private Methods

        /// <summary>
        /// Link callbacks to specific commands
        /// </summary>
        private void InitializeCalbacks()
        {
            // Every registration below binds a handler to this CallbackSet only. Operand and
            // statement types that are not registered here have no handler in this set.
            DigitalInput.SetReadOperandCallback(ReadDigitalInput, this.CallbackSet);

            DigitalOutput.SetReadOperandCallback(ReadDigitalOutput, this.CallbackSet);
            DigitalOutput.SetWriteOperandCallback(WriteDigitalOutput, this.CallbackSet);

            Merker.SetReadOperandCallback(ReadMerker, this.CallbackSet);
            Merker.SetWriteOperandCallback(WriteMerker, this.CallbackSet);

            Flag.SetReadOperandCallback(ReadFlag, this.CallbackSet);
            Flag.SetWriteOperandCallback(WriteFlag, this.CallbackSet);

            SensorFlag.SetReadOperandCallback(ReadSensorFlag, this.CallbackSet);

            IntegerConstant.SetReadOperandCallback(ReadIntegerConstant, this.CallbackSet);

            IntegerCounter.SetReadOperandCallback(ReadCounter, this.CallbackSet);
            IntegerCounter.SetWriteOperandCallback(WriteCounter, this.CallbackSet);

            AnalogInput.SetReadOperandCallback(ReadAnalogInput, this.CallbackSet);

            AnalogOutput.SetReadOperandCallback(ReadAnalogOutput, this.CallbackSet);
            AnalogOutput.SetWriteOperandCallback(WriteAnalogOutput, this.CallbackSet);

            // Analog offset and analog Vprop operands reuse the analog output read and write
            // handlers. An override of ReadAnalogOutput or WriteAnalogOutput also receives these
            // operand types, and it has to avoid casting blindly to AnalogOutput.
            AnalogOffset.SetReadOperandCallback(ReadAnalogOutput, this.CallbackSet);
            AnalogOffset.SetWriteOperandCallback(WriteAnalogOutput, this.CallbackSet);

            AnalogVprop.SetReadOperandCallback(ReadAnalogOutput, this.CallbackSet);
            AnalogVprop.SetWriteOperandCallback(WriteAnalogOutput, this.CallbackSet);

            // Binary Vprop operands reuse the binary output handlers, so WriteBinaryOutput
            // receives both kinds of operand.
            BinaryVprop.SetReadOperandCallback(ReadBinaryOutput, this.CallbackSet);
            BinaryVprop.SetWriteOperandCallback(WriteBinaryOutput, this.CallbackSet);

            BinaryInput.SetReadOperandCallback(ReadBinaryInput, this.CallbackSet);

            BinaryOutput.SetReadOperandCallback(ReadBinaryOutput, this.CallbackSet);
            BinaryOutput.SetWriteOperandCallback(WriteBinaryOutput, this.CallbackSet);

            Timer.SetReadOperandCallback(ReadTimer, this.CallbackSet);
            Timer.SetWriteOperandCallback(WriteTimer, this.CallbackSet);

            TimerFlag.SetReadOperandCallback(ReadTimerFlag, this.CallbackSet);

            // Statement handlers are registered with SetProcessStatementCallback. Operands use the
            // read and write registrations above, and operators use SetReadCallback.
            MacroCall.SetProcessStatementCallback(ProcessMacro, this.CallbackSet);
            SubprogramCall.SetProcessStatementCallback(ProcessSubprogram, this.CallbackSet);

            MacroTrigger.SetProcessStatementCallback(ProcessMacroTrigger, this.CallbackSet);
            MacroStep.SetProcessStatementCallback(ProcessMacroStep, this.CallbackSet);

            BooleanLiteral.SetReadOperandCallback(ReadBooleanLiteral, this.CallbackSet);

            IntegerLiteral.SetReadOperandCallback(ReadIntegerLiteral, this.CallbackSet);

            Axis.SetReadOperandCallback(ReadAxis, this.CallbackSet);

            ExternalAxis.SetReadOperandCallback(ReadExAxis, this.CallbackSet);

            // Every binary arithmetic, relational and logical node shares this one handler. An
            // override of ProcessBinaryOperator therefore sees all of them and must test the
            // operator type itself if it needs to tell them apart.
            AdditionOperation.SetReadCallback(ProcessBinaryOperator, this.CallbackSet);
            AndOperation.SetReadCallback(ProcessBinaryOperator, this.CallbackSet);
            DivisionOperation.SetReadCallback(ProcessBinaryOperator, this.CallbackSet);
            EqualRelation.SetReadCallback(ProcessBinaryOperator, this.CallbackSet);
            GreaterThanOrEqualRelation.SetReadCallback(ProcessBinaryOperator, this.CallbackSet);
            GreaterThanRelation.SetReadCallback(ProcessBinaryOperator, this.CallbackSet);
            LessThanOrEqualRelation.SetReadCallback(ProcessBinaryOperator, this.CallbackSet);
            LessThanRelation.SetReadCallback(ProcessBinaryOperator, this.CallbackSet);
            MultiplicationOperation.SetReadCallback(ProcessBinaryOperator, this.CallbackSet);
            NotEqualRelation.SetReadCallback(ProcessBinaryOperator, this.CallbackSet);
            OrOperation.SetReadCallback(ProcessBinaryOperator, this.CallbackSet);
            SubtractionOperation.SetReadCallback(ProcessBinaryOperator, this.CallbackSet);

            // NOT and parenthesized expressions share the unary handler. Both only expose
            // RightOperand to it.
            NotOperation.SetReadCallback(ProcessUnaryOperator, this.CallbackSet);
            ParenthesizedExpression.SetReadCallback(ProcessUnaryOperator, this.CallbackSet);

            // Error nodes get a handler that throws, which makes a parse error in the fold abort
            // the whole walk.
            ErrorStatement.SetProcessStatementCallback(ProcessError, this.CallbackSet);

            OpenGripper.SetProcessStatementCallback(ProcessOpenGripper, this.CallbackSet);
            CloseGripper.SetProcessStatementCallback(ProcessCloseGripper, this.CallbackSet);

            MacroLoop.SetProcessStatementCallback(ProcessMacroLoop, this.CallbackSet);
            SubprogramLoop.SetProcessStatementCallback(ProcessSubprogramLoop, this.CallbackSet);

            // Weld program calls are registered but the base handler does nothing with them.
            WeldProgramCall.SetProcessStatementCallback(ProcessWeldProgramCall, this.CallbackSet);

            BooleanAssignment.SetProcessStatementCallback(ProcessBooleanAssignment, this.CallbackSet);

            IntegerAssignment.SetProcessStatementCallback(ProcessIntegerAssignment, this.CallbackSet);

            StartTimer.SetProcessStatementCallback(ProcessStartTimer, this.CallbackSet);
            StopTimer.SetProcessStatementCallback(ProcessStopTimer, this.CallbackSet);

            Pulse.SetProcessStatementCallback(ProcessPulseOutput, this.CallbackSet);

            PositionFlag.SetProcessStatementCallback(ProcessPositionFlag, this.CallbackSet);

            StartPathProcessing.SetProcessStatementCallback(ProcessStartPathProcessing, this.CallbackSet);

            StopONL.SetProcessStatementCallback(ProcessStopONL, this.CallbackSet);
            StopPSPS.SetProcessStatementCallback(ProcessStopPSPS, this.CallbackSet);

            ConditionalWaitONL.SetProcessStatementCallback(ProcessConditionalWaitONL, this.CallbackSet);
            ConditionalWaitBIS.SetProcessStatementCallback(ProcessConditionalWaitBIS, this.CallbackSet);

            TimeBasedWait.SetProcessStatementCallback(ProcessTimeBasedWait, this.CallbackSet);
            ConditionalTimeBasedWait.SetProcessStatementCallback(ProcessConditionalTimeBasedWait, this.CallbackSet);

            // Interlock statements are registered but the base handler does nothing with them.
            Interlock.SetProcessStatementCallback(ProcessInterlock, this.CallbackSet);

            // Interbus statements dispatch to ProcessInterbusOff.
            Interbus.SetProcessStatementCallback(ProcessInterbusOff, this.CallbackSet);

            AnalogConstantAssignment.SetProcessStatementCallback(ProcessAnalogConstantAssignment, this.CallbackSet);
            AnalogVelocityAssignment.SetProcessStatementCallback(ProcessAnalogVelocityAssignment, this.CallbackSet);
            AnalogWeaveAssignment.SetProcessStatementCallback(ProcessAnalogWeaveAssignment, this.CallbackSet);

            // Triggered assignments have their own handlers, separate from the plain assignments.
            IntegerTriggeredAssignment.SetProcessStatementCallback(ProcessIntegerTriggeredAssignment, this.CallbackSet);
            BooleanTriggeredAssignment.SetProcessStatementCallback(ProcessBooleanTriggeredAssignment, this.CallbackSet);

            BinaryVelocityAssignment.SetProcessStatementCallback(ProcessBinaryVelocityAssignment, this.CallbackSet);

            KRLFunctionCall.SetProcessStatementCallback(ProcessKRLFunctionCall, this.CallbackSet);

            // Jump statements dispatch to ProcessJump, which reads only the jump test.
            Jump.SetProcessStatementCallback(ProcessJump, this.CallbackSet);
        }

        #endregion ============================================ Private Methods
    }
}
