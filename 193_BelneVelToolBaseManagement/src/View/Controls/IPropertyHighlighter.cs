/*
 * Reports whether a property with the given name is present.
 */
namespace BelneVel.ToolBaseManagement.View.Controls
{
  public interface IPropertyHighlighter
  {
    bool HasProperty(string name);
  }
}
