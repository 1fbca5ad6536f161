/*
 * Cell exposing its controllers and robot networks, a settable display name, and code generation.
 */
namespace Landalia.WorkVisual.Scripting
{
  public interface IScriptingCell : IScriptingObject
  {
    IScriptingControllersCollection Controllers { get; }

    string DisplayName { get; set; }

    IScriptingRobotsNetworksCollection RobotsNetworks { get; }

    void GenerateCode();
  }
}
