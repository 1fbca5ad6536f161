/*
 * Starting point for a constant aggregate builder: from text, from a constant template, or from a
 * non-constant aggregate.
 */
namespace BelneVel.Krl2.Contracts
{
  public interface IUninitializedConstantAggregateBuilder
  {
    IConstantAggregateBuilder FromString(string aggregate);

    IConstantAggregateBuilder FromTemplate(IKrlConstantAggregate template);

    IConstantAggregateBuilder FromAggregate(IKrlAggregate aggregate);
  }
}
