/*
 * Argument list of a call: a mutable list of expressions that is also a node and links back to its
 * call.
 */
using System.Collections.Generic;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlCallArguments : IList<IKrlExpression>, IKrlNode
    {
        IKrlCall Call { get; }

        int StartColumn { get; set; }
    }
}
