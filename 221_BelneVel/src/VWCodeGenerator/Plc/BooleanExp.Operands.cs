using BRAVIDOR.KRC.VW.Design;

namespace BelneVel.VWCodeGenerator.Plc
{
    /// <summary>
    /// The operand kinds of <see cref="IBooleanExpression"/> that the first part does not read:
    /// merker, sensor flag and timer flag, written with their VW shortcut and index.
    /// </summary>
    public partial class BooleanExp
    {
        public virtual void ReadMerker(Operand thisOperand)
        {
            this.Nodes.Add(string.Format("M{0}", ((Merker)thisOperand).Index));
        }

        public virtual void ReadSensorFlag(Operand thisOperand)
        {
            this.Nodes.Add(string.Format("S{0}", ((SensorFlag)thisOperand).Index));
        }

        public virtual void ReadTimerFlag(Operand thisOperand)
        {
            this.Nodes.Add(string.Format("T{0}", ((TimerFlag)thisOperand).Index));
        }
    }
}
