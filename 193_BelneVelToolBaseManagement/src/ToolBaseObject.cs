/*
 * Holds the index, name and frame of one tool, base or machine entry, all of them settable after
 * construction.
 */
using BelneVel.Atoms.Kinematic;

namespace BelneVel.ToolBaseManagement
{
  public class ToolBaseObject
  {
    public ToolBaseObject(int index, string name, Frame frame)
    {
      Index = index;
      Name = name;
      Frame = frame;
    }

    public int Index { get; set; }

    public string Name { get; set; }

    public Frame Frame { get; set; }
  }
}
