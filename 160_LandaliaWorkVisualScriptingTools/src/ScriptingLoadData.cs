/*
 * Scripting counterpart of LoadData: a mass plus inertia and mass centre frames.
 */
namespace Landalia.WorkVisual.Scripting.ToolsAndBases
{
  public struct ScriptingLoadData
  {
    public ScriptingLoadData(double mass) : this()
    {
      Mass            = mass;
      Inertia         = ScriptingFrame.Zero;
      MassCenterPoint = ScriptingFrame.Zero;
    }

    /// <summary>
    /// The parameterless struct value: Mass 0 and default frames, not the ScriptingFrame.Zero
    /// frames set by the mass constructor.
    /// </summary>
    public static ScriptingLoadData Default
    {
      get { return new ScriptingLoadData(); }
    }

    public static ScriptingLoadData Empty
    {
      get { return new ScriptingLoadData(-1); }
    }

    public ScriptingFrame Inertia { get; set; }

    public double Mass { get; set; }

    public ScriptingFrame MassCenterPoint { get; set; }
  }
}
