/*
 * A switch case constant written as a literal constant rather than as an identifier.
 */
namespace BelneVel.Krl2.Contracts
{
  public interface IKrlSwitchConstantValue : IKrlSwitchConstant
  {
    IKrlConstant Constant { get; }
  }
}
