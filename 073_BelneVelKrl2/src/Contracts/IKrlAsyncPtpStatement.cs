using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// The ASYPTP statement.
    /// </summary>
    public interface IKrlAsyncPtpStatement : IKrlStatement, ICommentedItem
    {
        IKrlGeometricExpression Point { get; }
    }
}
