/*
 * Exposes an enum-typed memory value as its string name: reading takes StringValue from the stored
 * EnumValue, writing wraps the string in a new EnumValue, both as the System requester.
 */
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.Motion.FunctionGenerators
{
    internal class WrappedEnumValue
    {
        public WrappedEnumValue(IMemoryValue memoryValue)
        {
            MemoryValue = memoryValue;
        }

        public string Value
        {
            get
            {
                return MemoryValue.GetValue<EnumValue>(Requesters.System).StringValue;
            }
            set
            {
                MemoryValue.SetValue(new EnumValue(value), Requesters.System);
            }
        }

        public IMemoryValue MemoryValue { get; }
    }
}
