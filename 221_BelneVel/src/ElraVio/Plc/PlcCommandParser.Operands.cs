using BRAVIDOR.KRC.VW.Design;

namespace BelneVel.ElraVio.Plc
{
    /// <summary>
    /// The read callbacks and statements that the first part registers but does not define. Like
    /// the others, each notifies its handler and returns the operand's index; merker, sensor and
    /// timer flags go to the boolean-expression handler, the rest to the command handler.
    /// </summary>
    public partial class PlcCommandParser
    {
        protected virtual int ReadAnalogInput(Operand thisOperand)
        {
            this.plcCommands.ReadAnalogInput(thisOperand);
            return ((AnalogInput)thisOperand).Index;
        }

        protected virtual int ReadAxis(Operand thisOperand)
        {
            this.plcCommands.ReadAxis(thisOperand);
            return ((Axis)thisOperand).Index;
        }

        protected virtual int ReadBinaryInput(Operand thisOperand)
        {
            this.plcCommands.ReadBinaryInput(thisOperand);
            return ((BinaryInput)thisOperand).Index;
        }

        /// <summary>
        /// Also registered for the binary VPROP, so any element operand is accepted.
        /// </summary>
        protected virtual int ReadBinaryOutput(Operand thisOperand)
        {
            this.plcCommands.ReadBinaryOutput(thisOperand);
            return ((ElementOperand)thisOperand).Index;
        }

        protected virtual int ReadCounter(Operand thisOperand)
        {
            this.plcCommands.ReadCounter(thisOperand);
            return ((IntegerCounter)thisOperand).Index;
        }

        protected virtual int ReadExAxis(Operand thisOperand)
        {
            this.plcCommands.ReadExAxis(thisOperand);
            return ((ExternalAxis)thisOperand).Index;
        }

        protected virtual int ReadIntegerConstant(Operand thisOperand)
        {
            this.plcCommands.ReadIntegerConstant(thisOperand);
            return ((IntegerConstant)thisOperand).Index;
        }

        protected virtual int ReadMerker(Operand thisOperand)
        {
            this.booleanExpression.ReadMerker(thisOperand);
            return ((Merker)thisOperand).Index;
        }

        protected virtual int ReadSensorFlag(Operand thisOperand)
        {
            this.booleanExpression.ReadSensorFlag(thisOperand);
            return ((SensorFlag)thisOperand).Index;
        }

        protected virtual int ReadTimerFlag(Operand thisOperand)
        {
            this.booleanExpression.ReadTimerFlag(thisOperand);
            return ((TimerFlag)thisOperand).Index;
        }

        protected virtual void ProcessOpenGripper(TreeNode thisStatement)
        {
            this.plcCommands.ProcessOpenGripper(thisStatement);
            this.ProcessConstant(thisStatement, thisStatement.SourceString.Trim());
        }

        protected virtual void ProcessCloseGripper(TreeNode thisStatement)
        {
            this.plcCommands.ProcessCloseGripper(thisStatement);
            this.ProcessConstant(thisStatement, thisStatement.SourceString.Trim());
        }

        /// <summary>
        /// A jump inside the PLC part: like a jump, with its own keyword.
        /// </summary>
        protected virtual void ProcessSpsJump(TreeNode thisStatement)
        {
            this.plcCommands.ProcessJump(thisStatement);
            this.ProcessConstant(thisStatement, "SPS GOTO");
            this.ProcessConstant(thisStatement, "Label");
            this.ProcessIntegerValue(thisStatement, ((Jump)thisStatement).LabelNumber);
            this.ProcessEqual();
            ((Jump)thisStatement).JumpTest.ReadValue(this.CallbackSet);
        }
    }
}
