/*
 * Read-only display data for one goto entry: several texts, an untyped Icon and a double Priority.
 */
namespace BelneVel.AtomsServices.Interfaces.GoTo
{
  public interface IGotoTarget
  {
    string Description { get; }
    string FilterText { get; }
    object Icon { get; }
    double Priority { get; }
    string SubTitle { get; }
    string Title { get; }
  }
}
