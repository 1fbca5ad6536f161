/*
 * First step of the aggregate builder: start from source text, a template, one component or
 * nothing, and each choice returns the full builder.
 */
namespace BelneVel.Krl2.Contracts
{
  public interface IUninitializedAggregateBuilder
  {
    IAggregateBuilder FromString(string aggregate);

    IAggregateBuilder FromTemplate(IKrlAggregate template);

    IAggregateBuilder WithComponent(string identifier, IKrlConstant constant);

    IAggregateBuilder Empty();
  }
}
