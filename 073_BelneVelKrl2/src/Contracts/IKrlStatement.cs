/*
 * Base contract for statements. Each statement knows the container that owns it and its previous
 * and next statements, and passes itself to a statement visitor.
 */
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
  public interface IKrlStatement : IKrlNode, ICommentedItem
  {
    IStatementContainer Container { get; set; }

    IKrlStatement Previous { get; }

    IKrlStatement Next { get; }

    void AcceptVisitor(IStatementVisitor visitor);
  }
}
