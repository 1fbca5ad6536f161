/*
 * Contract for an analog output node that carries delay, maximum and minimum addition expressions
 * on top of its inherited analog and comment members.
 */
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlAnalogOutput : IKrlAnalog, ICommentedItem
    {
        IKrlAddition Delay { get; }
        IKrlAddition Maximum { get; }
        IKrlAddition Minimum { get; }
    }
}
