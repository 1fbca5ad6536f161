/*
 * Pairs a signal of any type with the group it belongs to; the single-argument constructor leaves
 * the group null.
 */
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.FieldbusMerge
{
    public class SignalGroupInfo<T>
    {
        public SignalGroupInfo(T signal, IGroup signalGroup)
        {
            this.Signal = signal;
            this.Group = signalGroup;
        }

        public SignalGroupInfo(T signal)
            : this(signal, null)
        { }

        public IGroup Group { get; private set; }
        public T Signal { get; private set; }

    }
}
