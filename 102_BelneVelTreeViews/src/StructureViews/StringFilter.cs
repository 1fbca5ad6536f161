namespace BelneVel.TreeViews.StructureViews
{
  using System.Collections.Generic;

  /// <summary>
  /// A named group of string criteria the extended catalog filter offers.
  /// </summary>
  public class StringFilter
  {
    public StringFilter(string name)
    {
      this.Name = name;
    }

    public string Name { get; }

    public List<StringCriterion> Options { get; } = new List<StringCriterion>();
  }
}
