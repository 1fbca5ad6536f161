using BRAVIDOR.KRC.VW.Design;

namespace BelneVel.VWCodeGenerator.Plc
{
    /// <summary>
    /// The operand reads and gripper statements that the first part registers but does not
    /// define; like the other reads they return the operand's index, and the gripper statements
    /// produce nothing here (derived generators override them).
    /// </summary>
    public partial class PlcCommandsBase
    {
        public virtual int ReadAnalogInput(Operand thisOperand)
        {
            return ((AnalogInput)thisOperand).Index;
        }

        public virtual int ReadBinaryInput(Operand thisOperand)
        {
            return ((BinaryInput)thisOperand).Index;
        }

        /// <summary>
        /// Also registered for the binary VPROP, so any element operand is accepted.
        /// </summary>
        public virtual int ReadBinaryOutput(Operand thisOperand)
        {
            return ((ElementOperand)thisOperand).Index;
        }

        public virtual int ReadCounter(Operand thisOperand)
        {
            return ((IntegerCounter)thisOperand).Index;
        }

        public virtual int ReadIntegerConstant(Operand thisOperand)
        {
            return ((IntegerConstant)thisOperand).Index;
        }

        public virtual int ReadMerker(Operand thisOperand)
        {
            return ((Merker)thisOperand).Index;
        }

        public virtual int ReadSensorFlag(Operand thisOperand)
        {
            return ((SensorFlag)thisOperand).Index;
        }

        public virtual int ReadTimerFlag(Operand thisOperand)
        {
            return ((TimerFlag)thisOperand).Index;
        }

        public virtual void ProcessOpenGripper(TreeNode thisStatement)
        {
            // Processing
            // None
        }

        public virtual void ProcessCloseGripper(TreeNode thisStatement)
        {
            // Processing
            // None
        }
    }
}
