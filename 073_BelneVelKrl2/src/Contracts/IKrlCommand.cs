/*
 * Node that wraps one statement. It offers type checks and Try-getters for assignments and
 * wait-for statements; each Try-getter returns a bool and passes the result through an out
 * parameter.
 */
namespace BelneVel.Krl2.Contracts
{
    public interface IKrlCommand : IKrlNode
    {
        IKrlStatement Statement { get; }

        bool IsWaitFor();

        bool IsAssignment();

        bool TryGetAssignment(out IKrlAssignment assignment);

        bool TryGetWaitFor(out IKrlWaitFor waitFor);
    }
}
