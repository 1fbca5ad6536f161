/*
 * Starting point for a call builder: from code text, from a template, or empty.
 */
namespace BelneVel.Krl2.Contracts
{
  public interface IUninitializedCallBuilder
  {
    ICallBuilder FromString(string code);

    ICallBuilder FromTemplate(IKrlCall template);

    ICallBuilder Empty();
  }
}
