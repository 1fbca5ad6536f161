/*
 * Abstract base for CASE constants; adds only IKrlSwitchConstant.
 */
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
  internal abstract class SwitchId : KrlElement, IKrlSwitchConstant
  {
    protected SwitchId()
    {
    }
  }
}
