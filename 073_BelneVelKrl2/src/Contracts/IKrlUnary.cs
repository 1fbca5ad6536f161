/*
 * A unary expression node made of a negation and a list of sign tokens. GetSignFactor reduces the
 * signs to one integer factor, and GetDataType has an overload that takes the expected type.
 */
using System.Collections.Generic;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
  public interface IKrlUnary : IConstantValueNode
  {
    IKrlNegation Negation { get; }

    IReadOnlyList<IKrlSign> Signs { get; }

    IKrlDataType GetDataType();

    IKrlDataType GetDataType(IKrlDataType expectedType);

    int GetSignFactor();
  }
}
