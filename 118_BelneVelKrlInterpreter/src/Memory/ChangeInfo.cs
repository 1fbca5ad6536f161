/*
 * Records one completed array change as its old value, new value and indices. Only NewValue can be
 * reassigned afterwards.
 */
namespace BelneVel.KrlInterpreter.Memory
{
    public class ChangeInfo
    {
        public ChangeInfo(object oldValue, object newValue, int[] indices)
        {
            OldValue = oldValue;
            Indices = indices;
            NewValue = newValue;
        }

        public int[] Indices { get; }

        public object NewValue { get; set; }

        public object OldValue { get; }
    }
}
