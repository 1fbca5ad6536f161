/*
 * Spline element contract with an OnStart flag, a path expression and a VelocityType.
 */
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlConstVelStatement : IKrlSplineElement, ICommentedItem
    {
        bool OnStart { get; }

        IKrlAddition PathExpression { get;  }

        /// <summary>
        /// Type is the only member of this contract that can be set.
        /// </summary>
        VelocityType Type { get; set; }
    }
}
