/*
 * Emits the text token for each operand kind. Every method casts the general Operand to its
 * concrete type and appends a fixed prefix followed by the operand's Index to Nodes, in the order
 * the methods are called.
 */
using BRAVIDOR.KRC.VW.Design;

namespace BelneVel.VWCodeGenerator.Plc
{
    /// <summary>
    /// The operand kinds of <see cref="IPlcCommands"/> and <see cref="IBooleanExpression"/> that the
    /// first part does not read or write; each adds the VW shortcut and index of its operand
    /// (the shortcuts of <see cref="Functions.GetVW_UserShortCut"/>).
    /// </summary>
    public partial class PlcCommands
    {
        public virtual void ReadAnalogInput(Operand thisOperand)
        {
            // The cast throws InvalidCastException when the operand is of another kind. With Index
            // 3 the token is "anain3".
            Nodes.Add(string.Format("anain{0}", ((AnalogInput)thisOperand).Index));
        }

        public virtual void ReadAxis(Operand thisOperand)
        {
            // With Index 1 the token is "AXIS_1"; external axes use the prefix "EXAX_" with the
            // same numbering.
            Nodes.Add(string.Format("AXIS_{0}", ((Axis)thisOperand).Index));
        }

        public virtual void ReadBinaryInput(Operand thisOperand)
        {
            Nodes.Add(string.Format("binin{0}", ((BinaryInput)thisOperand).Index));
        }

        public virtual void ReadBinaryOutput(Operand thisOperand)
        {
            // Reading and writing a binary output produce the same token, for example "bin5" for
            // Index 5. Counters and merkers likewise share one token for both directions.
            Nodes.Add(string.Format("bin{0}", ((BinaryOutput)thisOperand).Index));
        }

        public virtual void ReadCounter(Operand thisOperand)
        {
            Nodes.Add(string.Format("i{0}", ((IntegerCounter)thisOperand).Index));
        }

        public virtual void ReadExAxis(Operand thisOperand)
        {
            Nodes.Add(string.Format("EXAX_{0}", ((ExternalAxis)thisOperand).Index));
        }

        public virtual void ReadIntegerConstant(Operand thisOperand)
        {
            Nodes.Add(string.Format("p{0}", ((IntegerConstant)thisOperand).Index));
        }

        public virtual void ReadMerker(Operand thisOperand)
        {
            Nodes.Add(string.Format("M{0}", ((Merker)thisOperand).Index));
        }

        public virtual void ReadSensorFlag(Operand thisOperand)
        {
            // Sensor and timer flags differ only in their prefix: Index 7 gives "S7" and "T7".
            Nodes.Add(string.Format("S{0}", ((SensorFlag)thisOperand).Index));
        }

        public virtual void ReadTimerFlag(Operand thisOperand)
        {
            Nodes.Add(string.Format("T{0}", ((TimerFlag)thisOperand).Index));
        }

        public virtual void WriteAnalogOutput(Operand thisOperand)
        {
            // Only outputs, counters and merkers have write methods. Analog output 2 writes as
            // "ana2", while analog input 2 reads as "anain2".
            Nodes.Add(string.Format("ana{0}", ((AnalogOutput)thisOperand).Index));
        }

        public virtual void WriteBinaryOutput(Operand thisOperand)
        {
            Nodes.Add(string.Format("bin{0}", ((BinaryOutput)thisOperand).Index));
        }

        public virtual void WriteCounter(Operand thisOperand)
        {
            Nodes.Add(string.Format("i{0}", ((IntegerCounter)thisOperand).Index));
        }

        public virtual void WriteMerker(Operand thisOperand)
        {
            Nodes.Add(string.Format("M{0}", ((Merker)thisOperand).Index));
        }
    }
}
