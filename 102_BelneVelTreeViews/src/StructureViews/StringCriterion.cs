namespace BelneVel.TreeViews.StructureViews
{
  /// <summary>
  /// One selectable value of a <see cref="StringFilter" />, shown as a toggle button.
  /// </summary>
  public class StringCriterion
  {
    public StringCriterion(string value)
    {
      this.Value = value;
    }

    public string Value { get; }

    public bool IsEnabled { get; set; }

    public override string ToString() => this.Value;
  }
}
