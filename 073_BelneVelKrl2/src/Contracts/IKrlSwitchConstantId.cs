/*
 * A switch case constant written as an identifier rather than as a literal value.
 */
namespace BelneVel.Krl2.Contracts
{
  public interface IKrlSwitchConstantId : IKrlSwitchConstant
  {
    IKrlIdentifier Identifier { get; }
  }
}
