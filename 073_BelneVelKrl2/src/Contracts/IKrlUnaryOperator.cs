/*
 * A unary operator token whose Type tells logical not from binary not; IsNot is a shortcut test.
 */
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
  public interface IKrlUnaryOperator : IKrlOperator
  {
    UnaryOperatorType Type { get; }

    bool IsNot();
  }
}
