/*
 * Naming shared by menu elements: system name, display name with its resource key, and element ID.
 */
namespace BelneVel.Common.ApplicationServices.Menu {
  public interface IDisplayElement {
    string SystemName { get; }

    string DisplayNameResourceKey { get; }

    string DisplayName { get; }

    string ElementId { get; }
  }
}
